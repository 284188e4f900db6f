/*
 * Plays a group of Unity Animation components as one effect, together with spline trails, particle
 * emitters and objects whose alpha can be faded. Start records each animated transform's local
 * position and the longest clip length, then turns trail emission off and plays at once if
 * _playAutomatically is set. Play turns emission back on and starts every animation. ResetPosition
 * puts each transform back at its recorded position by index, so it relies on Start having filled
 * _positions in the same order as _animations.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TrailAnimation : MonoBehaviour
{
	public PackedSprite _star;

	[SerializeField]
	private float _animLength;

	public bool _playAutomatically;

	public Animation[] _animations;

	public ParticleEmitter[] _emitters;

	public SplineTrailRenderer[] _trails;

	public List<GameObject> _alphaObjects = new List<GameObject>();

	public List<SplineTrailRenderer> _trailNormals = new List<SplineTrailRenderer>();

	public List<Vector3> _positions = new List<Vector3>();

	public void SetAlpha(float value)
	{
		if (_alphaObjects.Count > 0)
		{
			foreach (GameObject alphaObject in _alphaObjects)
			{
				// Only the alpha channel is replaced; the material's RGB stays as it was.
				Color color = alphaObject.GetComponent<MeshRenderer>().material.color;
				color.a = value;
				alphaObject.GetComponent<MeshRenderer>().material.color = color;
			}
		}
		if (_trailNormals.Count <= 0)
		{
			return;
		}
		foreach (SplineTrailRenderer trailNormal in _trailNormals)
		{
			// Trail fading works through the alpha of the vertex color rather than a material.
			trailNormal.vertexColor.a = value;
		}
	}

	private void Start()
	{
		Animation[] animations = _animations;
		foreach (Animation animation in animations)
		{
			_positions.Add(animation.transform.localPosition);
			// The length is the longest clip, starting from the serialized value. For example,
			// clips of 1.2 and 2.0 seconds give 2.0 unless the inspector value is larger.
			_animLength = Mathf.Max(animation.clip.length, _animLength);
		}
		SetTrails(emit: false);
		if (_playAutomatically)
		{
			Play();
		}
	}

	public float length
	{
		get
		{
			return _animLength;
		}
	}

	public void Play()
	{
		SetTrails(emit: true);
		Animation[] animations = _animations;
		foreach (Animation animation in animations)
		{
			animation.Play();
		}
	}

	private void OnDestroy()
	{
		_star = null;
		_positions.Clear();
		_animations = null;
		_emitters = null;
		_trails = null;
	}

	public void SetTrails(bool emit)
	{
		SplineTrailRenderer[] trails = _trails;
		foreach (SplineTrailRenderer splineTrailRenderer in trails)
		{
			splineTrailRenderer.emit = emit;
		}
	}

	private void OnDisable()
	{
		if (_emitters == null)
		{
			return;
		}
		ParticleEmitter[] emitters = _emitters;
		foreach (ParticleEmitter particleEmitter in emitters)
		{
			// Null entries are skipped, so an emitter that has been destroyed does not stop the
			// others from being cleared.
			if (particleEmitter != null)
			{
				particleEmitter.ClearParticles();
			}
		}
	}

	public void Clear()
	{
		SplineTrailRenderer[] trails = _trails;
		foreach (SplineTrailRenderer splineTrailRenderer in trails)
		{
			splineTrailRenderer.Clear();
		}
	}

	public void ResetPosition()
	{
		for (int i = 0; i < _animations.Length; i++)
		{
			// Index i must match the order in which Start added positions.
			_animations[i].transform.localPosition = _positions[i];
		}
	}
}
