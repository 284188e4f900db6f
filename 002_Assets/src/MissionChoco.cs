/*
 * Shows the remaining count for a chocolate mission, or a check mark once it is done, and keeps
 * the stage flags in step. A positive count sets firstload the first time and changeMission after
 * that. Goal lookups return _spriteItem regardless of their arguments.
 */
using UnityEngine;

public class MissionChoco : MonoBehaviour
{
	[SerializeField]
	private SpriteText _count;

	[SerializeField]
	private PackedSprite _spriteCheck;

	[SerializeField]
	private PackedSprite _spriteItem;

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void SetMissionChoco(int count)
	{
		if (count > 0)
		{
			if (!StageControl.instance._stage.firstload)
			{
				StageControl.instance._stage.firstload = true;
			}
			else
			{
				StageControl.instance._stage.changeMission = true;
			}
			_spriteCheck.Hide(true);
			_count.Text = count.ToString();
		}
		else
		{
			StageControl.instance._stage.changeMission = false;
			StageControl.instance._stage.firstload = false;
			_spriteCheck.Hide(false);
			_count.Text = string.Empty;
		}
	}

	public Vector3 GetGoalPosition(MissionType type, int index)
	{
		return _spriteItem.transform.position;
	}

	public Transform GetTransform(MissionType type, int index)
	{
		return _spriteItem.transform;
	}
}
