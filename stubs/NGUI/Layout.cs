// Stand-in for NGUI (Tasharen Entertainment): UIGrid (Reposition lays the children out in cells,
// at start and when repositionNow is set) and the NGUITools helpers the game calls (AddChild,
// FindInParents, FindCameraForLayer, widget colliders).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal }

    public enum Sorting { None, Alphabetic }

    public Arrangement arrangement = Arrangement.Horizontal;
    public Sorting sorting = Sorting.None;
    /// <summary>Cells on a line before the next line starts; 0 for one line.</summary>
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool hideInactive = true;

    /// <summary>Set it to lay the children out on the next frame.</summary>
    public bool repositionNow;

    void Start()
    {
        Reposition();
    }

    void Update()
    {
        if (!repositionNow) return;
        repositionNow = false;
        Reposition();
    }

    /// <summary>
    /// Puts the children in cells: along a line (rightwards, or downwards for a vertical grid), a new
    /// line after maxPerLine cells; inactive children are left out when hideInactive is set.
    /// </summary>
    public void Reposition()
    {
        List<Transform> children = transform.Cast<Transform>()
            .Where(t => !hideInactive || t.gameObject.activeSelf).ToList();
        if (sorting == Sorting.Alphabetic) children = children.OrderBy(t => t.name, System.StringComparer.Ordinal).ToList();
        int x = 0, y = 0;
        foreach (Transform t in children)
        {
            float z = t.localPosition.z;
            t.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * x, -cellHeight * y, z)
                : new Vector3(cellWidth * y, -cellHeight * x, z);
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }
    }
}

public static class NGUITools
{
    /// <summary>A copy of the prefab under the parent, at its origin, on the parent's layer.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = parent != null
            ? Object.Instantiate(prefab, parent.transform, false)
            : Object.Instantiate(prefab);
        if (parent != null)
        {
            Transform t = go.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    /// <summary>
    /// The component on the object or the nearest above it. When there is none and the object is
    /// scene or prefab content (a placeholder), the object answers as GetComponent does there.
    /// </summary>
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null) return null;
        T found = FindExistingInParents<T>(go.transform);
        if (found == null && go.placeholder) found = go.GetComponent<T>();
        return found;
    }

    /// <summary>The component on the transform or the nearest above it, without adding any.</summary>
    internal static T FindExistingInParents<T>(Transform t) where T : Component
    {
        for (; t != null; t = t.parent)
        {
            T c = t.gameObject.GetComponents<T>().FirstOrDefault();
            if (c != null) return c;
        }
        return null;
    }

    /// <summary>The camera that draws that layer: enabled and with the layer in its culling mask.</summary>
    public static Camera FindCameraForLayer(int layer)
    {
        int mask = 1 << layer;
        return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => (c.cullingMask & mask) != 0);
    }

    /// <summary>Adds a box collider the size of the object's widget (or its children's).</summary>
    public static BoxCollider AddWidgetCollider(GameObject go)
    {
        if (go == null) return null;
        BoxCollider box = go.GetComponents<BoxCollider>().FirstOrDefault() ?? go.AddComponent<BoxCollider>();
        UpdateWidgetCollider(go);
        return box;
    }

    /// <summary>Fits the object's box collider to its widget (or to the widgets below it).</summary>
    public static void UpdateWidgetCollider(GameObject go)
    {
        BoxCollider box = go != null ? go.GetComponents<BoxCollider>().FirstOrDefault() : null;
        if (box == null) return;
        UIWidget own = go.GetComponents<UIWidget>().FirstOrDefault();
        if (own != null)
        {
            Vector4 d = own.drawingDimensions;
            box.center = new Vector3((d.x + d.z) * 0.5f, (d.y + d.w) * 0.5f, 0f);
            box.size = new Vector3(d.z - d.x, d.w - d.y, 0f);
            return;
        }
        bool any = false;
        var bounds = new Bounds();
        foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>())
        {
            foreach (Vector3 corner in w.localCorners)
            {
                Vector3 p = go.transform.InverseTransformPoint(w.transform.TransformPoint(corner));
                if (!any) bounds = new Bounds(p, Vector3.zero);
                else bounds.Encapsulate(p);
                any = true;
            }
        }
        if (!any) return;
        box.center = bounds.center;
        box.size = new Vector3(bounds.size.x, bounds.size.y, 0f);
    }
}
