/*
 * Plays a one-shot gold light along a road piece. SetRoadEff moves the effect to a world position,
 * turns the anchor to match the road category and shows it. It then runs a coroutine that plays
 * the clip and hides the anchor once the clip's length has passed. HideRoadEff stops it early, and
 * isPlaying is true while the anchor is active.
 */
using System.Collections;
using UnityEngine;

public class HorizontalRoadEff : MonoBehaviour
{
	[SerializeField] private Animation _light;
	[SerializeField] private Transform _anchor;
	private Coroutine _showRoutine;

	public bool isPlaying
	{
		get { return _anchor.gameObject.activeSelf; }
	}

	public void OnDestroy()
	{
		_light = null;
		_anchor = null;
	}

	public void HideRoadEff()
	{
		if (_showRoutine != null)
		{
			StopCoroutine(_showRoutine);
			_showRoutine = null;
		}

		if (_light)
		{
			_light.Stop("lb_allgold_road");
		}

		if (_anchor)
		{
			_anchor.gameObject.SetActive(false);
		}
	}

	public void SetRoadEff(RoadCategory category, Vector3 globalPosition)
	{
		transform.position = globalPosition;

		// A category not listed here keeps the anchor's previous angles.
		switch (category)
		{
			case RoadCategory.EINO: // EINO
				_anchor.localEulerAngles = new Vector3(0, 180, 180);
				break;
			case RoadCategory.EISO: // EISO
				_anchor.localEulerAngles = new Vector3(0, 0, 0);
				break;
			case RoadCategory.NIEO: // NIEO
				_anchor.localEulerAngles = new Vector3(0, 0, 270);
				break;
			case RoadCategory.NIWO:
				_anchor.localEulerAngles = new Vector3(0, 180, 270);
				break;
			case RoadCategory.SIEO: // SIEO
				_anchor.localEulerAngles = new Vector3(0, 180, 90);
				break;
			case RoadCategory.SIWO:
				_anchor.localEulerAngles = new Vector3(0, 0, 90);
				break;
			case RoadCategory.WINO: // WINO
				_anchor.localEulerAngles = new Vector3(0, 0, 180);
				break;
			case RoadCategory.WISO: // WISO
				_anchor.localEulerAngles = new Vector3(0, 180, 0);
				break;
		}

		_anchor.gameObject.SetActive(true);
		_showRoutine = StartCoroutine(_ShowRoadEff());
	}

	private IEnumerator _ShowRoadEff()
	{
		_light.Play("lb_allgold_road");
		// Waits exactly the clip's length, so the anchor hides after the light has played once.
		yield return new WaitForSeconds(_light["lb_allgold_road"].length);
		_anchor.gameObject.SetActive(false);
	}
}
