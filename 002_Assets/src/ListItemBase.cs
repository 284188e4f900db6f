/*
 * Base list item with Prev and Next links, cleared on Awake.
 */
using UnityEngine;

public class ListItemBase : MonoBehaviour
{
	private void Awake()
	{
		this.Prev = (this.Next = null);
	}

	[HideInInspector]
	public ListItemBase Prev;

	[HideInInspector]
	public ListItemBase Next;
}
