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

        /// <summary>A rect for content in that style: the options' width else the frame's, the options' height else the content's.</summary>
        public static Rect GetRect(GUIContent content, GUIStyle style, params GUILayoutOption[] options)
        {
            Vector2 size = (style ?? GUIStyle.none).CalcSize(content);
            float width = Width(options, style != null && style.stretchWidth ? GUI.AvailableWidth : size.x);
            float height = Height(options, style != null && style.wordWrap ? style.CalcHeight(content, width) : size.y);
            // The rect always lies at 0,0 and no control moves the next one along, while Unity's
            // layout places each rect after the controls before it.
            return new Rect(0f, 0f, width, height);
        }

        public static Rect GetRect(float width, float height, GUIStyle style) { return GetRect(width, height, style, null); }

        public static Rect GetRect(float width, float height, GUIStyle style, params GUILayoutOption[] options)
        {
            return new Rect(0f, 0f, Width(options, width), Height(options, height));
        }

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
        /// <summary>
        /// The stub stores ExpandWidth and ExpandHeight, but Width and Height never read them, so
        /// they change no size here, unlike Unity's layout.
        /// </summary>
        public static GUILayoutOption ExpandWidth(bool expand) { return new GUILayoutOption(GUILayoutOption.Kind.ExpandWidth, expand ? 1f : 0f); }
        public static GUILayoutOption ExpandHeight(bool expand) { return new GUILayoutOption(GUILayoutOption.Kind.ExpandHeight, expand ? 1f : 0f); }

        // --- labels and boxes

        public static void Label(string text, params GUILayoutOption[] options) { GUI.Labelled(GUIContent.Of(text)); }
        public static void Label(Texture image, params GUILayoutOption[] options) { GUI.Labelled(GUIContent.Of(image)); }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Labelled(GUIContent.Of(text)); }

        public static void Box(string text, params GUILayoutOption[] options) { GUI.Labelled(GUIContent.Of(text)); }
        public static void Box(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Labelled(GUIContent.Of(text)); }

        // --- buttons

        public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Clicked(GUIContent.Of(text)); }
        public static bool Button(Texture image, params GUILayoutOption[] options) { return GUI.Clicked(GUIContent.Of(image)); }
        public static bool Button(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { return GUI.Clicked(content); }

        public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return value != GUI.Clicked(GUIContent.Of(text)); }
        public static bool Toggle(bool value, string text, GUIStyle style, params GUILayoutOption[] options) { return value != GUI.Clicked(GUIContent.Of(text)); }
        public static bool Toggle(bool value, Texture image, GUIStyle style, params GUILayoutOption[] options) { return value != GUI.Clicked(GUIContent.Of(image)); }

        // --- text

        public static string TextField(string text, params GUILayoutOption[] options) { return GUI.Typed(text); }
        public static string TextField(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.Typed(text); }

        public static string TextArea(string text, params GUILayoutOption[] options) { return GUI.Typed(text); }

        // --- spacing

        public static void Space(float pixels) {}
        /// <summary>
        /// FlexibleSpace, like Space just above, takes no room here, while Unity's layout reserves
        /// space for both.
        /// </summary>
        public static void FlexibleSpace() {}

        // --- layout groups

        static void BeginGroup(GUIContent content, GUILayoutOption[] options)
        {
            if (content != null) GUI.Labelled(content);
            GUI.PushFrame(Vector2.zero, GUILayoutUtility.Width(options, GUI.AvailableWidth));
        }

        /// <summary>
        /// Horizontal and vertical groups only push a frame of the options' width: the style is
        /// ignored and children are not set out in a row or column.
        /// </summary>
        public static void BeginHorizontal(params GUILayoutOption[] options) { BeginGroup(null, options); }
        public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { BeginGroup(null, options); }
        public static void EndHorizontal() { GUI.PopFrame(); }

        public static void BeginVertical(params GUILayoutOption[] options) { BeginGroup(null, options); }
        public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { BeginGroup(null, options); }
        public static void EndVertical() { GUI.PopFrame(); }

        /// <summary>The scroll position stays where the code put it (no one drags it here).</summary>
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options)
        {
            GUI.PushFrame(-scrollPosition, GUILayoutUtility.Width(options, GUI.AvailableWidth));
            return scrollPosition;
        }

        public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle style) { return BeginScrollView(scrollPosition); }
        public static void EndScrollView() { GUI.PopFrame(); }
    }
}
