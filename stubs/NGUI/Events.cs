// Stand-in for NGUI (Tasharen Entertainment): EventDelegate lists (a button's call of a script's
// method is serialized, so a prefab's clone calls its own script), and the click as UICamera
// delivers it. UICamera.Click(go) is the one entry the host uses to click an object: it sends
// OnClick to the object's scripts as NGUI does, which reaches UIButton (its onClick list),
// UIEventTrigger, UIEventListener, UIToggle, UIPlayTween, UIPlayAnimation and the game's own
// OnClick methods.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    [SerializeField] MonoBehaviour mTarget;
    [SerializeField] string mMethodName;
    [NonSerialized] Callback mCallback;

    EventDelegate() {}

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    /// <summary>A call of a method (of any access, with no parameters) of that script.</summary>
    public EventDelegate(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        mMethodName = methodName;
    }

    /// <summary>Runs the call; false when its target is gone or has no such method.</summary>
    public bool Execute()
    {
        if (mCallback != null)
        {
            if (mCallback.Target is UnityEngine.Object owner && owner == null) return false;
            mCallback();
            return true;
        }
        if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;
        for (Type t = mTarget.GetType(); t != null; t = t.BaseType)
        {
            MethodInfo m = t.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            if (m == null) continue;
            m.Invoke(mTarget, null);
            return true;
        }
        Debug.LogError("EventDelegate: " + mTarget.GetType().Name + " has no method " + mMethodName);
        return false;
    }

    /// <summary>Runs every call of the list (as it is when the run starts).</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate del in list.ToArray())
        {
            if (del == null) continue;
            try
            {
                del.Execute();
            }
            catch (Exception e)
            {
                Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
            }
        }
    }

    /// <summary>Makes the list hold that one call.</summary>
    public static void Set(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return;
        list.Clear();
        if (callback != null) list.Add(new EventDelegate(callback));
    }
}

public class UICamera : MonoBehaviour
{
    /// <summary>A touch or the mouse: where it is on the screen.</summary>
    public class MouseOrTouch
    {
        public Vector2 pos;
    }

    static readonly List<UICamera> cameras = new List<UICamera>();

    /// <summary>The camera sending the current event.</summary>
    public static UICamera current;

    /// <summary>The touch of the current event.</summary>
    public static MouseOrTouch currentTouch;

    public static Vector2 lastTouchPosition;

    /// <summary>An object that receives a copy of every click.</summary>
    public GameObject globalTouchListener { get; set; }

    void Awake()
    {
        if (!cameras.Contains(this)) cameras.Add(this);
    }

    void OnDestroy()
    {
        cameras.Remove(this);
        if (current == this) current = null;
    }

    /// <summary>
    /// Clicks the object as a touch on it would: no click when the object is inactive, its collider
    /// or button is switched off, or every UI camera is disabled (the game blocks input so).
    /// Otherwise current and currentTouch are set and OnClick is sent to the object's scripts (and
    /// to a camera's globalTouchListener). True when the click was delivered.
    /// </summary>
    public static bool Click(GameObject go)
    {
        UICamera cam;
        if (!Reaches(go, out cam)) return false;
        Touch(go, cam, () =>
        {
            Send(go, "OnClick", null);
            foreach (UICamera c in cameras.ToArray())
            {
                if (c != null && c.enabled && c.globalTouchListener != null && c.globalTouchListener != go) Send(c.globalTouchListener, "OnClick", null);
            }
        });
        return true;
    }

    static bool Reaches(GameObject go, out UICamera cam)
    {
        cam = null;
        if (go == null || !go.activeInHierarchy) return false;
        Collider col = go.GetComponents<Collider>().FirstOrDefault();
        if (col != null && !col.enabled) return false;
        UIButton button = go.GetComponents<UIButton>().FirstOrDefault();
        if (button != null && !button.switchedOn) return false;
        cameras.RemoveAll(c => c == null);
        List<UICamera> live = cameras.Where(c => c.gameObject.activeInHierarchy).ToList();
        cam = live.FirstOrDefault(c => c.enabled);
        return live.Count == 0 || cam != null;
    }

    /// <summary>Runs the events with current and currentTouch set to a touch on the object.</summary>
    static void Touch(GameObject go, UICamera cam, Action events)
    {
        Camera view = NGUITools.FindCameraForLayer(go.layer);
        Vector2 pos = view != null ? (Vector2)view.WorldToScreenPoint(go.transform.position) : (Vector2)go.transform.position;
        UICamera previous = current;
        MouseOrTouch previousTouch = currentTouch;
        current = cam;
        currentTouch = new MouseOrTouch { pos = pos };
        lastTouchPosition = pos;
        try
        {
            events();
        }
        finally
        {
            current = previous;
            currentTouch = previousTouch;
        }
    }

    /// <summary>The message to the object's scripts; a script's exception is logged, as Unity does.</summary>
    static void Send(GameObject go, string message, object value)
    {
        try
        {
            go.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
        }
        catch (Exception e)
        {
            Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
        }
    }
}

/// <summary>Calls its delegates on the events of its object.</summary>
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    /// <summary>The listener of that object, added when it has none.</summary>
    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponents<UIEventListener>().FirstOrDefault();
        return listener != null ? listener : go.AddComponent<UIEventListener>();
    }

    void OnClick()
    {
        if (onClick != null) onClick(gameObject);
    }
}

/// <summary>Runs its EventDelegate lists on the events of its object.</summary>
public class UIEventTrigger : MonoBehaviour
{
    public static UIEventTrigger current;

    public List<EventDelegate> onClick = new List<EventDelegate>();

    void OnClick()
    {
        UIEventTrigger previous = current;
        current = this;
        try
        {
            EventDelegate.Execute(onClick);
        }
        finally
        {
            current = previous;
        }
    }
}

/// <summary>A button: runs onClick when clicked while enabled, and shows the sprite of its state.</summary>
public class UIButton : MonoBehaviour
{
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();

    [SerializeField] string mNormalSprite;
    [SerializeField] string mHoverSprite;
    [SerializeField] string mPressedSprite;
    [SerializeField] string mDisabledSprite;
    [SerializeField] bool mIsEnabled = true;

    /// <summary>Not switched off by isEnabled (which stands for its collider being off).</summary>
    internal bool switchedOn { get { return mIsEnabled; } }

    /// <summary>Enabled, not switched off, and its collider (if any) enabled.</summary>
    public bool isEnabled
    {
        get
        {
            if (!enabled || !mIsEnabled) return false;
            Collider col = GetComponents<Collider>().FirstOrDefault();
            return col == null || col.enabled;
        }
        set
        {
            mIsEnabled = value;
            Collider col = GetComponents<Collider>().FirstOrDefault();
            if (col != null) col.enabled = value;
            ShowState();
        }
    }

    public string normalSprite
    {
        get { return mNormalSprite; }
        set { mNormalSprite = value; ShowState(); }
    }

    public string hoverSprite
    {
        get { return mHoverSprite; }
        set { mHoverSprite = value; }
    }

    public string pressedSprite
    {
        get { return mPressedSprite; }
        set { mPressedSprite = value; }
    }

    public string disabledSprite
    {
        get { return mDisabledSprite; }
        set { mDisabledSprite = value; ShowState(); }
    }

    /// <summary>Puts the normal or the disabled sprite name on the button's sprite.</summary>
    void ShowState()
    {
        UISprite sprite = GetComponents<UISprite>().FirstOrDefault();
        if (sprite == null) return;
        string name = isEnabled ? mNormalSprite : mDisabledSprite;
        if (!string.IsNullOrEmpty(name)) sprite.spriteName = name;
    }

    void OnClick()
    {
        if (current != null || !isEnabled) return;
        current = this;
        try
        {
            EventDelegate.Execute(onClick);
        }
        finally
        {
            current = null;
        }
    }
}
