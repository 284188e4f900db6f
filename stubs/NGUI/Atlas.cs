// Stand-in for NGUI (Tasharen Entertainment): UIAtlas with its sprite entries (UISpriteData) and
// UIFont. The art is not in the project: an atlas of scene or prefab content is blank and answers
// any sprite name with a blank entry (no size), as a placeholder answers any child.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UISpriteData
{
    public string name = "Sprite";
    public int width;
    public int height;
}

public class UIAtlas : MonoBehaviour
{
    static UIAtlas blank;

    readonly List<UISpriteData> mSprites = new List<UISpriteData>();
    readonly Dictionary<string, UISpriteData> mBlankEntries = new Dictionary<string, UISpriteData>();

    [SerializeField] Material material;

    /// <summary>The blank atlas of sprites whose atlas is missing art (an object outside the scenes).</summary>
    internal static UIAtlas Blank
    {
        get
        {
            if (blank == null)
            {
                var go = new GameObject("Blank Atlas", true) { placeholder = true };
                blank = go.AddComponent<UIAtlas>();
            }
            return blank;
        }
    }

    internal Texture texture { get { return material != null ? material.mainTexture : null; } }

    /// <summary>The entry of that name; a blank atlas makes a blank one.</summary>
    public UISpriteData GetSprite(string name)
    {
        if (string.IsNullOrEmpty(name)) return null;
        UISpriteData found = mSprites.FirstOrDefault(s => s.name == name);
        // A name not found gives null, as in NGUI; only an atlas on a placeholder object makes up
        // a blank entry instead.
        if (found != null || gameObject == null || !gameObject.placeholder) return found;
        if (!mBlankEntries.TryGetValue(name, out found))
        {
            found = new UISpriteData { name = name };
            mBlankEntries[name] = found;
        }
        return found;
    }

    /// <summary>The names of the entries starting with that prefix, in order.</summary>
    internal List<string> GetListOfSprites(string prefix)
    {
        return mSprites.Select(s => s.name).Where(n => string.IsNullOrEmpty(prefix) || n.StartsWith(prefix)).OrderBy(n => n).ToList();
    }
}

/// <summary>A bitmap font asset; labels are measured by their font size (see NGUIText).</summary>
public class UIFont : MonoBehaviour
{
}
