/*
 * Wraps each incoming Unity log message in MUnityLogData and re-logs it through Debug, picking the
 * level from the original LogType.
 */
using System;
using UnityEngine;

namespace MAssist
{
    public static class MLogCallbackManager {
        // 为了不让正常的Debug.Log输出再次被记录
        public static void MAssistLogCallbackHandler(string condition, string stackTrace, LogType type)
        {
            // Messages starting with "[MAssist] " are dropped before any wrapping, using an exact
            // ordinal match.
            if (condition.StartsWith("[MAssist] ", StringComparison.Ordinal))
                return;
            MUnityLogData data = new MUnityLogData(condition, stackTrace, type);
            // Nothing is logged when the wrapped data has a null or empty message.
            if (string.IsNullOrEmpty(data.message))
                return;
            switch (type)
            {
                case LogType.Log:
                    Debug.Log(data);
                    break;
                case LogType.Warning:
                    Debug.LogWarning(data);
                    break;
                case LogType.Error:
                    Debug.LogError(data);
                    break;
                // Exceptions are logged at error level, the same as errors.
                case LogType.Exception:
                    Debug.LogError(data);
                    break;
                // Asserts are dropped, as are any LogType values not listed here.
                case LogType.Assert:
                    break;
            }
        }
    }
}
