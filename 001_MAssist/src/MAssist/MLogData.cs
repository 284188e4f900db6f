using System;

namespace MAssist
{
  /// <summary>One log entry: its level, category, message, stack trace and the time it was written.</summary>
  [Serializable]
  public class MLogData
  {
    public MLogLevel level = MLogLevel.INFO;
    public LogCategory category = LogCategory.Default;
    public string message = string.Empty;
    public string stackTrace = string.Empty;
    public string time = string.Empty;

    // errors and warnings reported by Unity itself: the log viewer shows them in every category
    public bool isUnityError;
    public bool isUnityWarn;

    public MLogData()
    {
      // The time is taken when the entry is made, local time to the millisecond, e.g.
      // "14:03:27.512".
      time = DateTime.Now.ToString("HH:mm:ss.fff");
    }

    public MLogData(MLogLevel level, LogCategory category, string message, string stackTrace) : this()
    {
      this.level = level;
      this.category = category;
      // Null message and stack trace are stored as empty strings, never as null.
      this.message = message ?? string.Empty;
      this.stackTrace = stackTrace ?? string.Empty;
    }
  }
}
