// Stand-in for SpriteManager 2 / EZGUI (Above and Beyond Software): SpriteRoot, the base of every
// sprite, keeps its colour, size, pixel rectangle and hidden flag; Rect3D is the clipping rectangle
// in 3D. Nothing is drawn: the sprite's mesh only records the colours it was given.
using UnityEngine;

public class SpriteRoot : MonoBehaviour
{
    /// <summary>The tint of the sprite (the inspector value; SetColor applies it to the mesh).</summary>
    public Color color = Color.white;

    /// <summary>The world size of the sprite. A sprite without scene data is 1 x 1.</summary>
    public float width = 1f;
    public float height = 1f;

    protected bool hidden;
    readonly SpriteMesh mesh = new SpriteMesh();
    internal Vector2 pixelDimensions;
    internal Vector2 lowerLeftPixel;

    /// <summary>The mesh that shows the sprite: it keeps the colours applied to it.</summary>
    public ISpriteMesh spriteMesh { get { return mesh; } }

    public Color Color
    {
        get { return color; }
        set { SetColor(value); }
    }

    protected virtual void Awake()
    {
        mesh.UpdateColors(color);
    }

    public virtual void Start()
    {
        mesh.UpdateColors(color);
    }

    /// <summary>Unity calls this when the object is disabled; a playing animation stands still meanwhile
    /// (Update is not called), so there is nothing to undo here. Subclasses add their own work.</summary>
    protected virtual void OnDisable()
    {
    }

    public virtual void OnDestroy()
    {
    }

    public virtual void SetColor(Color c)
    {
        color = c;
        mesh.UpdateColors(c);
    }

    public void SetSize(float width, float height)
    {
        this.width = width;
        this.height = height;
    }

    /// <summary>The size in texels of the part of the texture shown.</summary>
    public void SetPixelDimensions(int x, int y)
    {
        pixelDimensions = new Vector2(x, y);
    }

    /// <summary>The texel at the lower left of the part of the texture shown.</summary>
    public void SetLowerLeftPixel(int x, int y)
    {
        lowerLeftPixel = new Vector2(x, y);
    }

    public virtual void Hide(bool tf)
    {
        hidden = tf;
    }
}

public interface ISpriteMesh
{
    void UpdateColors(Color color);
}

/// <summary>The four vertex colours of a sprite's quad.</summary>
public class SpriteMesh : ISpriteMesh
{
    internal readonly Color[] vertexColors = { Color.white, Color.white, Color.white, Color.white };

    public void UpdateColors(Color color)
    {
        for (int i = 0; i < vertexColors.Length; i++) vertexColors[i] = color;
    }
}

/// <summary>A rectangle in 3D given by its four corners.</summary>
public struct Rect3D
{
    Vector3 tl, tr, bl, br;

    /// <summary>Sets the rectangle from three corners; the fourth completes the parallelogram.</summary>
    public void FromPoints(Vector3 topLeft, Vector3 topRight, Vector3 bottomLeft)
    {
        tl = topLeft;
        tr = topRight;
        bl = bottomLeft;
        br = topRight + (bottomLeft - topLeft);
    }

    /// <summary>Transforms the corners by the matrix (an affine transform).</summary>
    public void MultFast(Matrix4x4 matrix)
    {
        tl = matrix.MultiplyPoint3x4(tl);
        tr = matrix.MultiplyPoint3x4(tr);
        bl = matrix.MultiplyPoint3x4(bl);
        br = matrix.MultiplyPoint3x4(br);
    }
}
