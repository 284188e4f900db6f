/*
 * Each OnGUI takes the remaining layout space, remembers its height from repaint events, and
 * clamps the scroll offset to the content. It then draws only the rows whose band of _itemHeight
 * overlaps the view, handing each row its rect and the isTimeView flag. GotoEndOfScroll and mouse
 * drags only change state that OnGUI reads, and isDrag stays true from a drag until the next
 * mouse-down in the view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MAssist
{
  /// <summary>
  /// The log viewer's list: rows of one height in a scroll view, drawn only where they are in
  /// sight; dragging scrolls it (and marks the drag, so that letting go selects no row).
  /// </summary>
  [Serializable]
  public class MLogDataScrollView
  {
    private const float SCROLL_BAR_WIDTH = 16f;

    public List<MLogDataScrollViewItem> itemList = new List<MLogDataScrollViewItem>();
    public bool isTimeView;

    [SerializeField]
    private float _itemHeight;
    [SerializeField]
    private GUIStyle _style;
    [SerializeField]
    private Color _color;
    [SerializeField]
    private Vector2 _scrollPosition = Vector2.zero;
    [SerializeField]
    private float _viewHeight;

    private bool _isGotoEnd;
    private bool _isDrag;

    public bool isDrag
    {
      get { return _isDrag; }
    }

    public MLogDataScrollView(float itemHeight, GUIStyle style, Color color)
    {
      _itemHeight = itemHeight;
      _style = style;
      _color = color;
    }

    public void GotoEndOfScroll()
    {
      _isGotoEnd = true;
    }

    // measure the view's height anew (after the window changed size)
    public void ResetScrollViewHeight()
    {
      _viewHeight = 0f;
    }

    public void OnGUI()
    {
      GUI.backgroundColor = _color;
      Rect viewRect = GUILayoutUtility.GetRect(GUIContent.none, _style, GUILayout.ExpandWidth(true), GUILayout.ExpandHeight(true));
      // The height is taken only on Repaint, and only when at least one row fits into it.
      if (Event.current.type == EventType.Repaint && viewRect.height >= _itemHeight)
      {
        _viewHeight = viewRect.height;
      }
      // Until a height of at least one row has been measured, the scene height in GUI units is
      // used instead.
      float viewHeight = _viewHeight >= _itemHeight ? _viewHeight : MAssistSkinManager.ModifyedSceneHeight;
      float viewWidth = viewRect.width > SCROLL_BAR_WIDTH ? viewRect.width : MAssistSkinManager.ModifyedSceneWidth;
      viewRect = new Rect(viewRect.x, viewRect.y, viewWidth, viewHeight);

      float contentHeight = itemList.Count * _itemHeight;
      // For example, 50 rows of 20 in a 300 high view give a content height of 1000 and a max
      // scroll of 700; fewer rows than fit give 0.
      float maxScroll = Mathf.Max(0f, contentHeight - viewHeight);
      handleDrag(viewRect);
      if (_isGotoEnd)
      {
        _scrollPosition.y = maxScroll;
        _isGotoEnd = false;
      }
      _scrollPosition.y = Mathf.Clamp(_scrollPosition.y, 0f, maxScroll);

      float rowWidth = viewWidth - SCROLL_BAR_WIDTH;
      _scrollPosition = GUI.BeginScrollView(viewRect, _scrollPosition, new Rect(0f, 0f, rowWidth, contentHeight));
      int first = Mathf.Max(0, Mathf.FloorToInt(_scrollPosition.y / _itemHeight));
      // With a scroll of 700, a view of 300 and rows of 20, first is 35 and last is min(50, 50) =
      // 50, so rows 35 to 49 are drawn.
      int last = Mathf.Min(itemList.Count, Mathf.CeilToInt((_scrollPosition.y + viewHeight) / _itemHeight));
      for (int i = first; i < last; i++)
      {
        // Making each row one unit shorter than _itemHeight leaves a one-unit gap between rows.
        itemList[i].OnGUI(new Rect(0f, i * _itemHeight, rowWidth, _itemHeight - 1f), isTimeView);
      }
      GUI.EndScrollView();
    }

    private void handleDrag(Rect viewRect)
    {
      Event e = Event.current;
      // Events outside the view neither scroll it nor change isDrag.
      if (!viewRect.Contains(e.mousePosition))
      {
        return;
      }
      switch (e.type)
      {
        case EventType.MouseDown:
          _isDrag = false;
          break;
        case EventType.MouseDrag:
          _isDrag = true;
          // Dragging upward (a negative delta) raises the offset and shows later rows; OnGUI
          // clamps the offset right after this call, and Use() keeps the drag from reaching the
          // rows.
          _scrollPosition.y -= e.delta.y;
          e.Use();
          break;
      }
    }
  }
}
