/*
 * Plays the bonus-level reveal in _showOpenBonusLevel. It fades a curtain up to 0.6 alpha in 0.1
 * steps per 0.1 seconds, plays a sound chosen by whether the stage index is 0, and steps a level
 * marker over every HorizontalLevel button with a 0.08-second pause each. It then places the bonus
 * marker on the first HorizontalBonus button and runs the light animation until it ends. Finally
 * it fades the curtain out, calls next, and hides the markers. Start hides every element first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OpenBonusLevel : MonoBehaviour
{
	public UISprite _level;

	public UISprite _bonus;

	public UITexture _curtain;

	public GameObject _lights;

	public UISpriteAnimation _ani;

	private void Start()
	{
		_level.gameObject.SetActive(false);
		_bonus.gameObject.SetActive(false);
		_curtain.gameObject.SetActive(false);
		_ani.gameObject.SetActive(false);
		_lights.SetActive(false);
	}

	private void OnDestroy()
	{
		_level = null;
		_bonus = null;
		_curtain = null;
		_ani = null;
		_lights = null;
	}

	public void ShowOpenBonusLevel(List<HorizontalButton> buttons, Action next)
	{
	}

	private IEnumerator _showOpenBonusLevel(List<HorizontalButton> buttons, Action next)
	{
		_curtain.alpha = 0f;
		_curtain.gameObject.SetActive(true);
		while (_curtain.alpha < 0.6f)
		{
			yield return new WaitForSeconds(0.1f);
			_curtain.alpha += 0.1f;
		}
		if (HorizontalStageController.instance != null)
		{
			if (HorizontalStageController.instance.GetCurrentIndex() == 0)
			{
				Speaker.instance.Play(SoundTags.IG_FX_BOUNS_TWENTY);
			}
			else
			{
				Speaker.instance.Play(SoundTags.IG_FX_BOUNS_FIFTEEN);
			}
		}
		yield return new WaitForSeconds(0.2f);
		foreach (HorizontalButton button in buttons)
		{
			// The comparison uses exact runtime types, so subclasses of HorizontalLevel or
			// HorizontalBonus are not matched.
			if (button.GetType() == typeof(HorizontalLevel))
			{
				_level.transform.position = button.GetGlobalButtonPosition();
				if (!_level.gameObject.activeSelf)
				{
					_level.gameObject.SetActive(true);
				}
				yield return new WaitForSeconds(0.08f);
			}
		}
		_level.gameObject.SetActive(false);
		yield return new WaitForSeconds(0.2f);
		foreach (HorizontalButton button2 in buttons)
		{
			if (button2.GetType() == typeof(HorizontalBonus))
			{
				_bonus.transform.position = button2.GetGlobalButtonPosition();
				_bonus.gameObject.SetActive(true);
				Speaker.instance.Play(SoundTags.IG_FX_BONUS_OPEN);
				break;
			}
		}
		// The bonus marker is active only if a HorizontalBonus button was found, so the light
		// animation runs only in that case.
		if (_bonus.gameObject.activeSelf)
		{
			_lights.SetActive(true);
			_ani.gameObject.SetActive(true);
			_ani.Start();
			while (_ani.isPlaying)
			{
				yield return null;
			}
			_lights.SetActive(false);
			_ani.gameObject.SetActive(false);
		}
		while (_curtain.alpha > 0f)
		{
			yield return new WaitForSeconds(0.1f);
			_curtain.alpha -= 0.1f;
		}
		if (next != null)
		{
			next();
		}
		_bonus.gameObject.SetActive(false);
		_curtain.gameObject.SetActive(false);
	}
}
