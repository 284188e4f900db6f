// Stand-in for NGUI (Tasharen Entertainment), with the game's changes: UIScrollView (virtual Start
// and OnDestroy, MoveRelative returning whether it moved, a virtual RestrictWithinBoundsHandler),
// SpringPanel (Begin with a callback; moves the panel to its target on the frame clock, then calls
// back), UIDragScrollView (finds the scroll view its object belongs to) and UICenterOnChild.
// The content's bounds come from the widgets' sizes and positions.
using System;
using System.Linq;
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical, Unrestricted }

    public enum DragEffect { None, Momentum, MomentumAndSpring }

    /// <summary>isAutoScroll: the content came to rest by itself (momentum) rather than by a touch ending.</summary>
    public delegate void OnDragNotification(bool isAutoScroll);

    public Movement movement = Movement.Horizontal;
    public DragEffect dragEffect = DragEffect.MomentumAndSpring;
    public bool restrictWithinPanel = true;

    /// <summary>Called when a drag of the content ends, and when its momentum runs out.</summary>
    [NonSerialized] public OnDragNotification onDragFinished;

    protected Transform mTrans;
    protected UIPanel mPanel;
    protected Vector3 mMomentum = Vector3.zero;
    protected float mScroll;
    protected bool mShouldMove;
    protected bool mPressed;
    protected bool mDragStarted;

    public UIPanel panel
    {
        get
        {
            if (mPanel == null) mPanel = GetComponent<UIPanel>();
            return mPanel;
        }
    }

    /// <summary>Being dragged by a touch now.</summary>
    public bool isDragging { get { return mPressed && mDragStarted; } }

    /// <summary>How far the content still moves by itself (local units a frame).</summary>
    public Vector3 currentMomentum
    {
        get { return mMomentum; }
        set
        {
            mMomentum = value;
            mShouldMove = true;
        }
    }

    bool canMoveHorizontally { get { return movement == Movement.Horizontal || movement == Movement.Unrestricted; } }

    bool canMoveVertically { get { return movement == Movement.Vertical || movement == Movement.Unrestricted; } }

    void Awake()
    {
        mTrans = transform;
        mPanel = GetComponent<UIPanel>();
    }

    public virtual void Start()
    {
        if (mTrans == null) mTrans = transform;
        if (mPanel == null) mPanel = GetComponent<UIPanel>();
        mShouldMove = ContentExceedsView();
    }

    public virtual void OnDestroy()
    {
        DisableSpring();
        mMomentum = Vector3.zero;
        onDragFinished = null;
    }

    /// <summary>Moves the content by that much (the clip region stays where it is on screen).</summary>
    public virtual bool MoveRelative(Vector3 relative)
    {
        if (relative.sqrMagnitude == 0f) return false;
        Shift(relative);
        return true;
    }

    /// <summary>Scrolls to that place of the content: 0 is its left or top end, 1 its right or bottom end.</summary>
    public virtual void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        Bounds b;
        if (!ContentBounds(out b)) return;
        Vector4 clip = panel.finalClipRegion;
        float hx = clip.z * 0.5f, hy = clip.w * 0.5f;
        float cx = Mathf.Lerp(b.min.x + hx, b.max.x - hx, x);
        float cy = Mathf.Lerp(b.max.y - hy, b.min.y + hy, y);
        Shift(new Vector3(canMoveHorizontally ? clip.x - cx : 0f, canMoveVertically ? clip.y - cy : 0f, 0f));
    }

    /// <summary>Back to the start of the content (its top left).</summary>
    public void ResetPosition()
    {
        mMomentum = Vector3.zero;
        SetDragAmount(0f, 0f, false);
    }

    /// <summary>Brings the content back inside the clip region; true when it had to move.</summary>
    public bool RestrictWithinBounds(bool instant)
    {
        Bounds b;
        if (!ContentBounds(out b)) return false;
        Vector4 clip = panel.finalClipRegion;
        var constraint = Vector3.zero;
        if (canMoveHorizontally) constraint.x = Constrain(b.min.x, b.max.x, clip.x - clip.z * 0.5f, clip.x + clip.z * 0.5f);
        if (canMoveVertically) constraint.y = Constrain(b.min.y, b.max.y, clip.y - clip.w * 0.5f, clip.y + clip.w * 0.5f);
        if (constraint.sqrMagnitude <= 0.1f) return false;
        return RestrictWithinBoundsHandler(constraint, instant);
    }

    /// <summary>Moves the content by the constraint: springing there, or at once.</summary>
    protected virtual bool RestrictWithinBoundsHandler(Vector3 constraint, bool instant)
    {
        if (!instant && dragEffect == DragEffect.MomentumAndSpring)
        {
            Vector3 pos = mTrans.localPosition + constraint;
            pos.x = Mathf.Round(pos.x);
            pos.y = Mathf.Round(pos.y);
            SpringPanel.Begin(panel.gameObject, pos, 13f);
        }
        else
        {
            MoveRelative(constraint);
            mMomentum = Vector3.zero;
            mScroll = 0f;
        }
        return true;
    }

    /// <summary>Stops the spring moving the content, if one is.</summary>
    public void DisableSpring()
    {
        SpringPanel sp = GetComponents<SpringPanel>().FirstOrDefault();
        if (sp != null) sp.enabled = false;
    }

    void LateUpdate()
    {
        if (mPressed || mMomentum.sqrMagnitude < 0.0001f) return;
        Vector3 step = mMomentum;
        mMomentum *= 0.9f;
        MoveRelative(step);
        if (mMomentum.sqrMagnitude < 0.0001f)
        {
            mMomentum = Vector3.zero;
            if (restrictWithinPanel && panel.clipping != UIDrawCall.Clipping.None) RestrictWithinBounds(false);
            if (onDragFinished != null) onDragFinished(true);
        }
    }

    /// <summary>Moves the content and counter-moves the clip offset.</summary>
    void Shift(Vector3 delta)
    {
        if (mTrans == null) mTrans = transform;
        mTrans.localPosition += delta;
        Vector2 offset = panel.clipOffset;
        panel.clipOffset = new Vector2(offset.x - delta.x, offset.y - delta.y);
    }

    /// <summary>The offset that brings [min, max] over [areaMin, areaMax] (or inside it, when smaller).</summary>
    static float Constrain(float min, float max, float areaMin, float areaMax)
    {
        bool larger = max - min > areaMax - areaMin;
        if (larger ? min > areaMin : min < areaMin) return areaMin - min;
        if (larger ? max < areaMax : max > areaMax) return areaMax - max;
        return 0f;
    }

    bool ContentExceedsView()
    {
        Bounds b;
        if (!ContentBounds(out b)) return false;
        Vector4 clip = panel.finalClipRegion;
        return (canMoveHorizontally && b.size.x > clip.z) || (canMoveVertically && b.size.y > clip.w);
    }

    /// <summary>The bounds of the active widgets under the scroll view, in its local space.</summary>
    bool ContentBounds(out Bounds bounds)
    {
        bounds = new Bounds();
        bool any = false;
        foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
        {
            foreach (Vector3 corner in w.localCorners)
            {
                Vector3 p = transform.InverseTransformPoint(w.transform.TransformPoint(corner));
                if (!any) bounds = new Bounds(p, Vector3.zero);
                else bounds.Encapsulate(p);
                any = true;
            }
        }
        return any;
    }
}

public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();

    Vector3 target;
    float strength = 10f;

    [NonSerialized] public OnFinished onFinished;

    Action<SpringPanel> mFinishedWith;

    /// <summary>Springs the object (a scroll view's panel) to that local position.</summary>
    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        return Begin(go, pos, strength, (OnFinished)null);
    }

    /// <summary>Springs the object to that local position, then calls onFinished.</summary>
    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength, OnFinished onFinished)
    {
        SpringPanel sp = go.GetComponents<SpringPanel>().FirstOrDefault();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = onFinished;
        sp.mFinishedWith = null;
        sp.enabled = true;
        return sp;
    }

    /// <summary>Springs the object to that local position, then calls finished with the spring, then onFinished.</summary>
    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength, Action<SpringPanel> finished, OnFinished onFinished)
    {
        SpringPanel sp = Begin(go, pos, strength, onFinished);
        sp.mFinishedWith = finished;
        return sp;
    }

    /// <summary>
    /// Springs the object to that local position, then calls finished, then onFinished (an
    /// OnFinished or null: typed Delegate so that `delegate { }, null` keeps to the form above).
    /// </summary>
    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength, OnFinished finished, Delegate onFinished)
    {
        return Begin(go, pos, strength, finished == null ? (Action<SpringPanel>)null : s => finished(), onFinished as OnFinished);
    }

    void Update()
    {
        Transform t = transform;
        Vector3 before = t.localPosition;
        Vector3 after = Vector3.Lerp(before, target, 1f - Mathf.Exp(-strength * Time.deltaTime));
        bool arrived = (after - target).sqrMagnitude < 0.01f;
        if (arrived) after = target;
        t.localPosition = after;
        UIPanel panel = GetComponents<UIPanel>().FirstOrDefault();
        if (panel != null)
        {
            Vector2 offset = panel.clipOffset;
            panel.clipOffset = new Vector2(offset.x - (after.x - before.x), offset.y - (after.y - before.y));
        }
        if (!arrived) return;
        enabled = false;
        Action<SpringPanel> finishedWith = mFinishedWith;
        OnFinished then = onFinished;
        if (finishedWith != null) finishedWith(this);
        if (then != null) then();
    }
}

/// <summary>Names the scroll view its object belongs to (the nearest above it unless set).</summary>
public class UIDragScrollView : MonoBehaviour
{
    UIScrollView mScroll;

    public UIScrollView scrollView
    {
        get
        {
            if (mScroll == null) mScroll = NGUITools.FindExistingInParents<UIScrollView>(transform);
            return mScroll;
        }
        set { mScroll = value; }
    }
}

/// <summary>Springs its scroll view so that the child nearest the middle is centred.</summary>
public class UICenterOnChild : MonoBehaviour
{
    public float springStrength = 8f;

    [NonSerialized] public SpringPanel.OnFinished onFinished;

    GameObject mCenteredObject;

    /// <summary>The scroll view moved: the nearest one above.</summary>
    public virtual UIScrollView GetScrollView()
    {
        return NGUITools.FindExistingInParents<UIScrollView>(transform);
    }

    void OnEnable()
    {
        Recenter();
    }

    /// <summary>Centres the active child nearest the middle of the view.</summary>
    public void Recenter()
    {
        UIScrollView sv = GetScrollView();
        if (sv == null) return;
        Vector4 clip = sv.panel.finalClipRegion;
        Vector3 middle = sv.transform.TransformPoint(new Vector3(clip.x, clip.y, 0f));
        Transform nearest = null;
        float best = float.MaxValue;
        foreach (Transform child in transform)
        {
            if (!child.gameObject.activeInHierarchy) continue;
            float d = (child.position - middle).sqrMagnitude;
            if (d < best)
            {
                best = d;
                nearest = child;
            }
        }
        if (nearest != null) CenterOn(nearest);
    }

    /// <summary>Springs the scroll view so that target is in the middle of its view.</summary>
    public void CenterOn(Transform target)
    {
        UIScrollView sv = GetScrollView();
        if (sv == null || target == null) return;
        Transform st = sv.transform;
        Vector4 clip = sv.panel.finalClipRegion;
        Vector3 local = st.InverseTransformPoint(target.position);
        var offset = new Vector3(clip.x - local.x, clip.y - local.y, 0f);
        if (sv.movement == UIScrollView.Movement.Horizontal) offset.y = 0f;
        if (sv.movement == UIScrollView.Movement.Vertical) offset.x = 0f;
        mCenteredObject = target.gameObject;
        SpringPanel.Begin(sv.gameObject, st.localPosition + offset, springStrength, onFinished);
    }
}
