/*
 * Defines the abstract base for stage missions, which Scoreboard.AddMission attaches as
 * components. It holds the objective list, where each Objective pairs a category with a remaining
 * count, a display count and an initial count. It also holds references to the GameUIControl and
 * Scoreboard singletons, taken at construction. Subclasses override the virtual hooks, and most
 * base versions of those hooks do nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Calvirix;
using UnityEngine;

public abstract class Mission : MonoBehaviour
{
	[Serializable]
	public class Objective
	{
		private SecInt _category;

		private SecInt _count;

		/// <summary>
		/// A plain int, unlike the other fields; Scoreboard lowers it when a capture animation
		/// lands, after count has already changed.
		/// </summary>
		private int _countForDisplay;

		private SecInt _initCount;

		public int category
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

		public int count
		{
			get
			{
				return _count;
			}
			set
			{
				_count = value;
			}
		}

		public int countForDisplay
		{
			get
			{
				return _countForDisplay;
			}
			set
			{
				_countForDisplay = value;
			}
		}

		public int initCount
		{
			get
			{
				return _initCount;
			}
			set
			{
				_initCount = value;
			}
		}

		public Objective()
		{
			// Category stays -1 until Read assigns a parsed enum value.
			_category = new SecInt(-1);
			_count = new SecInt(0);
			_initCount = new SecInt(0);
		}

		public void Destroy()
		{
			_category = null;
			_count = null;
			_initCount = null;
		}
	}

	[SerializeField]
	protected List<Objective> _objectives;

	protected GameUIControl _gameUI;

	protected Scoreboard _scoreboard;

	public const float exposeDuration = 1.5f;

	public List<Objective> objectives
	{
		get
		{
			return _objectives;
		}
	}

	/// <summary>
	/// Runs when AddComponent creates the mission, so both singletons must already exist. If
	/// GameUIControl is missing, the constructor returns early and _scoreboard also stays null.
	/// </summary>
	public Mission()
	{
		if (GameUIControl.instance == null)
		{
			Logger.LogError("GameUIControl is null.");
			return;
		}
		_gameUI = GameUIControl.instance;
		if (Scoreboard.instance == null)
		{
			Logger.LogError("Scoreboard is null.");
		}
		else
		{
			_scoreboard = Scoreboard.instance;
		}
	}

	/// <summary>
	/// Clears each objective's secure values and empties the list before dropping the shared
	/// references.
	/// </summary>
	public virtual void OnDestroy()
	{
		if (_objectives != null)
		{
			foreach (Objective objective in _objectives)
			{
				objective.Destroy();
			}
			_objectives.Clear();
		}
		_gameUI = null;
		_scoreboard = null;
	}

	/// <summary>
	/// The default matches the raw category, without HyperClear's grouping.
	/// </summary>
	public virtual bool Achieve(int category, int count)
	{
		if (_objectives != null)
		{
			foreach (Objective objective in _objectives)
			{
				if (objective.category == category)
				{
					return true;
				}
			}
		}
		return false;
	}

	public virtual void UpdateCount(int category, int count)
	{
	}

	public virtual void UpdateCountForDisplay(int category, int count)
	{
	}

	public virtual float GetAchivedRatio(int category)
	{
		return 0f;
	}

	/// <summary>
	/// Returns the remaining count of the first objective with this category. Returns -1 when there
	/// is no list or no match. Scoreboard.Capture starts an animation only for values above 0.
	/// </summary>
	public int GetMissionInfo(int category)
	{
		if (_objectives == null)
		{
			Logger.Log("This Mission does not have objectives. : " + Scoreboard.instance.missionType);
			return -1;
		}
		foreach (Objective objective in _objectives)
		{
			if (objective.category == category)
			{
				return objective.count;
			}
		}
		return -1;
	}

	private void Start()
	{
	}

	public virtual bool IsAchieved(StageControl control)
	{
		return false;
	}

	public virtual void Read(ICollection collection)
	{
	}

	public virtual object Write()
	{
		return null;
	}

	public virtual void UpdateUI()
	{
	}

	public virtual void UpdateScore(int curScore)
	{
		_gameUI.SetScore(curScore);
	}

	public virtual void ShowMissionInfo(Action next)
	{
	}

	public virtual void ShowContinuePopup(RES_V130_GetGameGoodsListByItemType msg)
	{
	}

	public void NotifyMission(int mapIndex)
	{
	}

	public void Hide()
	{
	}

	public virtual void SetUI()
	{
	}
}
