/*
 * Builds up to four BlockItem children from a prefab for a list of mission objectives and lays
 * them out by how many there are. SetMissionBlock destroys the previous items, then spawns,
 * places, scales and configures one item per objective and stores each in _block. Goal lookups
 * walk _block and return the first item that matches the type and category. It also sets the
 * stage's firstload and changeMission flags.
 */
using System.Collections.Generic;
using UnityEngine;

public class MissionBlock : MonoBehaviour
{
    public GameObject _blockItem;

	public List<BlockItem> _block = new List<BlockItem>();

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void OnDestroy()
	{
		RemoveMissionBlock();
		_blockItem = null;
		_block = null;
	}

	/// <summary>
	/// Entries that are null are skipped; in Unity this includes objects that were already
	/// destroyed.
	/// </summary>
	public void RemoveMissionBlock()
	{
		if (_block != null && _block.Count != 0)
		{
			foreach (BlockItem item in _block)
			{
				BlockItem blockItem = item;
				if (blockItem != null)
				{
					Object.Destroy(blockItem.gameObject);
				}
			}
			_block.Clear();
		}
	}

	public void SetMissionBlock(MissionType type, List<Mission.Objective> list)
	{
		// The first call sets firstload. Each later call sets changeMission, which this class
		// never clears.
		if (!StageControl.instance._stage.firstload)
		{
			StageControl.instance._stage.firstload = true;
		}
		else
		{
			StageControl.instance._stage.changeMission = true;
		}
		RemoveMissionBlock();
		if (list != null && list.Count != 0)
		{
			// Objectives after the fourth are ignored.
			for (int i = 0; i < 4; i++)
			{
				if (list.Count <= i)
				{
					continue;
				}
				GameObject gameObject = NGUITools.AddChild(base.gameObject, _blockItem);
				// In the three- and four-item layouts the "Count" child is scaled up against the
				// item's 0.7 scale, giving an effective scale of 1.12 (0.7 × 1.6) or 1.05 (0.7 ×
				// 1.5).
				Transform transform = gameObject.transform.Find("Count");
				// One item sits at (-20,13) at full scale. Two sit side by side at x -60 and 5, at
				// 0.8. Three form a row at y 0 with one more at (-37,36). Four form a 2×2 grid at
				// x -57/9 and y 34/-6; three or four items use scale 0.7.
				switch (i)
				{
				case 0:
					if (list.Count == 1)
					{
						gameObject.transform.localPosition = new Vector3(-20f, 13f, 0f);
					}
					else if (list.Count == 2)
					{
						gameObject.transform.localPosition = new Vector3(-60f, 13f, 0f);
						gameObject.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
					}
					else if (list.Count == 3)
					{
						gameObject.transform.localPosition = new Vector3(-64f, 0f, 0f);
						gameObject.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
						transform.transform.localScale = new Vector3(1.6f, 1.6f, 1f);
					}
					else if (list.Count == 4)
					{
						gameObject.transform.localPosition = new Vector3(-57f, 34f, 0f);
						gameObject.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
						transform.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
					}
					break;
				case 1:
					if (list.Count == 2)
					{
						gameObject.transform.localPosition = new Vector3(5f, 13f, 0f);
						gameObject.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
					}
					else if (list.Count == 3)
					{
						gameObject.transform.localPosition = new Vector3(7f, 0f, 0f);
						gameObject.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
						transform.transform.localScale = new Vector3(1.6f, 1.6f, 1f);
					}
					else if (list.Count == 4)
					{
						gameObject.transform.localPosition = new Vector3(9f, 34f, 0f);
						gameObject.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
						transform.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
					}
					break;
				case 2:
					if (list.Count == 3)
					{
						gameObject.transform.localPosition = new Vector3(-37f, 36f, 0f);
						gameObject.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
						transform.transform.localScale = new Vector3(1.6f, 1.6f, 1f);
					}
					else if (list.Count == 4)
					{
						gameObject.transform.localPosition = new Vector3(-57f, -6f, 0f);
						gameObject.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
						transform.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
					}
					else
					{
						gameObject.transform.localPosition = new Vector3(-35f, -22f, 0f);
					}
					break;
				case 3:
					gameObject.transform.localPosition = new Vector3(9f, -6f, 0f);
					gameObject.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
					transform.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
					break;
				}
				BlockItem component = gameObject.GetComponent<BlockItem>();
				// HyperClear category 528 uses the three-part layout, scaled 0.8 when alone and
				// 0.65 otherwise. SetThreeBlock runs before SetBlockItem.
				if (type == MissionType.HyperClear && list[i].category == 528)
				{
					Transform transform2 = gameObject.transform.Find("Three Block");
					if (list.Count == 1)
					{
						transform2.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
					}
					else if (list.Count > 1)
					{
						transform2.transform.localScale = new Vector3(0.65f, 0.65f, 1f);
					}
					component.SetThreeBlock();
				}
				component.SetBlockItem(type, list[i].category);
				// These three types show countForDisplay; every other type shows the raw count.
				if (type == MissionType.BlockClear || type == MissionType.CakeMove || type == MissionType.HyperClear)
				{
					component.SetCount(list[i].countForDisplay);
				}
				else
				{
					component.SetCount(list[i].count);
				}
				_block.Add(component);
			}
		}
	}

	public Vector3 GetGoalPosition(MissionType type, int index)
	{
		Transform transform = GetTransform(type, index);
		if (transform != null)
		{
			return transform.position;
		}
		return Vector3.zero;
	}

	public Transform GetTransform(MissionType type, int index)
	{
		foreach (BlockItem item in _block)
		{
			BlockItem blockItem = item;
			Transform transform = blockItem.GetTransform(type, index);
			if (transform != null)
			{
				return transform;
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the same scales SetMissionBlock applied. For example, three items give 0.7. For a
	/// HyperClear 528 item it returns the "Three Block" child's scale instead. count is
	/// _block.Count, so a list of six objectives counts as 4.
	/// </summary>
	public float GetItemNormalScale(MissionType type, int index)
	{
		int count = _block.Count;
		if (type == MissionType.HyperClear)
		{
			foreach (BlockItem item in _block)
			{
				BlockItem blockItem = item;
				if (blockItem._type == type && blockItem._category == index && blockItem._category == 528)
				{
					if (count == 1)
					{
						return 0.8f;
					}
					return 0.65f;
				}
			}
		}
		if (count == 1)
		{
			return 1f;
		}
		if (count == 2)
		{
			return 0.8f;
		}
		return 0.7f;
	}
}
