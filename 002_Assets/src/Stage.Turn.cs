/*
 * Checks the board for lines of same-category jewels, saves and restores the base-hold map, keeps
 * per-stage play statistics, and defines the queued events that drive a turn. Each event removes
 * itself with Remove and schedules its successor with AddFirst or AddLast. Control passes from
 * TurnStart to Match, which either applies breaks or queues CheckCombo, which in turn queues
 * TurnEnd or MoveEnd. Those two advance the static _turnEndProcess one step per pass, each step
 * ending in another Match, until the state reaches CheckClear. The static _turnStart, set when a
 * TurnStart is built, decides whether CheckCombo picks TurnEnd or MoveEnd.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public partial class Stage : MonoBehaviour
{
	/// <summary>
	/// Walks outward from j along each of the first three direction values and then along the
	/// opposite direction, collecting neighbours whose category equals j's, with j itself appended
	/// last. Returns true on the first axis whose run, j included, reaches four, and leaves that
	/// run in sequence; otherwise sequence is cleared. Example: two matching jewels one way and one
	/// the other give 2 + 1 + 1 = 4, so the result is true.
	/// </summary>
	public bool HasMatchHyperFour(Jewel j, List<Jewel> sequence)
	{
		for (int dir = 0; dir <= 2; dir++)
		{
			// Each axis starts from an empty list, so a run found on one axis never adds to the
			// next.
			sequence.Clear();

			LPDirection forward = (LPDirection)dir;
			Jewel next = j.GetDirection(forward);
			// The loop ends at the board edge, where there is no neighbour, or at the first jewel
			// of another category, so only an unbroken run is counted.
			while (next && next.category == j.category)
			{
				sequence.Add(next);
				next = next.GetDirection(forward);
			}

			// Only North, NorthEast and NorthWest have an opposite here; any other forward value
			// leaves backward as None.
			LPDirection backward = LPDirection.None;
			switch (forward)
			{
				case LPDirection.North: backward = LPDirection.South; break;
				case LPDirection.NorthEast: backward = LPDirection.SouthWest; break;
				case LPDirection.NorthWest: backward = LPDirection.SouthEast; break;
			}

			next = j.GetDirection(backward);
			while (next && next.category == j.category)
			{
				sequence.Add(next);
				next = next.GetDirection(backward);
			}

			sequence.Add(j);

			int required = 4;
			if (sequence.Count >= required)
				return true;
		}

		sequence.Clear();
		return false;
	}

	/// <summary>
	/// Uses the same axis scan as HasMatchHyperFour, but three in a row is enough. The caller's
	/// list receives the winning run with j last, or is left empty.
	/// </summary>
	public bool HasMatch(Jewel j, List<Jewel> sequence)
	{
		for (int dir = 0; dir <= 2; dir++)
		{
			sequence.Clear();

			LPDirection forward = (LPDirection)dir;
			Jewel next = j.GetDirection(forward);
			while (next && next.category == j.category)
			{
				sequence.Add(next);
				next = next.GetDirection(forward);
			}

			LPDirection backward = LPDirection.None;
			switch (forward)
			{
				case LPDirection.North: backward = LPDirection.South; break;
				case LPDirection.NorthEast: backward = LPDirection.SouthWest; break;
				case LPDirection.NorthWest: backward = LPDirection.SouthEast; break;
			}

			next = j.GetDirection(backward);
			while (next && next.category == j.category)
			{
				sequence.Add(next);
				next = next.GetDirection(backward);
			}

			sequence.Add(j);

			if (sequence.Count >= 3)
				return true;
		}

		sequence.Clear();
		return false;
	}

	/// <summary>
	/// Tests j against a given category instead of its own: neighbours are compared with category,
	/// so j's current category is ignored. A null j or Category.None returns false, and the run is
	/// built in a local list so only the result is returned.
	/// </summary>
	public bool HasMatch(Jewel j, Category category)
	{
		if (j == null || category == Category.None)
			return false;

		List<Jewel> sequence = new List<Jewel>();
		for (int dir = 0; dir <= 2; dir++)
		{
			sequence.Clear();

			LPDirection forward = (LPDirection)dir;
			Jewel next = j.GetDirection(forward);
			// Example: with category Red, two Red neighbours above j and none below give 2 + 1 =
			// 3, so the result is true even if j is not Red.
			while (next && next.category == category)
			{
				sequence.Add(next);
				next = next.GetDirection(forward);
			}

			LPDirection backward = LPDirection.None;
			switch (forward)
			{
				case LPDirection.North: backward = LPDirection.South; break;
				case LPDirection.NorthEast: backward = LPDirection.SouthWest; break;
				case LPDirection.NorthWest: backward = LPDirection.SouthEast; break;
			}

			next = j.GetDirection(backward);
			while (next && next.category == category)
			{
				sequence.Add(next);
				next = next.GetDirection(backward);
			}

			sequence.Add(j);

			if (sequence.Count >= 3)
				return true;
		}

		sequence.Clear();
		return false;
	}

	/// <summary>
	/// Works like the category overload, but a neighbour also extends the run when its basehold is
	/// in bs, whatever its category.
	/// </summary>
	public bool HasMatch(Jewel j, BaseHoldSequence bs, Category category)
	{
		if (j == null || category == Category.None)
			return false;

		List<Jewel> sequence = new List<Jewel>();
		for (int dir = 0; dir <= 2; dir++)
		{
			sequence.Clear();

			LPDirection forward = (LPDirection)dir;
			Jewel next = j.GetDirection(forward);
			while (next && (next.category == category || bs.Contains(next.basehold)))
			{
				sequence.Add(next);
				next = next.GetDirection(forward);
			}

			LPDirection backward = LPDirection.None;
			switch (forward)
			{
				case LPDirection.North: backward = LPDirection.South; break;
				case LPDirection.NorthEast: backward = LPDirection.SouthWest; break;
				case LPDirection.NorthWest: backward = LPDirection.SouthEast; break;
			}

			next = j.GetDirection(backward);
			while (next && (next.category == category || bs.Contains(next.basehold)))
			{
				sequence.Add(next);
				next = next.GetDirection(backward);
			}

			sequence.Add(j);

			if (sequence.Count >= 3)
				return true;
		}

		sequence.Clear();
		return false;
	}

	/// <summary>
	/// Scans from base hold b along six direction values, one way only, counting consecutive holds
	/// that either have the given category and are not in list, or are in bs. b itself is not
	/// counted, so true needs three such holds in a row beyond b on a single ray; opposite rays are
	/// not joined. A null b or Category.None returns false.
	/// </summary>
	public bool HasMatch(BaseHold b, BaseHoldSequence bs, List<BaseHold> list, Category category)
	{
		if (b == null || category == Category.None)
			return false;

		List<BaseHold> sequence = new List<BaseHold>();
		for (int dir = 0; dir < 6; dir++)
		{
			LPDirection direction = (LPDirection)dir;
			BaseHold next = b.GetDirection(direction);
			// A missing first neighbour skips the ray before the list is reset.
			if (next == null)
				continue;

			sequence.Clear();
			// Holds in list are excluded by the category test but still count when bs contains
			// them.
			while (next && ((next.category == category && !list.Contains(next)) || bs.Contains(next)))
			{
				sequence.Add(next);
				next = next.GetDirection(direction);
			}

			if (sequence.Count >= 3)
				return true;
		}

		sequence.Clear();
		return false;
	}

	/// <summary>
	/// Gives read-only access to _distributeTime; nothing here sets it.
	/// </summary>
	public float distributeTime
	{
		get { return _distributeTime; }
	}

	/// <summary>
	/// Serializes the map by asking every base hold, column by column, for its Write result. Holds
	/// that return null are left out, so the list can be shorter than the grid.
	/// </summary>
	public List<object> GetMapData()
	{
		List<object> data = new List<object>();
		foreach (BaseHold[] column in _baseholds)
		{
			foreach (BaseHold basehold in column)
			{
				object written = basehold.Write();
				if (written != null)
					data.Add(written);
			}
		}
		return data;
	}

	/// <summary>
	/// Restores holds from entries shaped like GetMapData output. Each item must be a
	/// Dictionary&lt;string, object&gt; whose x and y are boxed long values, because the
	/// (int)(long) unboxing throws for any other boxed type.
	/// </summary>
	public void SetMapData(List<object> bases)
	{
		for (int i = 0; i < bases.Count; i++)
		{
			Dictionary<string, object> entry = (Dictionary<string, object>)bases[i];
			int x = (int)(long)entry["x"];
			int y = (int)(long)entry["y"];

			// Entries with x of 9 or more, or y at or above MAX_BASE_HEIDHT, are logged and
			// skipped; the rest are handed to that hold's Read.
			if (x < 9 && y < MAX_BASE_HEIDHT)
				_baseholds[x][y].Read(entry);
			else
				Logger.LogError("error basehold init");
		}
	}

	public void OneTimeDistribute()
	{
	}

    /// <summary>
    /// Static, so the value is shared by every Stage and outlives any single scene.
    /// </summary>
    public static bool FirstIn = true;
    public static bool FirstShowFreeItem = true;


	/// <summary>
	/// Holds the current step of the turn-end chain. Being static, it is shared across all events
	/// and Stage instances; the MoveEnd and TurnEnd constructors advance it and their Process
	/// methods act on it.
	/// </summary>
	[SerializeField]
	static TurnEndState _turnEndProcess = TurnEndState.NONE;


	/// <summary>
	/// Keeps a per-stage tally of broken jewels by colour, special pieces and combinations, coin
	/// breaks and random-spawn outcomes, with ratio helpers over those tallies.
	/// </summary>
	public class History
	{
		public History() { }

		public short yellow;
		public short brown;
		public short green;
		public short blue;
		public short white;
		public short pink;
		public short red;

		public short stripe;
		public short flower;
		public short rainbow;

		public short stripexstripe;

		public short flowerxflower;

		public short rainbowxrainbow;

		public short stripexflower;

		public short stripexrainbow;

		public short flowerxrainbow;

		public short hyperMatchingCount;

		public short hyperBreakingCount;

		public short coinBreakingCount;

		public short equipHypercount;

		public short addRandomCount;
		public short addTurnCount;
		public short addCoinCount;

		public short addRandomBombCount;
		public short addBombCount;

		public short addRandomBaramCount;
		public short addBaramCount;

		public short addRandomChamelCount;
		public short addChamelCount;

		public short addRandomMisteryCount;
		public short addMisteryCount;

		public short jellyCount;
		public short cupCakeCount;

		/// <summary>
		/// Zeroes every counter; the constructor does not, though short fields already start at
		/// zero.
		/// </summary>
		public void Init()
		{
			yellow = 0;
			brown = 0;
			green = 0;
			blue = 0; 
			white = 0; 
			pink = 0; 
			red = 0; 

			stripe = 0; 
			flower = 0; 
			rainbow = 0; 

			stripexstripe = 0; 
			flowerxflower = 0; 
			rainbowxrainbow = 0; 
			stripexflower = 0; 
			stripexrainbow = 0; 
			flowerxrainbow = 0; 

			hyperMatchingCount = 0; 
			hyperBreakingCount = 0; 
			coinBreakingCount = 0; 
			equipHypercount = 0; 
			
			addRandomCount = 0; 
			addTurnCount = 0; 
			addCoinCount = 0;
			addRandomBombCount = 0; 
			addBombCount = 0;
			addRandomBaramCount = 0; 
			addBaramCount = 0;
			addRandomChamelCount = 0; 
			addChamelCount = 0;
			addRandomMisteryCount = 0; 
			addMisteryCount = 0;

			jellyCount = 0;
			cupCakeCount = 0;
		}

		public void AddHyperMatchingCount() { hyperMatchingCount++; }
		public void AddHyperBreakingCount() { hyperBreakingCount++; }
		public void AddEquipHyperCount() { equipHypercount++; }
		/// <summary>
		/// Gives the net special count: made by matching plus equipped, minus broken. For example,
		/// 5 + 2 - 3 = 4.
		/// </summary>
		public int GetHyperSummation() { return hyperMatchingCount + equipHypercount - hyperBreakingCount; }

		public void AddRandomCount() { addRandomCount++; }
		public void AddTurnCount() { addTurnCount++; }
		public void AddCoinCount() { addCoinCount++; }
		/// <summary>
		/// Gives the percentage of random spawns that became a turn, using integer division: 3
		/// turns out of 8 spawns gives 300 / 8 = 37. Returns 0 when nothing was spawned, which
		/// avoids dividing by zero. The short operands are promoted to int, so multiplying by 100
		/// does not overflow at short size. The other ratio helpers follow the same pattern.
		/// </summary>
		public int GetTurnRatio() { return (addRandomCount > 0 ? addTurnCount * 100 / addRandomCount : 0); }
		public int GetCoinRatio() { return (addRandomCount > 0 ? addCoinCount * 100 / addRandomCount : 0); }

		public void AddRandomBombCount() { addRandomBombCount++; }
		public void AddBombCount() { addBombCount++; }
		public int GetBombRatio() { return (addRandomBombCount > 0 ? addBombCount * 100 / addRandomBombCount : 0); }

		public void AddRandomBaramCount() { addRandomBaramCount++; }
		public void AddBaramCount() { addBaramCount++; }
		public int GetBaramRatio() { return (addRandomBaramCount > 0 ? addBaramCount * 100 / addRandomBaramCount : 0); }

		public void AddRandomMisteryCount() { addRandomMisteryCount++; }
		public void AddMisteryCount() { addMisteryCount++; }
		public int GetMisteryRatio() { return (addRandomMisteryCount > 0 ? addMisteryCount * 100 / addRandomMisteryCount : 0); }

		public void AddRandomChamelCount() { addRandomChamelCount++; }
		public void AddChamelCount() { addChamelCount++; }
		public int GetChamelRatio() { return (addRandomChamelCount > 0 ? addChamelCount * 100 / addRandomChamelCount : 0); }

		public void AddJellyCount() { jellyCount++; }
		public void AddCupCakeCount() { cupCakeCount++; }



		/// <summary>
		/// Records one broken jewel: one colour counter for the seven listed colours (other
		/// categories are ignored), one special counter after normalising hyperCategory through
		/// HyperClear.GetCategory, and a coin break when the jewel carries a coin object. A null
		/// jewel is ignored.
		/// </summary>
		public void AddHistory(Jewel jewel)
		{
			if (jewel == null)
				return;

			switch (jewel.category)
			{
				case Category.Yellow: yellow++; break;
				case Category.Brown: brown++; break;
				case Category.Green: green++; break;
				case Category.Blue: blue++; break;
				case Category.White: white++; break;
				case Category.Pink: pink++; break;
				case Category.Red: red++; break;
			}

			switch (HyperClear.GetCategory(jewel.hyperCategory))
			{
				case HyperCategory.Four: stripe++; break;
				case HyperCategory.T: flower++; break;
				case HyperCategory.I: rainbow++; break;
				case HyperCategory.CombFF: stripexstripe++; break;
				case HyperCategory.CombFT: stripexflower++; break;
				case HyperCategory.CombFI: stripexrainbow++; break;
				case HyperCategory.CombLX: flowerxflower++; break;
				case HyperCategory.CombLI: flowerxrainbow++; break;
				case HyperCategory.CombII: rainbowxrainbow++; break;
			}

			if (jewel.ContainObject(Fly.Indexer.Coin))
			{
				coinBreakingCount++;
			}
		}

		/// <summary>
		/// Counts only the special or combination kind, using the same normalisation; no colour or
		/// coin is recorded.
		/// </summary>
		public void AddHistory(HyperCategory category)
		{
			category = HyperClear.GetCategory(category);
			switch (category)
			{
				case HyperCategory.Four: stripe++; break;
				case HyperCategory.T: flower++; break;
				case HyperCategory.I: rainbow++; break;
				case HyperCategory.CombFF: stripexstripe++; break;
				case HyperCategory.CombFT: stripexflower++; break;
				case HyperCategory.CombFI: stripexrainbow++; break;
				case HyperCategory.CombLX: flowerxflower++; break;
				case HyperCategory.CombLI: flowerxrainbow++; break;
				case HyperCategory.CombII: rainbowxrainbow++; break;
			}
		}
	}

	/// <summary>
	/// Event that appends a passive to the Stage's passive list and then leaves the queue.
	/// </summary>
	public class PassiveInserter : IEvent
	{
		private IPassive _passive;
		public PassiveInserter(IPassive passive)
		{
			_passive = passive;
		}

		public void Process(Stage s)
		{
			s._passives.AddLast(_passive);
			s.Remove(this);

			// Runs the next queued event at once in the same call, so inserting a passive does not
			// use up a processing pass.
			if (s._events.Count > 0)
				s._events.First.Value.Process(s);
		}
	}

	/// <summary>
	/// Event that takes a passive out of the Stage's passive list, logging the count before and
	/// after, then hands control straight to the next queued event.
	/// </summary>
	public class PassiveRemover : IEvent
	{
		private IPassive _passive;

		public PassiveRemover(IPassive passive)
		{
			Logger.Log("PassiveRemover");
			_passive = passive;
		}

		public void Process(Stage s)
		{
			Logger.Log("Process Count : " + s._passives.Count);
			Logger.Log("Process : " + _passive.GetType());
			s._passives.Remove(_passive);
			Logger.Log("Process Count : " + s._passives.Count);
			s.Remove(this);

			if (s._events.Count > 0)
				s._events.First.Value.Process(s);
		}
	}

	/// <summary>
	/// Event that opens a turn. The constructor writes the static _turnStart when the event is
	/// built, not when it runs. A magic swap sets it false, which skips the turn cost here and
	/// later makes CheckCombo queue MoveEnd instead of TurnEnd.
	/// </summary>
	public class TurnStart : IEvent
	{
		public TurnStart(bool magicSwap)
		{
			Stage._turnStart = !magicSwap;
		}

		public void Process(Stage s)
		{
			// theyCount counts turn starts. On the fifth it resets along with changeMission, and
			// the target sprite starts only if changeMission was still false. Example: counts 1 to
			// 4 do nothing, and 5 triggers and returns to 0.
			s.theyCount++;
			Logger.Log("Turn Start!" + s.theyCount + "!s.changeMission" + s.changeMission);
			if(s.theyCount == 5)
			{
				Logger.Log("!s.changeMission :" + s.changeMission);
			    if (!s.changeMission)
                {
					GameUIControl.instance.background.StartTargetSprite ();
				}

			    s.theyCount = 0;
                s.changeMission = false;
			}

			if (s._tutorialControl)
				s._tutorialControl.tutorialCheck = true;

			if (GameUIControl.instance)
				GameUIControl.instance.DisableAllButtons();

			if (Stage._turnStart == true)
			{
				// Turns remaining never drop below zero; at 0 the value stays 0.
				s.controls.turn--;
				if (s.controls.turn < 0)
					s.controls.turn = 0;

				if (s._turnStartAction != null)
					s._turnStartAction();

				// bomb
				if (s._bombStartAction != null)
				{
					s._bombStartAction();
                    // Set only when a bomb start action ran.
                    s._warnSound = true;
                }
			}

            // Called on every TurnStart, whether or not it was a magic swap.
            s.controls.RetryPlayChargeTurn();

			s.Remove(this);
		}
	}

	public class CheckCombo : IEvent
	{
		public CheckCombo()
		{
		}

		/// <summary>
		/// Shows a combo banner only outside party time, using these thresholds: 3 gives Nice, 4
		/// Good, 5 Great and 6 or more Excellent. For example, a combo of 5 shows Great; below 3
		/// nothing is shown.
		/// </summary>
		public void Process(Stage s)
		{
			int combo = Scoreboard.instance.combo;

			if (!s.isPartyTime)
			{
				if (combo >= 6)
					GameUIControl.instance.ShowCombo(Combo.Excellent);
				else if (combo >= 5)
					GameUIControl.instance.ShowCombo(Combo.Great);
				else if (combo >= 4)
					GameUIControl.instance.ShowCombo(Combo.Good);
				else if (combo >= 3)
					GameUIControl.instance.ShowCombo(Combo.Nice);
			}
			// The combo resets whether or not a banner was shown, so each turn counts from zero.
			Scoreboard.instance.combo = 0;

			// Building TurnEnd or MoveEnd here runs its constructor now, which advances
			// _turnEndProcess before the event is processed. AddFirst puts the event ahead of
			// anything already queued.
			if (Stage._turnStart)
				s.AddFirst(new TurnEnd(s));
			else
				s.AddFirst(new MoveEnd(s)); ;

			s.Remove(this);
		}
	}

	/// <summary>
	/// Handles turn end after a move that did not start a turn; only the multiply-snowflake and
	/// firefly steps are considered.
	/// </summary>
	public class MoveEnd : IEvent
	{
		private bool _checkCheckMultiBaseObjects;

		public MoveEnd(Stage s)
		{
			// When multi base objects are present the state is not advanced, so Process deals with
			// them and the same step is tried again on the next pass.
			_checkCheckMultiBaseObjects = s.CheckMultiBaseObjects();

			if (!_checkCheckMultiBaseObjects)
			{
				_turnEndProcess = GetNextState(s, _turnEndProcess);
			}
		}

		/// <summary>
		/// Ignores current and picks the first action still set, multiply snowflake before firefly;
		/// otherwise returns MAX, which sends Process to CheckClear.
		/// </summary>
		public TurnEndState GetNextState(Stage s, TurnEndState current)
		{
			TurnEndState nextState = TurnEndState.NONE;

			var isExistMultiplySnowFlake = (s._multiplySnowFlakeAction != null);
			var isExistFirefly = (s._equipFireflyLightAction != null);

			var isExistMulti = s.CheckMultiBaseObjects();
			if (isExistMultiplySnowFlake)
			{
				nextState = TurnEndState.CHECK_MULTIPLY_SNOWFLAKE;
			}
			else if (isExistFirefly)
			{
				nextState = TurnEndState.CHECK_FIREFLY;
			}
			else
			{
				nextState = TurnEndState.MAX;
			}

			return nextState;
		}

		public void Process(Stage s)
		{
			if (_checkCheckMultiBaseObjects)
			{
				s.ClearBigHammer();
				s.ClearBigHammerNew();
				if (Jewel.readyCount > 0)
                { 
                    s.AddFirst (new WaitForEffect (() =>
                    {


                        s.AddFallFirstly ();
                    }));
                }
				else
                {
                    s.AddLast (new Match ());
                }
			}
			else
			{

				// Each action runs once and is then set to null, so the next MoveEnd's
				// GetNextState moves past it instead of choosing the same step again.
				switch (Stage._turnEndProcess)
				{
					case TurnEndState.CHECK_MULTIPLY_SNOWFLAKE:
						if (s._multiplySnowFlakeAction != null)
						{
							s._multiplySnowFlakeAction();
							s._multiplySnowFlakeAction = null;
						}

						// While effects are still playing, waits for them and then queues a fall;
						// otherwise goes straight to Match, which leads back here through
						// CheckCombo.
						if (Jewel.readyCount > 0)
						{
							s.AddFirst (new WaitForEffect (() =>
							{
								s.AddFallFirstly();
							}));
						}
						else
						{
							s.AddLast (new Match ());
						}
						break;
					case TurnEndState.CHECK_FIREFLY:
						if (s._equipFireflyLightAction != null)
						{
							s._equipFireflyLightAction();
							s._equipFireflyLightAction = null;
						}

						if (Jewel.readyCount > 0)
						{
							s.AddFirst (new WaitForEffect (() =>
							{
								s.AddFallFirstly();
							}));
						}
						else
						{
							s.AddLast (new Match ());
						}
						break;
					// MAX, NONE or any other value ends the chain with CheckClear.
					default:
						s.AddLast(new CheckClear());
						break;
				}
			}

			s.Remove(this);
		}
	}




	/// <summary>
	/// Handles turn end after a turn-consuming move, walking the full chain of end-of-turn steps.
	/// </summary>
	public class TurnEnd : IEvent
	{
		private bool _checkCheckMultiBaseObjects;

		public TurnEnd(Stage s)
		{
			if (s._tutorialControl)
				s._tutorialControl.tutorialCheck = true;

			_checkCheckMultiBaseObjects = s.CheckMultiBaseObjects();

			if (!_checkCheckMultiBaseObjects)
			{
				_turnEndProcess = GetNextState(s, _turnEndProcess);
			}
		}

		/// <summary>
		/// Returns the first step after current whose condition holds, in this fixed order: bujang,
		/// end action, conveyor, freeze snowflake, multiply snowflake, firefly, bomb, then MAX.
		/// Example: with only a conveyor and a bomb action set, repeated calls go NONE,
		/// CHECK_CONVEYOR, CHECK_BOMB_ACTION, MAX.
		/// </summary>
		public TurnEndState GetNextState(Stage s, TurnEndState current)
		{
			TurnEndState nextState = TurnEndState.NONE;
			
			var isExistBujang = s._controls.bujangTurn > 0;
			var isExistTurnEndAction = s._turnEndAction != null;
			var isExistConveyorAction = s._conveyorAction != null;
			var isExistFreezeSnowFlake = (s._freezeSnowFlakeAction != null);
			var isExistMultiplySnowFlake = (s._multiplySnowFlakeAction != null);
			var isExistFirefly = (s._equipFireflyLightAction != null);
			var isExistBomb = (s._bombEndAction != null);

			switch (current)
			{
				case TurnEndState.NONE:
					if (isExistBujang)
					{
						nextState = TurnEndState.CHECK_BUJANG;
					}
					else if (isExistTurnEndAction)
					{
						nextState = TurnEndState.CHECK_END_ACTION;
					}
					else if (isExistConveyorAction == true)
					{
						nextState = TurnEndState.CHECK_CONVEYOR;
					}
					else if (isExistFreezeSnowFlake)
					{
						nextState = TurnEndState.CHECK_FREEZE_SNOWFLAKE;
					}
					else if (isExistMultiplySnowFlake)
					{
						nextState = TurnEndState.CHECK_MULTIPLY_SNOWFLAKE;
					}
					else if(isExistFirefly)
					{
						nextState = TurnEndState.CHECK_FIREFLY;
					}
					else if (isExistBomb)
					{
						nextState = TurnEndState.CHECK_BOMB_ACTION;
					}
					else
					{
						nextState = TurnEndState.MAX;
					}

					break;
				case TurnEndState.CHECK_BUJANG:
					if (isExistTurnEndAction)
					{
						nextState = TurnEndState.CHECK_END_ACTION;
					}
					else if (isExistConveyorAction == true)
					{
						nextState = TurnEndState.CHECK_CONVEYOR;
					}
					else if (isExistFreezeSnowFlake)
					{
						nextState = TurnEndState.CHECK_FREEZE_SNOWFLAKE;
					}
					else if (isExistMultiplySnowFlake)
					{
						nextState = TurnEndState.CHECK_MULTIPLY_SNOWFLAKE;
					}
					else if (isExistFirefly)
					{
						nextState = TurnEndState.CHECK_FIREFLY;
					}
					else if (isExistBomb)
					{
						nextState = TurnEndState.CHECK_BOMB_ACTION;
					}
					else
					{
						nextState = TurnEndState.MAX;
					}
					break;
				case TurnEndState.CHECK_END_ACTION:
					if (isExistConveyorAction == true)
					{
						nextState = TurnEndState.CHECK_CONVEYOR;
					}
					else if (isExistFreezeSnowFlake)
					{
						nextState = TurnEndState.CHECK_FREEZE_SNOWFLAKE;
					}
					else if (isExistMultiplySnowFlake)
					{
						nextState = TurnEndState.CHECK_MULTIPLY_SNOWFLAKE;
					}
					else if (isExistFirefly)
					{
						nextState = TurnEndState.CHECK_FIREFLY;
					}
					else if (isExistBomb)
					{
						nextState = TurnEndState.CHECK_BOMB_ACTION;
					}
					else
					{
						nextState = TurnEndState.MAX;
					}
					break;
				case TurnEndState.CHECK_CONVEYOR:
					if (isExistFreezeSnowFlake)
					{
						nextState = TurnEndState.CHECK_FREEZE_SNOWFLAKE;
					}
					else if (isExistMultiplySnowFlake)
					{
						nextState = TurnEndState.CHECK_MULTIPLY_SNOWFLAKE;
					}
					else if (isExistFirefly)
					{
						nextState = TurnEndState.CHECK_FIREFLY;
					}
					else if (isExistBomb)
					{
						nextState = TurnEndState.CHECK_BOMB_ACTION;
					}
					else
					{
						nextState = TurnEndState.MAX;
					}
					break;
				// These three share one check that can only lead on to multiply, firefly or bomb.
				// Freeze is therefore reached only from an earlier step, while multiply and
				// firefly repeat only as long as their actions stay set.
				case TurnEndState.CHECK_FREEZE_SNOWFLAKE:
				case TurnEndState.CHECK_MULTIPLY_SNOWFLAKE:
				case TurnEndState.CHECK_FIREFLY:
					if (isExistMultiplySnowFlake)
					{
						nextState = TurnEndState.CHECK_MULTIPLY_SNOWFLAKE;
					}
					else if (isExistFirefly)
					{
						nextState = TurnEndState.CHECK_FIREFLY;
					}
					else if (isExistBomb)
					{
						nextState = TurnEndState.CHECK_BOMB_ACTION;
					}
					else
					{
						nextState = TurnEndState.MAX;
					}
					break;
				// Bomb is always the last step before MAX.
				case TurnEndState.CHECK_BOMB_ACTION:
					nextState = TurnEndState.MAX;
					break;
				default:
					nextState = TurnEndState.MAX;
					break;
			}

			return nextState;
		}

		public void Process(Stage s)
		{
			// When multi base objects were found at construction, clears the big hammers and
			// either waits for running effects and then falls, or matches again; the state stays
			// where it was.
			if (_checkCheckMultiBaseObjects)
			{
				
				s.ClearBigHammer ();
				s.ClearBigHammerNew ();
				if (Jewel.readyCount > 0)
                { 
                    s.AddFirst (new WaitForEffect (() =>
                    {


                        s.AddFallFirstly(); 
                    })); 
                }
				else {
                    s.AddLast (new Match ());
                }

			}
			else
			{

				switch (Stage._turnEndProcess)
				{
					case TurnEndState.CHECK_BUJANG:
						// Like most other steps, waits for effects counted by Jewel.readyCount
						// before a fall, or matches directly when none are pending.
						s.DevourNeighbor();
						if(Jewel.readyCount > 0) { s.AddFirst(new WaitForEffect(() => { s.AddFallFirstly(); })); }
						else { s.AddLast(new Match()); }
						break;
					case TurnEndState.CHECK_END_ACTION:
						if (s._turnEndAction != null)
						{
							s._turnEndAction();
						}

						// This step waits through the _delay coroutine instead of WaitForEffect,
						// and queues Match directly rather than a fall.
						if (Jewel.readyCount > 0)
						{
							s.StartCoroutine (s._delay (() =>
							{
								s.AddLast(new Match());
							}));
						}
						else {
							s.AddLast(new Match());
						}
						break;
					case TurnEndState.CHECK_CONVEYOR:
						if (s._conveyorAction != null)
						{
							s._conveyorAction();
						}

						if (Jewel.readyCount > 0)
						{
							s.AddFirst (new WaitForEffect (() =>
							{
								s.AddFallFirstly();
							}));
						}
						else {
							s.AddLast(new Match());
						}
						break;
					// Freeze runs without waiting on effects and goes straight to Match; its
					// action is not cleared here.
					case TurnEndState.CHECK_FREEZE_SNOWFLAKE:
						if (s._freezeSnowFlakeAction != null)
						{
							s._freezeSnowFlakeAction();
						}

						s.AddLast(new Match());
						break;
					case TurnEndState.CHECK_MULTIPLY_SNOWFLAKE:
						if(s._multiplySnowFlakeAction != null)
						{
							// Cleared after running, so GetNextState stops choosing this step.
							s._multiplySnowFlakeAction();
							s._multiplySnowFlakeAction = null;
						}

						if (Jewel.readyCount > 0)
						{
							s.AddFirst (new WaitForEffect (() =>
							{
								s.AddFallFirstly();
							}));
						}
						else {
							s.AddLast(new Match());
						}
						break;
					case TurnEndState.CHECK_FIREFLY:
						if (s._equipFireflyLightAction != null)
						{
							s._equipFireflyLightAction();
							s._equipFireflyLightAction = null;
						}

						if (Jewel.readyCount > 0)
						{
							s.AddFirst (new WaitForEffect (() =>
							{
								s.AddFallFirstly();
							}));
						}
						else {
							s.AddLast(new Match());
						}
						break;
					// The bomb end action also goes straight to Match without waiting on effects.
					case TurnEndState.CHECK_BOMB_ACTION:
						if(s._bombEndAction != null)
						{
							s._bombEndAction();
						}

						s.AddLast(new Match());
						break;
					// MAX or NONE ends the turn-end chain with CheckClear.
					default:
						s.AddLast(new CheckClear());
						break;
				}
			}

			s.Remove(this);
		}
	}

	/// <summary>
	/// Event that holds the queue until no jewel effect is pending, then runs a continuation.
	/// </summary>
	public class WaitForEffect : IEvent
	{
		private Action _next;

		public WaitForEffect(Action next)
		{
			_next = next;
		}

		public void Process(Stage s)
		{
			// Stays queued while Jewel.readyCount is above zero, so the check is repeated each
			// time the event is processed.
			if (Jewel.readyCount > 0)
				return;

			// Removed before _next runs, so work that _next queues is not held up behind this
			// event.
			s.Remove(this);
			if (_next != null)
				_next();
		}
	}

	public class Match : IEvent
	{
		public Match()
		{

		}

		/// <summary>
		/// Waits while jewels are still due to break: returning without Remove keeps this Match in
		/// the queue to retry.
		/// </summary>
		public void Process(Stage s)
		{
			if (s.HasJewelsToBreak())
				return;

			HashSet<Jewel> bangs;
			// Query reports the jewels to break. When there are any, the first one that has a
			// category picks the trigger passed to Apply; HashSet order is not defined, so with
			// mixed categories any of them may be picked.
			if (s.judge.Query(out bangs))
			{
				Logger.Log("Match Process");
				LoggingCount(bangs);

				Category trigger = Category.None;
				foreach (var each in bangs)
				{
					if (each.category != Category.None)
					{
						trigger = each.category;
						break;
					}
				}

				s.judge.Apply(trigger);
				// Input stays off while the breaks are applied.
				s.inputEnabled = false;
				s.Remove(this);
			} else
			{
				// No match is left, so the cascade has settled and combo scoring and the turn-end
				// chain come next.
				s.AddFirst (new CheckCombo ());
                s.Remove(this);
			}
		}

		/// <summary>
		/// Conditional on UNITY_EDITOR, so calls to it are dropped from builds without that symbol.
		/// </summary>
		[System.Diagnostics.Conditional("UNITY_EDITOR")]
		void LoggingCount(HashSet<Jewel> bangs)
		{
			Logger.Log("breaks : " + bangs.Count);
		}
	}

	public class Fall : IEvent
	{
		private Action<Stage> _action;

		/// <summary>
		/// Clears the highlight flag on every base hold before jewels start falling. If the grid is
		/// missing, it logs and removes itself.
		/// </summary>
		public Fall(Stage s)
		{
			if (s._baseholds == null)
			{
				Logger.Log("BaseHold is not Initialized.");
				s.Remove(this);
				return;
			}

			for (int outer = 0; outer < s._baseholds.Length; outer++)
			{
				for (int inner = 0; inner < s._baseholds[outer].Length; inner++)
				{
					s._baseholds[outer][inner].highlighted = false;
				}
			}
		}

		public void Process(Stage s)
		{
			float delta = Time.deltaTime;
			// MoveJewel advances falling jewels by this frame's time and returns how many are
			// still moving.
			int	alive = s.MoveJewel(delta);

			// The fall finishes and hands over to Match only when nothing is moving and no chain
			// is counting.
			if (alive == 0 && s.chainCount == 0)
			{
				s.Remove(this);
				s.AddLast(new Match());
			}
		}
	}

	/// <summary>
	/// Passive that offers a hint after idle time and now and then blinks a random jewel.
	/// </summary>
	public class IdleProcess : IPassive
	{
		private float _accumulated;
		private float _blinkTime;
		private Stage _stage;

		public IdleProcess(Stage s)
		{
			Logger.Log("IdleProcess()");
			_stage = s;
		}

		public void Process(Stage s)
		{
			// Any busy frame restarts the idle timer, and the early return also skips the blink
			// check.
			if (s.isBusy)
			{
				_accumulated = 0;
				return;
			}
			else
			{
				// Time accumulates only while input is enabled, so waiting with input blocked
				// never triggers a hint.
				if (s.inputEnabled)
					_accumulated += Time.deltaTime;

				if (_accumulated >= s.GetHintDelaySeconds())
				{
					s.Hint();
					_accumulated = 0;
				}
			}

			// Starts a blink at most once per two seconds of game time.
			if (Time.time - _blinkTime > 2.0f)
			{
				s.StartCoroutine(AnimateRandomly());
				_blinkTime = Time.time;
			}
		}

		/// <summary>
		/// Picks a random cell, with x from 0 to 8 and y below MAX_BASE_HEIDHT (upper bounds
		/// exclusive). If that cell holds an idle jewel with no equipment, shows frames 1, 0, 1, 0
		/// at half-second steps, about two seconds in all. Stops early if the jewel gains
		/// equipment.
		/// </summary>
		IEnumerator AnimateRandomly()
		{
			int x = UnityEngine.Random.Range(0, 9);
			int y = UnityEngine.Random.Range(0, Stage.MAX_BASE_HEIDHT);
			Jewel jewel = _stage.GetBaseHold(x, y).jewel;
			if (jewel && jewel.sprite.IsAnimating() == false && jewel.equipment == Equipment.None)
			{
				for (int i = 1; i < 5 && jewel.equipment == Equipment.None; ++i)
				{
					jewel.sprite.SetCurFrame(i % 2);
					yield return new WaitForSeconds(0.5f);
				}
			}
		}
	}

	public partial class HyperCombination : IEvent
	{
		private readonly Jewel lhs;
		private readonly Jewel rhs;
		private Stage _stage;
		private Category _trigger;
		private bool _rainbowRainbow;

		private float _delayTime = 0.5f;


		/// <summary>
		/// Keeps the two jewels and the trigger category. The jewel fields are readonly, so the
		/// pair is fixed once the object is built.
		/// </summary>
		public HyperCombination(Jewel lhs, Jewel rhs, Category trigger)
		{
			this.lhs = lhs;
			this.rhs = rhs;
			this._trigger = trigger;
		}
	}
}
