/*
 * A boss animated through an Animator. Each hit runs the base damage handling and then jumps to
 * the hurt state. A weak-point hit also plays a sprite effect that disables itself when done. On
 * clear, the body and weak point are hidden and a dummy animation runs for 0.2 + 0.3 s while
 * Jewel.readyCount is raised by one. Showing the weak point and setting the exposed-effect alpha
 * are overridden to do nothing.
 */
using System;
using System.Collections;
using UnityEngine;

public class Roboot : Boss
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
    [SerializeField]
    private Animator _animator;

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
    }

    IEnumerator _animEyes()
    {
        // A blink: wait a random 3 to 6 s, show frame 1 for 0.2 s, reopen, then restart itself by
        // name.
        yield return new WaitForSeconds(UnityEngine.Random.Range(3f, 6f));
        _eyes.SetFrame(0, 1);
        yield return new WaitForSeconds(0.2f);
        _eyes.SetFrame(0, 0);

        StartCoroutine("_animEyes");
    }

    public IEnumerator _delay(float time, Action next)
    {
        yield return new WaitForSeconds(time);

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
    }

    public override void AnimTakeDamage(bool isWeakPoint)
    {
        // The base reaction runs first; Animator.Play then moves straight to the hurt state.
        base.AnimTakeDamage(isWeakPoint);
        _animator.Play("boss_03_hurt");
        if (isWeakPoint)
        {
            _damageEffect.gameObject.SetActive(true);
            _damageEffect.PlayAnim(0);
            _damageEffect.SetAnimCompleteDelegate((anim) =>
            {
                _damageEffect.SetAnimCompleteDelegate(null);
                _damageEffect.gameObject.SetActive(false);
            });
        }
    }

    IEnumerator OnDamageAnimFinshed()
    {
        yield return new WaitForSeconds(1f);
        // Sets the Animator parameter "flag" back to 0 one second after the coroutine starts.
        _animator.SetInteger("flag", 0);
    }

    public override void AnimClear()
    {
        _body.SetActive(false);
        ShowWeakPoint(false);

        // Started by name, so StopCoroutine with the same name can end it.
        StartCoroutine(nameof(_dummyAnim));
    }

    IEnumerator OnClearAnimFinshed()
    {
        yield return new WaitForSeconds(1.5f);
        _body.SetActive(false);
        // This only lowers the count, so whoever starts it must have raised Jewel.readyCount
        // first.
        Jewel.readyCount--;
    }

    IEnumerator _dummyAnim()
    {
        // The count stays raised from here until the effect is hidden 0.5 s later.
        Jewel.readyCount++;
        yield return new WaitForSeconds(0.2f);
        _dummyEffect.gameObject.SetActive(true);
        _dummyEffect.Play("Ninja_dummy");
        // Waits a fixed 0.3 s rather than the clip length, so the effect hides at that point even
        // if the clip is longer.
        yield return new WaitForSeconds(0.3f);
        _dummyEffect.gameObject.SetActive(false);
        Jewel.readyCount--;
    }
}
