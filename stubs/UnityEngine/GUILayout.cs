// Stand-in for Unity's automatic IMGUI layout (Unity engine): GUILayout, GUILayoutOption and
// GUILayoutUtility. The controls work as in GUI (texts recorded, host clicks and typing
// delivered); a layout rect is as wide as its options say, else as the frame it is in.
using System;
using System.Linq;

namespace UnityEngine
{
    public sealed class GUILayoutOption
    {
        internal enum Kind { Width, Height, MinWidth, MaxWidth, MinHeight, MaxHeight, ExpandWidth, ExpandHeight }

        internal readonly Kind kind;
        internal readonly float value;

        internal GUILayoutOption(Kind kind, float value)
        {
            this.kind = kind;
            this.value = value;
        }

        internal static float? Find(GUILayoutOption[] options, Kind kind)
        {
            GUILayoutOption o = options?.LastOrDefault(x => x != null && x.kind == kind);
            return o == null ? (float?)null : o.value;
        }
    }

    public static class GUILayoutUtility
    {
        static Rect last;

        /// <summary>A rect for content in that style: the options' width else the frame's, the options' height else the content's.</summary>
        public static Rect GetRect(GUIContent content, GUIStyle style, params GUILayoutOption[] options)
        {
            Vector2 size = (style ?? GUIStyle.none).CalcSize(content);
            float width = Width(options, style != null && style.stretchWidth ? GUI.AvailableWidth : size.x);
            float height = Height(options, style != null && style.wordWrap ? style.CalcHeight(content, width) : size.y);
            return last = new Rect(0f, 0f, width, height);
        }

        public static Rect GetRect(GUIContent content, GUIStyle style) { return GetRect(content, style, null); }

        public static Rect GetRect(float width, float height) { return GetRect(width, height, (GUIStyle)null, null); }
        public static Rect GetRect(float width, float height, GUIStyle style) { return GetRect(width, height, style, null); }
        public static Rect GetRect(float width, float height, params GUILayoutOption[] options) { return GetRect(width, height, null, options); }

        public static Rect GetRect(float width, float height, GUIStyle style, params GUILayoutOption[] options)
        {
            return last = new Rect(0f, 0f, Width(options, width), Height(options, height));
        }

        public static Rect GetRect(float minWidth, float maxWidth, float minHeight, float maxHeight)
        {
            return last = new Rect(0f, 0f, Mathf.Clamp(GUI.AvailableWidth, minWidth, maxWidth), minHeight);
        }

        public static Rect GetRect(float minWidth, float maxWidth, float minHeight, float maxHeight, params GUILayoutOption[] options)
        {
            return last = new Rect(0f, 0f, Width(options, Mathf.Clamp(GUI.AvailableWidth, minWidth, maxWidth)), Height(options, minHeight));
        }

        public static Rect GetLastRect() { return last; }

        internal static float Width(GUILayoutOption[] options, float natural)
        {
            float w = GUILayoutOption.Find(options, GUILayoutOption.Kind.Width) ?? natural;
            float? min = GUILayoutOption.Find(options, GUILayoutOption.Kind.MinWidth), max = GUILayoutOption.Find(options, GUILayoutOption.Kind.MaxWidth);
            if (max.HasValue) w = Math.Min(w, max.Value);
            if (min.HasValue) w = Math.Max(w, min.Value);
            return w;
        }

        internal static float Height(GUILayoutOption[] options, float natural)
        {
            float h = GUILayoutOption.Find(options, GUILayoutOption.Kind.Height) ?? natural;
            float? min = GUILayoutOption.Find(options, GUILayoutOption.Kind.MinHeight), max = GUILayoutOption.Find(options, GUILayoutOption.Kind.MaxHeight);
            if (max.HasValue) h = Math.Min(h, max.Value);
            if (min.HasValue) h = Math.Max(h, min.Value);
            return h;
        }
    }

    public static class GUILayout
    {
        // --- options

        public static GUILayoutOption Width(float width) { return new GUILayoutOption(GUILayoutOption.Kind.Width, width); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(GUILayoutOption.Kind.Height, height); }
        public static GUILayoutOption MinWidth(float minWidth) { return new GUILayoutOption(GUILayoutOption.Kind.MinWidth, minWidth); }
        public static GUILayoutOption MaxWidth(float maxWidth) { return new GUILayoutOption(GUILayoutOption.Kind.MaxWidth, maxWidth); }
        public static GUILayoutOption MinHeight(float minHeight) { return new GUILayoutOption(GUILayoutOption.Kind.MinHeight, minHeight); }
        public static GUILayoutOption MaxHeight(float maxHeight) { return new GUILayoutOption(GUILayoutOption.Kind.MaxHeight, maxHeight); }
        public static GUILayoutOption ExpandWidth(bool expand) { return new GUILayoutOption(GUILayoutOption.Kind.ExpandWidth, expand ? 1f : 0f); }
        public static GUILayoutOption ExpandHeight(bool expand) { return new GUILayoutOption(GUILayoutOption.Kind.ExpandHeight, expand ? 1f : 0f); }

        // --- labels and boxes

        public static void Label(string text, params GUILayoutOption[] options) { GUI.Labelled(GUIContent.Of(text)); }
        public static void Label(Texture image, params GUILayoutOption[] options) { GUI.Labelled(GUIContent.Of(image)); }
        public static void Label(GUIContent content, params GUILayoutOption[] options) { GUI.Labelled(content); }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Labelled(GUIContent.Of(text)); }
        public static void Label(Texture image, GUIStyle style, params GUILayoutOption[] options) { GUI.Labelled(GUIContent.Of(image)); }
        public static void Label(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { GUI.Labelled(content); }

        public static void Box(string text, params GUILayoutOption[] options) { GUI.Labelled(GUIContent.Of(text)); }
        public static void Box(Texture image, params GUILayoutOption[] options) { GUI.Labelled(GUIContent.Of(image)); }
        public static void Box(GUIContent content, params GUILayoutOption[] options) { GUI.Labelled(content); }
        public static void Box(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Labelled(GUIContent.Of(text)); }
        public static void Box(Texture image, GUIStyle style, params GUILayoutOption[] options) { GUI.Labelled(GUIContent.Of(image)); }
        public static void Box(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { GUI.Labelled(content); }

        // --- buttons

        public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Clicked(GUIContent.Of(text)); }
        public static bool Button(Texture image, params GUILayoutOption[] options) { return GUI.Clicked(GUIContent.Of(image)); }
        public static bool Button(GUIContent content, params GUILayoutOption[] options) { return GUI.Clicked(content); }
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.Clicked(GUIContent.Of(text)); }
        public static bool Button(Texture image, GUIStyle style, params GUILayoutOption[] options) { return GUI.Clicked(GUIContent.Of(image)); }
        public static bool Button(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { return GUI.Clicked(content); }

        public static bool RepeatButton(string text, params GUILayoutOption[] options) { return GUI.Clicked(GUIContent.Of(text)); }
        public static bool RepeatButton(Texture image, params GUILayoutOption[] options) { return GUI.Clicked(GUIContent.Of(image)); }
        public static bool RepeatButton(GUIContent content, params GUILayoutOption[] options) { return GUI.Clicked(content); }
        public static bool RepeatButton(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.Clicked(GUIContent.Of(text)); }
        public static bool RepeatButton(Texture image, GUIStyle style, params GUILayoutOption[] options) { return GUI.Clicked(GUIContent.Of(image)); }
        public static bool RepeatButton(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { return GUI.Clicked(content); }

        public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return value != GUI.Clicked(GUIContent.Of(text)); }
        public static bool Toggle(bool value, Texture image, params GUILayoutOption[] options) { return value != GUI.Clicked(GUIContent.Of(image)); }
        public static bool Toggle(bool value, GUIContent content, params GUILayoutOption[] options) { return value != GUI.Clicked(content); }
        public static bool Toggle(bool value, string text, GUIStyle style, params GUILayoutOption[] options) { return value != GUI.Clicked(GUIContent.Of(text)); }
        public static bool Toggle(bool value, Texture image, GUIStyle style, params GUILayoutOption[] options) { return value != GUI.Clicked(GUIContent.Of(image)); }
        public static bool Toggle(bool value, GUIContent content, GUIStyle style, params GUILayoutOption[] options) { return value != GUI.Clicked(content); }

        public static int Toolbar(int selected, string[] texts, params GUILayoutOption[] options) { return GUI.Chosen(selected, GUI.Contents(texts)); }
        public static int Toolbar(int selected, Texture[] images, params GUILayoutOption[] options) { return GUI.Chosen(selected, GUI.Contents(images)); }
        public static int Toolbar(int selected, GUIContent[] contents, params GUILayoutOption[] options) { return GUI.Chosen(selected, contents); }
        public static int Toolbar(int selected, string[] texts, GUIStyle style, params GUILayoutOption[] options) { return GUI.Chosen(selected, GUI.Contents(texts)); }
        public static int Toolbar(int selected, GUIContent[] contents, GUIStyle style, params GUILayoutOption[] options) { return GUI.Chosen(selected, contents); }

        public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] options) { return GUI.Chosen(selected, GUI.Contents(texts)); }
        public static int SelectionGrid(int selected, Texture[] images, int xCount, params GUILayoutOption[] options) { return GUI.Chosen(selected, GUI.Contents(images)); }
        public static int SelectionGrid(int selected, GUIContent[] content, int xCount, params GUILayoutOption[] options) { return GUI.Chosen(selected, content); }
        public static int SelectionGrid(int selected, string[] texts, int xCount, GUIStyle style, params GUILayoutOption[] options) { return GUI.Chosen(selected, GUI.Contents(texts)); }
        public static int SelectionGrid(int selected, GUIContent[] contents, int xCount, GUIStyle style, params GUILayoutOption[] options) { return GUI.Chosen(selected, contents); }

        // --- text and sliders

        public static string TextField(string text, params GUILayoutOption[] options) { return GUI.Typed(text); }
        public static string TextField(string text, int maxLength, params GUILayoutOption[] options) { return GUI.Cut(GUI.Typed(text), maxLength); }
        public static string TextField(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.Typed(text); }
        public static string TextField(string text, int maxLength, GUIStyle style, params GUILayoutOption[] options) { return GUI.Cut(GUI.Typed(text), maxLength); }

        public static string TextArea(string text, params GUILayoutOption[] options) { return GUI.Typed(text); }
        public static string TextArea(string text, int maxLength, params GUILayoutOption[] options) { return GUI.Cut(GUI.Typed(text), maxLength); }
        public static string TextArea(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.Typed(text); }
        public static string TextArea(string text, int maxLength, GUIStyle style, params GUILayoutOption[] options) { return GUI.Cut(GUI.Typed(text), maxLength); }

        public static string PasswordField(string password, char maskChar, params GUILayoutOption[] options) { return GUI.Typed(password); }
        public static string PasswordField(string password, char maskChar, int maxLength, params GUILayoutOption[] options) { return GUI.Cut(GUI.Typed(password), maxLength); }

        public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) { return GUI.Slide(value, leftValue, rightValue); }
        public static float HorizontalSlider(float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb, params GUILayoutOption[] options) { return GUI.Slide(value, leftValue, rightValue); }
        public static float VerticalSlider(float value, float topValue, float bottomValue, params GUILayoutOption[] options) { return GUI.Slide(value, topValue, bottomValue); }
        public static float VerticalSlider(float value, float topValue, float bottomValue, GUIStyle slider, GUIStyle thumb, params GUILayoutOption[] options) { return GUI.Slide(value, topValue, bottomValue); }

        // --- spacing

        public static void Space(float pixels) {}
        public static void FlexibleSpace() {}

        // --- layout groups

        static void BeginGroup(GUIContent content, GUILayoutOption[] options)
        {
            if (content != null) GUI.Labelled(content);
            GUI.PushFrame(Vector2.zero, GUILayoutUtility.Width(options, GUI.AvailableWidth));
        }

        public static void BeginHorizontal(params GUILayoutOption[] options) { BeginGroup(null, options); }
        public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { BeginGroup(null, options); }
        public static void BeginHorizontal(string text, GUIStyle style, params GUILayoutOption[] options) { BeginGroup(GUIContent.Of(text), options); }
        public static void BeginHorizontal(Texture image, GUIStyle style, params GUILayoutOption[] options) { BeginGroup(GUIContent.Of(image), options); }
        public static void BeginHorizontal(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { BeginGroup(content, options); }
        public static void EndHorizontal() { GUI.PopFrame(); }

        public static void BeginVertical(params GUILayoutOption[] options) { BeginGroup(null, options); }
        public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { BeginGroup(null, options); }
        public static void BeginVertical(string text, GUIStyle style, params GUILayoutOption[] options) { BeginGroup(GUIContent.Of(text), options); }
        public static void BeginVertical(Texture image, GUIStyle style, params GUILayoutOption[] options) { BeginGroup(GUIContent.Of(image), options); }
        public static void BeginVertical(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { BeginGroup(content, options); }
        public static void EndVertical() { GUI.PopFrame(); }

        public static void BeginArea(Rect screenRect) { GUI.PushFrame(screenRect.position, screenRect.width); }
        public static void BeginArea(Rect screenRect, string text) { GUI.Labelled(GUIContent.Of(text)); BeginArea(screenRect); }
        public static void BeginArea(Rect screenRect, Texture image) { BeginArea(screenRect); }
        public static void BeginArea(Rect screenRect, GUIContent content) { GUI.Labelled(content); BeginArea(screenRect); }
        public static void BeginArea(Rect screenRect, GUIStyle style) { BeginArea(screenRect); }
        public static void BeginArea(Rect screenRect, string text, GUIStyle style) { GUI.Labelled(GUIContent.Of(text)); BeginArea(screenRect); }
        public static void BeginArea(Rect screenRect, GUIContent content, GUIStyle style) { GUI.Labelled(content); BeginArea(screenRect); }
        public static void EndArea() { GUI.PopFrame(); }

        /// <summary>The scroll position stays where the code put it (no one drags it here).</summary>
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options)
        {
            GUI.PushFrame(-scrollPosition, GUILayoutUtility.Width(options, GUI.AvailableWidth));
            return scrollPosition;
        }

        public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle style) { return BeginScrollView(scrollPosition); }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle style, params GUILayoutOption[] options) { return BeginScrollView(scrollPosition, options); }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, params GUILayoutOption[] options) { return BeginScrollView(scrollPosition, options); }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar, params GUILayoutOption[] options) { return BeginScrollView(scrollPosition, options); }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar, GUIStyle background, params GUILayoutOption[] options) { return BeginScrollView(scrollPosition, options); }
        public static void EndScrollView() { GUI.PopFrame(); }

        // --- windows

        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options) { return GUI.DoWindow(id, screenRect, func, GUIContent.Of(text)); }
        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, Texture image, params GUILayoutOption[] options) { return GUI.DoWindow(id, screenRect, func, GUIContent.Of(image)); }
        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, GUIContent content, params GUILayoutOption[] options) { return GUI.DoWindow(id, screenRect, func, content); }
        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.DoWindow(id, screenRect, func, GUIContent.Of(text)); }
        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, Texture image, GUIStyle style, params GUILayoutOption[] options) { return GUI.DoWindow(id, screenRect, func, GUIContent.Of(image)); }
        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, GUIContent content, GUIStyle style, params GUILayoutOption[] options) { return GUI.DoWindow(id, screenRect, func, content); }
    }
}
