/*
 * Tracks boss-defeat goals. Read loads each boss category with an initial count that also seeds
 * the remaining and display counts. UpdateCount subtracts hits and redraws, and IsAchieved
 * succeeds once every remaining count is zero. Because initCount is kept apart from count,
 * GetAchivedRatio and UpdateUI can express progress against the loaded target.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BossClear : Mission
{
	#region public methods

	/// <summary>
	/// Only membership of the category is checked; count is ignored, and a null list logs an error
	/// and returns false.
	/// </summary>
	public override bool Achieve(int category, int count)
	{
		if (_objectives == null)
		{
			Logger.LogError("Objective is null, please check BossClear mission setting.");
			return false;
		}
		int size = _objectives.Count;
		for (int i = 0; i < size; i++)
		{
			Objective objective = _objectives[i];
			if (objective.category == category)
			{
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Subtracts count when it is positive, otherwise one, then clamps at zero and redraws. For
	/// example, remaining 5 with count 3 gives 2, remaining 5 with count 0 gives 4, and remaining 2
	/// with count 3 gives 0.
	/// </summary>
	public override void UpdateCount(int category, int count)
	{
		int size = _objectives.Count;
		for (int i = 0; i < size; i++)
		{
			Objective objective = _objectives[i];
			if (objective.category == category)
			{
				objective.count -= (count>0)?count:1;
				if (objective.count < 0)
				{
					objective.count = 0;
				}
				UpdateUI();
			}
		}
	}

	/// <summary>
	/// Returns the remaining fraction for the first objective in that category; 2 left of 5 gives
	/// 0.4. An unknown category or a null list gives 0.
	/// </summary>
	public override float GetAchivedRatio(int category)
	{
		if (_objectives == null)
		{
			Logger.LogError("Objective is null, please check BossClear mission setting.");
			return 0;
		}
		foreach (Objective objective in _objectives)
		{
			if (objective.category == category)
			{
				return (float)objective.count / (float)objective.initCount;
			}
		}
		return 0;
	}
	/// <summary>
	/// A null list logs and counts as achieved; otherwise any objective with hits still left keeps
	/// it unachieved.
	/// </summary>
	public override bool IsAchieved(StageControl control)
	{
		if (_objectives == null)
		{
			Logger.LogError("Objective is null, please check BossClear mission setting.");
			return true;
		}
		foreach (Objective objective in _objectives)
		{
			if (objective.count > 0) return false;
		}
		return true;
	}

	public override void SetUI()
	{
		_gameUI.SetGrade(_scoreboard.gradePointOne, _scoreboard.gradePointTwo, _scoreboard.gradePointThree);
		_gameUI.SetMissionType(MissionType.BossClear);
	}

	public override void ShowMissionInfo(Action next)
	{
		if (GameUIControl.instance)
		{
			GameUIControl.instance.ShowMissionPopup(MissionType.BossClear, _objectives, next);
		}
	}

	public override void ShowContinuePopup(RES_V130_GetGameGoodsListByItemType msg)
	{
		if (GameUIControl.instance)
		{
			GameUIControl.instance.ShowContinuePopup(MissionType.BossClear, _objectives, msg);
		}
	}

	/// <summary>
	/// Shows only the first objective with a nonzero initial count, as hits so far out of the
	/// total. For example, initCount 5 and count 2 display 3 of 5.
	/// </summary>
	public override void UpdateUI()
	{
		if (_objectives == null)
		{
			Logger.LogError("Objective is null, please check BossClear mission setting.");
			return;
		}
		foreach (Objective objective in _objectives)
		{
			if (objective.initCount != 0)
			{
				int hit = objective.initCount - objective.count;
				int total = objective.initCount;
				_gameUI.SetMissionBoss((BossCategory)objective.category, hit, total);
				break;
			}
		}
	}

	/// <summary>
	/// Entries need a long "threshold" and a string "category" naming a BossCategory. initCount
	/// keeps the loaded value so the ratio and UI can still measure against it after count falls.
	/// </summary>
	public override void Read(System.Collections.ICollection collection)
	{
		List<object> bosses = collection as List<object>;
		if (bosses == null)
		{
			Logger.LogError("Objective is null, please check BossClear mission setting.");
			return;
		}
		if (_objectives != null)
		{
			_objectives.Clear();
			_objectives = null;
		}
		_objectives = new List<Objective>();
		foreach (object item in bosses)
		{
			Dictionary<string, object> missions = (Dictionary<string, object>)item;
			Objective structure = new Objective();
			structure.initCount = (int)(long)missions["threshold"];
			structure.count = structure.initCount;
			structure.countForDisplay = structure.initCount;
			structure.category = (int)(BossCategory)EnumHelper.Parse(typeof(BossCategory), (string)missions["category"]);
			_objectives.Add(structure);
		}
		SetUI();
	}

	/// <summary>
	/// Emits the current remaining count under "threshold", not initCount, with the category as a
	/// BossCategory value.
	/// </summary>
	public override object Write()
	{
		List<object> bosses = new List<object>();
		if (_objectives == null)
		{
			Logger.LogError("Objective is null, please check BossClear mission setting.");
			return null;
		}
		foreach (Objective objective in _objectives)
		{
			Dictionary<string, object> structure = new Dictionary<string, object>();
			structure["threshold"] = objective.count;
			structure["category"] = (BossCategory)objective.category;
			bosses.Add(structure);
		}
		return bosses;
	}

	#endregion
}
