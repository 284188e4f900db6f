/*
 * Turns one report from Unity's log callback into a log entry. The Unity log type picks the
 * entry's level and sets the two Unity error and warning flags, and the message text is trimmed,
 * with a null message becoming empty.
 */
using UnityEngine;

namespace MAssist
{
    /// <summary>A log entry made from what Unity's own log reported (Application's log callback).</summary>
    [System.Serializable]
    public class MUnityLogData : MLogData
    {
        // for XmlSerializer (MLogWriter's XML format)
        public MUnityLogData() : base()
        {
        }

        public MUnityLogData(string condition, string stackTrace, LogType type)
            : base(levelOf(type), LogCategory.Default, condition == null ? string.Empty : condition.Trim(), stackTrace)
        {
            isUnityError = type == LogType.Error || type == LogType.Exception || type == LogType.Assert;
            isUnityWarn = type == LogType.Warning;
        }

        /// <summary>
        /// Only Log maps to INFO and only Warning maps to WARNING. Error, Assert, Exception and any
        /// other value fall through to ERROR.
        /// </summary>
        static MLogLevel levelOf(LogType type)
        {
            switch (type)
            {
                case LogType.Log:
                    return MLogLevel.INFO;
                case LogType.Warning:
                    return MLogLevel.WARNING;
                default:
                    return MLogLevel.ERROR;
            }
        }
    }
}
