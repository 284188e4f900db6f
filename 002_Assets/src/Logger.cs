using UnityEngine;

/// <summary>The game's log: Log, LogWarning and LogError hand the message to UnityEngine.Debug.</summary>
public class Logger
{
    /// <summary>
    /// Each field points straight at the matching UnityEngine.Debug method, so calls land in
    /// Unity's console.
    /// </summary>
    public static readonly System.Action<object> Log = Debug.Log;
    public static readonly System.Action<object> LogWarning = Debug.LogWarning;
    public static readonly System.Action<object> LogError = Debug.LogError;
}

namespace modules
{
    /// <summary>The same Logger under the name modules.Logger.</summary>
    public class Logger : global::Logger {}
}
