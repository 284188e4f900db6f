/*
 * Forces one sortingOrder onto every Renderer on this object and its descendants, and keeps the
 * inspector value as the original to return to. Awake collects the renderers once and applies the
 * value. SetSortingOrder rewrites them only when the value changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class RendererSortingOrderSetter : MonoBehaviour
{
	[SerializeField]
	private int _sortingOrder;
	private int _orgSortingOrder;

	private List<Renderer> _renderers = new List<Renderer>();

	private void Awake()
	{
		_orgSortingOrder = _sortingOrder;
		_renderers.AddRange(gameObject.GetComponents<Renderer>());
		// GetComponentsInChildren also returns this object's own renderers, so those are listed
		// twice and simply get the same value twice. Renderers added after Awake are not covered.
		_renderers.AddRange(gameObject.GetComponentsInChildren<Renderer>());
		UpdateSortingOrder();
	}

	public void SetSortingOrder(int sortingOrder)
	{
		if(_sortingOrder != sortingOrder)
		{
			_sortingOrder = sortingOrder;
			UpdateSortingOrder();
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

	private void UpdateSortingOrder()
	{
		int length = _renderers.Count;
		if(length > 0)
		{
			for(int i = 0; i < length; ++i)
			{
				_renderers[i].sortingOrder = _sortingOrder;
			}
		}
	}
}
