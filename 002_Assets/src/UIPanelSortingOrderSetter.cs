/*
 * Keeps the UIPanel on the same GameObject at a given sortingOrder, with the inspector value kept
 * as the original. Awake requires that panel and applies the value. SetSortingOrder writes only on
 * change, and ResetSortingOrder restores the original.
 */
using UnityEngine;

public class UIPanelSortingOrderSetter : MonoBehaviour
{
	[SerializeField]
	private int _sortingOrder;
	private int _orgSortingOrder;
	private UIPanel _panel;

	private void Awake()
	{
		_orgSortingOrder = _sortingOrder;
		_panel = gameObject.GetComponent<UIPanel>();
		_panel.sortingOrder = _sortingOrder;
	}

	public void SetSortingOrder(int sortingOrder)
	{
		if(_sortingOrder != sortingOrder)
		{
			_sortingOrder = sortingOrder;
			_panel.sortingOrder = sortingOrder;
		}
	}

	public int GetSortingOrder()
	{
		return _sortingOrder;
	}

	public void ResetSortingOrder()
	{
		SetSortingOrder(_orgSortingOrder);
	}
}
