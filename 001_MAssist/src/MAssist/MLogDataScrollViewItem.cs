/*
 * Draws one log entry as a row of the log list: a thin strip in the entry's level colour, a second
 * strip in its category colour, then a button showing the message's first line, with the entry's
 * time in front when the time view is on. Clicking the button hands the entry to OnSelectItem.
 */
using System;
using UnityEngine;

namespace MAssist
{
  /// <summary>One row of the log viewer's list: level and category marks, then the first line of the message; a click selects it.</summary>
  [Serializable]
  public class MLogDataScrollViewItem
  {
    private const float MARK_WIDTH = 6f;
    private const int MAX_TEXT_LENGTH = 120;

    public MLogData data;

    /// <summary>
    /// This handler is not serialized with the row, and a click does nothing while it is null.
    /// </summary>
    [NonSerialized]
    public Action<MLogData> OnSelectItem;

    public MLogDataScrollViewItem(MLogData data)
    {
      this.data = data;
    }

    public void OnGUI(Rect rect, bool isTimeView)
    {
      // GUI.backgroundColor is shared GUI state, so each strip sets it just before drawing. It is
      // left light gray after the row is drawn.
      GUI.backgroundColor = levelColor(data.level);
      GUI.Box(new Rect(rect.x, rect.y, MARK_WIDTH, rect.height), string.Empty, MAssistSkinManager.NoneBox);
      GUI.backgroundColor = Debug.logCategory.GetCategoryColor(data.category.ToString());
      GUI.Box(new Rect(rect.x + MARK_WIDTH, rect.y, MARK_WIDTH, rect.height), string.Empty, MAssistSkinManager.NoneBox);

      GUI.backgroundColor = MAssistSkinManager.lightGrayColor;
      // The text begins after both strips. For a rect at x 0 with width 300, the button sits at x
      // 12 with width 288.
      Rect textRect = new Rect(rect.x + MARK_WIDTH * 2f, rect.y, rect.width - MARK_WIDTH * 2f, rect.height);
      if (GUI.Button(textRect, rowText(isTimeView), MAssistSkinManager.LogItemStyle))
      {
        if (OnSelectItem != null)
        {
          OnSelectItem(data);
        }
      }
    }

    private string rowText(bool isTimeView)
    {
      string message = data.message ?? string.Empty;
      // The row shows only the text before the first line break, so "Null ref\nat Foo" shows as
      // "Null ref".
      int lineEnd = message.IndexOfAny(new[] { '\r', '\n' });
      if (lineEnd >= 0)
      {
        message = message.Substring(0, lineEnd);
      }
      // A line longer than 120 characters is cut to its first 120 characters plus "...", which
      // makes 123.
      if (message.Length > MAX_TEXT_LENGTH)
      {
        message = message.Substring(0, MAX_TEXT_LENGTH) + "...";
      }
      return isTimeView ? "[" + data.time + "] " + message : message;
    }

    /// <summary>
    /// Every level other than WARNING and ERROR, INFO included, gets the info colour.
    /// </summary>
    private static Color levelColor(MLogLevel level)
    {
      switch (level)
      {
        case MLogLevel.WARNING:
          return MAssistSkinManager.warnColor;
        case MLogLevel.ERROR:
          return MAssistSkinManager.errorColor;
        default:
          return MAssistSkinManager.infoColor;
      }
    }
  }
}
