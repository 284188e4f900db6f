/*
 * Updates the first collect item from the first objective and sets firstload or changeMission the
 * same way MissionBlock does. Goal lookups always return the first item, ignoring type and index.
 */
using System.Collections.Generic;
using UnityEngine;

public class MissionCollect : MonoBehaviour
{
	public MissionCollectItem[] _items;

	public void SetMissionCollect(List<Mission.Objective> list)
	{
		if (!StageControl.instance._stage.firstload)
		{
			StageControl.instance._stage.firstload = true;
		}
		else
		{
			StageControl.instance._stage.changeMission = true;
		}
		// A null or empty list changes only the stage flags; objectives after the first are
		// ignored.
		if (list != null && list.Count != 0)
		{
			Mission.Objective item = list[0];
		_items[0].UpdateItem(item);
		}
	}

	public Vector3 GetGoalPosition(MissionType type, int index)
	{
		return _items[0].transform.position;
	}

	public Transform GetTransform(MissionType type, int index)
	{
		return _items[0].transform;
	}
}
