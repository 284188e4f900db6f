/*
 * A boss that shows image frame 1 for about one second after a hit, and plays a break animation on
 * weak-point hits. _remainTime is both the countdown and the marker that the hurt coroutine is
 * running. A new hit while it is positive only resets it to 1, which makes the hurt frame last
 * longer instead of starting a second coroutine. _showEmotion plays the left and then the right
 * emotion animation 0.5 s apart, both set to the same sprite frame.
 */
using System.Collections;
using UnityEngine;

public class Oni : Boss
{
    [SerializeField]
    private Animation _animLeft;
    [SerializeField]
    private Animation _animRight;
    [SerializeField]
    private PackedSprite _spriteLeft;
    [SerializeField]
    private PackedSprite _spriteRight;
    [SerializeField]
    private Animation _animBreak;

    /// <summary>
    /// Positive only while _animTakeDamage runs; 0 at all other times.
    /// </summary>
    private float _remainTime = 0;

    public override void OnDestroy()
    {
        _animLeft = null;
        _animRight = null;
        _spriteLeft = null;
        _spriteRight = null;
        _animBreak = null;

        base.OnDestroy();
    }

    public override void Init(Stage s, BaseHold b, bool isBisym = false)
    {
        base.Init(s, b, isBisym);
        _animLeft.gameObject.SetActive(false);
        _animRight.gameObject.SetActive(false);
        _animBreak.gameObject.SetActive(false);
    }

    IEnumerator _showEmotion(int frame)
    {
        _animLeft.gameObject.SetActive(true);
        _spriteLeft.SetFrame(0, frame);
        _animLeft.Play("Oni_Emotion");
        yield return new WaitForSeconds(0.5f);
        _animRight.gameObject.SetActive(true);
        _spriteRight.SetFrame(0, frame);
        _animRight.Play("Oni_Emotion");
        // Both sides are hidden once the right clip ends, which is 0.5 s after the left one
        // started.
        yield return new WaitForSeconds(_animRight["Oni_Emotion"].length);
        _animLeft.gameObject.SetActive(false);
        _animRight.gameObject.SetActive(false);

    }

    public override void AnimTakeDamage(bool isWeakPoint)
    {
        // Example: hits at t = 0 and t = 0.6 keep frame 1 up until about t = 1.6.
        if(_remainTime > 0)
        {
            _remainTime = 1;
        }
        else
        {
            StartCoroutine(_animTakeDamage());
        }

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
        yield return new WaitForSeconds(_animBreak["Oni_Break"].length);
        _animBreak.gameObject.SetActive(false);
    }

    IEnumerator _animTakeDamage()
    {
        image.SetFrame(0, 1);
        _remainTime = 1;
        while(_remainTime > 0)
        {
            yield return null;
            // The countdown drops after each yield, so it runs on frame time until it passes zero.
            _remainTime -= Time.deltaTime;
        }
        // The loop ends a little below zero; setting it back to 0 lets the next hit start a new
        // coroutine.
        _remainTime = 0;
        image.SetFrame(0, 0);
    }
}
