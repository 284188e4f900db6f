using System;
using UnityEngine;

/// <summary>
/// A full-screen colour laid over everything, faded in or out on the frame clock (scene changes, login).
/// A fade replaces the one running; its callback is called when it ends.
/// </summary>
public class ScreenFade : MonoBehaviour
{
	private static ScreenFade _instance = null;

	// the colour over the screen now, alpha included (clear: nothing over it)
	private static Color _currentColor = Color.clear;
	public static Color CurrentColor
	{
		get { return _currentColor; }
	}

	private Color _color;
	private float _from;
	private float _to;
	private float _duration;
	private float _delay;
	private bool _ignoreTimeScale;
	private float _elapsed;
	private Action _finished;

	/// <summary>
	/// Fades the overlay of that colour from alpha from to alpha to in duration seconds, after delay
	/// (on the unscaled clock with ignoreTimeScale), then calls finished.
	/// </summary>
	public static void Fade(Color color, float from, float to, float duration, float delay, bool ignoreTimeScale, Action finished)
	{
		// Created on first use and kept across scene loads, so a fade started before a scene
		// change keeps drawing after it.
		if (_instance == null)
		{
			var obj = new GameObject("ScreenFade");
			DontDestroyOnLoad(obj);
			_instance = obj.AddComponent<ScreenFade>();
		}
		_instance._color = color;
		_instance._from = from;
		_instance._to = to;
		_instance._duration = duration;
		_instance._delay = delay;
		_instance._ignoreTimeScale = ignoreTimeScale;
		_instance._elapsed = 0f;
		_instance._finished = finished;
		_instance.enabled = true;
		// With a delay the previous colour stays up until the delay has passed. Without one, the
		// start alpha shows at once and does not wait a frame.
		if (delay <= 0f)
			_currentColor = new Color(color.r, color.g, color.b, from);
	}

	private void Update()
	{
		_elapsed += _ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		// Time into the fade proper. For example, delay 0.5 and elapsed 0.8 give t = 0.3, which is
		// halfway with duration 0.6.
		float t = _elapsed - _delay;
		if (t < 0f)
			return;
		// A zero or negative duration jumps straight to the end alpha. Mathf.Lerp clamps t to
		// 0..1, so the last frame lands exactly on to.
		float alpha = _duration > 0f ? Mathf.Lerp(_from, _to, t / _duration) : _to;
		_currentColor = new Color(_color.r, _color.g, _color.b, alpha);
		if (t < _duration)
			return;

		// Disabled and cleared before the callback runs. That lets the callback start another fade
		// without its new callback being wiped.
		enabled = false;
		Action finished = _finished;
		_finished = null;
		if (finished != null)
			finished();
	}

	private void OnDestroy()
	{
		if (_instance == this)
			_instance = null;
	}
}
