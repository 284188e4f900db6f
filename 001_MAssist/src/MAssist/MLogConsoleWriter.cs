using System;

namespace MAssist
{
  /// <summary>Writes each entry to Unity's console, marked so that MLogCallbackManager does not log it again.</summary>
  [Serializable]
  public class MLogConsoleWriter : MLogWriter
  {
    public const string PREFIX = "[MAssist] ";

    protected override void write(MLogData logData)
    {
      string text = PREFIX + format(logData);
      // Unity's console level follows the entry's, so its filters work; levels other than WARNING
      // and ERROR go out as plain logs.
      switch (logData.level)
      {
        case MLogLevel.WARNING:
          UnityEngine.Debug.LogWarning(text);
          break;
        case MLogLevel.ERROR:
          UnityEngine.Debug.LogError(text);
          break;
        default:
          UnityEngine.Debug.Log(text);
          break;
      }
    }
  }
}
