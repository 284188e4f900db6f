/*
 * Shows a firefly whose sprite frame and light object follow a lighten level from 0 to 2. Setting
 * isDamaged swaps the sprite for a damaged object. StirWings starts a loop that flashes the wing
 * frame every six seconds.
 */
using System.Collections;
using UnityEngine;

public class Firefly : MonoBehaviour
{
	[SerializeField]
	private GameObject _goLight;

	[SerializeField]
	private PackedSprite _sprite;

	[SerializeField]
	private GameObject _damaged;

	private int _curFrame = -1;

	public int curFrame
	{
		get
		{
			return _curFrame;
		}
		set
		{
			if (_curFrame != value)
			{
				_curFrame = value;
				_sprite.SetFrame(_curFrame, 0);
			}
		}
	}

	private const int MaxLighten = 2;

	private int _lighten;

	private bool _isDamaged;

	public int lighten
	{
		get
		{
			return _lighten;
		}
		set
		{
			_lighten = value;
			_lighten = Mathf.Clamp(_lighten, 0, 2);
			// Levels 1 and 2 both use frame 1; only level 2 turns on the light object.
			curFrame = ((_lighten > 0) ? 1 : 0);
			if (_lighten == 2)
			{
				_goLight.SetActive(value: true);
			}
			else
			{
				_goLight.SetActive(value: false);
			}
		}
	}

	public bool isFullLighten
	{
		get
		{
			return _lighten == 2;
		}
	}

	public bool isDamaged
	{
		get
		{
			return _isDamaged;
		}
		set
		{
			_isDamaged = value;
			StopCoroutine("_stirWings");
			_sprite.gameObject.SetActive(!_isDamaged);
			_damaged.SetActive(_isDamaged);
		}
	}

	public void OnDestroy()
	{
		_goLight = null;
		_sprite = null;
		_damaged = null;
	}

	public void StirWings()
	{
		StopCoroutine("_stirWings");
		StartCoroutine(_stirWings());
	}

	private IEnumerator _stirWings()
	{
		yield return new WaitForSeconds(6f);
		_sprite.SetFrame(_curFrame, 1);
		yield return new WaitForSeconds(0.1f);
		_sprite.SetFrame(_curFrame, 0);
		// Restarts itself by name after each 0.1 s flash, so the cycle repeats until it is
		// stopped.
		StartCoroutine("_stirWings");
	}
}
