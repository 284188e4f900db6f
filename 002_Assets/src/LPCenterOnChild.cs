/*
 * Centers on a child using the UIDraggablePanel2 on this game object as its scroll view.
 */
using UnityEngine;

public class LPCenterOnChild : UICenterOnChild
{
	public override UIScrollView GetScrollView()
	{
		return base.gameObject.GetComponent<UIDraggablePanel2>();
	}
}
