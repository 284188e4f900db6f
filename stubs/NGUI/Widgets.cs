// Stand-in for NGUI (Tasharen Entertainment): UIRect, UIWidget, UIBasicSprite, UISprite, UITexture
// and UILabel. Nothing is drawn; widgets keep their values (color, alpha, depth, size, pivot),
// sprites keep their sprite name, atlas and fill, labels keep their text and measure it.
using System.Linq;
using UnityEngine;

public class UIRect : MonoBehaviour
{
    UIRect mParent;
    bool mParentFound;

    /// <summary>The nearest UIRect above this one in the hierarchy.</summary>
    public UIRect parent
    {
        get
        {
            if (!mParentFound)
            {
                mParentFound = true;
                mParent = null;
                for (Transform t = transform.parent; t != null && mParent == null; t = t.parent)
                {
                    mParent = t.GetComponents<UIRect>().FirstOrDefault();
                }
            }
            return mParent;
        }
    }

    public GameObject cachedGameObject { get { return gameObject; } }

    public virtual float alpha { get; set; } = 1f;

    /// <summary>Forgets the parent found so far: it is looked up again when next asked.</summary>
    public virtual void ParentHasChanged()
    {
        mParentFound = false;
    }

    protected virtual void OnEnable()
    {
        mParentFound = false;
    }

    protected virtual void OnDisable()
    {
        mParentFound = false;
    }
}

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    [SerializeField] Color mColor = Color.white;
    [SerializeField] Pivot mPivot = Pivot.Center;
    [SerializeField] int mWidth = 100;
    [SerializeField] int mHeight = 100;
    [SerializeField] int mDepth;

    Texture mTexture;
    UIPanel mPanel;

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public override float alpha
    {
        get { return mColor.a; }
        set { mColor.a = value; }
    }

    public Pivot pivot
    {
        get { return mPivot; }
        set { mPivot = value; }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public int width
    {
        get { return mWidth; }
        set { mWidth = Mathf.Max(value, 2); }
    }

    public int height
    {
        get { return mHeight; }
        set { mHeight = Mathf.Max(value, 2); }
    }

    public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }

    /// <summary>The share of the widget drawn (x0, y0, x1, y1 from 0 to 1); a progress bar sets it.</summary>
    internal Vector4 drawRegion { get; set; } = new Vector4(0f, 0f, 1f, 1f);

    /// <summary>The drawn rectangle in local space (x0, y0, x1, y1), from the size, pivot and draw region.</summary>
    public virtual Vector4 drawingDimensions
    {
        get
        {
            Vector2 offset = PivotOffset(mPivot);
            float x0 = -offset.x * mWidth, y0 = -offset.y * mHeight;
            Vector4 dr = drawRegion;
            return new Vector4(x0 + dr.x * mWidth, y0 + dr.y * mHeight, x0 + dr.z * mWidth, y0 + dr.w * mHeight);
        }
    }

    public virtual Texture mainTexture
    {
        get { return mTexture; }
        set { mTexture = value; }
    }

    public void SetDimensions(int w, int h)
    {
        width = w;
        height = h;
    }

    /// <summary>Rounds the position to whole pixels (sprites and labels also take their natural size).</summary>
    public virtual void MakePixelPerfect()
    {
        Vector3 pos = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), Mathf.Round(pos.z));
    }

    public override void ParentHasChanged()
    {
        base.ParentHasChanged();
        mPanel = null;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        mPanel = null;
    }

    /// <summary>The four corners in local space: bottom-left, top-left, top-right, bottom-right.</summary>
    internal Vector3[] localCorners
    {
        get
        {
            Vector2 offset = PivotOffset(mPivot);
            float x0 = -offset.x * mWidth, y0 = -offset.y * mHeight;
            float x1 = x0 + mWidth, y1 = y0 + mHeight;
            return new[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
        }
    }

    internal static Vector2 PivotOffset(Pivot pivot)
    {
        float x = pivot == Pivot.TopLeft || pivot == Pivot.Left || pivot == Pivot.BottomLeft ? 0f
            : pivot == Pivot.TopRight || pivot == Pivot.Right || pivot == Pivot.BottomRight ? 1f : 0.5f;
        float y = pivot == Pivot.BottomLeft || pivot == Pivot.Bottom || pivot == Pivot.BottomRight ? 0f
            : pivot == Pivot.TopLeft || pivot == Pivot.Top || pivot == Pivot.TopRight ? 1f : 0.5f;
        return new Vector2(x, y);
    }
}

public class UIBasicSprite : UIWidget
{
    public enum FillDirection { Horizontal, Vertical, Radial90, Radial90RT, Radial90RB, Radial90LT }

    public enum Flip { Nothing, Horizontally, Vertically, Both }

    [SerializeField] FillDirection mFillDirection = FillDirection.Radial90;
    [SerializeField] float mFillAmount = 1f;
    [SerializeField] bool mInvert;
    [SerializeField] Flip mFlip = Flip.Nothing;

    public FillDirection fillDirection
    {
        get { return mFillDirection; }
        set { mFillDirection = value; }
    }

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }

    public bool invert
    {
        get { return mInvert; }
        set { mInvert = value; }
    }

    public Flip flip
    {
        get { return mFlip; }
        set { mFlip = value; }
    }
}

public class UISprite : UIBasicSprite
{
    [SerializeField] string mSpriteName = string.Empty;

    UIAtlas mAtlas;

    /// <summary>The sprite's atlas; a sprite of scene or prefab content has a blank one.</summary>
    public UIAtlas atlas
    {
        get
        {
            if (mAtlas == null && gameObject != null && gameObject.placeholder) mAtlas = UIAtlas.Blank;
            return mAtlas;
        }
        set { mAtlas = value; }
    }

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value ?? string.Empty; }
    }

    public override Texture mainTexture
    {
        get { return base.mainTexture ?? atlas?.texture; }
        set { base.mainTexture = value; }
    }

    /// <summary>The atlas entry of the sprite name, or null.</summary>
    public UISpriteData GetAtlasSprite()
    {
        UIAtlas a = atlas;
        return a == null || string.IsNullOrEmpty(mSpriteName) ? null : a.GetSprite(mSpriteName);
    }

    /// <summary>Takes the size of the sprite in its atlas (when the atlas knows it).</summary>
    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        UISpriteData data = GetAtlasSprite();
        if (data != null && data.width > 0 && data.height > 0) SetDimensions(data.width, data.height);
    }
}

public class UITexture : UIBasicSprite
{
    [SerializeField] Texture mTexture;
    [SerializeField] Material mMat;

    public override Texture mainTexture
    {
        get { return mTexture; }
        set { mTexture = value; }
    }

    public Material material
    {
        get { return mMat; }
        set { mMat = value; }
    }

    /// <summary>Takes the size of its texture.</summary>
    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        Texture tex = mTexture != null ? mTexture : mMat != null ? mMat.mainTexture : null;
        if (tex != null && tex.width > 0 && tex.height > 0) SetDimensions(tex.width, tex.height);
    }
}

public class UILabel : UIWidget
{
    [SerializeField] string mText = string.Empty;
    [SerializeField] int mFontSize = 16;
    [SerializeField] Color mEffectColor = Color.black;
    [SerializeField] NGUIText.Alignment mAlignment = NGUIText.Alignment.Automatic;
    [SerializeField] int mSpacingX;
    [SerializeField] int mSpacingY;

    public string text
    {
        get { return mText; }
        set { mText = value ?? string.Empty; }
    }

    public int fontSize
    {
        get { return mFontSize; }
        set { mFontSize = Mathf.Clamp(value, 0, 256); }
    }

    public Color effectColor
    {
        get { return mEffectColor; }
        set { mEffectColor = value; }
    }

    public NGUIText.Alignment alignment
    {
        get { return mAlignment; }
        set { mAlignment = value; }
    }

    public int spacingX
    {
        get { return mSpacingX; }
        set { mSpacingX = value; }
    }

    public int spacingY
    {
        get { return mSpacingY; }
        set { mSpacingY = value; }
    }

    /// <summary>The size the text takes at the font size and spacing.</summary>
    public Vector2 printedSize { get { return NGUIText.CalculatePrintedSize(mText, mFontSize, mSpacingX, mSpacingY); } }

    /// <summary>Makes the label as large as its printed text.</summary>
    public void AssumeNaturalSize()
    {
        Vector2 size = printedSize;
        SetDimensions(Mathf.CeilToInt(size.x), Mathf.CeilToInt(size.y));
    }

    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        AssumeNaturalSize();
    }
}

/// <summary>Text settings and measuring.</summary>
public static class NGUIText
{
    public enum Alignment { Automatic, Left, Center }

    static readonly System.Text.RegularExpressions.Regex Markup = new System.Text.RegularExpressions.Regex(
        @"\[(?:[0-9a-fA-F]{6}|[0-9a-fA-F]{8}|-|/?[bisuc]|/?sub|/?sup|/url|url=[^\]]*)\]");

    /// <summary>
    /// Width of the longest line and height of all lines: a wide (CJK) character is one font size
    /// across, any other half of it; colour and style markup takes no room.
    /// </summary>
    internal static Vector2 CalculatePrintedSize(string text, int fontSize, int spacingX, int spacingY)
    {
        if (string.IsNullOrEmpty(text)) return Vector2.zero;
        string[] lines = Markup.Replace(text, string.Empty).Split('\n');
        float widest = 0f;
        foreach (string line in lines)
        {
            float w = 0f;
            foreach (char c in line.TrimEnd('\r')) w += (c >= 0x1100 ? fontSize : fontSize * 0.5f) + spacingX;
            if (line.Length > 0) w -= spacingX;
            widest = Mathf.Max(widest, w);
        }
        return new Vector2(widest, lines.Length * fontSize + (lines.Length - 1) * spacingY);
    }
}
