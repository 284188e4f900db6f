// Stand-in for UnityEngine.Debug (Unity engine): the log prints to standard output and reaches
// Application's log callbacks.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        static void Write(LogType type, object message, string stackTrace = "")
        {
            string text = message == null ? "Null" : message.ToString();
            Console.WriteLine(type == LogType.Log ? text : "[" + type + "] " + text);
            Application.Log(text, stackTrace, type);
        }

        /// <summary>
        /// These three hand the log callbacks an empty stack trace, where Unity by default passes
        /// the caller's.
        /// </summary>
        public static void Log(object message) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? ""); }
    }

    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }
}
