/*
 * Tracks collected totals that grow rather than shrink. Read seeds each category's count and
 * display count from its threshold. UpdateCount adds the collected amount, UpdateCountForDisplay
 * bumps the display count by one and redraws, and GetCount reads a total back. Success does not
 * depend on these totals: IsAchieved only asks whether the stage's turn counter has reached zero.
 */
using System;
using System.Collections.Generic;

public class Collect : Mission
{
	#region non serialized variables

	private Dictionary<CollectCategory, Calvirix.SecInt> mCountDic = new Dictionary<CollectCategory, Calvirix.SecInt>();

	#endregion

	#region public methods

	/// <summary>
	/// Category membership only; count is ignored, and a null list logs an error and returns false.
	/// </summary>
	public override bool Achieve(int category, int count)
	{
		if (_objectives == null)
		{
			Logger.LogError("Objective is null, please check BlockClear mission setting.");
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
	/// Adds count to the first matching objective only and then stops, so a total of 3 with count 2
	/// becomes 5.
	/// </summary>
	public override void UpdateCount(int category, int count)
	{
		int size = _objectives.Count;
		for (int i = 0; i < size; i++)
		{
			Objective objective = _objectives[i];
			if (objective.category == category)
			{
				objective.count += count;
				break;
			}
		}
	}

	/// <summary>
	/// Returns 0 both for a category whose total is 0 and for one not in the list, so the two cases
	/// look the same to callers.
	/// </summary>
	public int GetCount(int category)
	{
		int size = _objectives.Count;
		for(int i = 0; i < size; ++i)
		{
			Objective objective = _objectives[i];
			if(objective.category == category)
			{
				return objective.count;
			}
		}		
		return 0;
	}

	/// <summary>
	/// Steps by exactly one whatever add is, on the first matching objective only, then redraws the
	/// collect panel.
	/// </summary>
	public override void UpdateCountForDisplay(int category, int add)
	{
		int size = _objectives.Count;
		for (int i = 0; i < size; i++)
		{
			Objective objective = _objectives[i];
			if (objective.category == category)
			{
				objective.countForDisplay++;
				UpdateUI();
				break;
			}
		}
	}

	/// <summary>
	/// Reads the turn from StageControl.instance and is true exactly when it is 0; the collected
	/// totals play no part.
	/// </summary>
	public override bool IsAchieved(StageControl control)
	{
		return StageControl.instance.turn == 0;
	}

	public override void SetUI()
	{
		_gameUI.SetGrade(_scoreboard.gradePointOne, _scoreboard.gradePointTwo, _scoreboard.gradePointThree);
		_gameUI.SetMissionType(MissionType.Collect);
	}

	public override void ShowMissionInfo(Action next)
	{
		if (GameUIControl.instance)
		{
			GameUIControl.instance.ShowMissionPopup(MissionType.Collect, objectives, next);
		}
	}

	public override void ShowContinuePopup(RES_V130_GetGameGoodsListByItemType msg)
	{
		if (GameUIControl.instance)
		{
			GameUIControl.instance.ShowContinuePopup(MissionType.Collect, objectives, msg);
		}
	}

	public override void UpdateUI()
	{
		_gameUI.SetMissionCollect(_objectives);
	}

	/// <summary>
	/// Entries need a long "threshold" and a string "category" naming a CollectCategory. The count
	/// starts at that threshold and then grows through UpdateCount.
	/// </summary>
	public override void Read(System.Collections.ICollection collection)
	{
		List<object> block = collection as List<object>;
		if (block == null)
		{
			Logger.LogError("Objective is null, please check Collect mission setting.");
			return;
		}
		if (_objectives != null)
		{
			_objectives.Clear();
			_objectives = null;
		}
		_objectives = new List<Objective>();
		foreach (object item in block)
		{
			Dictionary<string, object> missions = (Dictionary<string, object>)item;
			Objective structure = new Objective();
			structure.count = (int)(long)missions["threshold"];
			structure.countForDisplay = structure.count;
			structure.category = (int)(CollectCategory)EnumHelper.Parse(typeof(CollectCategory), (string)missions["category"]);
			_objectives.Add(structure);
		}
		SetUI();
	}

	/// <summary>
	/// Emits current totals under "threshold" with the category as a CollectCategory value; a null
	/// list gives null.
	/// </summary>
	public override object Write()
	{
		List<object> blocks = new List<object>();
		if (_objectives == null)
		{
			return null;
		}
		foreach (Objective objective in _objectives)
		{
			Dictionary<string, object> structure = new Dictionary<string, object>();
			structure["threshold"] = objective.count;
			structure["category"] = (CollectCategory)objective.category;
			blocks.Add(structure);
		}
		return blocks;
	}
	#endregion
}
