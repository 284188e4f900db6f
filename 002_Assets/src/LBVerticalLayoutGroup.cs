/*
 * Stacks active children in a column every 0.1 seconds while enabled, in edit mode too, and stores
 * the column's total size and child count.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LBVerticalLayoutGroup : MonoBehaviour
{
	public Vector2 cellSize;

	public int space;

	public bool upSideDown;

	public Vector2 size;

	public int count;

	private void Start()
	{
		UpdateList();
	}

	private void OnEnable()
	{
		InvokeRepeating("UpdateList", 0f, 0.1f);
	}

	private void OnDisable()
	{
		CancelInvoke("UpdateList");
	}

	private void UpdateList()
	{
		int num = 0;
		for (int i = 0; i < base.transform.childCount; i++)
		{
			Transform child = base.transform.GetChild(i);
			if (child.gameObject.activeSelf)
			{
				// x and z are reset to zero. With cellSize.y 80 and space 4 and upSideDown false,
				// the first child is at y -40 and the second at -80 - 40 - 4 = -124.
				Vector3 localPosition = Vector3.zero;
				localPosition.y = (float)num * cellSize.y * (float)((!upSideDown) ? (-1) : 1) + ((!upSideDown) ? (0f - cellSize.y) / 2f : (cellSize.y / 2f)) + (float)(space * num) * (float)((!upSideDown) ? (-1) : 1);
				if (child.localPosition != localPosition)
				{
					child.localPosition = localPosition;
				}
				num++;
			}
		}
		size.x = cellSize.x;
		// With no active children num is 0, and size.y becomes -space.
		size.y = (float)num * cellSize.y + (float)(space * (num - 1));
		count = num;
	}
}
