/*
 * Flies this object along a curved three-point iTween path from a start point toward a target.
 * Every tween update turns the star to face the end point and lengthens the trail's fade as the
 * object moves away from the start.
 */
using UnityEngine;

public class TurnTrail : LPBehaviourDelayCall
{
	public Transform star;

	public SplineTrailRenderer _trail;

	private Vector3 mFrom;

	private Vector3 mMid;

	private Vector3 mTo;

	public void Fly(Vector3 from, Vector3 to, float delta)
	{
		mFrom = from;
		mTo = to;
		mTo.z = from.z;
		// The end is moved onto the start's z plane and pulled back 50 units toward the start, so
		// the flight stops short of the target.
		mTo -= (mTo - mFrom).normalized * 50f;
		mMid = (mFrom + mTo) * 0.5f;
		// Bends the path sideways: with end points at x 0 and 200, the midpoint x becomes 100 + 20
		// = 120.
		mMid.x += (mTo.x - mFrom.x) * 0.1f;
		mMid.z = mFrom.z;
		Clear();
		SetTrails(emit: false);
		// Reset before each flight because OnFlyUpdate only ever raises it.
		_trail.fadeLengthBegin = 100f;
		base.transform.position = mFrom;
		SetTrails(emit: true);
		base.gameObject.SetActive(value: true);
		Vector3[] path = new Vector3[3] { mFrom, mMid, mTo };
		// Called once directly so the star already faces the target before the first tween update.
		OnFlyUpdate();
		iTween.MoveTo(base.gameObject, iTween.Hash("path", path, "orienttopath", false, "time", delta, "easetype", iTween.EaseType.easeInQuad, "onupdate", "OnFlyUpdate", "onupdatetarget", base.gameObject));
	}

	private void OnFlyUpdate()
	{
		Vector3 position = star.transform.position;
		position.z = mFrom.z;
		Vector3 from = mTo - position;
		float angle = Vector3.Angle(new Vector3(0f, 1f, 0f), from);
		// Vector3.Angle is unsigned, so the sign is flipped when the target lies to the right.
		if (mTo.x > position.x)
		{
			angle = 0f - angle;
		}
		star.localEulerAngles = new Vector3(0f, 0f, angle);
		// The fade covers the distance flown so far, capped at maxLength.
		float trailLength = Mathf.Min(Vector3.Distance(position, mFrom), _trail.maxLength);
		if (trailLength > _trail.fadeLengthBegin)
		{
			_trail.fadeLengthBegin = trailLength;
		}
	}

	public void SetTrails(bool emit)
	{
		_trail.emit = emit;
	}

	public void Clear()
	{
		_trail.Clear();
	}
}
