// Stand-in for EZGUI (Above and Beyond Software): the property animations the game starts with
// Do(...): AnimatePosition and AnimateScale (local position / scale of a GameObject), FadeSprite
// (a sprite's colour), FadeTextAlpha (a SpriteText's alpha), Shake (a back-and-forth of the local
// position) and SmoothCrash (a dying shake of position and rotation). See EZAnimation for timing.
using UnityEngine;

/// <summary>Moves a GameObject's local position.</summary>
public class AnimatePosition : EZAnimation
{
    GameObject subject;
    bool hasStart;
    Vector3 givenStart, given, start, end;

    public static AnimatePosition Do(GameObject sub, ANIM_MODE mode, Vector3 dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del)
    {
        var anim = new AnimatePosition { subject = sub, given = dest };
        anim.Run(mode, interp, dur, delay, startDel, del);
        return anim;
    }

    public static AnimatePosition Do(GameObject sub, ANIM_MODE mode, Vector3 start, Vector3 dest, Interpolator interp, float dur, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
    {
        var anim = new AnimatePosition { subject = sub, hasStart = true, givenStart = start, given = dest };
        anim.Run(mode, interp, dur, delay, startDel, del);
        return anim;
    }

    protected override bool SubjectAlive()
    {
        return subject;
    }

    protected override void Begin()
    {
        start = hasStart ? givenStart : subject.transform.localPosition;
        end = mode == ANIM_MODE.By ? start + given : given;
        subject.transform.localPosition = start;
    }

    protected override void Apply(float progress, float linearProgress)
    {
        subject.transform.localPosition = Vector3.LerpUnclamped(start, end, progress);
    }

    protected override void Finish()
    {
        subject.transform.localPosition = end;
    }
}

/// <summary>Scales a GameObject (its local scale).</summary>
public class AnimateScale : EZAnimation
{
    GameObject subject;
    bool hasStart;
    Vector3 givenStart, given, start, end;

    public static AnimateScale Do(GameObject sub, ANIM_MODE mode, Vector3 dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del)
    {
        var anim = new AnimateScale { subject = sub, given = dest };
        anim.Run(mode, interp, dur, delay, startDel, del);
        return anim;
    }

    public static AnimateScale Do(GameObject sub, ANIM_MODE mode, Vector3 start, Vector3 dest, Interpolator interp, float dur, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
    {
        var anim = new AnimateScale { subject = sub, hasStart = true, givenStart = start, given = dest };
        anim.Run(mode, interp, dur, delay, startDel, del);
        return anim;
    }

    protected override bool SubjectAlive()
    {
        return subject;
    }

    protected override void Begin()
    {
        start = hasStart ? givenStart : subject.transform.localScale;
        end = mode == ANIM_MODE.By ? Vector3.Scale(start, given) : given;
        subject.transform.localScale = start;
    }

    protected override void Apply(float progress, float linearProgress)
    {
        subject.transform.localScale = Vector3.LerpUnclamped(start, end, progress);
    }

    protected override void Finish()
    {
        subject.transform.localScale = end;
    }
}

/// <summary>Changes a sprite's colour (through SetColor).</summary>
public class FadeSprite : EZAnimation
{
    SpriteRoot subject;
    Color given, start, end;

    public static FadeSprite Do(SpriteRoot sprite, ANIM_MODE mode, Color dest, Interpolator interp, float dur, CompletionDelegate del)
    {
        var anim = new FadeSprite { subject = sprite, given = dest };
        anim.Run(mode, interp, dur, 0f, null, del);
        return anim;
    }

    protected override bool SubjectAlive()
    {
        return subject;
    }

    protected override void Begin()
    {
        start = subject.color;
        end = mode == ANIM_MODE.By ? start + given : given;
    }

    protected override void Apply(float progress, float linearProgress)
    {
        subject.SetColor(LerpColor(start, end, progress));
    }

    protected override void Finish()
    {
        subject.SetColor(end);
    }
}

/// <summary>Changes the alpha of a SpriteText, from the start colour's alpha to the end colour's.</summary>
public class FadeTextAlpha : EZAnimation
{
    SpriteText subject;
    float startAlpha, endAlpha;

    public static FadeTextAlpha Do(SpriteText text, ANIM_MODE mode, Color start, Color dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del)
    {
        var anim = new FadeTextAlpha { subject = text, startAlpha = start.a, endAlpha = dest.a };
        anim.Run(mode, interp, dur, delay, startDel, del);
        return anim;
    }

    protected override bool SubjectAlive()
    {
        return subject;
    }

    protected override void Begin()
    {
        if (mode == ANIM_MODE.By) endAlpha = startAlpha + endAlpha;
        SetAlpha(startAlpha);
    }

    protected override void Apply(float progress, float linearProgress)
    {
        SetAlpha(startAlpha + (endAlpha - startAlpha) * progress);
    }

    protected override void Finish()
    {
        SetAlpha(endAlpha);
    }

    void SetAlpha(float a)
    {
        Color c = subject.Color;
        c.a = a;
        subject.Color = c;
    }
}

/// <summary>Shakes a GameObject's local position `oscillations` times by up to `magnitude`, then puts it back.</summary>
public class Shake : EZAnimation
{
    GameObject subject;
    Vector3 magnitude, origin;
    float oscillations;

    public static Shake Do(GameObject sub, Vector3 magnitude, float oscillations, float duration, float delay, CompletionDelegate startDel, CompletionDelegate del)
    {
        var anim = new Shake { subject = sub, magnitude = magnitude, oscillations = oscillations };
        anim.Run(ANIM_MODE.By, null, duration, delay, startDel, del);
        return anim;
    }

    protected override bool SubjectAlive()
    {
        return subject;
    }

    protected override void Begin()
    {
        origin = subject.transform.localPosition;
    }

    protected override void Apply(float progress, float linearProgress)
    {
        subject.transform.localPosition = origin + magnitude * Mathf.Sin(2f * Mathf.PI * oscillations * linearProgress);
    }

    protected override void Finish()
    {
        subject.transform.localPosition = origin;
    }
}

/// <summary>A jolt: the local position and rotation swing (three times) by up to the magnitudes
/// given, dying away over the duration; then both are as before.</summary>
public class SmoothCrash : EZAnimation
{
    const float Swings = 3f;

    GameObject subject;
    Vector3 positionMagnitude, rotationMagnitude, originPosition, originEuler;

    public static SmoothCrash Do(GameObject sub, Vector3 positionMagnitude, Vector3 rotationMagnitude, float duration, float delay, CompletionDelegate startDel, CompletionDelegate del)
    {
        var anim = new SmoothCrash { subject = sub, positionMagnitude = positionMagnitude, rotationMagnitude = rotationMagnitude };
        anim.Run(ANIM_MODE.By, null, duration, delay, startDel, del);
        return anim;
    }

    protected override bool SubjectAlive()
    {
        return subject;
    }

    protected override void Begin()
    {
        originPosition = subject.transform.localPosition;
        originEuler = subject.transform.localEulerAngles;
    }

    protected override void Apply(float progress, float linearProgress)
    {
        float swing = Mathf.Sin(2f * Mathf.PI * Swings * linearProgress) * (1f - linearProgress);
        subject.transform.localPosition = originPosition + positionMagnitude * swing;
        subject.transform.localEulerAngles = originEuler + rotationMagnitude * swing;
    }

    protected override void Finish()
    {
        subject.transform.localPosition = originPosition;
        subject.transform.localEulerAngles = originEuler;
    }
}
