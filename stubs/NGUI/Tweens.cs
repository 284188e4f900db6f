// Stand-in for NGUI (Tasharen Entertainment): UITweener and TweenAlpha / TweenPosition / TweenScale /
// TweenRotation move their value from `from` to `to` over `duration` (after `delay`) on the frame
// clock, then stop and run onFinished; UIPlayTween plays the tweens of its object and
// UIPlayAnimation its Animation, then runs onFinished. A tween of scene or prefab content (a
// placeholder) waits until it is played.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UITweener : MonoBehaviour
{
    /// <summary>The tween whose onFinished is running.</summary>
    public static UITweener current;

    public float delay;
    public float duration = 1f;

    [NonSerialized] public List<EventDelegate> onFinished = new List<EventDelegate>();

    float mFactor;
    int mDirection = 1;
    bool mStarted;
    float mStartTime;
    bool mPlayed;

    void Awake()
    {
        if (gameObject.placeholder && !mPlayed) enabled = false;
    }

    void Update()
    {
        Advance(Time.unscaledDeltaTime);
    }

    void Advance(float delta)
    {
        if (!mStarted)
        {
            mStarted = true;
            mStartTime = Time.unscaledTime + delay;
        }
        if (Time.unscaledTime < mStartTime) return;
        mFactor += duration > 0f ? mDirection * delta / duration : mDirection;
        bool done = duration <= 0f || mFactor > 1f || mFactor < 0f;
        if (!done)
        {
            OnUpdate(mFactor, false);
            return;
        }
        mFactor = Mathf.Clamp01(mFactor);
        OnUpdate(mFactor, true);
        enabled = false;
        UITweener previous = current;
        current = this;
        try
        {
            EventDelegate.Execute(onFinished);
        }
        finally
        {
            current = previous;
        }
    }

    /// <summary>Sets the tweened value at that point (0 is from, 1 is to); a bare tweener has none.</summary>
    protected virtual void OnUpdate(float factor, bool isFinished)
    {
    }

    /// <summary>Plays on from where the tween is, towards `to` (forward) or `from`.</summary>
    public void Play(bool forward)
    {
        mDirection = forward ? 1 : -1;
        mPlayed = true;
        enabled = true;
        Advance(0f);
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    /// <summary>Back to the start of the direction it plays in, the delay to wait again.</summary>
    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mDirection < 0 ? 1f : 0f;
        OnUpdate(mFactor, false);
    }

    /// <summary>Makes onFinished that one call.</summary>
    public void SetOnFinished(EventDelegate.Callback del)
    {
        EventDelegate.Set(onFinished, del);
    }

    /// <summary>The tween of that type on the object (added if missing), playing forward from its start.</summary>
    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponents<T>().FirstOrDefault();
        if (comp == null) comp = go.AddComponent<T>();
        comp.mStarted = false;
        comp.duration = duration;
        comp.mFactor = 0f;
        comp.mDirection = 1;
        comp.mPlayed = true;
        comp.enabled = true;
        return comp;
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    float mAlpha = 1f;

    /// <summary>The alpha of the object's widget or panel (or of the first one below it).</summary>
    public float value
    {
        get
        {
            UIRect rect = Target();
            return rect != null ? rect.alpha : mAlpha;
        }
        set
        {
            mAlpha = value;
            UIRect rect = Target();
            if (rect != null) rect.alpha = value;
        }
    }

    UIRect Target()
    {
        return GetComponents<UIRect>().FirstOrDefault() ?? GetComponentsInChildren<UIRect>().FirstOrDefault();
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Mathf.Lerp(from, to, factor);
    }

    /// <summary>Fades the object from its alpha now to that alpha (at once for no duration).</summary>
    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = Begin<TweenAlpha>(go, duration);
        comp.from = comp.value;
        comp.to = alpha;
        if (duration <= 0f)
        {
            comp.OnUpdate(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localPosition = Vector3.Lerp(from, to, factor);
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localScale = Vector3.Lerp(from, to, factor);
    }
}

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, factor));
    }
}

/// <summary>Plays the tweens of its object, when clicked or told to.</summary>
public class UIPlayTween : MonoBehaviour
{
    void OnClick()
    {
        if (enabled) Play(true);
    }

    public void Play(bool forward)
    {
        foreach (UITweener tw in GetComponents<UITweener>()) tw.Play(forward);
    }
}

/// <summary>Plays the Animation of its object (or below it) when clicked, then runs onFinished.</summary>
public class UIPlayAnimation : MonoBehaviour
{
    public string clipName;

    [NonSerialized] public List<EventDelegate> onFinished = new List<EventDelegate>();

    Animation mPlaying;
    bool mWaiting;

    void OnClick()
    {
        if (enabled) Play(true);
    }

    /// <summary>Plays the clip (the default one when no clip name is set); with no Animation, finishes at once.</summary>
    public void Play(bool forward)
    {
        Animation target = GetComponents<Animation>().FirstOrDefault() ?? GetComponentsInChildren<Animation>().FirstOrDefault();
        if (target == null)
        {
            Finish();
            return;
        }
        if (string.IsNullOrEmpty(clipName)) target.Play();
        else target.Play(clipName);
        mPlaying = target;
        mWaiting = true;
    }

    void Update()
    {
        if (!mWaiting || (mPlaying != null && mPlaying.isPlaying)) return;
        mWaiting = false;
        mPlaying = null;
        Finish();
    }

    void Finish()
    {
        EventDelegate.Execute(onFinished);
    }
}
