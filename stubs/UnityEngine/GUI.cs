// Stand-in for Unity's immediate-mode GUI (Unity engine): GUI, GUIUtility, Event and TextEditor.
// Nothing is drawn. Each OnGUI pass (PlayerLoop.BeforeGUI .. AfterGUI) records the text of every
// control shown; GUI.shownControls is the list of the last finished pass. The host clicks a
// control by its text (GUI.ClickButton) and types into a text field by the label shown before it
// (GUI.TypeText); the next pass's control of that text reports it.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class GUI
    {
        public delegate void WindowFunction(int id);

        static readonly List<string> recording = new List<string>();
        static List<string> shown = new List<string>();
        static readonly List<string> queuedClicks = new List<string>();
        static readonly List<string> passClicks = new List<string>();
        static readonly Dictionary<string, string> queuedTyping = new Dictionary<string, string>();
        static readonly Dictionary<string, string> passTyping = new Dictionary<string, string>();
        static readonly Stack<Frame> frames = new Stack<Frame>();
        static string nextControlName, lastLabel;
        static GUISkin skinRef, builtinSkin;

        internal struct Frame
        {
            public Vector2 offset;
            public float width;
        }

#pragma warning disable CA2255 // the stand-in hooks its passes into the player loop when loaded
        [ModuleInitializer]
        internal static void Hook()
        {
            PlayerLoop.BeforeGUI += BeginPass;
            PlayerLoop.AfterGUI += EndPass;
        }
#pragma warning restore CA2255

        public static Color backgroundColor { get; set; } = Color.white;
        public static bool enabled { get; set; } = true;
        public static bool changed { get; set; }
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

        public static GUISkin skin
        {
            get
            {
                if (skinRef) return skinRef;
                if (!builtinSkin) builtinSkin = ScriptableObject.CreateInstance<GUISkin>();
                return builtinSkin;
            }
            set { skinRef = value; }
        }

        // --- the host's side

        /// <summary>The texts of the controls shown by the last finished OnGUI pass, in order.</summary>
        public static IReadOnlyList<string> shownControls { get { return shown; } }

        /// <summary>The next pass's button, toggle or toolbar item of that text reports a click.</summary>
        public static void ClickButton(string text) { queuedClicks.Add(text ?? string.Empty); }

        /// <summary>The next pass's text field shown after a label of that text returns the text.</summary>
        public static void TypeText(string controlNameOrLabel, string text) { queuedTyping[controlNameOrLabel ?? string.Empty] = text ?? string.Empty; }

        static void BeginPass()
        {
            recording.Clear();
            passClicks.Clear();
            passClicks.AddRange(queuedClicks);
            queuedClicks.Clear();
            passTyping.Clear();
            foreach (var pair in queuedTyping) passTyping[pair.Key] = pair.Value;
            queuedTyping.Clear();
            frames.Clear();
            nextControlName = lastLabel = null;
            changed = false;
            Vector3 mouse = Input.mousePosition;
            Event.current = new Event { type = EventType.Repaint, mousePosition = new Vector2(mouse.x, Screen.height - mouse.y) };
        }

        static void EndPass()
        {
            shown = new List<string>(recording);
            passClicks.Clear();
            passTyping.Clear();
            Event.current = null;
        }

        // --- what controls do

        internal static void Record(GUIContent content)
        {
            if (content != null && !string.IsNullOrEmpty(content.text)) recording.Add(content.text);
        }

        /// <summary>True once when the host clicked a control of that text for this pass (and the GUI is enabled).</summary>
        internal static bool Clicked(GUIContent content)
        {
            Record(content);
            nextControlName = null;
            string text = content?.text ?? string.Empty;
            if (!enabled || !passClicks.Remove(text)) return false;
            changed = true;
            return true;
        }

        internal static void Labelled(GUIContent content)
        {
            Record(content);
            if (content != null && !string.IsNullOrEmpty(content.text)) lastLabel = content.text.Trim().TrimEnd(':').Trim();
        }

        /// <summary>A text field's value: what the host typed into it for this pass, else unchanged.</summary>
        internal static string Typed(string value)
        {
            string key = nextControlName ?? lastLabel;
            nextControlName = null;
            string typed;
            if (enabled && key != null && passTyping.TryGetValue(key, out typed))
            {
                passTyping.Remove(key);
                if (typed != value) changed = true;
                value = typed;
            }
            Record(GUIContent.Of(value));
            return value ?? string.Empty;
        }

        // --- frames (windows, scroll views, layout groups): offsets and widths

        internal static void PushFrame(Vector2 offset, float width) { frames.Push(new Frame { offset = offset, width = width }); }

        internal static void PopFrame()
        {
            if (frames.Count > 0) frames.Pop();
        }

        internal static float AvailableWidth { get { return frames.Count > 0 ? frames.Peek().width : Screen.width; } }

        internal static Vector2 Offset
        {
            get
            {
                Vector2 sum = Vector2.zero;
                foreach (Frame f in frames) sum += f.offset;
                return sum;
            }
        }

        // --- labels and boxes

        public static void Box(Rect position, string text, GUIStyle style) { Labelled(GUIContent.Of(text)); }

        // --- buttons

        public static bool Button(Rect position, string text, GUIStyle style) { return Clicked(GUIContent.Of(text)); }

        // --- windows

        public static Rect ModalWindow(int id, Rect clientRect, WindowFunction func, GUIContent content, GUIStyle style) { return DoWindow(id, clientRect, func, content); }

        /// <summary>Records the title and runs the window's function once, inside the window's frame.</summary>
        internal static Rect DoWindow(int id, Rect clientRect, WindowFunction func, GUIContent title)
        {
            Labelled(title);
            PushFrame(clientRect.position, clientRect.width);
            int count = frames.Count;
            try
            {
                func?.Invoke(id);
            }
            finally
            {
                while (frames.Count >= count) PopFrame();
            }
            return clientRect;
        }

        // --- scroll views

        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return BeginScrollView(position, scrollPosition, viewRect, false, false); }

        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical)
        {
            PushFrame(position.position - scrollPosition, viewRect.width);
            return scrollPosition;
        }

        public static void EndScrollView() { PopFrame(); }
    }

    public static class GUIUtility
    {
        /// <summary>The clipboard, kept in memory.</summary>
        public static string systemCopyBuffer { get; set; } = string.Empty;

        /// <summary>From the current window or group to the screen: adds the offsets of the frames it is in.</summary>
        public static Vector2 GUIToScreenPoint(Vector2 guiPoint) { return guiPoint + GUI.Offset; }
    }

    public enum EventType
    {
        MouseDown = 0, MouseDrag = 3,
        Repaint = 7, Used = 12,
    }

    /// <summary>The event of the OnGUI pass: a repaint, with the mouse where Input says (GUI y runs down).</summary>
    public sealed class Event
    {
        /// <summary>The event of the running OnGUI pass; null outside a pass.</summary>
        public static Event current { get; set; }

        public EventType type { get; set; }
        public Vector2 mousePosition { get; set; }
        public Vector2 delta { get; set; }

        public Event() {}

        /// <summary>Marks the event used: later controls see EventType.Used.</summary>
        public void Use() { type = EventType.Used; }
    }

    /// <summary>The text editing helper MAssist uses to copy text: the selection goes to GUIUtility.systemCopyBuffer.</summary>
    public class TextEditor
    {
        int cursorIndex, selectIndex;

        public GUIContent content { get; set; } = new GUIContent();

        public string text
        {
            get { return content.text; }
            set
            {
                content.text = value ?? string.Empty;
                cursorIndex = selectIndex = 0;
            }
        }

        public void SelectAll()
        {
            selectIndex = 0;
            cursorIndex = text.Length;
        }

        public void Copy()
        {
            int from = Math.Min(cursorIndex, selectIndex), to = Math.Max(cursorIndex, selectIndex);
            if (to > from) GUIUtility.systemCopyBuffer = text.Substring(from, to - from);
        }
    }
}
