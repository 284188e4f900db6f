/*
 * Shows the stack trace of the selected entry in a scrollable box, one label per frame line. The
 * trace is split only when a different entry is passed in. A new entry also sends the scroll back
 * to the top, and repeat calls with the same entry reuse the stored frames.
 */
using System;
using UnityEngine;

namespace MAssist
{
  /// <summary>The stack trace of a log entry, one frame a line, in a scroll view.</summary>
  [Serializable]
  public class MLogStackFrameView
  {
    [SerializeField]
    private Vector2 _scrollPosition = Vector2.zero;

    private MLogData _shownData;
    private string[] _frameList = new string[0];

    public void OnGUI(MLogData data)
    {
      // This compares references, so only a new entry object causes a new split.
      if (data != _shownData)
      {
        _shownData = data;
        // A null entry or null trace gives no frames. Empty entries are dropped, so "\r\n" line
        // endings leave no blank frames.
        _frameList = (data == null || data.stackTrace == null) ? new string[0]
          : data.stackTrace.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        _scrollPosition = Vector2.zero;
      }

      GUI.backgroundColor = MAssistSkinManager.grayColor;
      GUILayout.BeginVertical("Box", GUILayout.ExpandHeight(true));
      GUILayout.Label("Stack Trace", MAssistSkinManager.NameLabel);
      _scrollPosition = GUILayout.BeginScrollView(_scrollPosition, "Box");
      if (_frameList.Length == 0)
      {
        GUILayout.Label("(no stack trace)");
      }
      foreach (string frame in _frameList)
      {
        GUILayout.Label(frame.Trim());
      }
      GUILayout.EndScrollView();
      GUILayout.EndVertical();
    }
  }
}
