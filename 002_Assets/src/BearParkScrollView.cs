/*
 * Clamps each vertical scroll step so the content's local y stays between 25 and -(mHeight - 1136)
 * - 20, then lets the base scroll view apply it.
 */
using UnityEngine;

public class BearParkScrollView : UIScrollView
{
	public override bool MoveRelative(Vector3 relative)
	{
		float num = this.mHeight - 1136f;
		Vector3 vector = this.mTrans.localPosition;
		vector += relative;
		if (vector.y > 25f)
		{
			relative = new Vector3(relative.x, 25f - this.mTrans.localPosition.y, relative.z);
		}
		else if (vector.y < -num - 20f)
		{
			relative = new Vector3(relative.x, -num - 20f - this.mTrans.localPosition.y, relative.z);
		}
		return base.MoveRelative(relative);
	}

	[HideInInspector]
	public float mHeight;
}
