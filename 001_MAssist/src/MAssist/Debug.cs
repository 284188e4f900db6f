using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

namespace MAssist
{
  /// <summary>
  /// MAssist's own Debug: inside namespace MAssist, Debug.Log / LogWarning / LogError make an
  /// MLogData (or take the one given) and hand it to every active MLogger.
  /// </summary>
  public static class Debug
  {
    public static MLogCategorySetting logCategory = new MLogCategorySetting();

    private static List<MLogger> _loggerList;

    // the loggers entries go to; a default logger (the log viewer) until someone sets others
    public static List<MLogger> loggerList
    {
      get
      {
        // Made on first read, so the first entry logged already has a logger to go to.
        if (_loggerList == null)
        {
          MLogger logger = new MLogger();
          logger.SetDefault();
          logger.Init();
          _loggerList = new List<MLogger>();
          _loggerList.Add(logger);
        }
        return _loggerList;
      }
    }

    public static void Log(object message)
    {
      write(MLogLevel.INFO, message);
    }

    public static void LogWarning(object message)
    {
      write(MLogLevel.WARNING, message);
    }

    public static void LogError(object message)
    {
      write(MLogLevel.ERROR, message);
    }

    private static void write(MLogLevel level, object message)
    {
      // A given MLogData keeps its category, message and stack, but its level becomes the
      // method's: LogWarning(data) writes it as WARNING.
      MLogData data = message as MLogData;
      if (data == null)
      {
        // A null message is logged as "Null", never as an empty line.
        data = new MLogData(level, LogCategory.Default, message == null ? "Null" : message.ToString(), callerStackTrace());
      }
      data.level = level;

      // A copy is walked, so a logger may add or remove loggers while writing without breaking the
      // loop.
      foreach (MLogger logger in loggerList.ToArray())
      {
        if (logger.isActive)
        {
          logger.WriteLog(data);
        }
      }
    }

    // the stack of the code that logged, one frame a line, as Unity writes it: "Type:Method() (at file:line)"
    private static string callerStackTrace()
    {
      StringBuilder builder = new StringBuilder();
      foreach (StackFrame frame in new StackTrace(true).GetFrames() ?? new StackFrame[0])
      {
        System.Reflection.MethodBase method = frame.GetMethod();
        // Frames of this class are dropped, so the trace starts at the code that called Log.
        if (method == null || method.DeclaringType == typeof(Debug))
        {
          continue;
        }
        builder.Append(method.DeclaringType == null ? string.Empty : method.DeclaringType.FullName).Append(':').Append(method.Name).Append("()");
        // File and line are there only when debug symbols are at hand; otherwise the frame is
        // "Type:Method()" alone.
        if (!string.IsNullOrEmpty(frame.GetFileName()))
        {
          builder.Append(" (at ").Append(frame.GetFileName()).Append(':').Append(frame.GetFileLineNumber()).Append(')');
        }
        builder.Append('\n');
      }
      return builder.ToString();
    }
  }
}
