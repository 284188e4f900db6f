/*
 * Runs a press-to-fire bomb prompt. ShowBombTrigger enables the button and starts two coroutines
 * that share the _isPushed flag. The first loops the trigger animation and sound until the button
 * sets the flag, then plays the press sequence, shakes the box, plays the effect and calls the
 * callback. The second blinks two star groups in turn and fades them fully in once the flag is
 * set. HideBombTrigger stops the loop sound, disables the button and stops both coroutines, which
 * also drops a callback that has not yet run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BombTrigger : MonoBehaviour
{
	[SerializeField]
	private PackedSprite[] _oddStars;

	[SerializeField]
	private PackedSprite[] _evenStars;

	[SerializeField]
	private PackedSprite _touch;

	[SerializeField]
	private PackedSprite _trigger;

	[SerializeField]
	private GameObject _box;

	[SerializeField]
	private global::UnityEngine.Animation _animEffect;

	[SerializeField]
	private EZUIButton _triggerButton;

	private bool _isPushed;

	public void OnDestroy()
	{
		_oddStars = null;
		_evenStars = null;
		_touch = null;
		_trigger = null;
		_box = null;
		_animEffect = null;
		_triggerButton = null;
	}

	/// <summary>
	/// _isPushed is cleared before the coroutines start, so a press from an earlier prompt cannot
	/// end this one at once.
	/// </summary>
	public void ShowBombTrigger(Action next)
	{
		_isPushed = false;
		_triggerButton.controlIsEnabled = true;
		StartCoroutine(_AnimTrigger(next));
		StartCoroutine(_AnimBlinkStar());
	}

	public void HideBombTrigger()
	{
		if (Speaker.instance.isPlaying(SoundTags.IG_FX_BOMBTRIGGER_A))
		{
			Speaker.instance.StopLoop(SoundTags.IG_FX_BOMBTRIGGER_A);
		}
		_triggerButton.controlIsEnabled = false;
		StopAllCoroutines();
	}

	public void OnButtonPushTrigger()
	{
		_isPushed = true;
	}

	/// <summary>
	/// After the press is seen, the waits of 0.2, 0.5 and 0.2 seconds mean next runs about 0.9
	/// seconds later.
	/// </summary>
	private IEnumerator _AnimTrigger(Action next)
	{
		_trigger.PlayAnim(0);
		Speaker.instance.PlayLoop(SoundTags.IG_FX_BOMBTRIGGER_A);
		while (!_isPushed)
		{
			yield return null;
		}
		Speaker.instance.StopLoop(SoundTags.IG_FX_BOMBTRIGGER_A);
		Speaker.instance.Play(SoundTags.IG_FX_BOMBTRIGGER_B);
		_trigger.StopAnim();
		_trigger.SetFrame(1, 0);
		yield return new WaitForSeconds(0.2f);
		_trigger.SetFrame(1, 1);
		Shake.Do(_box, new Vector3(10f, 0f, 0f), 7f, 0.5f, 0f, null, null);
		yield return new WaitForSeconds(0.5f);
		_animEffect.gameObject.SetActive(true);
		_animEffect.Play();
		_trigger.SetFrame(1, 0);
		yield return new WaitForSeconds(0.2f);
		if (next != null)
		{
			next();
		}
	}

	/// <summary>
	/// The effect object is hidden and every star is set fully transparent before blinking starts.
	/// </summary>
	private IEnumerator _AnimBlinkStar()
	{
		_animEffect.gameObject.SetActive(false);
		foreach (PackedSprite star in _oddStars)
		{
			star.color.a = 0f;
		}
		foreach (PackedSprite star in _evenStars)
		{
			star.color.a = 0f;
		}
		float alphaTime = 0f;
		float oddAlpha = 0f;
		float evenAlpha = 0f;
		// Phase one lasts up to 0.25 seconds and fades only the odd stars. At alphaTime 0 the
		// formula gives sin(270°) = -1, so alpha is 0. At 0.25 it gives sin(360°) = 0, so alpha is
		// 0.5.
		while (true)
		{
			yield return null;
			oddAlpha = 0.5f * Mathf.Sin((360f * alphaTime + 270f) * Mathf.Deg2Rad) + 0.5f;
			evenAlpha = 1f - oddAlpha;
			foreach (PackedSprite star in _oddStars)
			{
				star.color.a = oddAlpha;
			}
			alphaTime += Time.deltaTime;
			if (alphaTime > 0.25f || _isPushed)
			{
				break;
			}
		}
		// Phase two loops with a one-second period. Odd alpha runs 0.5, then 1, then 0, and even
		// alpha is always its complement. Subtracting 1 instead of resetting to 0 keeps the phase
		// continuous.
		while (!_isPushed)
		{
			yield return null;
			oddAlpha = 0.5f * Mathf.Sin((360f * alphaTime + 270f) * Mathf.Deg2Rad) + 0.5f;
			evenAlpha = 1f - oddAlpha;
			foreach (PackedSprite star in _oddStars)
			{
				star.color.a = oddAlpha;
			}
			foreach (PackedSprite star in _evenStars)
			{
				star.color.a = evenAlpha;
			}
			alphaTime += Time.deltaTime;
			if (alphaTime > 1f)
			{
				alphaTime -= 1f;
			}
		}
		// After the press, both alphas rise by 0.08 every 0.1 seconds and are capped at 1.
		// Mathf.Min makes the exact equality test reachable; for example, an alpha of 0.2 reaches
		// 1 after 10 steps, about one second.
		while (true)
		{
			yield return new WaitForSeconds(0.1f);
			if (oddAlpha < 1f)
			{
				oddAlpha += 0.08f;
				oddAlpha = Mathf.Min(oddAlpha, 1f);
			}
			if (evenAlpha < 1f)
			{
				evenAlpha += 0.08f;
				evenAlpha = Mathf.Min(evenAlpha, 1f);
			}
			foreach (PackedSprite star in _oddStars)
			{
				star.color.a = oddAlpha;
			}
			foreach (PackedSprite star in _evenStars)
			{
				star.color.a = evenAlpha;
			}
			if (oddAlpha == 1f && evenAlpha == 1f)
			{
				break;
			}
		}
	}
}
