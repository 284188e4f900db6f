/*
 * Tracks egg-clearing goals keyed by Egg.EGG_CATEGORY. Read loads each category's target count and
 * redraws. UpdateCount lowers the matching target by one per event and refreshes the mission block
 * while it stays non-negative. IsAchieved succeeds once every count is zero. Both count and
 * countForDisplay are seeded, but this class itself only ever changes count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EggClear : Mission
{
	#region public methods
	private void Start()
	{
	}
	/// <summary>
	/// Category membership only; count is ignored, and a null list logs an error and returns false.
	/// </summary>
	public override bool Achieve(int category, int count)
	{
		if (_objectives == null)
		{
			Logger.LogError("Objective is null, please check EggClear mission setting.");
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
	/// Steps down by one regardless of count. Remaining 2 goes to 1 and redraws, while remaining 0
	/// is clamped back to 0 without a redraw.
	/// </summary>
	public override void UpdateCount(int category, int count)
	{
		int size = _objectives.Count;
		for (int i = 0; i < size; i++)
		{
			Objective objective = _objectives[i];
			if (objective.category == category)
			{
				objective.count--;
				if (objective.count < 0)
				{
					objective.count = 0;
				}
				else
				{
					UpdateUI();
				}
			}
		}
	}

	public override void SetUI()
	{
		_gameUI.SetGrade(_scoreboard.gradePointOne, _scoreboard.gradePointTwo, _scoreboard.gradePointThree);
		_gameUI.SetMissionType(MissionType.EggClear);
	}

	public override void ShowMissionInfo(Action next)
	{
		if (GameUIControl.instance)
		{
			GameUIControl.instance.ShowMissionPopup(MissionType.EggClear, _objectives, next);
		}
	}

	public override void ShowContinuePopup(RES_V130_GetGameGoodsListByItemType msg)
	{
		if (GameUIControl.instance)
		{
			GameUIControl.instance.ShowContinuePopup(MissionType.EggClear, _objectives, msg);
		}
	}

	public override void UpdateUI()
	{
		_gameUI.SetMissionBlock(MissionType.EggClear, _objectives);
	}

	/// <summary>
	/// A null list logs and counts as achieved; otherwise any egg still owed keeps it open.
	/// </summary>
	public override bool IsAchieved(StageControl control)
	{
		if (_objectives == null)
		{
			Logger.LogError("Objective is null, please check EggClear mission setting.");
			return true;
		}
		foreach (Objective objective in _objectives)
		{
			if (objective.count > 0) return false;
		}
		return true;
	}

	/// <summary>
	/// Entries need a long "threshold" and a string "category" naming an Egg.EGG_CATEGORY value.
	/// </summary>
	public override void Read(System.Collections.ICollection collection)
	{
		List<object> eggs = collection as List<object>;
		if (eggs == null)
		{
			Logger.LogError("Objective is null, please check CakeMove mission setting.");
			return;
		}
		if (_objectives != null)
		{
			_objectives.Clear();
			_objectives = null;
		}
		_objectives = new List<Objective>();
		foreach (object item in eggs)
		{
			Dictionary<string, object> missions = (Dictionary<string, object>)item;
			Objective structure = new Objective();
			structure.count = (int)(long)missions["threshold"];
			structure.countForDisplay = structure.count;
			structure.category = (int)(Egg.EGG_CATEGORY)EnumHelper.Parse(typeof(Egg.EGG_CATEGORY), (string)missions["category"]);
			_objectives.Add(structure);
		}
		SetUI();
	}

	/// <summary>
	/// Emits current remaining counts under "threshold" with the category as an Egg.EGG_CATEGORY
	/// value.
	/// </summary>
	public override object Write()
	{
		List<object> eggs = new List<object>();
		if (_objectives == null)
		{
			Logger.LogError("Objective is null, please check CakeMove mission setting.");
			return null;
		}
		foreach (Objective objective in _objectives)
		{
			Dictionary<string, object> structure = new Dictionary<string, object>();
			structure["threshold"] = objective.count;
			structure["category"] = (Egg.EGG_CATEGORY)objective.category;
			eggs.Add(structure);
		}
		return eggs;
	}
	#endregion
}
