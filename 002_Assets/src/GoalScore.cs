/*
 * A score-target mission. The current score and target are held in Calvirix.SecInt wrappers behind
 * int properties. UpdateScore copies each new score in and redraws, and IsAchieved compares score
 * against target. The target defaults to 5000 in Awake and may be set from "score" in Read. SetUI
 * then replaces it with the scoreboard's first grade point, and Read always calls SetUI last.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GoalScore : Mission
{
	#region non serialized variables

	private Calvirix.SecInt _score;
	private Calvirix.SecInt _dest;

	#endregion

	#region getter setter

	public int score
	{
		get { return (int)_score; }
		set { _score = (Calvirix.SecInt)value; }
	}

	public int dest
	{
		get { return (int)_dest; }
		set { _dest = (Calvirix.SecInt)value; }
	}

	#endregion

	#region mono

	private void Awake()
	{
		_score = new Calvirix.SecInt(0);
		_dest = new Calvirix.SecInt(5000);
	}

	/// <summary>
	/// Runs the base teardown first, then drops both wrappers.
	/// </summary>
	public override void OnDestroy()
	{
		base.OnDestroy();
		_score = null;
		_dest = null;
	}
	private void Start()
	{
	}
	#endregion

	#region public methods

	public override bool Achieve(int category, int count)
	{
		return false;
	}
	public override void UpdateCount(int category, int count)
	{

	}

	/// <summary>
	/// The comparison is inclusive, so a score of 5000 against a target of 5000 counts as achieved.
	/// </summary>
	public override bool IsAchieved(StageControl control)
	{
		return score >= dest;
	}

	/// <summary>
	/// Overwrites any target loaded by Read. For example, a loaded 8000 with gradePointOne 6000
	/// leaves the target at 6000.
	/// </summary>
	public override void SetUI()
	{
		dest = _scoreboard.gradePointOne;
		_gameUI.SetGrade(_scoreboard.gradePointOne, _scoreboard.gradePointTwo, _scoreboard.gradePointThree);
		_gameUI.SetMissionType(MissionType.GoalScore);
	}

	public override void ShowMissionInfo(Action next)
	{
		if (GameUIControl.instance)
		{
			GameUIControl.instance.ShowMissionPopup(MissionType.GoalScore, null, next);
		}
	}

	public override void ShowContinuePopup(RES_V130_GetGameGoodsListByItemType msg)
	{
		if (GameUIControl.instance)
		{
			GameUIControl.instance.ShowContinuePopup(MissionType.GoalScore, null, msg);
		}
	}

	/// <summary>
	/// The base update runs before the local copy, so this mission's score and UI follow whatever
	/// the base has done with curScore.
	/// </summary>
	public override void UpdateScore(int curScore)
	{
		base.UpdateScore(curScore);

		score = curScore;
		UpdateUI();
	}

	public override void UpdateUI()
	{
		_gameUI.SetMissionScore(score, dest);
	}

	/// <summary>
	/// Non-dictionary input or a missing "score" key keeps the current target, and SetUI still
	/// runs.
	/// </summary>
	public override void Read(System.Collections.ICollection collection)
	{
		Dictionary<string, object> dict = collection as Dictionary<string, object>;
		if (dict != null)
		{
			if (dict.ContainsKey("score"))
			{
				dest = (int)(long)dict["score"];
			}
		}
		SetUI();
	}

	public override object Write()
	{
		var structure = new Dictionary<string, object>();
		structure["score"] = dest;
		return structure;
	}

	#endregion

}
