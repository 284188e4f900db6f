/*
 * Holds swap goals as sets, each a list of HyperCategory flags plus how many more matching swaps
 * it still needs. Read builds the sets from parsed data. Record is given the two categories of a
 * swap and counts down every set those two fully cover. IsAchieved succeeds when all set counts
 * are zero, and Write emits the same shape Read consumes, with enum values in place of strings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BlockSwap : Mission
{
	/// <summary>
	/// One goal: count is the remaining number of matching swaps, and categories are flag values
	/// tested bitwise in Record.
	/// </summary>
	[Serializable]
	public class Set
	{
		public int count;
		public List<HyperCategory> categories = new List<HyperCategory>();
	}

	[SerializeField]
	private List<Set> _sets;

	public List<Set> sets
	{
		get { return _sets; }
		private set { _sets = value; }
	}

	private void Awake()
	{
	}

	#region public methods 

	public override bool Achieve(int category, int count)
	{
		return false;
	}

	public override void UpdateCount(int category, int count)
	{

	}

	private void Start()
	{
	}

	/// <summary>
	/// With no sets at all, the loop finds nothing above zero and the mission is achieved.
	/// </summary>
	public override bool IsAchieved(StageControl control)
	{
		foreach (var swap in this.sets)
		{
			if (swap.count > 0) return false;
		}
		return true;
	}

	public override void SetUI()
	{
		_gameUI.SetGrade(_scoreboard.gradePointOne, _scoreboard.gradePointTwo, _scoreboard.gradePointThree);
	}

	public override void UpdateUI()
	{

	}

	/// <summary>
	/// Replaces sets wholesale; each entry needs a "categories" list of strings parsed as
	/// HyperCategory and a long "count". InitializeUi is scheduled through Invoke with zero delay,
	/// so it runs later rather than inside Read.
	/// </summary>
	public override void Read(System.Collections.ICollection collection)
	{
		var swaps = collection as List<object>;

		sets = new List<Set>();
		foreach (var item in swaps)
		{
			var swap = (Dictionary<string, object>)item;
			var categories = (List<object>)swap["categories"];

			var set = new Set();
			foreach (var category in categories)
			{
				set.categories.Add((HyperCategory)EnumHelper.Parse(typeof(HyperCategory), (string)category));
			}

			set.count = (int)(long)swap["count"];
			this.sets.Add(set);
		}
		Invoke("InitializeUi", 0);
	}

	public override object Write()
	{
		List<object> blockSwaps = new List<object>();
		foreach (var swap in this.sets)
		{
			var structure = new Dictionary<string, object>();

			var categories = new List<object>();
			foreach (HyperCategory category in swap.categories)
			{
				categories.Add(category);
			}
			structure["categories"] = categories;
			structure["count"] = swap.count;

			blockSwaps.Add(structure);
		}
		return blockSwaps;

	}
	#endregion
	/// <summary>
	/// Works on a copy of each set's categories so the stored set is never altered. Every entry
	/// sharing a bit with lhs or rhs is removed, and if nothing is left the set's count drops by
	/// one. For example, [A, B] with lhs A and rhs B empties the copy and decrements, while [A, C]
	/// keeps C and leaves the count alone.
	/// </summary>
	internal void Record(HyperCategory lhs, HyperCategory rhs)
	{
		var sets = this.sets;
		for (int i = 0; i < sets.Count; i++)
		{
			var categories = new List<HyperCategory>(sets[i].categories);
			// Sets already at zero are skipped, which keeps their counts from going negative.
			if (sets[i].count == 0) continue;

			// if the set has been achieved, decrease the count

			for (int j = 0; j < categories.Count; j++)
			{
				if ((categories[j] & lhs) != 0)
				{
					// j-- makes the loop re-examine the index that the next element slid into
					// after RemoveAt.
					categories.RemoveAt(j--);
				}
				else if ((categories[j] & rhs) != 0)
				{
					categories.RemoveAt(j--);
				}
			}


			if (categories.Count == 0)
			{
				--sets[i].count;
			}
		}
	}


	private void InitializeUi()
	{
	}
}
