// Stand-in for SpriteManager 2 (Above and Beyond Software): SpriteBase, AutoSpriteBase, PackedSprite
// and Sprite play frame animations on the frame clock. Without scene data no animation is
// described, so an animation is made on first use with UVAnimation.DefaultFrameCount frames (10) at
// UVAnimation.DefaultFramerate (20 fps): it lasts 0.5 s. Showing a frame past its end lengthens it.
// An animation plays once, then keeps its last frame and calls the completion delegate.
using System;
using System.Collections.Generic;
using UnityEngine;

public class SpriteBase : SpriteRoot
{
    public delegate void AnimCompleteDelegate(SpriteBase sprite);

    protected AnimCompleteDelegate animCompleteDelegate;
    protected bool animating;

    /// <summary>The method called when an animation has played to its end (null for none).</summary>
    public void SetAnimCompleteDelegate(AnimCompleteDelegate del)
    {
        animCompleteDelegate = del;
    }

    public bool IsAnimating()
    {
        return animating;
    }

    public override void OnDestroy()
    {
        animating = false;
        animCompleteDelegate = null;
        base.OnDestroy();
    }

    /// <summary>Ends the playing animation and calls the completion delegate.</summary>
    protected void AnimFinished()
    {
        animating = false;
        AnimCompleteDelegate del = animCompleteDelegate;
        if (del != null) del(this);
    }
}

/// <summary>One frame animation of a sprite: its frames and speed.</summary>
public class UVAnimation
{
    public const int DefaultFrameCount = 10;
    public const float DefaultFramerate = 20f;

    internal readonly string name;
    internal readonly int index;
    internal float framerate = DefaultFramerate;
    /// <summary>How many times the animation repeats after the first play; -1 repeats forever.</summary>
    internal int loopCycles;
    int frameCount = DefaultFrameCount;

    internal UVAnimation(string name, int index)
    {
        this.name = name;
        this.index = index;
    }

    public int GetFrameCount()
    {
        return frameCount;
    }

    internal void CoverFrame(int frame)
    {
        if (frame >= frameCount) frameCount = frame + 1;
    }
}

public class AutoSpriteBase : SpriteBase
{
    readonly List<UVAnimation> anims = new List<UVAnimation>();
    UVAnimation curAnim;
    int curFrame;
    float frameTime;
    int loopsDone;

    /// <summary>The animation of that name.</summary>
    public UVAnimation GetAnim(string name)
    {
        foreach (UVAnimation a in anims)
        {
            if (a.name == name) return a;
        }
        var made = new UVAnimation(name, anims.Count);
        anims.Add(made);
        return made;
    }

    /// <summary>The animation at that index.</summary>
    UVAnimation GetAnim(int index)
    {
        if (index < 0) index = 0;
        foreach (UVAnimation a in anims)
        {
            if (a.index == index) return a;
        }
        var made = new UVAnimation("Anim" + index, index);
        anims.Add(made);
        return made;
    }

    /// <summary>Plays the current animation (the first one when none was shown) from its start.</summary>
    public void PlayAnim()
    {
        PlayAnim(curAnim ?? GetAnim(0));
    }

    public void PlayAnim(int index)
    {
        PlayAnim(GetAnim(index));
    }

    void PlayAnim(UVAnimation anim)
    {
        curAnim = anim;
        curFrame = 0;
        frameTime = 0f;
        loopsDone = 0;
        animating = true;
    }

    /// <summary>Stops the animation and rewinds it to its first frame; no completion call.</summary>
    public void StopAnim()
    {
        animating = false;
        curFrame = 0;
        frameTime = 0f;
    }

    /// <summary>Shows that frame of the current animation (the first when none was shown), as a still picture.</summary>
    public void SetFrame(int frame)
    {
        SetFrame(curAnim ?? GetAnim(0), frame);
    }

    /// <summary>Shows that frame of that animation, as a still picture.</summary>
    public void SetFrame(int anim, int frame)
    {
        SetFrame(GetAnim(anim), frame);
    }

    public void SetFrame(string anim, int frame)
    {
        SetFrame(GetAnim(anim), frame);
    }

    void SetFrame(UVAnimation anim, int frame)
    {
        if (frame < 0) frame = 0;
        anim.CoverFrame(frame);
        animating = false;
        curAnim = anim;
        curFrame = frame;
        frameTime = 0f;
    }

    /// <summary>Moves the current animation to that frame; a playing animation goes on from there.</summary>
    public void SetCurFrame(int frame)
    {
        if (curAnim == null) curAnim = GetAnim(0);
        if (frame < 0) frame = 0;
        curAnim.CoverFrame(frame);
        curFrame = frame;
        frameTime = 0f;
    }

    void Update()
    {
        if (!animating || curAnim == null) return;
        frameTime += Time.deltaTime;
        float step = 1f / Mathf.Max(curAnim.framerate, 0.001f);
        while (animating && frameTime >= step)
        {
            frameTime -= step;
            if (curFrame + 1 < curAnim.GetFrameCount())
            {
                curFrame++;
            }
            else if (curAnim.loopCycles < 0 || loopsDone < curAnim.loopCycles)
            {
                loopsDone++;
                curFrame = 0;
            }
            else
            {
                AnimFinished();
            }
        }
    }
}

public class PackedSprite : AutoSpriteBase
{
}

/// <summary>A sprite showing one rectangle of its texture (set in pixels).</summary>
public class Sprite : SpriteBase
{
}
