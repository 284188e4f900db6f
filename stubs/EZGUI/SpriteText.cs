// Stand-in for EZGUI / SpriteManager 2 (Above and Beyond Software): SpriteText, a text mesh. It keeps
// its text and colour; the fields `text` and `color` are applied to the mesh by UpdateMesh (or at
// once through the Text and Color properties). Without font data every glyph is characterSize wide.
using UnityEngine;

public class SpriteText : MonoBehaviour
{
    /// <summary>The text (set this field and call UpdateMesh, or set Text).</summary>
    public string text = string.Empty;

    /// <summary>The colour (set this field and call UpdateMesh, or set Color).</summary>
    public Color color = Color.white;

    /// <summary>The height of a line in world units; a glyph is as wide.</summary>
    public float characterSize = 1f;

    /// <summary>The advance from one glyph to the next, as a part of characterSize.</summary>
    public float characterSpacing = 1f;

    internal string meshText = string.Empty;
    internal Color meshColor = Color.white;

    public string Text
    {
        get { return text; }
        set
        {
            text = value ?? string.Empty;
            UpdateMesh();
        }
    }

    public Color Color
    {
        get { return color; }
        set
        {
            color = value;
            UpdateMesh();
        }
    }

    /// <summary>The width of the text shown.</summary>
    public float TotalWidth
    {
        get { return GetWidth(meshText); }
    }

    public virtual void Start()
    {
        UpdateMesh();
    }

    /// <summary>Shows the current text in the current colour.</summary>
    public void UpdateMesh()
    {
        meshText = text ?? string.Empty;
        meshColor = color;
    }

    /// <summary>The width that this text would take (its longest line).</summary>
    public float GetWidth(string str)
    {
        if (string.IsNullOrEmpty(str)) return 0f;
        int longest = 0;
        foreach (string line in str.Split('\n'))
        {
            if (line.Length > longest) longest = line.Length;
        }
        // Every character counts as characterSize × characterSpacing wide in this stub, while the
        // real SpriteText measures each glyph from its font.
        return longest * characterSize * characterSpacing;
    }
}
