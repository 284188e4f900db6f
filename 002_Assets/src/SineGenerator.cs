/*
 * Broadcasts three sine waves at different rates to subscribed callbacks once per frame, each with
 * a flag telling whether the value rose since the previous frame. Subscribers join or leave a
 * channel through the Add and Remove pairs. Each of these calls rechecks whether any channel has
 * listeners, enabling the component so Update runs, or else disabling it and resetting the clock
 * and stored values.
 */
using System;
using UnityEngine;
public class SineGenerator : MonoBehaviour
{
	private Action<float, bool> _fast;
	private Action<float, bool> _normal;
	private Action<float, bool> _slow;
	private const float SINE_PERIOD = 1f;
	private const float SINE_SPEED = 2f * Mathf.PI;
	/// <summary>
	/// At zero elapsed time the sine of this offset is about -1, matching the reset value of the
	/// stored values, so each wave starts from its low point.
	/// </summary>
	private const float SINE_OFFSET = 4.712391f;
	private float _elapsedTime;
	private float _fastValue = -1f;
	private float _normalValue = -1f;
	private float _slowValue = -1f;

	public static SineGenerator instance
	{
		get;
		private set;
	}

	private void Awake()
	{
		instance = this;
	}

	private void Start()
	{
		UpdateEnable();
	}

	private void OnDestroy()
	{
		instance = null;
		_fast = null;
		_normal = null;
		_slow = null;
	}

	private void Update()
	{
		_elapsedTime += Time.deltaTime;
		// The clock wraps at one second, so the slow wave makes one cycle per second, normal two
		// and fast three.
		if (_elapsedTime >= SINE_PERIOD)
		{
			_elapsedTime -= SINE_PERIOD;
		}
		float phase = SINE_SPEED * _elapsedTime;
		float value = 0f;
		bool rising = false;
		value = Mathf.Sin(3f * phase + SINE_OFFSET);
		rising = (value > _fastValue);
		_fastValue = value;
		if (_fast != null)
		{
			_fast(_fastValue, rising);
		}
		value = Mathf.Sin(2f * phase + SINE_OFFSET);
		rising = (value > _normalValue);
		_normalValue = value;
		if (_normal != null)
		{
			_normal(_normalValue, rising);
		}
		value = Mathf.Sin(phase + SINE_OFFSET);
		rising = (value > _slowValue);
		_slowValue = value;
		if (_slow != null)
		{
			_slow(_slowValue, rising);
		}
	}

	private void UpdateEnable()
	{
		// Start also runs this, so a generator with no listeners yet turns itself off until the
		// first Add.
		if (_fast != null || _normal != null || _slow != null)
		{
			if (!base.enabled)
			{
				base.enabled = true;
			}
		}
		else if (base.enabled)
		{
			base.enabled = false;
			_elapsedTime = 0f;
			_fastValue = -1f;
			_normalValue = -1f;
			_slowValue = -1f;
		}
	}

	public void AddFast(Action<float, bool> fast)
	{
		_fast += fast;
		UpdateEnable();
	}

	public void RemoveFast(Action<float, bool> fast)
	{
		_fast -= fast;
		UpdateEnable();
	}

	public void AddNormal(Action<float, bool> normal)
	{
		_normal += normal;
		UpdateEnable();
	}

	public void RemoveNormal(Action<float, bool> normal)
	{
		_normal -= normal;
		UpdateEnable();
	}

	public void AddSlow(Action<float, bool> slow)
	{
		_slow += slow;
		UpdateEnable();
	}

	public void RemoveSlow(Action<float, bool> slow)
	{
		_slow -= slow;
		UpdateEnable();
	}
}
