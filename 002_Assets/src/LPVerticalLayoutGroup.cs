/*
 * Lays out the active children in one column of fixed-height cells, in edit mode as well as play
 * mode, and repeats the layout every 0.1 seconds while enabled. The column grows downward unless
 * upSideDown is set. Afterwards, size and count describe the column.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LPVerticalLayoutGroup : MonoBehaviour
{
	public Vector2 cellSize;
	public int space = 0;
	public bool upSideDown = false;

	public Vector2 size = new Vector2 ();
	public int count = 0;

	void Start()
	{
		UpdateList ();
	}

	void OnEnable()
	{
		InvokeRepeating ("UpdateList", 0.0f, 0.1f);
	}

	void OnDisable()
	{
		CancelInvoke ("UpdateList");
	}

	void UpdateList()
	{
		int active_count = 0;
		for (int i = 0; i < transform.childCount; i++) 
		{
			Transform child = transform.GetChild (i);
			if (child.gameObject.activeSelf) 
			{
				Vector3 local_pos = Vector3.zero;
				// For example, with cellSize.y 80 and space 5, the second active child (index 1)
				// gets -80 - 40 - 5 = -125, or +125 when upSideDown is set.
				local_pos.y = (active_count * cellSize.y) * (upSideDown ? 1 : -1) + (upSideDown ? cellSize.y / 2.0f : -cellSize.y / 2.0f) + (space * active_count)*(upSideDown ? 1 : -1);
				if (child.localPosition != local_pos) {
					child.localPosition = local_pos;
				}
				++active_count;
			}
		}
		size.x = cellSize.x;
		// With no active children this gives -space.
		size.y = (active_count * cellSize.y) + (space * (active_count - 1));
		count = active_count;
	}
}
