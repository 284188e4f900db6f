/*
 * Fades the alpha of a sprite on the same object, an EZGUI PackedSprite or a UISprite depending on
 * _isForEZGUI, by following the shared wave from SineGenerator. Play subscribes UpdateAlpha to the
 * generator's fast, normal or slow channel according to _speed. Each frame the generator calls
 * UpdateAlpha with a value in -1..1, which is mapped into the _min.._max range. Stop unsubscribes
 * and restores the _def alpha. Start plays automatically when _auto is set, and OnEnable reapplies
 * the last play state.
 */
using UnityEngine;
public class SineAlpha : MonoBehaviour
{
	private PackedSprite _packedSprite;
	private UISprite _uiSprite;
	[SerializeField]
	private SinSpeed _speed;
	[SerializeField]
	private float _min;
	[SerializeField]
	private float _max;
	[SerializeField]
	private float _def;
	[SerializeField]
	private bool _auto;
	private bool _playing;
	[SerializeField]
	private bool _isForEZGUI;
	public enum SinSpeed : int
	{
		Slow,
		Normal,
		Fast,
	}

	private void OnDestroy()
	{
		Stop();
		_packedSprite = null;
		_uiSprite = null;
	}

	private void Start()
	{
		if (_isForEZGUI)
		{
			_packedSprite = gameObject.GetComponent<PackedSprite>();
		}
		else
		{
			_uiSprite = gameObject.GetComponent<UISprite>();
		}
		if (_auto)
		{
			Play();
		}
	}

	private void OnEnable()
	{
		if (_playing)
		{
			Play();
		}
		else
		{
			Stop();
		}
	}

	public void Play()
	{
		if (!SineGenerator.instance)
		{
			return;
		}
		// Unsubscribing first keeps at most one UpdateAlpha registration, so calling Play twice
		// does not make the callback fire twice per frame.
		Stop();
		switch (_speed)
		{
		case SinSpeed.Fast:
			SineGenerator.instance.AddFast(UpdateAlpha);
			break;
		case SinSpeed.Normal:
			SineGenerator.instance.AddNormal(UpdateAlpha);
			break;
		case SinSpeed.Slow:
			SineGenerator.instance.AddSlow(UpdateAlpha);
			break;
		}
		_playing = true;
	}

	public bool isPlaying
	{
		get
		{
			return _playing;
		}
	}

	public void Stop()
	{
		if (!SineGenerator.instance)
		{
			return;
		}
		switch (_speed)
		{
		case SinSpeed.Fast:
			SineGenerator.instance.RemoveFast(UpdateAlpha);
			break;
		case SinSpeed.Normal:
			SineGenerator.instance.RemoveNormal(UpdateAlpha);
			break;
		case SinSpeed.Slow:
			SineGenerator.instance.RemoveSlow(UpdateAlpha);
			break;
		}
		if (_isForEZGUI && _packedSprite)
		{
			Color color = _packedSprite.Color;
			color.a = _def;
			_packedSprite.Color = color;
		}
		else if (_uiSprite)
		{
			_uiSprite.alpha = _def;
		}
		_playing = false;
	}

	public void UpdateAlpha(float alpha, bool isRising)
	{
		// Maps -1..1 linearly onto _min.._max: with _min 0.2 and _max 1, amplitude is 0.4 and
		// center 0.6, so -1 gives 0.2 and 1 gives 1.0, and any result above 1 is cut to 1.
		float amplitude = (_max - _min) * 0.5f;
		float center = (_max + _min) * 0.5f;
		if (_isForEZGUI && _packedSprite)
		{
			Color color = _packedSprite.Color;
			color.a = Mathf.Min(center + alpha * amplitude, 1f);
			_packedSprite.Color = color;
		}
		else if (_uiSprite)
		{
			_uiSprite.alpha = Mathf.Min(center + alpha * amplitude, 1f);
		}
	}
}
