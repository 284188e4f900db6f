// Stand-in for UnityEngine.TouchScreenKeyboard (Unity engine): no device, so no keyboard shows;
// Open returns a keyboard object that keeps the text it was given and the text set on it.
namespace UnityEngine
{
    public sealed class TouchScreenKeyboard
    {
        TouchScreenKeyboard(string text) { this.text = text ?? string.Empty; }

        /// <summary>No keyboard is on screen.</summary>
        public static bool visible { get { return false; } }

        public string text { get; set; }

        public static TouchScreenKeyboard Open(string text) { return new TouchScreenKeyboard(text); }
    }
}
