// Stand-in for NGUI (Tasharen Entertainment): UIInput (keeps its value; Submit runs onSubmit, the
// host's way to type into a field), UIToggle (keeps its value, one active per group, onChange,
// flips on a click), UIProgressBar / UISlider / UIScrollBar (keep their value, fill the
// foreground widget, onChange).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    /// <summary>The input whose event is running.</summary>
    public static UIInput current;

    /// <summary>The input that has the keyboard focus.</summary>
    static UIInput selection;

    [SerializeField] string mValue = string.Empty;

    [NonSerialized] public List<EventDelegate> onSubmit = new List<EventDelegate>();

    public string value
    {
        get { return mValue; }
        set { mValue = value ?? string.Empty; }
    }

    /// <summary>Whether the input has the keyboard focus.</summary>
    public bool isSelected
    {
        get { return selection == this; }
        set
        {
            if (value) selection = this;
            else if (selection == this) selection = null;
        }
    }

    /// <summary>Ends the typing as the Enter key does: runs onSubmit with current set.</summary>
    public void Submit()
    {
        UIInput previous = current;
        current = this;
        try
        {
            EventDelegate.Execute(onSubmit);
        }
        finally
        {
            current = previous;
        }
    }

    void OnDisable()
    {
        if (selection == this) selection = null;
    }
}

public class UIToggle : MonoBehaviour
{
    /// <summary>The enabled toggles.</summary>
    public static List<UIToggle> list = new List<UIToggle>();

    /// <summary>The toggle whose onChange is running.</summary>
    public static UIToggle current;

    /// <summary>Toggles of one group (not 0) are exclusive: one of them is active.</summary>
    public int group;

    [SerializeField] bool startsActive;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    bool mIsActive;
    bool mStarted;

    /// <summary>The active toggle of that group, or null.</summary>
    public static UIToggle GetActiveToggle(int group)
    {
        return list.FirstOrDefault(t => t != null && t.group == group && t.mIsActive);
    }

    /// <summary>On or off; before the toggle starts, the value it starts with.</summary>
    public bool value
    {
        get { return mStarted ? mIsActive : startsActive; }
        set
        {
            if (!mStarted) startsActive = value;
            else Set(value);
        }
    }

    void OnEnable()
    {
        if (!list.Contains(this)) list.Add(this);
    }

    void OnDisable()
    {
        list.Remove(this);
    }

    void Start()
    {
        mStarted = true;
        mIsActive = !startsActive;
        Set(startsActive);
    }

    void OnClick()
    {
        if (!enabled) return;
        if (group != 0 && mIsActive) return;
        value = !value;
    }

    void Set(bool state)
    {
        if (mIsActive == state) return;
        if (state && group != 0)
        {
            foreach (UIToggle other in list.ToArray())
            {
                if (other != this && other != null && other.group == group && other.mStarted) other.Set(false);
            }
        }
        mIsActive = state;
        UIToggle previous = current;
        current = this;
        try
        {
            EventDelegate.Execute(onChange);
        }
        finally
        {
            current = previous;
        }
    }
}

public class UIProgressBar : MonoBehaviour
{
    [SerializeField] float mValue = 1f;

    UIWidget mFG;

    [NonSerialized] public List<EventDelegate> onChange = new List<EventDelegate>();

    /// <summary>The widget showing the value: a sprite is filled, another widget drawn in part.</summary>
    public UIWidget foregroundWidget
    {
        get { return mFG; }
        set
        {
            mFG = value;
            ShowValue();
        }
    }

    /// <summary>From 0 to 1.</summary>
    public float value
    {
        get { return mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (mValue == v) return;
            mValue = v;
            ShowValue();
            EventDelegate.Execute(onChange);
        }
    }

    protected virtual void ShowValue()
    {
        if (mFG == null) return;
        if (mFG is UIBasicSprite sprite) sprite.fillAmount = mValue;
        else mFG.drawRegion = new Vector4(0f, 0f, mValue, 1f);
    }
}

public class UISlider : UIProgressBar
{
}

public class UIScrollBar : UISlider
{
    [SerializeField] float mSize = 1f;

    /// <summary>The share of the content seen, from 0 to 1: the length of the thumb.</summary>
    public float barSize
    {
        get { return mSize; }
        set { mSize = Mathf.Clamp01(value); }
    }
}
