/*
 * Shows the boss HP as "cur / total" and, depending on the boss category, one of two sprites or
 * neither. Goal lookups always return _sprite, whatever the arguments and even while it is hidden.
 */
using UnityEngine;

public class MissionBoss : MonoBehaviour
{
	[SerializeField]
	private SpriteText _bossHP;

	[SerializeField]
	private PackedSprite _sprite;

	[SerializeField]
	private PackedSprite _bossSprite;

	private BossCategory _category;

	public BossCategory category
	{
		get
		{
			return _category;
		}
		set
		{
			_category = value;
		}
	}

	private void Start()
	{
	}

	private void Update()
	{
	}

	private void OnDestroy()
	{
		_bossHP = null;
		_sprite = null;
	}

	public void SetMissionBoss(BossCategory bossCategory, int cur, int total)
	{
		category = bossCategory;
		// changeMission is set whenever cur is non-zero and cleared when it is zero.
		if (cur != 0)
		{
			StageControl.instance._stage.changeMission = true;
		}
		else
		{
			StageControl.instance._stage.changeMission = false;
		}
		_bossHP.Text = string.Format("{0} / {1}", cur, total);
		_sprite.gameObject.SetActive(false);
		_bossSprite.gameObject.SetActive(false);
		// Star shows _sprite and Ninja and Roboot show _bossSprite. Every other category, listed
		// or not, leaves both hidden.
		switch (category)
		{
		case BossCategory.Sally:
		case BossCategory.Brown:
		case BossCategory.Edward:
		case BossCategory.Moon:
		case BossCategory.Cony:
			break;
		case BossCategory.Star:
			_sprite.gameObject.SetActive(true);
			break;
		case BossCategory.Ninja:
		case BossCategory.Roboot:
			_bossSprite.gameObject.SetActive(true);
			break;
		}
	}

	public Vector3 GetGoalPosition(MissionType type, int index)
	{
		return _sprite.transform.position;
	}

	public Transform GetTransform(MissionType type, int index)
	{
		return _sprite.transform;
	}
}
