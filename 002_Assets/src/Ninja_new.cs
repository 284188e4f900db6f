/*
 * A boss drawn with a legacy Animation (aie). Update restarts a looping stand clip whenever
 * nothing is playing, so the hurt clip, which plays once, falls back to standing when it ends.
 * Weak-point hits also play a sprite effect that hides itself when it finishes. On clear, the body
 * is hidden and a clear sprite and a dummy animation play. Each of these raises Jewel.readyCount
 * while it runs and lowers it when done.
 */
using System;
using System.Collections;
using UnityEngine;

public class Ninja_new : Boss
{
    [SerializeField]
    private GameObject _body;
    [SerializeField]
    private PackedSprite _eyes;
    [SerializeField]
    private PackedSprite _clearEffect;
    [SerializeField]
    private PackedSprite _damageEffect;
    [SerializeField]
    private Animation _dummyEffect;

    public override void Init(Stage s, BaseHold b, bool isBisym = false)
    {
        base.Init(s, b, isBisym);
        _clearEffect.gameObject.SetActive(false);
        _dummyEffect.gameObject.SetActive(false);
        _damageEffect.gameObject.SetActive(false);
        transform.localScale = Vector3.one;
    }

    void Update()
    {
        if(aie.isPlaying == false)
        {
            // Any clip that finishes, such as the hurt clip played once, is followed by this
            // looping stand clip on the next frame.
            aie.Play("boss_xiaoc_stand");
            aie.wrapMode = WrapMode.Loop;
        }
    }

    IEnumerator _animEyes()
    {
        // A blink: wait a random 3 to 6 s, show frame 1 for 0.2 s, then go back to frame 0.
        yield return new WaitForSeconds(UnityEngine.Random.Range(3f, 6f));
        _eyes.SetFrame(0, 1);
        yield return new WaitForSeconds(0.2f);
        _eyes.SetFrame(0, 0);

        // It restarts itself by name, so the StopCoroutine by name in AnimClear can end the loop.
        StartCoroutine("_animEyes");
    }

    public IEnumerator _delay(float time, Action next)
    {
        yield return new WaitForSeconds(time);

        // A null callback only waits.
        if (next != null) next();
    }

    public override void OnDestroy()
    {
        _eyes = null;
        _clearEffect = null;
        _damageEffect = null;
        _dummyEffect = null;
        base.OnDestroy();
    }

    public override void PlayShowWeakPoint()
    {
    }

    public override void SetExposedEffectAlpha(float a, bool isRising)
    {
        // While any durability is left, the exposed effect is forced invisible; for example,
        // durability 2 with a = 0.8 passes 0 to base.
        if (durability > 0)
        {
            a = 0f;
        }
        base.SetExposedEffectAlpha(a, isRising);
    }

    public override void AnimTakeDamage(bool isWeakPoint)
    {
        aie.Play("boss_xiaoc_weiqu");
        aie.wrapMode = WrapMode.Once;
        if(isWeakPoint)
        {
            _damageEffect.gameObject.SetActive(true);
            _damageEffect.PlayAnim(0);
            // The callback removes itself, so the effect hides after this one play and later plays
            // start fresh.
            _damageEffect.SetAnimCompleteDelegate((anim) =>
            {
                _damageEffect.SetAnimCompleteDelegate(null);
                _damageEffect.gameObject.SetActive(false);
            });
        }
    }

    public override void AnimClear()
    {
        Logger.Log("AnimClear");
        StopCoroutine(nameof(_animEyes));
        ShowWeakPoint(false);
        _body.SetActive(false);
        _clearEffect.gameObject.SetActive(true);
        _clearEffect.PlayAnim(0);
        // Paired with the decrement in the completion callback below, so the count stays up
        // exactly while the clear sprite plays.
        Jewel.readyCount++;

        _clearEffect.SetAnimCompleteDelegate((anim) =>
        {
            Jewel.readyCount--;
            _clearEffect.SetAnimCompleteDelegate(null);
            _clearEffect.gameObject.SetActive(false);
        });

        StartCoroutine(nameof(_dummyAnim));
    }

    IEnumerator _dummyAnim()
    {
        // The count stays raised for the 0.2 s lead-in plus the full length of the Ninja_dummy
        // clip.
        Jewel.readyCount++;
        yield return new WaitForSeconds(0.2f);
        _dummyEffect.gameObject.SetActive(true);
        _dummyEffect.Play("Ninja_dummy");
        yield return new WaitForSeconds(_dummyEffect["Ninja_dummy"].length);
        _dummyEffect.gameObject.SetActive(false);
        Jewel.readyCount--;
    }
}
