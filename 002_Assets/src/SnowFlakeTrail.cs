/*
 * Keeps a trail anchor rotated to match angle: the z rotation is angle minus 90 degrees, so an
 * angle of 90 gives 0.
 */
using UnityEngine;

public class SnowFlakeTrail : MonoBehaviour
{
	public GameObject _anchor;
	private float _angle;

	private void OnDestroy()
	{
		_anchor = null;
	}

	public float angle
	{
		get
		{
			return _angle;
		}
		set
		{
			_angle = value;
			_anchor.transform.localEulerAngles = new Vector3(0.0f, 0.0f, _angle - 90.0f);
		}
	}
}
