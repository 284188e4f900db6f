/*
 * Places active children in a row every 0.1 seconds while enabled, in edit mode too, and stores
 * the row's total size and child count.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LBHorizontalLayoutGroup : MonoBehaviour
{
	public Vector2 cellSize;

	public int space;

	public bool leftToRight;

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
				// With leftToRight, cellSize.x 100 and space 10, the first child sits at -388 + 50
				// = -338 and the second at -388 + 100 + 50 + 10 = -228. Right-to-left uses the
				// same steps negated.
				Vector3 localPosition = new Vector3(-388f, 0f, 0f);
				localPosition.x += (float)num * cellSize.x * (float)((!leftToRight) ? (-1) : 1) + ((!leftToRight) ? (0f - cellSize.x) / 2f : (cellSize.x / 2f)) + (float)(space * num) * (float)((!leftToRight) ? (-1) : 1);
				// Writes only on change, so unchanged children are left untouched.
				if (child.localPosition != localPosition)
				{
					child.localPosition = localPosition;
				}
				num++;
			}
		}
		// With no active children num is 0, and size.x becomes -space.
		size.x = (float)num * cellSize.x + (float)(space * (num - 1));
		size.y = cellSize.y;
		count = num;
	}
}
