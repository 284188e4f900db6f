// Stand-in for UnityEngine.KeyCode (Unity engine).
namespace UnityEngine
{
    /// <summary>
    /// Only some of Unity's key codes, each with Unity's number.
    /// </summary>
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Escape = 27,
        Comma = 44,
        Period = 46,
        A = 97,
        C = 99,
        D = 100,
        S = 115,
        W = 119,
        Delete = 127,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325,
        Mouse3 = 326,
        Mouse4 = 327,
        Mouse5 = 328,
        Mouse6 = 329,
    }
}
