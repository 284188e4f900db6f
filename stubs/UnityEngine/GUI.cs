// Stand-in for Unity's immediate-mode GUI (Unity engine): GUI, GUIUtility, Event and TextEditor.
// Nothing is drawn. Each OnGUI pass (PlayerLoop.BeforeGUI .. AfterGUI) records the text of every
// control shown; GUI.shownControls is the list of the last finished pass. The host clicks a
// control by its text (GUI.ClickButton) and types into a text field by its control name or the
// label shown before it (GUI.TypeText); the next pass's control of that text reports it.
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
        static string nextControlName, lastLabel, focusedControl = string.Empty;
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

        public static Color color { get; set; } = Color.white;
        public static Color backgroundColor { get; set; } = Color.white;
        public static Color contentColor { get; set; } = Color.white;
        public static bool enabled { get; set; } = true;
        public static bool changed { get; set; }
        public static int depth { get; set; }
        public static string tooltip { get; set; } = string.Empty;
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

        /// <summary>The next pass's text field named so (SetNextControlName), or shown after a label of that text, returns the text.</summary>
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

        internal static int Chosen(int selected, GUIContent[] contents)
        {
            int result = selected;
            for (int i = 0; i < contents.Length; i++)
            {
                if (Clicked(contents[i])) result = i;
            }
            return result;
        }

        internal static GUIContent[] Contents(string[] texts) { return Array.ConvertAll(texts ?? new string[0], t => GUIContent.Of(t)); }
        internal static GUIContent[] Contents(Texture[] images) { return Array.ConvertAll(images ?? new Texture[0], t => GUIContent.Of(t)); }

        // --- frames (windows, groups, areas, layout groups): offsets and widths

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

        public static void Label(Rect position, string text) { Labelled(GUIContent.Of(text)); }
        public static void Label(Rect position, Texture image) { Labelled(GUIContent.Of(image)); }
        public static void Label(Rect position, GUIContent content) { Labelled(content); }
        public static void Label(Rect position, string text, GUIStyle style) { Labelled(GUIContent.Of(text)); }
        public static void Label(Rect position, Texture image, GUIStyle style) { Labelled(GUIContent.Of(image)); }
        public static void Label(Rect position, GUIContent content, GUIStyle style) { Labelled(content); }

        public static void Box(Rect position, string text) { Labelled(GUIContent.Of(text)); }
        public static void Box(Rect position, Texture image) { Labelled(GUIContent.Of(image)); }
        public static void Box(Rect position, GUIContent content) { Labelled(content); }
        public static void Box(Rect position, string text, GUIStyle style) { Labelled(GUIContent.Of(text)); }
        public static void Box(Rect position, Texture image, GUIStyle style) { Labelled(GUIContent.Of(image)); }
        public static void Box(Rect position, GUIContent content, GUIStyle style) { Labelled(content); }

        // --- buttons

        public static bool Button(Rect position, string text) { return Clicked(GUIContent.Of(text)); }
        public static bool Button(Rect position, Texture image) { return Clicked(GUIContent.Of(image)); }
        public static bool Button(Rect position, GUIContent content) { return Clicked(content); }
        public static bool Button(Rect position, string text, GUIStyle style) { return Clicked(GUIContent.Of(text)); }
        public static bool Button(Rect position, Texture image, GUIStyle style) { return Clicked(GUIContent.Of(image)); }
        public static bool Button(Rect position, GUIContent content, GUIStyle style) { return Clicked(content); }

        public static bool RepeatButton(Rect position, string text) { return Clicked(GUIContent.Of(text)); }
        public static bool RepeatButton(Rect position, Texture image) { return Clicked(GUIContent.Of(image)); }
        public static bool RepeatButton(Rect position, GUIContent content) { return Clicked(content); }
        public static bool RepeatButton(Rect position, string text, GUIStyle style) { return Clicked(GUIContent.Of(text)); }
        public static bool RepeatButton(Rect position, Texture image, GUIStyle style) { return Clicked(GUIContent.Of(image)); }
        public static bool RepeatButton(Rect position, GUIContent content, GUIStyle style) { return Clicked(content); }

        public static bool Toggle(Rect position, bool value, string text) { return value != Clicked(GUIContent.Of(text)); }
        public static bool Toggle(Rect position, bool value, Texture image) { return value != Clicked(GUIContent.Of(image)); }
        public static bool Toggle(Rect position, bool value, GUIContent content) { return value != Clicked(content); }
        public static bool Toggle(Rect position, bool value, string text, GUIStyle style) { return value != Clicked(GUIContent.Of(text)); }
        public static bool Toggle(Rect position, bool value, Texture image, GUIStyle style) { return value != Clicked(GUIContent.Of(image)); }
        public static bool Toggle(Rect position, bool value, GUIContent content, GUIStyle style) { return value != Clicked(content); }

        public static int Toolbar(Rect position, int selected, string[] texts) { return Chosen(selected, Contents(texts)); }
        public static int Toolbar(Rect position, int selected, Texture[] images) { return Chosen(selected, Contents(images)); }
        public static int Toolbar(Rect position, int selected, GUIContent[] contents) { return Chosen(selected, contents); }
        public static int Toolbar(Rect position, int selected, string[] texts, GUIStyle style) { return Chosen(selected, Contents(texts)); }
        public static int Toolbar(Rect position, int selected, GUIContent[] contents, GUIStyle style) { return Chosen(selected, contents); }

        public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount) { return Chosen(selected, Contents(texts)); }
        public static int SelectionGrid(Rect position, int selected, Texture[] images, int xCount) { return Chosen(selected, Contents(images)); }
        public static int SelectionGrid(Rect position, int selected, GUIContent[] content, int xCount) { return Chosen(selected, content); }
        public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount, GUIStyle style) { return Chosen(selected, Contents(texts)); }
        public static int SelectionGrid(Rect position, int selected, GUIContent[] content, int xCount, GUIStyle style) { return Chosen(selected, content); }

        // --- text and sliders

        public static string TextField(Rect position, string text) { return Typed(text); }
        public static string TextField(Rect position, string text, int maxLength) { return Cut(Typed(text), maxLength); }
        public static string TextField(Rect position, string text, GUIStyle style) { return Typed(text); }
        public static string TextField(Rect position, string text, int maxLength, GUIStyle style) { return Cut(Typed(text), maxLength); }

        public static string TextArea(Rect position, string text) { return Typed(text); }
        public static string TextArea(Rect position, string text, int maxLength) { return Cut(Typed(text), maxLength); }
        public static string TextArea(Rect position, string text, GUIStyle style) { return Typed(text); }
        public static string TextArea(Rect position, string text, int maxLength, GUIStyle style) { return Cut(Typed(text), maxLength); }

        public static string PasswordField(Rect position, string password, char maskChar) { return Typed(password); }
        public static string PasswordField(Rect position, string password, char maskChar, int maxLength) { return Cut(Typed(password), maxLength); }

        internal static string Cut(string text, int maxLength) { return maxLength > 0 && text.Length > maxLength ? text.Substring(0, maxLength) : text; }

        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) { return Slide(value, leftValue, rightValue); }
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb) { return Slide(value, leftValue, rightValue); }
        public static float VerticalSlider(Rect position, float value, float topValue, float bottomValue) { return Slide(value, topValue, bottomValue); }
        public static float VerticalSlider(Rect position, float value, float topValue, float bottomValue, GUIStyle slider, GUIStyle thumb) { return Slide(value, topValue, bottomValue); }

        internal static float Slide(float value, float a, float b) { return Mathf.Clamp(value, Math.Min(a, b), Math.Max(a, b)); }

        // --- windows

        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) { return DoWindow(id, clientRect, func, GUIContent.Of(text)); }
        public static Rect Window(int id, Rect clientRect, WindowFunction func, Texture image) { return DoWindow(id, clientRect, func, GUIContent.Of(image)); }
        public static Rect Window(int id, Rect clientRect, WindowFunction func, GUIContent content) { return DoWindow(id, clientRect, func, content); }
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style) { return DoWindow(id, clientRect, func, GUIContent.Of(text)); }
        public static Rect Window(int id, Rect clientRect, WindowFunction func, Texture image, GUIStyle style) { return DoWindow(id, clientRect, func, GUIContent.Of(image)); }
        public static Rect Window(int id, Rect clientRect, WindowFunction func, GUIContent title, GUIStyle style) { return DoWindow(id, clientRect, func, title); }

        public static Rect ModalWindow(int id, Rect clientRect, WindowFunction func, string text) { return DoWindow(id, clientRect, func, GUIContent.Of(text)); }
        public static Rect ModalWindow(int id, Rect clientRect, WindowFunction func, Texture image) { return DoWindow(id, clientRect, func, GUIContent.Of(image)); }
        public static Rect ModalWindow(int id, Rect clientRect, WindowFunction func, GUIContent content) { return DoWindow(id, clientRect, func, content); }
        public static Rect ModalWindow(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style) { return DoWindow(id, clientRect, func, GUIContent.Of(text)); }
        public static Rect ModalWindow(int id, Rect clientRect, WindowFunction func, Texture image, GUIStyle style) { return DoWindow(id, clientRect, func, GUIContent.Of(image)); }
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

        public static void DragWindow() {}
        public static void DragWindow(Rect position) {}
        public static void FocusWindow(int windowID) {}
        public static void UnfocusWindow() {}
        public static void BringWindowToFront(int windowID) {}
        public static void BringWindowToBack(int windowID) {}

        // --- groups and scroll views

        public static void BeginGroup(Rect position) { PushFrame(position.position, position.width); }
        public static void BeginGroup(Rect position, string text) { Labelled(GUIContent.Of(text)); BeginGroup(position); }
        public static void BeginGroup(Rect position, GUIContent content) { Labelled(content); BeginGroup(position); }
        public static void BeginGroup(Rect position, GUIStyle style) { BeginGroup(position); }
        public static void BeginGroup(Rect position, GUIContent content, GUIStyle style) { Labelled(content); BeginGroup(position); }
        public static void EndGroup() { PopFrame(); }

        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return BeginScrollView(position, scrollPosition, viewRect, false, false); }

        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical)
        {
            PushFrame(position.position - scrollPosition, viewRect.width);
            return scrollPosition;
        }

        public static void EndScrollView() { PopFrame(); }
        public static void EndScrollView(bool handleScrollWheel) { PopFrame(); }
        public static void ScrollTo(Rect position) {}

        // --- focus

        public static void SetNextControlName(string name) { nextControlName = name; }
        public static string GetNameOfFocusedControl() { return focusedControl; }
        public static void FocusControl(string name) { focusedControl = name ?? string.Empty; }
    }

    public static class GUIUtility
    {
        /// <summary>The clipboard, kept in memory.</summary>
        public static string systemCopyBuffer { get; set; } = string.Empty;

        /// <summary>From the current window or group to the screen: adds the offsets of the frames it is in.</summary>
        public static Vector2 GUIToScreenPoint(Vector2 guiPoint) { return guiPoint + GUI.Offset; }

        public static Vector2 ScreenToGUIPoint(Vector2 screenPoint) { return screenPoint - GUI.Offset; }
    }

    public enum EventType
    {
        MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6,
        Repaint = 7, Layout = 8, DragUpdated = 9, DragPerform = 10, Ignore = 11, Used = 12,
        ValidateCommand = 13, ExecuteCommand = 14, DragExited = 15, ContextClick = 16,
        MouseEnterWindow = 20, MouseLeaveWindow = 21,
    }

    [Flags]
    public enum EventModifiers { None = 0, Shift = 1, Control = 2, Alt = 4, Command = 8, Numeric = 16, CapsLock = 32, FunctionKey = 64 }

    /// <summary>The event of the OnGUI pass: a repaint, with the mouse where Input says (GUI y runs down).</summary>
    public sealed class Event
    {
        /// <summary>The event of the running OnGUI pass; null outside a pass.</summary>
        public static Event current { get; set; }

        public EventType type { get; set; }
        public EventType rawType { get { return type; } }
        public Vector2 mousePosition { get; set; }
        public Vector2 delta { get; set; }
        public int button { get; set; }
        public int clickCount { get; set; }
        public KeyCode keyCode { get; set; }
        public char character { get; set; }
        public string commandName { get; set; } = string.Empty;
        public EventModifiers modifiers { get; set; }
        public bool shift { get { return (modifiers & EventModifiers.Shift) != 0; } }
        public bool control { get { return (modifiers & EventModifiers.Control) != 0; } }
        public bool alt { get { return (modifiers & EventModifiers.Alt) != 0; } }
        public bool command { get { return (modifiers & EventModifiers.Command) != 0; } }
        public bool isKey { get { return type == EventType.KeyDown || type == EventType.KeyUp; } }
        public bool isMouse { get { return type >= EventType.MouseDown && type <= EventType.MouseDrag || type == EventType.ContextClick; } }

        public Event() {}

        public Event(Event other)
        {
            type = other.type;
            mousePosition = other.mousePosition;
            delta = other.delta;
            button = other.button;
            clickCount = other.clickCount;
            keyCode = other.keyCode;
            character = other.character;
            commandName = other.commandName;
            modifiers = other.modifiers;
        }

        public EventType GetTypeForControl(int controlID) { return type; }

        /// <summary>Marks the event used: later controls see EventType.Used.</summary>
        public void Use() { type = EventType.Used; }

        public static Event KeyboardEvent(string key)
        {
            var e = new Event { type = EventType.KeyDown };
            if (Enum.TryParse(key, true, out KeyCode code)) e.keyCode = code;
            else if (key.Length == 1) e.character = key[0];
            return e;
        }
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
