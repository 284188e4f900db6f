/*
 * Plays one of several configured sprite sequences on a UISprite. ShowAnimation copies the chosen
 * entry's loop count and frame rate, refills the sprite-name list from that entry, and restarts
 * playback. The overload that takes a callback also starts a coroutine that waits while the
 * animation is active and then invokes the callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class LPSpriteAnimation : UISpriteAnimation
{
    public SpriteAniInfo[] _spirteAnimations;

    System.Action ended;

    /// <summary>
    /// Empty override, so the base Start body never runs; the sprite list is built only when
    /// ShowAnimation is called.
    /// </summary>
    public override void Start()
    {
    }

    IEnumerator CheckEndAnimation()
    {
        yield return new WaitForSeconds(1 / framesPerSecond * mSpriteNames.Count * loopCount);

        // Polls once per frame until the base animation clears mActive, so the callback fires
        // after playback really stops.
        while (mActive)
        {
            yield return null;
        }

        if(ended != null)
            ended();
    }

    public void ShowAnimation(int index, System.Action end)
    {
        ShowAnimation(index);

        ended = end;

        StartCoroutine(CheckEndAnimation());
    }

    public void ShowAnimation(int index)
    {
        // An index at or past the end of the array is logged and ignored, leaving the current
        // animation as it was.
        if (index >= _spirteAnimations.Length)
        {
            Logger.LogError("spriteAnimation Index Error!!");
            return;
        }
        loop = true;
        loopCount = _spirteAnimations[index]._loopCount;
        framesPerSecond = _spirteAnimations[index]._frameRate;

        RebuildSpriteList(index);
        Reset();
    }

    void RebuildSpriteList(int index)
    {
        if (mSprite == null) mSprite = GetComponent<UISprite>();
        mSpriteNames.Clear();

        // If there is no sprite or atlas, the name list stays empty after the Clear above.
        if (mSprite != null && mSprite.atlas != null)
        {
            for (int i = 0; i < _spirteAnimations[index]._namePrefix.Length; ++i)
            {
                mSpriteNames.Add(_spirteAnimations[index]._namePrefix[i]);
            }
        }
    }
}
