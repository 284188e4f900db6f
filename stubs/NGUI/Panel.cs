// Stand-in for NGUI (Tasharen Entertainment): UIPanel (depth, alpha, sorting, clipping region and
// offset, view size), UIDrawCall's clipping modes, UIRoot (its manual height) and UIAnchor.
// Nothing is drawn or laid out against a real screen.
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
    public enum Clipping { None, TextureMask, AlphaClip }
}

public class UIPanel : UIRect
{
    [SerializeField] int mDepth;
    [SerializeField] float mAlpha = 1f;
    [SerializeField] int mSortingOrder;
    [SerializeField] string mSortingLayerName;
    [SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
    [SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
    [SerializeField] Vector2 mClipOffset = Vector2.zero;
    [SerializeField] Vector2 mClipSoftness = new Vector2(4f, 4f);

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }

    public int sortingOrder
    {
        get { return mSortingOrder; }
        set { mSortingOrder = value; }
    }

    public string sortingLayerName
    {
        get { return mSortingLayerName; }
        set { mSortingLayerName = value; }
    }

    public UIDrawCall.Clipping clipping
    {
        get { return mClipping; }
        set { mClipping = value; }
    }

    /// <summary>The clipping rectangle as set (center x, y and size z, w), before the offset.</summary>
    public Vector4 baseClipRegion
    {
        get { return mClipRange; }
        set { mClipRange = value; }
    }

    public Vector2 clipOffset
    {
        get { return mClipOffset; }
        set { mClipOffset = value; }
    }

    public Vector2 clipSoftness
    {
        get { return mClipSoftness; }
        set { mClipSoftness = value; }
    }

    /// <summary>The region seen through the panel: the clip region moved by the offset, else the view.</summary>
    public Vector4 finalClipRegion
    {
        get
        {
            Vector2 size = GetViewSize();
            if (mClipping == UIDrawCall.Clipping.None) return new Vector4(mClipOffset.x, mClipOffset.y, size.x, size.y);
            return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, size.x, size.y);
        }
    }

    public float width { get { return GetViewSize().x; } }

    public float height { get { return GetViewSize().y; } }

    /// <summary>The size of the clip region, or for an unclipped panel the screen in UI units.</summary>
    public Vector2 GetViewSize()
    {
        if (mClipping != UIDrawCall.Clipping.None) return new Vector2(mClipRange.z, mClipRange.w);
        UIRoot root = NGUITools.FindExistingInParents<UIRoot>(transform);
        // The root's manualHeight is used whatever its scaling style; NGUI's UIRoot also has
        // scaling styles, which this stub lacks.
        float h = root != null ? root.manualHeight : Screen.height;
        float w = Screen.height == 0 ? h : h * Screen.width / Screen.height;
        return new Vector2(w, h);
    }

    /// <summary>Asks the widgets to find their panel again (after they were moved about).</summary>
    public void SetDirty()
    {
        // NGUI rebuilds the panel's draw calls here; this stub has none, so it only makes child
        // widgets find their panel again.
        foreach (UIWidget w in GetComponentsInChildren<UIWidget>(true)) w.ParentHasChanged();
    }
}

public class UIRoot : MonoBehaviour
{
    [SerializeField] int mManualHeight = 720;

    /// <summary>The height of the screen in UI units.</summary>
    public int manualHeight
    {
        get { return mManualHeight; }
        set { mManualHeight = value; }
    }
}

/// <summary>Anchors are laid out by the screen, which there is none of: it keeps its enabled flag.</summary>
public class UIAnchor : MonoBehaviour
{
}
