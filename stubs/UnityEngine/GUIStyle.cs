// Stand-in for Unity's IMGUI styles (Unity engine): GUIStyle, GUIStyleState, GUISkin, RectOffset
// and GUIContent keep their values; sizes are worked out from the text with a fixed glyph size.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5 }

    public enum FontStyle { Normal = 0, Bold = 1 }

    [Serializable]
    public class RectOffset
    {
        public int left { get; set; }
        public int right { get; set; }
        public int top { get; set; }
        public int bottom { get; set; }
        public int horizontal { get { return left + right; } }
        public int vertical { get { return top + bottom; } }

        public RectOffset() {}

        public RectOffset(int left, int right, int top, int bottom)
        {
            this.left = left;
            this.right = right;
            this.top = top;
            this.bottom = bottom;
        }

        public override string ToString() { return string.Format("RectOffset (l:{0} r:{1} t:{2} b:{3})", left, right, top, bottom); }
    }

    [Serializable]
    public class GUIStyleState
    {
        public Color textColor { get; set; } = Color.black;
    }

    [Serializable]
    public class GUIContent
    {
        public string text { get; set; } = string.Empty;
        public Texture image { get; set; }
        public string tooltip { get; set; } = string.Empty;

        public static GUIContent none { get { return new GUIContent(string.Empty); } }

        public GUIContent() {}
        public GUIContent(string text) : this(text, null, string.Empty) {}
        public GUIContent(Texture image) : this(string.Empty, image, string.Empty) {}
        public GUIContent(string text, Texture image) : this(text, image, string.Empty) {}

        public GUIContent(string text, Texture image, string tooltip)
        {
            this.text = text ?? string.Empty;
            this.image = image;
            this.tooltip = tooltip ?? string.Empty;
        }

        internal static GUIContent Of(string text) { return new GUIContent(text); }
        internal static GUIContent Of(Texture image) { return new GUIContent(image); }
    }

    [Serializable]
    public class GUIStyle
    {
        /// <summary>Width of one character of text, as a share of the font size.</summary>
        const float GlyphWidth = 0.6f;

        public string name { get; set; } = string.Empty;
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public RectOffset margin { get; set; } = new RectOffset();
        public RectOffset padding { get; set; } = new RectOffset();
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; }
        public bool wordWrap { get; set; }
        public bool richText { get; set; } = true;
        public float fixedWidth { get; set; }
        public float fixedHeight { get; set; }
        public bool stretchWidth { get; set; } = true;

        /// <summary>
        /// Line height is 1.2 times the font size, rounded, not the font's own line height as in
        /// Unity.
        /// </summary>
        public float lineHeight { get { return Mathf.Round(FontSize * 1.2f); } }

        float FontSize { get { return fontSize > 0 ? fontSize : 13f; } }

        public static GUIStyle none { get { return new GUIStyle { name = "none", stretchWidth = false }; } }

        public GUIStyle() {}

        /// <summary>The style of that name in the current skin.</summary>
        public static implicit operator GUIStyle(string str) { return GUI.skin.GetStyle(str); }

        /// <summary>Size of the content: its longest line at a fixed glyph width, plus padding.</summary>
        public Vector2 CalcSize(GUIContent content)
        {
            string text = content?.text ?? string.Empty;
            string[] lines = text.Split('\n');
            // Each character counts as 0.6 of the font size, whatever the glyph: "abc" at the
            // default size 13 is 3 × 13 × 0.6 = 23.4 wide before padding. Unity measures the font.
            float w = lines.Max(l => l.Length) * FontSize * GlyphWidth;
            float h = lines.Length * lineHeight;
            if (content?.image != null)
            {
                w += content.image.width;
                h = Math.Max(h, content.image.height);
            }
            w = fixedWidth > 0f ? fixedWidth : w + padding.horizontal;
            h = fixedHeight > 0f ? fixedHeight : h + padding.vertical;
            return new Vector2(w, h);
        }

        /// <summary>Height of the content laid out in that width (wrapping when wordWrap is on).</summary>
        public float CalcHeight(GUIContent content, float width)
        {
            if (fixedHeight > 0f) return fixedHeight;
            string text = content?.text ?? string.Empty;
            // Wrapping counts characters, not word breaks as Unity does: with no padding, width
            // 100 at size 13 holds 100 / 7.8 ≈ 12.8 characters, so a 30-character line takes 3
            // lines.
            float perLine = Math.Max(1f, (width - padding.horizontal) / (FontSize * GlyphWidth));
            int lines = 0;
            foreach (string l in text.Split('\n')) lines += wordWrap ? Math.Max(1, (int)Math.Ceiling(l.Length / perLine)) : 1;
            return lines * lineHeight + padding.vertical;
        }

        public override string ToString() { return "GUIStyle '" + name + "'"; }
    }

    [Serializable]
    public sealed class GUISkin : ScriptableObject
    {
        public GUIStyle box { get; set; } = Named("box", 4);
        public GUIStyle label { get; set; } = Named("label", 2);
        public GUIStyle textField { get; set; } = Named("textfield", 3);
        public GUIStyle textArea { get; set; } = Named("textarea", 3);
        public GUIStyle button { get; set; } = Named("button", 4);
        public GUIStyle toggle { get; set; } = Named("toggle", 3);
        public GUIStyle window { get; set; } = Named("window", 8);
        public GUIStyle scrollView { get; set; } = Named("scrollview", 0);
        public GUIStyle[] customStyles { get; set; } = new GUIStyle[0];

        readonly Dictionary<string, GUIStyle> made = new Dictionary<string, GUIStyle>(StringComparer.OrdinalIgnoreCase);

        static GUIStyle Named(string name, int pad)
        {
            return new GUIStyle { name = name, padding = new RectOffset(pad, pad, pad, pad), margin = new RectOffset(4, 4, 4, 4) };
        }

        IEnumerable<GUIStyle> All()
        {
            return new[]
            {
                box, label, textField, textArea, button, toggle, window, scrollView,
            }.Concat(customStyles ?? new GUIStyle[0]).Where(s => s != null);
        }

        /// <summary>The style of that name (case ignored), or null.</summary>
        public GUIStyle FindStyle(string styleName)
        {
            return All().FirstOrDefault(s => string.Equals(s.name, styleName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The style of that name; a style the missing skin content would hold is made blank, once.</summary>
        public GUIStyle GetStyle(string styleName)
        {
            GUIStyle s = FindStyle(styleName);
            if (s != null) return s;
            // An unknown name gets a blank style, made once and reused, where Unity logs a warning
            // and returns its error style.
            if (!made.TryGetValue(styleName ?? string.Empty, out s))
            {
                s = new GUIStyle { name = styleName ?? string.Empty };
                made[s.name] = s;
            }
            return s;
        }
    }
}
