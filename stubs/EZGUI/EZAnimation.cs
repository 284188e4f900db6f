// Stand-in for EZGUI (Above and Beyond Software): EZAnimation, the base of the property animations
// (AnimatePosition, AnimateScale, FadeSprite, FadeTextAlpha, Shake, SmoothCrash), its easing
// functions, and EZAnimator, which steps every running animation once a frame on the frame clock.
// After its delay an animation calls its start delegate, takes its start value and moves on;
// after its duration it sets its end value, then calls its completion delegate. Stop() leaves the
// subject where it is, without the completion call; so does the loss of the subject (destroyed).
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class EZAnimation
{
    public enum ANIM_MODE
    {
        /// <summary>From the start value given (else the current value) to the value given.</summary>
        To,
        /// <summary>From the first value given to the second.</summary>
        FromTo,
        /// <summary>From the start value by the value given: added to a position, multiplied into a scale.</summary>
        By,
    }

    public enum EASING_TYPE
    {
        Default,
        Linear,
        QuadraticIn,
        QuadraticInOut,
        QuartInOut,
        ExpoEaseIn,
        CircEaseOut,
        BackIn,
        BackOut,
        ElasticOut,
        SpringIn,
    }

    public delegate void CompletionDelegate(EZAnimation anim);

    /// <summary>The value at `time` of an easing from `start` by `delta` over `duration`.</summary>
    public delegate float Interpolator(float time, float start, float delta, float duration);

    protected ANIM_MODE mode;
    Interpolator interpolator;
    float duration;
    float delay;
    float elapsed;
    bool begun;
    bool isRunning;
    CompletionDelegate startDelegate;
    CompletionDelegate completedDelegate;

    /// <summary>True from Do until the animation ends or is stopped.</summary>
    public bool running
    {
        get { return isRunning; }
    }

    /// <summary>Ends the animation where it is; the completion delegate is not called.</summary>
    public void Stop()
    {
        isRunning = false;
    }

    public static Interpolator GetInterpolator()
    {
        return GetInterpolator(EASING_TYPE.Default);
    }

    public static Interpolator GetInterpolator(EASING_TYPE type)
    {
        switch (type)
        {
            case EASING_TYPE.QuadraticIn: return QuadraticIn;
            case EASING_TYPE.QuadraticInOut: return QuadraticInOut;
            case EASING_TYPE.QuartInOut: return QuartInOut;
            case EASING_TYPE.ExpoEaseIn: return ExpoEaseIn;
            case EASING_TYPE.CircEaseOut: return CircEaseOut;
            case EASING_TYPE.BackIn: return BackIn;
            case EASING_TYPE.BackOut: return BackOut;
            case EASING_TYPE.ElasticOut: return ElasticOut;
            case EASING_TYPE.SpringIn: return SpringIn;
            default: return Linear;
        }
    }

    // --- easing functions

    static float Linear(float t, float b, float c, float d)
    {
        return c * t / d + b;
    }

    static float QuadraticIn(float t, float b, float c, float d)
    {
        t /= d;
        return c * t * t + b;
    }

    static float QuadraticInOut(float t, float b, float c, float d)
    {
        t /= d / 2f;
        if (t < 1f) return c / 2f * t * t + b;
        t -= 1f;
        return -c / 2f * (t * (t - 2f) - 1f) + b;
    }

    static float QuartInOut(float t, float b, float c, float d)
    {
        t /= d / 2f;
        if (t < 1f) return c / 2f * t * t * t * t + b;
        t -= 2f;
        return -c / 2f * (t * t * t * t - 2f) + b;
    }

    static float ExpoEaseIn(float t, float b, float c, float d)
    {
        return t <= 0f ? b : c * Mathf.Pow(2f, 10f * (t / d - 1f)) + b;
    }

    static float CircEaseOut(float t, float b, float c, float d)
    {
        t = t / d - 1f;
        return c * Mathf.Sqrt(Mathf.Max(0f, 1f - t * t)) + b;
    }

    const float BackOvershoot = 1.70158f;

    static float BackIn(float t, float b, float c, float d)
    {
        t /= d;
        return c * t * t * ((BackOvershoot + 1f) * t - BackOvershoot) + b;
    }

    static float BackOut(float t, float b, float c, float d)
    {
        t = t / d - 1f;
        return c * (t * t * ((BackOvershoot + 1f) * t + BackOvershoot) + 1f) + b;
    }

    static float ElasticOut(float t, float b, float c, float d)
    {
        if (t <= 0f) return b;
        t /= d;
        if (t >= 1f) return b + c;
        float period = d * 0.3f;
        float shift = period / 4f;
        return c * Mathf.Pow(2f, -10f * t) * Mathf.Sin((t * d - shift) * (2f * Mathf.PI) / period) + c + b;
    }

    /// <summary>A slow start that swings past the end and settles on it.</summary>
    static float SpringIn(float t, float b, float c, float d)
    {
        t = Mathf.Clamp01(t / d);
        float f = (Mathf.Sin(t * Mathf.PI * (0.2f + 2.5f * t * t * t)) * Mathf.Pow(1f - t, 2.2f) + t) * (1f + 1.2f * (1f - t));
        return c * f + b;
    }

    // --- running

    /// <summary>Hands the animation to the animator; it begins after `delay` seconds.</summary>
    protected void Run(ANIM_MODE mode, Interpolator interp, float duration, float delay, CompletionDelegate startDel, CompletionDelegate del)
    {
        this.mode = mode;
        interpolator = interp ?? GetInterpolator();
        this.duration = Mathf.Max(duration, 0f);
        this.delay = Mathf.Max(delay, 0f);
        startDelegate = startDel;
        completedDelegate = del;
        isRunning = true;
        EZAnimator.instance.Add(this);
    }

    /// <summary>Whether the animated object still exists.</summary>
    protected abstract bool SubjectAlive();

    /// <summary>Takes the start and end values, when the delay is over.</summary>
    protected abstract void Begin();

    /// <summary>Shows the animation at that eased progress (0 at the start, 1 at the end).</summary>
    protected abstract void Apply(float progress, float linearProgress);

    /// <summary>Sets the end value.</summary>
    protected abstract void Finish();

    /// <summary>Advances the animation by one frame's time.</summary>
    internal void Step(float deltaTime)
    {
        if (!isRunning) return;
        if (!SubjectAlive())
        {
            isRunning = false;
            return;
        }
        elapsed += deltaTime;
        if (!begun)
        {
            if (elapsed < delay) return;
            begun = true;
            Begin();
            if (startDelegate != null) startDelegate(this);
            if (!isRunning) return;
        }
        float t = elapsed - delay;
        if (t >= duration)
        {
            Finish();
            isRunning = false;
            if (completedDelegate != null) completedDelegate(this);
            return;
        }
        Apply(interpolator(t, 0f, 1f, duration), t / duration);
    }

    protected static Color LerpColor(Color a, Color b, float t)
    {
        return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
    }
}

/// <summary>Steps the running EZAnimations once a frame (one object for the whole game).</summary>
public class EZAnimator : MonoBehaviour
{
    static EZAnimator inst;
    readonly List<EZAnimation> animations = new List<EZAnimation>();

    public static EZAnimator instance
    {
        get
        {
            if (inst == null)
            {
                var go = new GameObject("EZAnimator");
                DontDestroyOnLoad(go);
                inst = go.AddComponent<EZAnimator>();
            }
            return inst;
        }
    }

    internal void Add(EZAnimation anim)
    {
        animations.Add(anim);
    }

    /// <summary>Stops every running animation (no completion calls).</summary>
    public void StopAll()
    {
        foreach (EZAnimation anim in animations) anim.Stop();
        animations.Clear();
    }

    void Update()
    {
        foreach (EZAnimation anim in animations.ToArray())
        {
            try
            {
                anim.Step(Time.deltaTime);
            }
            catch (Exception e)
            {
                anim.Stop();
                Debug.LogException(e);
            }
        }
        animations.RemoveAll(a => !a.running);
    }
}
