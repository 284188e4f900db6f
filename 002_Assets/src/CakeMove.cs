/*
 * Tracks cake delivery goals keyed by Equipment. Read loads each category's target, copies the
 * targets for the first three kinds into static counters on Jewel, and redraws. UpdateCount and
 * UpdateCountForDisplay each step their own counter down by one per event, and each records 3000
 * points on its own while its counter stays non-negative. IsAchieved succeeds once every gameplay
 * count is zero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CakeMove : Mission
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
			Logger.LogError("Objective is null, please check CakeMove mission setting.");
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
	/// Steps down by one regardless of count. Remaining 1 goes to 0 and records 3000, while
	/// remaining 0 is clamped back and records nothing.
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
					_scoreboard.Record(3000);
				}
			}
		}
	}

	/// <summary>
	/// Works on the display counter: a result that stays non-negative records another 3000 through
	/// the scoreboard and redraws the mission block.
	/// </summary>
	public override void UpdateCountForDisplay(int category, int count)
	{
		int size = _objectives.Count;
		for (int i = 0; i < size; i++)
		{
			Objective objective = _objectives[i];
			if (objective.category == category)
			{
				objective.countForDisplay--;
				if (objective.countForDisplay < 0)
				{
					objective.countForDisplay = 0;
				}
				else
				{
					_scoreboard.Record(3000);
					UpdateUI();
				}
			}
		}
	}

	public override void SetUI()
	{
		_gameUI.SetGrade(_scoreboard.gradePointOne, _scoreboard.gradePointTwo, _scoreboard.gradePointThree);
		_gameUI.SetMissionType(MissionType.CakeMove);
	}

	public override void ShowMissionInfo(Action next)
	{
		if (GameUIControl.instance)
		{
			GameUIControl.instance.ShowMissionPopup(MissionType.CakeMove, _objectives, next);
		}
	}

	public override void ShowContinuePopup(RES_V130_GetGameGoodsListByItemType msg)
	{
		if (GameUIControl.instance)
		{
			GameUIControl.instance.ShowContinuePopup(MissionType.CakeMove, _objectives, msg);
		}
	}

	public override void UpdateUI()
	{
		_gameUI.SetMissionBlock(MissionType.CakeMove, _objectives);
	}

	/// <summary>
	/// A null list logs and counts as achieved; otherwise any cake still owed keeps it open.
	/// </summary>
	public override bool IsAchieved(StageControl control)
	{
		if (_objectives == null)
		{
			Logger.LogError("Objective is null, please check CakeMove mission setting.");
			return true;
		}
		foreach (Objective objective in _objectives)
		{
			if (objective.count > 0) return false;
		}
		return true;
	}

	/// <summary>
	/// Entries need a long "threshold" and a string "category" naming an Equipment value. The long
	/// is unboxed before narrowing to int.
	/// </summary>
	public override void Read(System.Collections.ICollection collection)
	{
		List<object> cakes = collection as List<object>;
		if (cakes == null)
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
		foreach (object item in cakes)
		{
			Dictionary<string, object> missions = (Dictionary<string, object>)item;
			Objective structure = new Objective();
			structure.count = (int)(long)missions["threshold"];
			structure.countForDisplay = structure.count;
			structure.category = (int)(Equipment)EnumHelper.Parse(typeof(Equipment), (string)missions["category"]);
			_objectives.Add(structure);

			// Publishes the loaded target into Jewel's static counters for Equipment_1 to
			// Equipment_3; other kinds go only into the list. If two entries share a kind, the
			// later one's count is what Jewel holds.
			if (structure.category == (int)Equipment.Equipment_1)
				Jewel.cupCakeMissionCountA = structure.count;
			else if (structure.category == (int)Equipment.Equipment_2)
				Jewel.cupCakeMissionCountB = structure.count;
			else if (structure.category == (int)Equipment.Equipment_3)
				Jewel.cupCakeMissionCountC = structure.count;
		}
		SetUI();
	}

	/// <summary>
	/// Emits current remaining counts under "threshold" and the category as an Equipment value.
	/// </summary>
	public override object Write()
	{
		List<object> cakes = new List<object>();
		if (_objectives == null)
		{
			Logger.LogError("Objective is null, please check CakeMove mission setting.");
			return null;
		}
		foreach (Objective objective in _objectives)
		{
			Dictionary<string, object> structure = new Dictionary<string, object>();
			structure["threshold"] = objective.count;
			structure["category"] = (Equipment)objective.category;
			cakes.Add(structure);
		}
		return cakes;
	}
	#endregion
}
