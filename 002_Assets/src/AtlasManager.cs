/*
 * Keeps a singleton list of atlases and finds the one that contains a given sprite name.
 */
using UnityEngine;
using System.Collections.Generic;

public class AtlasManager : MonoBehaviour
{
    [SerializeField]
    private List<UIAtlas> _lstAtlas = new List<UIAtlas>();

    public static AtlasManager instance { get; private set; }
    private void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        _lstAtlas.Clear();
        _lstAtlas = null;
        instance = null;
    }

    /// <summary>
    /// Returns the first atlas, in list order, whose GetSprite finds the name. Returns null when
    /// none matches, or after OnDestroy has cleared the list.
    /// </summary>
    public UIAtlas GetAtlas(string name)
    {
        if (_lstAtlas == null)
            return null;

        foreach (UIAtlas atlas in _lstAtlas)
        {
            if (atlas.GetSprite(name) != null)
                return atlas;
        }
        return null;
    }
}
