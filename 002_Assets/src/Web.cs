/*
 * A boss showing a caged prisoner. After Init, the prisoner animation replays at random 5 to 10 s
 * intervals, and each delayed callback schedules the next one. The image frame follows the
 * progress ratio in three bands. Damage plays the web animation, plus a break effect on weak-point
 * hits. On clear, the lock shakes while three lights turn on 0.5 s apart.
 */
using System;
using System.Collections;
using UnityEngine;

public class Web : Boss
{
    [SerializeField]
    private PackedSprite _prisoner;
    [SerializeField]
    private Animation _animPrisoner;
    [SerializeField]
    private Animation _animWeb;
    [SerializeField]
    private Animation _animBreak;
    [SerializeField]
    private GameObject _lightA;
    [SerializeField]
    private GameObject _lightB;
    [SerializeField]
    private GameObject _lightC;
    [SerializeField]
    private GameObject _lock;

    public override void Init(Stage s, BaseHold b, bool isBisym = false)
    {
        base.Init(s, b, isBisym);
        _animBreak.gameObject.SetActive(false);
        _lightA.gameObject.SetActive(false);
        _lightB.gameObject.SetActive(false);
        _lightC.gameObject.SetActive(false);
        AnimPrizoner();
    }

    public void AnimPrizoner()
    {
        // Each callback starts a new coroutine instead of calling itself directly, so the stack
        // does not grow. The chain ends when Unity stops this object's coroutines.
        StartCoroutine(_delay(UnityEngine.Random.Range(5f, 10f), () =>
        {
            _animPrisoner.Play();
            AnimPrizoner();
        }));
    }

    public IEnumerator _delay(float time, Action next)
    {
        yield return new WaitForSeconds(time);

        if (next != null) next();
    }

    public override void OnDestroy()
    {
        _prisoner = null;
        _animBreak = null;
        _animPrisoner = null;
        _animWeb = null;
        _lightA = null;
        _lightB = null;
        _lightC = null;
        _lock = null;
        base.OnDestroy();
    }

    public override float UpdateProgressBar()
    {
        // Bands: above 0.7 shows frame 0, above 0.3 up to 0.7 shows frame 1, and 0.3 or below
        // shows frame 2. So exactly 0.7 gives frame 1 and exactly 0.3 gives frame 2.
        float ratio = base.UpdateProgressBar();
        if(ratio > 0.7f)
        {
            image.SetFrame(0, 0);
        }
        else if (ratio > 0.3f)
        {
            image.SetFrame(0, 1);
        }
        else
        {
            image.SetFrame(0, 2);
        }
        return ratio;
    }

    public override void AnimTakeDamage(bool isWeakPoint)
    {
        _animWeb.Play();
        if (isWeakPoint)
        {
            StartCoroutine(_breakEffect());
        }
        else
        {

        }
    }

    IEnumerator _breakEffect()
    {
        _animBreak.gameObject.SetActive(true);
        _animBreak.Play("Oni_Break");
        // The break object stays visible for exactly one play of the clip.
        yield return new WaitForSeconds(_animBreak["Oni_Break"].length);
        _animBreak.gameObject.SetActive(false);
    }

    public override void AnimClear()
    {
        ShowWeakPoint(false);
        StartCoroutine(_animClear());

        // Shake.Do is started alongside the light sequence rather than after it.
        Shake.Do(_lock, new Vector3(10, 0, 0), 30f, 2f, 0f, null, null);
    }

    IEnumerator _animClear()
    {
        // Lights come on 0.5, 1.0 and 1.5 s after the clear, and Init hides them again.
        yield return new WaitForSeconds(0.5f);
        _lightA.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        _lightB.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        _lightC.SetActive(true);
    }
}
