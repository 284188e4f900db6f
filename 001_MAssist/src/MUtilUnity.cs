/// <summary>
/// Unity helpers of MAssist.
/// </summary>
public static class MUtilUnity
{
    /// <summary>
    /// True when obj is null, or is a UnityEngine.Object that was destroyed (Unity's == null).
    /// </summary>
    public static bool IsNullOrDestroyed(this object obj)
    {
        if (obj == null)
            return true;
        UnityEngine.Object unityObject = obj as UnityEngine.Object;
        // Plain objects give false here. Unity's overloaded == is true for a destroyed object that
        // is still referenced.
        return !ReferenceEquals(unityObject, null) && unityObject == null;
    }
}
