/*
 * Adds paging to a draggable panel. When a release leaves the content out of bounds,
 * OnCheckPagingHandler decides whether to page. If it does, the spring target moves a further
 * distance in y, and OnPagingHandler runs when the spring finishes.
 */
using UnityEngine;

public class UIDragPanelWithPaging : UIDraggablePanel2
{
	public float distance = 20;
	
	public delegate bool ActionPage();
	
	public bool isFront
	{
		get;
		private set;
	}

	
	public SpringPanel.OnFinished OnPagingHandler
	{
		private get;
		set;
	}
	public ActionPage OnCheckPagingHandler
	{
		private get;
		set;
	}
	
	public Vector3 _constraintTemp = new Vector3(0,0,0);
	protected override bool RestrictWithinBoundsHandler (Vector3 constraint, bool instant) 
	{
		// sqrMagnitude is compared with distance itself, so distance 20 means an overshoot longer
		// than about 4.47 units.
		if(constraint.sqrMagnitude > distance)
		{
			if (!instant && dragEffect == DragEffect.MomentumAndSpring)
			{
				_constraintTemp = constraint;
				bool ret = OnCheckPagingHandler != null && OnCheckPagingHandler();
				// The spring target is the in-bounds position, rounded to whole units.
				Vector3 vec = mTrans.localPosition + constraint;
				vec.x = Mathf.Round(vec.x);
				vec.y = Mathf.Round(vec.y + (ret ? distance : 0));
				if (ret)
				{
					SpringPanel.Begin(mPanel.gameObject, vec, 13f, this.OnEasingFinished);
				}
				else
				{
					SpringPanel.Begin(mPanel.gameObject, vec, 13f);
				}
			}
			else
			{
			    MoveRelative(constraint);
				mMomentum = Vector3.zero;
				mScroll	= 0f;
			}
			return true;
		}	
		return false;
	}

	/// <summary>
	/// Stops the panel from moving further before notifying the paging handler.
	/// </summary>
	private void OnEasingFinished() 
	{
		enabled = false;
		mShouldMove = false;
		if (OnPagingHandler != null)
		{
			OnPagingHandler();
		}
	}
	
	public override bool MoveRelative (Vector3 relative)
	{	
		var ret = base.MoveRelative(relative);
		// isFront is only ever set to true here, on any move with positive x or y.
		if(relative.y > 0)
		{
			isFront = true;
		}
		if(relative.x > 0)
		{
			isFront = true;
		}
		return ret;
	}
}
