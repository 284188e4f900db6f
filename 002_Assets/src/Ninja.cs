/*
 * Plays a boss's visual reactions. Init hides the clear, dummy and damage effects. Damage and
 * clear set the animator's "flag" integer to 1 and 2, and timed coroutines later reset the flag or
 * hide objects. The clear and dummy coroutines raise Jewel.readyCount while they run and lower it
 * when they finish.
 */
using UnityEngine;
using System.Collections;
using System;

public class Ninja : Boss
{
	[SerializeField] private GameObject _body = null;

	[SerializeField]
	private PackedSprite _eyes = null;

	[SerializeField]
	private PackedSprite _clearEffect = null;

	[SerializeField]
	private PackedSprite _damageEffect = null;

	[SerializeField]
	private Animation _dummyEffect = null;

	[SerializeField]
	private Animator _animator = null;

	public override void Init(global::Stage s, BaseHold b, bool isBisym = false)
	{
		base.Init(s, b, isBisym);

		_clearEffect.gameObject.SetActive(false);
		_dummyEffect.gameObject.SetActive(false);
		_damageEffect.gameObject.SetActive(false);

		transform.localScale = Vector3.one;
	}

	private void Update()
	{

	}

	IEnumerator _animEyes()
	{
		yield return new WaitForSeconds(UnityEngine.Random.Range(3f, 6f));


		_eyes.SetFrame(0, 1);
		yield return new WaitForSeconds(0.2f);
		_eyes.SetFrame(0, 0);

		// Restarts itself by name, so a blink repeats every 3.2 to 6.2 seconds until it is
		// stopped.
		StartCoroutine("_animEyes");
	}

	public IEnumerator _delay(float time, Action next)
	{
		yield return new WaitForSeconds(time);
		if (next != null)
			next();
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
		// Flag 2 means clear has begun, so hits after that are ignored. Restarting the timer keeps
		// flag at 1 until one second after the last hit.
		if (_body.activeInHierarchy == true && _animator.GetInteger("flag") != 2)
		{
			StopCoroutine("OnDamageAnimFinshed");
			_animator.SetInteger("flag", 1);
			StartCoroutine("OnDamageAnimFinshed");
		}
	}

	IEnumerator OnDamageAnimFinshed()
	{
		yield return new WaitForSeconds(1f);
		_animator.SetInteger("flag", 0);
	}

	public override void AnimClear()
	{
		if (_body.activeInHierarchy == true && _animator.GetInteger("flag") != 2)
		{
			// Stopping the pending reset keeps it from writing 0 over flag 2.
			StopCoroutine("OnDamageAnimFinshed");
			_animator.SetInteger("flag", 2);

			ShowWeakPoint(false);
			// The counter stays raised for 1.5 seconds, until OnClearAnimFinshed hides the body
			// and lowers it.
			Jewel.readyCount++;
			StartCoroutine("OnClearAnimFinshed");
		}
	}

	IEnumerator OnClearAnimFinshed()
	{
		yield return new WaitForSeconds(1.5f);
		_body.SetActive(false);
		Jewel.readyCount--;
	}

	IEnumerator _dummyAnim()
	{
		Jewel.readyCount++;
		yield return new WaitForSeconds(0.2f);
		_dummyEffect.gameObject.SetActive(true);
		_dummyEffect.Play("Ninja_dummy");
		// Waits the clip's full length before hiding the effect.
		yield return new WaitForSeconds(_dummyEffect["Ninja_dummy"].length);
		_dummyEffect.gameObject.SetActive(false);
		Jewel.readyCount--;
	}
}
