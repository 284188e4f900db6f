/*
 * Shows thief progress as cleared/total summed over all objectives and sets the stage's
 * changeMission flag while any are cleared. Returns _sprite's transform as the goal for every type
 * and index.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionThief : MonoBehaviour
{
	[SerializeField] private SpriteText  _remainThief;
	[SerializeField] private PackedSprite _sprite;
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	void OnDestroy()
	{
		_remainThief = null;
		_sprite = null;
	}

	public void SetMissionThief(List<Mission.Objective> list)
	{
		int tmpCount = 0;
		int tmpInitCount = 0;

        foreach (Mission.Objective item in list)
        {
            tmpCount += item.count;
            tmpInitCount += item.initCount;
        }

        // Example: counts 1 and 2 with initial counts 4 and 4 give 5/8 and set the flag; a
        // difference of zero clears it.
        int tmpCount1 = tmpInitCount - tmpCount;
        if(tmpCount1 != 0)
        {
            StageControl.instance._stage.changeMission = true;
        }
        else
        {
            StageControl.instance._stage.changeMission = false;
        }

		_remainThief.Text = (tmpInitCount - tmpCount)+"/"+tmpInitCount;
	}

	public Vector3 GetGoalPosition(MissionType type,int index)
	{
		return _sprite.transform.position;
	}

	public Transform GetTransform(MissionType type,int index)
	{
		return _sprite.transform;
	}
}
