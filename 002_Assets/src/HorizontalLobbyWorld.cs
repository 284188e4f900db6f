/*
 * Plain data holders that describe lobby map items. Each item keeps a position, scale and rotation
 * from LobbyData, and subclasses add sprite, depth, flip or level details. The two level button
 * classes also work out whether a level counts for the current weekly mission. They judge this
 * from a mission instance, the level number and the level's MissionType.
 */
using System;
using UnityEngine;

public class LobbyData
{
	public Vector3 pos;
	public Vector3 scale;
	public Vector3 rotate;
}

public class EffectData : DecoData
{
	public string _effectName;
}

public class ButtonData : LobbyData
{
	public string spriteName;
	public int depth;
	public float value;
}

public class LevelData : ButtonData
{
	/// <summary>
	/// Level 10 and medal 0 stay until one of the SetInfo overloads runs. The caller has to set
	/// type before SetWeeklyMission, because the ice and key rules read it.
	/// </summary>
	public int level = 10;
	public int medal = 0;
	public MissionType type = MissionType.None;
	public bool isWeeklyMission;

	public void SetInfo(LEVEL_PLAYINFO info)
	{
		// A null play record leaves level and medal at their current values instead of throwing.
		if (info == null) return;
		level = info.nLevel;
		medal = info.nMedals;
	}

	public void SetInfo(int nLevel, int nMedal)
	{
		level = nLevel;
		medal = nMedal;
	}

	public void SetWeeklyMission(RENVIVIAMissionInstance mission)
	{
		// The flag is cleared first, so every early return or unmatched case leaves it false.
		isWeeklyMission = false;

		// A level already cleared for this mission never counts, whatever the mission type.
		if (mission.clearedLevels.Contains((uint)this.level))
		{
			return;
		}

		switch ((RENVIVIAMissionType)mission.missionType)
		{
			case RENVIVIAMissionType.CODITIONAL_LEVEL_CLEAR:

				// Conditional missions apply only from missionLevelRangeBegin upward. A condition
				// string other than the three checked here leaves the flag false.
				if (level >= mission.missionLevelRangeBegin)
				{
					if (mission.targetLevelCondition == "ice")
					{
						isWeeklyMission = (type == MissionType.JellyClear);
					}
					else if (mission.targetLevelCondition == "dayletter")
					{
						DateTime dt = TimeManager.instance.GetLocalDateTime();
						// True when the level's decimal digits contain the last digit of today's
						// local day. On day 23 the digit is "3", so level 134 matches and level
						// 125 does not.
						isWeeklyMission = level.ToString().Contains((dt.Day % 10).ToString());
					}
					else if (mission.targetLevelCondition == "key")
					{
						isWeeklyMission = (type == MissionType.CakeMove);
					}
				}

				break;
			case RENVIVIAMissionType.SPECIFIC_LEVEL_CLEAR:
				// Specific missions ignore type and range and only check whether the level is in
				// targetLevels.
				isWeeklyMission = mission.targetLevels.Contains((uint)this.level);
				break;
		}
	}
}

/// <summary>
/// Carries the same fields and weekly-mission rules as LevelData, so a change to one set of rules
/// has to be made in both.
/// </summary>
public class LevelNumData : ButtonData
{
	public int level = 10;
	public int medal = 0;
	public MissionType type = MissionType.None;
	public bool isWeeklyMission;

	public void SetInfo(LEVEL_PLAYINFO info)
	{
		if (info == null) return;
		level = info.nLevel;
		medal = info.nMedals;
	}

	public void SetInfo(int nLevel, int nMedal)
	{
		level = nLevel;
		medal = nMedal;
	}

	public void SetWeeklyMission(RENVIVIAMissionInstance mission)
	{
		isWeeklyMission = false;

		if (mission.clearedLevels.Contains((uint)this.level))
		{
			return;
		}

		switch ((RENVIVIAMissionType)mission.missionType)
		{
			case RENVIVIAMissionType.CODITIONAL_LEVEL_CLEAR:

				if (level >= mission.missionLevelRangeBegin)
				{
					if (mission.targetLevelCondition == "ice")
					{
						isWeeklyMission = (type == MissionType.JellyClear);
					}
					else if (mission.targetLevelCondition == "dayletter")
					{
						isWeeklyMission = level.ToString().Contains((TimeManager.instance.GetLocalDateTime().Day % 10).ToString());
					}
					else if (mission.targetLevelCondition == "key")
					{
						isWeeklyMission = (type == MissionType.CakeMove);
					}
				}

				break;
			case RENVIVIAMissionType.SPECIFIC_LEVEL_CLEAR:
				isWeeklyMission = mission.targetLevels.Contains((uint)this.level);
				break;
		}
	}
}

public class AdvanceLevelData : ButtonData
{
	public bool isRewarded = false;
	public bool isUnLocked = false;
	/// <summary>
	/// -1 means no level has been assigned yet. The nested levelData starts with its own defaults.
	/// </summary>
	public int level = -1;
	public LevelData levelData = new LevelData();
	public int medal = 0;
	public int giftCount = 0;
	public CommonRewardType giftType;
	public Vector3 giftPos;
	public bool isMyPhoto;
}

public class BonusData : ButtonData
{
	public int level = 1;
	public int medal = 0;
	public UISprite.Flip flip = UISprite.Flip.Nothing;
	public HorizontalBonus.RoadDirection direction;

	public void SetInfo(LEVEL_PLAYINFO info)
	{
		// Bonus entries start at level 1, and a null record leaves level and medal untouched.
		if (info == null) return;
		level = info.nLevel;
		medal = info.nMedals;
	}
}

public class GateData : ButtonData
{
	public int stage = 1;
}

public class RoadData
{
	public Vector3 pos;
	public Vector3 angle;
	public string prefix;
	public int category;
	public float width;
}

public class DecoData : LobbyData
{
	public string spriteName;
	public int depth;
	public UISprite.Flip flip = UISprite.Flip.Nothing;
}

public class MapData : LobbyData
{
	public string spriteName;
	public int allWidth;
	public int allHeight;
	public int depth;
	public UISprite.Flip flip = UISprite.Flip.Nothing;
}

public class AniData : DecoData
{
	public string aniState = string.Empty;
	public float speed = 1f;
	public UIWidget.Pivot pivot = UIWidget.Pivot.Center;
}

public class SpriteData : DecoData
{
	public int fps = 30;
}

public class BalloonData : DecoData
{
	public int width = 125;
	public int height = 98;
	public string text = "None";
	public int size = 22;
}
