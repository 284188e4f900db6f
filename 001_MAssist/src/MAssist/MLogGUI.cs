/*
 * Keeps log entries grouped by category and draws them with Unity's immediate-mode GUI, either as
 * a filtered list or as a detail view of one entry. addLogData files each new item under "ALL" and
 * under its own category, or under every category for Unity errors. Adding or clearing entries, or
 * changing any filter control, sets a dirty flag, and the next list draw then rebuilds the visible
 * list through logDataFilter. OnEnable has to run before the other methods, because it builds the
 * category names, the dictionary buckets, the selected list and both child views. Clicking an item
 * opens the detail view, and "< Back" returns to the list.
 */
using UnityEngine;
using System.Collections.Generic;

namespace MAssist
{
  [System.Serializable]
  public class MLogGUI : ScriptableObject
  {
    /// <summary>
    /// LOG_LIST draws the toolbar and the filtered list; LOG_DETAIL draws selectedLogData on its
    /// own.
    /// </summary>
    public enum LogViewType
    {
      LOG_LIST, LOG_DETAIL
    }

    [System.Serializable]
    public class LogDic : SerializableDictionary<string, MLogDataScrollViewItemData> { }

    [SerializeField]
    private bool _isEditorMode;
    [SerializeField]
    private LogViewType _type;
    [SerializeField]
    private float _buttonHeight;
    /// <summary>
    /// A value of 1 or less means the width has not been measured yet. In that state OnGUI measures
    /// instead of drawing the list, and CheckFrameWidth resets the value to 0 to force a new
    /// measurement.
    /// </summary>
    [SerializeField]
    private float _frameWidth;
    [SerializeField]
    private bool _isShortFrameWidth;
    [SerializeField]
    private bool _isIgnoreCase;
    /// <summary>
    /// Defaults to true, so the time column starts hidden. The scroll view gets the inverse as
    /// isTimeView.
    /// </summary>
    [SerializeField]
    private bool _isTimeViewDisable = true;
    [SerializeField]
      private bool _isNewLogViewDisable;
    /// <summary>
    /// Set by addLogData and consumed once by logDataFilter, which uses it to jump to the end of
    /// the list.
    /// </summary>
    [SerializeField]
      private bool _isNewLogAdded;
    [SerializeField]
    private string _filterStr = string.Empty;
    [SerializeField]
    private MGUIPopupList _categoryPopup;

    /// <summary>
    /// Set whenever the buckets or a filter change. The next list draw calls logDataFilter, which
    /// clears it again.
    /// </summary>
    [SerializeField]
    private bool _isDirty;

    /// <summary>
    /// The stored PlayerPrefs value is the hide state: 1 hides that level, and 0 or a missing key
    /// shows it.
    /// </summary>
    [SerializeField]
    private bool _isHideLog;
    [SerializeField]
    private bool _isHideWarning;
    [SerializeField]
    private bool _isHideError;

    [SerializeField]
    private LogDic _itemDic;
    /// <summary>
    /// Not serialized. logDataFilter rebuilds it from the buckets, and it is the list handed to the
    /// scroll view.
    /// </summary>
    private List<MLogDataScrollViewItem> _selectedItemList;


    [SerializeField]
    private string[] _categoryStrList;

    [SerializeField]
    private MLogDataScrollView _logDataScrollView;
    [SerializeField]
    private MLogStackFrameView _logStackFrameView;
    [SerializeField]
    private Vector2 _detailViewLogMessagePosition = Vector2.zero;
    public MLogData selectedLogData;

    public MLogGUI()
    {
      _isEditorMode = MAssistEditorHelper.isEditorMode;
      _buttonHeight = MAssistSkinManager.GetButtonHeight(_isEditorMode);
    }

    public void OnEnable()
    {
      // A missing key reads as 0, so every level is shown on first use.
      _isHideLog = PlayerPrefs.GetInt("MLog isShowLog", 0) == 0 ? false : true;
      _isHideWarning = PlayerPrefs.GetInt("MLog isShowWarning", 0) == 0 ? false : true;
      _isHideError = PlayerPrefs.GetInt("MLog isShowError", 0) == 0 ? false : true;
      if (_isEditorMode)
      {
        this.hideFlags = HideFlags.HideAndDontSave;
      }

      // "ALL" is placed at index 0, so a popup index maps straight into this array. For example,
      // selectedNum 0 gives "ALL" and 1 gives the first LogCategory name.
      _categoryStrList = M.CollectionHelper.AddToArrayFirst(System.Enum.GetNames(typeof(LogCategory)), "ALL");

      if (_categoryPopup == null)
      {
        _categoryPopup = new MGUIPopupList();
      }
      _categoryPopup.list = _categoryStrList;

      if (_itemDic == null)
      {
        _itemDic = new LogDic();
      }

      // check item Dictionary
      foreach (var key in _categoryStrList)
      {
        if (!_itemDic.ContainsKey(key))
        {
          MLogDataScrollViewItemData data = new MLogDataScrollViewItemData();
          data.itemList = new List<MLogDataScrollViewItem>();
          _itemDic[key] = data;
        }
      }

      // Delegates are not serialized, so restored items need their callback reattached. Both
      // branches of addLogData put every item into "ALL", so walking that bucket reaches each item
      // once.
      foreach (var item in _itemDic["ALL"].itemList)
      {
        item.OnSelectItem = SelectItem;
      }

      _selectedItemList = new List<MLogDataScrollViewItem>();

      if (_logDataScrollView == null)
      {
        _logDataScrollView = new MLogDataScrollView(40f, MAssistSkinManager.Box, MAssistSkinManager.grayColor);
      }
      _logDataScrollView.isTimeView = !_isTimeViewDisable;

      if (_logStackFrameView == null)
      {
        _logStackFrameView = new MLogStackFrameView();
      }

      // Forces a filter pass on the first list draw after enabling.
      _isDirty = true;
    }

    public void Clear()
    {
      // Unity error items survive a clear in every bucket. Everything else is removed, including
      // Unity warnings.
      _selectedItemList.Clear();
      foreach (var item in _itemDic)
      {
        item.Value.itemList.RemoveAll(o => !o.data.isUnityError);
      }
      _isDirty = true;
    }

    public void RemoveUnityComplierLog()
    {
      foreach (var item in _itemDic)
      {
        // Removes both Unity error and Unity warning items, leaving ordinary log entries in place.
        item.Value.itemList.RemoveAll(o => o.data.isUnityError || o.data.isUnityWarn );
      }
      _isDirty = true;
    }

    public void addLogData(MLogData data)
    {
      MLogDataScrollViewItem newItem = new MLogDataScrollViewItem(data);
      newItem.OnSelectItem = SelectItem;
      // Unity errors go into every bucket, so they appear under any selected category. Other items
      // go into "ALL" and into the bucket named by their category.
      if (data.isUnityError)
      {
        foreach (var item in _itemDic)
        {
          item.Value.itemList.Add(newItem);
        }
      }
      else
      {
        _itemDic["ALL"].itemList.Add(newItem);
        _itemDic[data.category.ToString()].itemList.Add(newItem);
      }
      _isNewLogAdded = true;
      _isDirty = true;
    }

    private void SelectItem(MLogData data)
    {
      // A click that ends a drag of the list does not open the detail view.
      if (_logDataScrollView.isDrag)
      {
        return;
      }
      selectedLogData = data;
      _type = LogViewType.LOG_DETAIL;
    }

    public void logDataFilterForce()
    {
      logDataFilter();
    }

    private void logDataFilter()
    {
      // Copies the selected bucket so the removals below never touch the dictionary's lists.
      _selectedItemList = new List<MLogDataScrollViewItem>(_itemDic[_categoryStrList[_categoryPopup.selectedNum]].itemList);
      if (_isHideLog)
      {
        _selectedItemList.RemoveAll(o => o.data.level == MLogLevel.INFO);
      }
      if (_isHideWarning)
      {
        _selectedItemList.RemoveAll(o => o.data.level == MLogLevel.WARNING);
      }
      if (_isHideError)
      {
        _selectedItemList.RemoveAll(o => o.data.level == MLogLevel.ERROR);
      }
      // Plain substring match on the message. With ignoreCase both sides are lowercased, so "Err"
      // matches "error loading"; without it, "Err" does not match that message.
      if (_filterStr != string.Empty)
      {
        if (!_isIgnoreCase)
        {
          _selectedItemList = _selectedItemList.FindAll(o => o.data.message.Contains( _filterStr));
        }
        else
        {
          string lowerFilter = _filterStr.ToLower();
          _selectedItemList = _selectedItemList.FindAll(o => o.data.message.ToLower().Contains(lowerFilter));
        }
      }
      _logDataScrollView.itemList = _selectedItemList;
      
      // Scrolls to the end only once per batch of new logs, and only when auto-scroll is not
      // switched off. The flag is cleared either way.
      if (_isNewLogAdded)
      {
        if (!_isNewLogViewDisable)
        {
          _logDataScrollView.GotoEndOfScroll();
        }
        _isNewLogAdded = false;
      }

      // Asks for a console repaint and marks the list as up to date.
      MAssistEditorHelper.isEditorConsoleNeedRepaint = true;
      _isDirty = false;
    }

    public void ResetScrollViewHeight()
    {
      _logDataScrollView.ResetScrollViewHeight();
    }

    public void CheckFrameWidth()
    {
      _frameWidth = 0f;
    }

    public void OnGUI()
    {
      switch (_type)
      {
        case LogViewType.LOG_LIST:
          // The zero-height rect only has a real width during the Repaint event. Until one
          // arrives, nothing is drawn. A width under 450 selects the two-row toolbar; for example,
          // 400 gives two rows and 600 gives one.
          if (_frameWidth <= 1f)
          {
            Rect tempRect = GUILayoutUtility.GetRect(new GUIContent(string.Empty), "ZeroMarginBox", GUILayout.Height(0f));
            if (Event.current.type == EventType.Repaint)
            {
              _frameWidth = tempRect.width;
              _isShortFrameWidth = _frameWidth < 450f ? true : false;
            }
          }
          else
          {
            OnLogListGUI( _isShortFrameWidth);
          }
          break;
        case LogViewType.LOG_DETAIL:
          OnLogDetailGUI();
          break;
      }
    }

    private void OnLogListGUI(bool isTwoLine)
    {
      GUILayout.BeginVertical();
      GUI.backgroundColor = MAssistSkinManager.grayColor;

      // In two-row mode the toolbar becomes a vertical box holding two horizontal rows. The row
      // break happens below, and the box is closed after the toolbar ends.
      if (isTwoLine)
      {
        GUILayout.BeginVertical("Box", GUILayout.Height(_buttonHeight));

        GUILayout.BeginHorizontal();
      }
      else
      {
        GUILayout.BeginHorizontal("Box", GUILayout.Height(_buttonHeight));
      }
      GUI.backgroundColor = MAssistSkinManager.brightGrayColor;
      GUILayout.Label("Category", GUILayout.MinWidth(30f), GUILayout.MaxWidth(50f), GUILayout.Height(22f));
      _categoryPopup.rect = GUILayoutUtility.GetRect(80f, 22f, MAssistSkinManager.Button);
      // The popup changes selectedNum inside its own OnGUI, so the value is compared before and
      // after the call to detect a new category.
      int preSelection = _categoryPopup.selectedNum;
      _categoryPopup.OnGUI();
      if (preSelection != _categoryPopup.selectedNum)
      {
        _isDirty = true;
      }
      GUILayout.Space(5f);

      GUILayout.Label("Filter", GUILayout.MinWidth(30f));
      string newFilterStr = GUILayout.TextField(_filterStr, MAssistSkinManager.Button, GUILayout.MaxWidth(80f), GUILayout.MinWidth(50f) );
      if (newFilterStr != _filterStr)
      {
        _filterStr = newFilterStr;
        _isDirty = true;
      }

      GUI.backgroundColor = Color.white;
      bool isIngnoreCase = GUILayout.Toggle(_isIgnoreCase, "ignoreCase", GUILayout.MinWidth(30f));
      if (isIngnoreCase != _isIgnoreCase)
      {
        _isIgnoreCase = isIngnoreCase;
        _isDirty = true;
      }

      if (isTwoLine)
      {
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
      }
      GUILayout.FlexibleSpace();

      GUI.backgroundColor = MAssistSkinManager.brightGrayColor;
      // The toggle state means "time hidden", so the scroll view receives its inverse.
      bool newTimeViewSetting = GUILayout.Toggle(_isTimeViewDisable, MAssistSkinManager.watchIcon, MAssistSkinManager.Button, GUILayout.Width(25f), GUILayout.Height(22f));
      if (newTimeViewSetting != _isTimeViewDisable)
      {
        _logDataScrollView.isTimeView = !newTimeViewSetting;
        _isTimeViewDisable = newTimeViewSetting;
        MAssistEditorHelper.isEditorConsoleNeedRepaint = true;
      }
      GUILayout.Space(5f);

      // When on, new logs no longer scroll the list to its end.
      _isNewLogViewDisable = GUILayout.Toggle(_isNewLogViewDisable, MAssistSkinManager.downArrow, MAssistSkinManager.Button, GUILayout.Width(25f), GUILayout.Height(22f));
      GUILayout.Space(5f);

      // Each level toggle writes its hide state to PlayerPrefs and marks the list dirty, so the
      // next filter pass drops or restores that level.
      bool newIsHideLog = GUILayout.Toggle(_isHideLog, "Log", MAssistSkinManager.Button);
      if (newIsHideLog != _isHideLog)
      {
        PlayerPrefs.SetInt("MLog isShowLog", newIsHideLog ? 1 : 0);
        _isHideLog = newIsHideLog;
        _isDirty = true;
      }
      bool newIsHideWarning = GUILayout.Toggle(_isHideWarning, "Warn", MAssistSkinManager.Button);
      if (newIsHideWarning != _isHideWarning)
      {
        PlayerPrefs.SetInt("MLog isShowWarning", newIsHideWarning ? 1 : 0);
        _isHideWarning = newIsHideWarning;
        _isDirty = true;
      }
      bool newIsHideError = GUILayout.Toggle(_isHideError, "Error", MAssistSkinManager.Button);
      if (newIsHideError != _isHideError)
      {
        PlayerPrefs.SetInt("MLog isShowError", newIsHideError ? 1 : 0);
        _isHideError = newIsHideError;
        _isDirty = true;
      }
      GUILayout.EndHorizontal();

      if (isTwoLine)
      {
        GUILayout.EndVertical();
      }

      // Filtering runs after the toolbar, so changes made in this frame already apply to the list
      // drawn below.
      if (_isDirty)
      {
        logDataFilter();
      }
      _logDataScrollView.OnGUI();
      GUILayout.EndVertical();

      GUI.backgroundColor = MAssistSkinManager.brightGrayColor;
      _categoryPopup.OnGUI();
    }

    private void OnLogDetailGUI()
    {
      GUILayout.BeginVertical();
      GUI.backgroundColor = MAssistSkinManager.grayColor;

      GUILayout.BeginHorizontal("Box", GUILayout.Height(28f));
      GUI.backgroundColor = MAssistSkinManager.lightstGrayColor;
      if (GUILayout.Button("< Back", GUILayout.Height(20f)))
      {
        _type = LogViewType.LOG_LIST;
      }
      GUILayout.Space(5f);

      GUILayout.Label("Category : ");
      GUI.backgroundColor = MAssistSkinManager.darkGrayColor;
      GUILayout.BeginHorizontal("ZeroMarginBox", GUILayout.Height(20f));
      // selectedLogData is set by SelectItem before the view switches to LOG_DETAIL.
      GUI.backgroundColor = Debug.logCategory.GetCategoryColor(selectedLogData.category.ToString());
      GUILayout.Box(string.Empty, GUILayout.Width(20f), GUILayout.Height(12f));
      GUILayout.Label(selectedLogData.category.ToString(), "ZeroMarginLabel");
      GUILayout.EndHorizontal();
      GUILayout.Space(5f);

      GUILayout.Label("LogLevel : ");
      switch (selectedLogData.level)
      {
        case MLogLevel.INFO:
          GUI.backgroundColor = MAssistSkinManager.infoColor;
          GUILayout.Label("Info", MAssistSkinManager.LogLevelStyle, GUILayout.Width(30f), GUILayout.Height(16f));
          break;
        case MLogLevel.WARNING:
          GUI.backgroundColor = MAssistSkinManager.warnColor;
          GUILayout.Label("Warn", MAssistSkinManager.LogLevelStyle, GUILayout.Width(30f), GUILayout.Height(16f));
          break;
        case MLogLevel.ERROR:
          GUI.backgroundColor = MAssistSkinManager.errorColor;
          GUILayout.Label("Error", MAssistSkinManager.LogLevelStyle, GUILayout.Width(30f), GUILayout.Height(16f));
          break;
      }

      GUILayout.FlexibleSpace();
      GUILayout.EndHorizontal();

      _logStackFrameView.OnGUI(selectedLogData);

      GUILayout.BeginVertical(GUILayout.MinHeight(50f));
      GUI.backgroundColor = MAssistSkinManager.grayColor;
      GUILayout.BeginHorizontal();
      if (GUILayout.Button("copy", GUILayout.ExpandHeight(true), GUILayout.Width(40f)))
      {
        // TextEditor.Copy puts the selected text on the system clipboard.
        TextEditor t = new TextEditor();
        t.text = selectedLogData.message;
        t.SelectAll();
        t.Copy();
      }
      // The scroll position is kept in a field so it persists between GUI frames.
      _detailViewLogMessagePosition = GUILayout.BeginScrollView(_detailViewLogMessagePosition, "Box");
      GUILayout.TextArea(selectedLogData.message, GUILayout.ExpandHeight(true));
      GUILayout.EndVertical();
      GUILayout.EndScrollView();
      GUILayout.EndHorizontal();

      GUILayout.EndVertical();
    }
  }
}
