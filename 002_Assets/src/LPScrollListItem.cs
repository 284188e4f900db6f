/*
 * Hides a scrolled list item once its offset from the scroll transform leaves [min, max] on x or
 * on negated y. It hands the item and its index to the parent LPDragPanel as waiting. The `on`
 * flag keeps this from firing again until something clears it. Update does nothing until
 * _scrollTrans is assigned.
 */
using UnityEngine;

public class LPScrollListItem : MonoBehaviour
{
	private void Start()
	{
		this._dragPanel = NGUITools.FindInParents<LPDragPanel>(base.gameObject);
	}

	public virtual void OnDestroy()
	{
		this._scrollTrans = null;
		this.tr = null;
	}

	private void OnOutside()
	{
		this.on = true;
		this._dragPanel.AddWaitingItem(base.gameObject, this._index);
		base.gameObject.SetActive(false);
	}

	private void Update()
	{
		if (!this._scrollTrans)
		{
			return;
		}
		Vector3 vector = this.tr.localPosition + this._scrollTrans.localPosition;
		if (vector.x > this.max || vector.x < this.min)
		{
			if (!this.on)
			{
				this.OnOutside();
			}
		}
		if (-vector.y > this.max || -vector.y < this.min)
		{
			if (!this.on)
			{
				this.OnOutside();
			}
		}
	}

	public Transform tr;

	[HideInInspector]
	public bool on;

	[HideInInspector]
	public Transform _scrollTrans;

	protected LPDragPanel _dragPanel;

	[HideInInspector]
	public int _index;

	public float min = -500f;

	public float max = 500f;
}
