/*
 * Models one board piece: its colour, what it carries and its hyper kind, the cell and coordinates
 * it stands on, its fall and slide, and its breaking. Load places it, Exchange and Convey move it,
 * and Unload resets its state and returns it to the flyweight pool. Equipment changes go through
 * the equipment setter, which releases the old equipment's stage callbacks and marks, then redraws
 * the sprite. Breaking has two steps: Bang marks the jewel and adds it to the stage's breakJewels
 * (a hyper first bursts its area in a coroutine), and NormalBreak later records, scores and
 * unloads it. Static counters are shared by all jewels: readyCount holds the stage while effects
 * run, and the cupcake counts steer NextCupCake.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
///     A piece of the board, held by one BaseHold: its colour (category), what it carries
///     (equipment; hyperCategory for a hyper jewel), its fall and slide from cell to cell and its
///     breaking. Jewels come from the Flyweights (Fly.Indexer.Jewel) and go back there on Unload.
/// </summary>
public class Jewel : StageObject
{
	#region Statics
	// Effects running now: the stage breaks, falls and checks the clear only when it is 0.
	public static int readyCount = 0;

	// Cupcakes of each kind put on the board so far, and those the cake mission asks for.
	public static int cupCakeCountA = 0;
	public static int cupCakeCountB = 0;
	public static int cupCakeCountC = 0;
	/// <summary>
	/// NextCupCake offers a kind only while its placed count is below its mission count; nothing in
	/// this class resets either value.
	/// </summary>
	public static int cupCakeMissionCountA = 0;
	public static int cupCakeMissionCountB = 0;
	public static int cupCakeMissionCountC = 0;

	public static bool IsCupCakeExist
	{
		get
		{
			// Walks every cell of the stage; false when no stage or board is loaded.
			if (_stage == null || _stage.baseholds == null)
				return false;

			foreach (BaseHold[] column in _stage.baseholds)
			{
				foreach (BaseHold basehold in column)
				{
					if (basehold && basehold.jewel && basehold.jewel.IsCupCake)
						return true;
				}
			}
			return false;
		}
	}

	/// <summary>
	/// Mirrors one of the six directions; None, or any other value, gives None.
	/// </summary>
	public static LPDirection GetOpponent(LPDirection dir)
	{
		switch (dir)
		{
		case LPDirection.North:		return LPDirection.South;
		case LPDirection.NorthEast:	return LPDirection.SouthWest;
		case LPDirection.NorthWest:	return LPDirection.SouthEast;
		case LPDirection.South:		return LPDirection.North;
		case LPDirection.SouthEast:	return LPDirection.NorthWest;
		case LPDirection.SouthWest:	return LPDirection.NorthEast;
		default:					return LPDirection.None;
		}
	}

	// A board position; converts to the jewel standing there (null off the board or on an empty cell).
	public struct Offset
	{
		public int x;
		public int y;

		public bool isValid
		{
			// These are the bounds of the whole grid, so a valid offset can still hold no cell or
			// no jewel.
			get { return x >= 0 && x < Stage.MAX_BASE_WIDTH && y >= 0 && y < Stage.MAX_BASE_HEIDHT; }
		}

		public Offset GetDirection(LPDirection dir)
		{
			Offset result = this;
			// Offset is a struct, so result is a copy and this offset keeps its own x and y.
			Stage.Coordinate(dir, ref result.x, ref result.y);
			return result;
		}

		public static implicit operator Jewel(Offset offset)
		{
			if (_stage == null || _stage.baseholds == null || !offset.isValid)
				return null;
			return _stage[offset.x, offset.y];
		}
	}

	/// <summary>
	/// UpdateSpeed adds GRAVITY * tick and clamps the result to [START_SPEED, MAX_SPEED].
	/// </summary>
	const float START_SPEED = 300f;
	const float GRAVITY = 2400f;
	const float MAX_SPEED = 1200f;
	/// <summary>
	/// Score recorded in NormalBreak for each broken jewel marked as a hyper fragment.
	/// </summary>
	const int FRAGMENT_SCORE = 20;

	/// <summary>
	/// Shared landing counter: each Arrived call or end of a swap takes the next value, so a larger
	/// landingTime means a later landing across all jewels.
	/// </summary>
	static long _landings = 0;
	#endregion

	[SerializeField] PackedSprite _sprite;

	public Category _category = Category.None;
	HyperCategory _hyperCategory = HyperCategory.Normal;
	Equipment _equipment = Equipment.None;

	BaseHold _basehold;
	int _x = -1;
	int _y = -1;

	Movement _movement = Movement.None;
	LPDirection _moveDirection = LPDirection.None;
	float _speed;
	long _landingTime;
	bool _swapping;

	bool _clipped;
	Rect3D _clipRect;

	/// <summary>
	/// These hold values of the current equipment only; ReleaseEquipment zeroes all four whenever
	/// the equipment changes.
	/// </summary>
	int _bombTimer;
	int _jewelTurn;
	int _jewelCoin;
	int _misteryDurability;
	AnimateScale _animScale;

	#region Properties
	public PackedSprite sprite { get { return _sprite; } }
	public BaseHold basehold { get { return _basehold; } }
	public int x { get { return _x; } }
	public int y { get { return _y; } }

	public Category category
	{
		get { return _category; }
		// The setter redraws the sprite; the Equip methods that write _category directly call
		// UpdateSprite themselves.
		set { _category = value; UpdateSprite(); }
	}

	public HyperCategory hyperCategory { get { return _hyperCategory; } }

	public Equipment equipment
	{
		get { return _equipment; }
		set
		{
			// Release runs only on a real change, so setting the same kind again keeps its
			// callbacks, marks and counters.
			if (_equipment != value)
				ReleaseEquipment();

			_equipment = value;
			// Every kind except Hyper clears the hyper kind, which is why EquipHyper and
			// CopyJewelState set _hyperCategory after this setter.
			if (_equipment != Equipment.Hyper)
				_hyperCategory = HyperCategory.Normal;
			UpdateSprite();
		}
	}

	public bool IsHyper { get { return _equipment == Equipment.Hyper; } }
	public bool IsMistery { get { return _equipment == Equipment.Mistery; } }
	public bool IsCupCake { get { return _equipment == Equipment.CupCake1 || _equipment == Equipment.CupCake2 || _equipment == Equipment.CupCake3; } }
	/// <summary>
	/// Counts as a colour only from Yellow up to, not including, Max; lower values and Max or above
	/// are not colours.
	/// </summary>
	bool IsColor { get { return _category >= Category.Yellow && _category < Category.Max; } }

	// One of the seven colours, or a hyper: it takes part in matches and in the refresh.
	public bool IsMatchable { get { return IsColor || IsHyper; } }

	// Honey does not swallow it and a rainbow does not combine with it.
	public bool IsNotEffectedByHoney
	{
		get { return IsCupCake || _equipment == Equipment.Baram || _equipment == Equipment.BaramNew || _equipment == Equipment.FireFlyLight; }
	}

	/// <summary>
	/// A jewel can be moved only while it stands on a swappable cell and has been neither banged
	/// nor marked with breakIHyper.
	/// </summary>
	public bool IsMovable { get { return _basehold && _basehold.isSwapable && !isAlreadyBang && !breakIHyper; } }
	/// <summary>
	/// Picking also needs the jewel to be still: not falling, sliding or in a swap.
	/// </summary>
	public bool IsPickable { get { return IsMovable && !isMoving && !_swapping; } }

	// The refresh may shuffle it; the magic wand and the sun may change it.
	public bool isRefreshable { get { return IsColor && !IsHyper && !isAlreadyBang; } }
	public bool isChangeable { get { return IsColor && !isAlreadyBang; } }

	// Judge counts it in a match: settled on a matchable cell and not on its way out.
	public bool available
	{
		get { return _basehold && _basehold.isMatchable && !isAlreadyBang && !isMoving && !_swapping && !rainbowMakeHyper; }
	}

	public Movement movement { get { return _movement; } }
	public bool isMoving { get { return _movement != Movement.None; } }
	public LPDirection moveDirection { get { return _moveDirection; } set { _moveDirection = value; } }
	public float speed { get { return _speed; } set { _speed = value; } }
	public long landingTime { get { return _landingTime; } }

	public bool swapping
	{
		get { return _swapping; }
		set
		{
			_swapping = value;
			// Ending a swap counts as a landing, so the jewel gets a fresh landingTime as Arrived
			// would give it.
			if (!_swapping)
				_landingTime = ++_landings;
		}
	}

	public bool isAlreadyBang { get; private set; }
	public bool breakIHyper { get; set; }
	public bool isHyperFragment { get; set; }
	public bool hyperCombiSound { get; set; }
	public bool hyperXCombiEffEnable { get; set; }
	public bool rainbowMakeHyper { get; set; }

	public int bombTimer
	{
		get { return _bombTimer; }
		// Negative values clamp to 0, and each change redraws the timer mark, which ShowBombTimer
		// does only for a bomb.
		set { _bombTimer = Mathf.Max(value, 0); ShowBombTimer(); }
	}

	public int jewelTurn { get { return _jewelTurn; } }
	public int jewelCoin { get { return _jewelCoin; } }

	public AnimateScale animScale
	{
		get { return _animScale; }
		set
		{
			// A replaced animation is stopped and the sprite scale reset to 1; assigning null does
			// the same, which Unload relies on.
			if (_animScale != null && _animScale != value)
			{
				_animScale.Stop();
				if (_sprite)
					_sprite.transform.localScale = Vector3.one;
			}
			_animScale = value;
		}
	}
	#endregion

	#region Neighbours
	public Jewel GetDirection(LPDirection dir)
	{
		Offset offset;
		offset.x = _x;
		offset.y = _y;
		return offset.GetDirection(dir);
	}

	public Jewel[] CollectNeighbors()
	{
		// One slot per direction value from 0 to SouthWest; a slot is null off the board or on an
		// empty cell.
		Jewel[] result = new Jewel[(int)LPDirection.SouthWest + 1];
		for (int i = 0; i < result.Length; i++)
			result[i] = GetDirection((LPDirection)i);
		return result;
	}

	// The direction from this jewel to the other, None when they are not neighbours.
	public LPDirection GetNeighborDir(Jewel other)
	{
		if (other == null)
			return LPDirection.None;

		for (int i = 0; i <= (int)LPDirection.SouthWest; i++)
		{
			// other is non-null here, so an empty neighbour cell (null) never matches it.
			if (GetDirection((LPDirection)i) == other)
				return (LPDirection)i;
		}
		return LPDirection.None;
	}

	public bool IsNeighbor(Jewel other)
	{
		return GetNeighborDir(other) != LPDirection.None;
	}

	public bool IsMatched()
	{
		// Only colour jewels are checked; HasMatch gets a fresh empty list on every call.
		return IsColor && _stage.HasMatch(this, new List<Jewel>());
	}
	#endregion

	#region Place
	public void Load(int x, int y)
	{
		_x = x;
		_y = y;
		// When GetBaseHold gives no cell, the coordinates are kept but no cell holds the jewel and
		// its parent is unchanged.
		_basehold = _stage.GetBaseHold(x, y);
		if (_basehold)
		{
			_basehold.jewel = this;
			// Parenting to the platform makes the local position the offset from the cell's
			// middle, which GetDelta drives to zero.
			transform.parent = _basehold._platform;
		}
	}

	// Moved by a conveyor: the cell it leaves gets its own jewel from the conveyor in the same step.
	public void Convey(int x, int y)
	{
		Load(x, y);
	}

	// Trades places with the other jewel; the transforms keep their world positions.
	public void Exchange(Jewel other)
	{
		// Null or the jewel itself leaves both unchanged.
		if (other == null || other == this)
			return;

		BaseHold mine = _basehold;
		BaseHold yours = other._basehold;
		int x = _x;
		int y = _y;

		_x = other._x;
		_y = other._y;
		other._x = x;
		other._y = y;

		_basehold = yours;
		other._basehold = mine;

		// Either cell may be missing; each jewel is attached only where its new cell exists.
		if (yours)
		{
			yours.jewel = this;
			transform.parent = yours._platform;
		}
		if (mine)
		{
			mine.jewel = other;
			other.transform.parent = mine._platform;
		}
	}

	public void Unload()
	{
		// Releasing first matters: ReleaseEquipment switches on _equipment to remove bomb and
		// chameleon callbacks and the coin and timer marks, and _equipment is cleared below.
		ReleaseEquipment();
		RemoveAllObject();
		animScale = null;

		// The cell is cleared only when it still holds this jewel, so a cell that has already
		// taken another jewel keeps it.
		if (_basehold && _basehold.jewel == this)
			_basehold.ClearJewel();
		_basehold = null;
		_x = -1;
		_y = -1;

		_category = Category.None;
		_equipment = Equipment.None;
		_hyperCategory = HyperCategory.Normal;
		_movement = Movement.None;
		_moveDirection = LPDirection.None;
		_speed = 0f;
		_swapping = false;
		isAlreadyBang = false;
		breakIHyper = false;
		isHyperFragment = false;
		hyperCombiSound = false;
		hyperXCombiEffEnable = false;
		rainbowMakeHyper = false;

		Hide(false);
		Unclip();
		transform.localScale = Vector3.one;
		if (_sprite)
			_sprite.transform.localScale = Vector3.one;

		// A pooled jewel goes back to the flyweights; without a pool the object is destroyed.
		if (flyweights != null)
			flyweights.Release(gameObject);
		else
			Destroy(gameObject);
	}

	// Takes over the state of the jewel it stands for (through a passage or a wormhole).
	public void CopyJewelState(Jewel other)
	{
		if (other == null)
			return;

		// The colour is copied raw, then the equipment through the Equip methods so callbacks and
		// marks are set up; UpdateSprite at the end draws both.
		_category = other._category;
		switch (other._equipment)
		{
		case Equipment.Hyper:
			equipment = Equipment.Hyper;
			_hyperCategory = other._hyperCategory;
			break;
		case Equipment.Bomb:
			// The Equip methods raise a copied bomb timer, turn or coin of 0 to 1.
			EquipBomb(other._bombTimer);
			break;
		case Equipment.Chameleon:
			EquipChameleon();
			break;
		case Equipment.Wing:
			EquipTurn(other._jewelTurn);
			break;
		case Equipment.Coin:
			EquipCoin(other._jewelCoin);
			break;
		case Equipment.Mistery:
			equipment = Equipment.Mistery;
			// Copied after the setter, because a change of equipment zeroes the durability in
			// ReleaseEquipment.
			_misteryDurability = other._misteryDurability;
			break;
		default:
			equipment = other._equipment;
			break;
		}

		_speed = other._speed;
		_moveDirection = other._moveDirection;
		// The new jewel keeps the same offset in its cell, so its fall goes on from where the
		// other one was.
		transform.localPosition = other.transform.localPosition;
		UpdateSprite();
	}

	public void Hide(bool tf)
	{
		if (_sprite)
			_sprite.Hide(tf);

		// Objects in _dictObjects show and hide together with the sprite.
		if (_dictObjects == null)
			return;

		foreach (GameObject go in _dictObjects.Values)
		{
			if (go)
				go.SetActive(!tf);
		}
	}

	// The cell clips the jewel while it comes in from outside the board.
	public void Clip(Rect3D rect)
	{
		_clipRect = rect;
		// Unclip clears only the flag; _clipRect keeps its last value.
		_clipped = true;
	}

	public void Unclip()
	{
		_clipped = false;
	}
	#endregion

	#region Move
	public void Falling()
	{
		_movement = Movement.Falling;
		_moveDirection = LPDirection.South;
		// Max keeps a faster current speed, so starting a new fall never slows a jewel already
		// moving.
		_speed = Mathf.Max(_speed, START_SPEED);
	}

	// A slide is a fall towards a lower diagonal cell; BaseHold moves it there when it has settled.
	public void Sliding(LPDirection dir)
	{
		// A slide uses the Falling movement with a diagonal direction; GetDelta tells the two
		// apart by _moveDirection.
		_movement = Movement.Falling;
		_moveDirection = dir;
		_speed = Mathf.Max(_speed, START_SPEED);
	}

	public void HoleIn()
	{
		_movement = Movement.HoleIn;
		_moveDirection = LPDirection.South;
		_speed = Mathf.Max(_speed, START_SPEED);
	}

	public void HoleOut()
	{
		_movement = Movement.HoleOut;
		_moveDirection = LPDirection.South;
		_speed = Mathf.Max(_speed, START_SPEED);
		// A hole-out starts BASE_DIS_Y above the cell's middle and falls down into it.
		transform.localPosition = new Vector3(0f, Stage.BASE_DIS_Y, 0f);
	}

	public void Stop()
	{
		_movement = Movement.None;
		_speed = 0f;
	}

	public void Arrived()
	{
		_movement = Movement.None;
		_speed = 0f;
		_landingTime = ++_landings;
	}

	public float UpdateSpeed(float tick)
	{
		// Example: speed 1100 and tick 0.1 give 1100 + 240 = 1340, clamped to 1200; speed 0 with
		// any small tick becomes 300.
		_speed = Mathf.Clamp(_speed + GRAVITY * tick, START_SPEED, MAX_SPEED);
		return _speed;
	}

	// The local position after moving by delta_y (vertically) towards the middle of the cell.
	public Vector3 GetDelta(float delta_y)
	{
		Vector3 pos = transform.localPosition;

		switch (_moveDirection)
		{
		case LPDirection.SouthEast:
		case LPDirection.SouthWest:
		case LPDirection.NorthEast:
		case LPDirection.NorthWest:
			// On a diagonal, delta_y is scaled by SLIDE_CORRECT and split into an x and a y part;
			// x moves towards 0 from either side and stops at 0.
			float distance = delta_y * Stage.SLIDE_CORRECT;
			float dx = Stage.SLIDE_DIS_X * distance;
			pos.x = pos.x > 0f ? Mathf.Max(pos.x - dx, 0f) : Mathf.Min(pos.x + dx, 0f);
			pos.y -= Stage.SLIDE_DIS_Y * distance;
			break;
		default:
			pos.y -= delta_y;
			break;
		}

		// Reaching or passing the middle snaps x and y to exactly 0, z unchanged.
		if (pos.y <= 0f)
		{
			pos.x = 0f;
			pos.y = 0f;
		}
		return pos;
	}
	#endregion

	#region Equip
	public void EquipHyper(HyperCategory c)
	{
		// Generic kinds become a random concrete one (Four never gives FourDia; MagicWand gives a
		// stripe or L, T, X, never I); any other value is used as given.
		switch (c)
		{
		case HyperCategory.Four:
			c = RandomOf(HyperCategory.FourVrt, HyperCategory.FourAsc, HyperCategory.FourDsc);
			break;
		case HyperCategory.Five:
			c = RandomOf(HyperCategory.L, HyperCategory.T, HyperCategory.X);
			break;
		case HyperCategory.MagicWand:
			c = RandomOf(HyperCategory.FourVrt, HyperCategory.FourAsc, HyperCategory.FourDsc, HyperCategory.L, HyperCategory.T, HyperCategory.X);
			break;
		}

		equipment = Equipment.Hyper;
		_hyperCategory = c;
		// A rainbow (I) carries no colour.
		if (c == HyperCategory.I)
			_category = Category.None;
		UpdateSprite();
	}

	// The joint of a long match becomes the hyper jewel of its sequence.
	public void Hyperize(Sequence sequence)
	{
		EquipHyper(sequence.category);
		_stage._history.AddHyperMatchingCount();

		// L, T and X all contain the Five bits, so they share the flower sound; stripes get the
		// sprite sound.
		if (_hyperCategory == HyperCategory.I)
			Speaker.instance.Play(SoundTags.IG_FX_HYPER_GEN_RAINBOW);
		else if ((_hyperCategory & HyperCategory.Five) == HyperCategory.Five)
			Speaker.instance.Play(SoundTags.IG_FX_HYPER_GEN_FLOWER);
		else
			Speaker.instance.Play(SoundTags.IG_FX_HYPER_GEN_SPRITE);
	}

	public void EquipBomb(int timer)
	{
		equipment = Equipment.Bomb;
		// The callbacks are removed before being added, so calling EquipBomb again on a bomb does
		// not stack them.
		_stage.RemoveBombStartAction(CountDownBomb);
		_stage.RemoveBombEndAction(CheckBomb);
		_stage.AddBombStartAction(CountDownBomb);
		_stage.AddBombEndAction(CheckBomb);
		// Set after the equipment is Bomb so ShowBombTimer draws the mark; a timer below 1 becomes
		// 1.
		bombTimer = Mathf.Max(timer, 1);
	}

	public void EquipBaram()
	{
		equipment = Equipment.Baram;
		// The category setter redraws the colourless pinwheel.
		category = Category.None;
	}

	public void EquipChameleon()
	{
		equipment = Equipment.Chameleon;
		_stage.RemoveEndAction(ChangeChameleon);
		_stage.AddEndAction(ChangeChameleon);
	}

	void EquipMistery()
	{
		equipment = Equipment.Mistery;
		// The number of hits needed to open it, at least 1.
		_misteryDurability = Mathf.Max(_stage.controls.misteryGrade, 1);
	}

	void EquipTurn(int turn)
	{
		equipment = Equipment.Wing;
		_jewelTurn = Mathf.Max(turn, 1);
	}

	void EquipCoin(int coin)
	{
		equipment = Equipment.Coin;
		_jewelCoin = Mathf.Max(coin, 1);

		// The coin mark is attached to the jewel, so it moves and hides with it; ReleaseEquipment
		// removes it.
		Coin mark = GetObject<Coin>(Fly.Indexer.Coin);
		if (mark)
		{
			mark.transform.parent = transform;
			mark.transform.localPosition = new Vector3(11.2f, -19f, -1f);
			mark.transform.localScale = Vector3.one;
			mark.alpha = 1f;
		}
	}

	// count: a cupcake put on the board (false for the copy that flies to the mission board).
	public void EquipCupCake(Equipment cake, bool count)
	{
		equipment = cake;
		_category = Category.None;
		UpdateSprite();

		// The flying copy passes false, so only real placements raise the counts that NextCupCake
		// compares.
		if (!count)
			return;

		switch (cake)
		{
		case Equipment.CupCake1: cupCakeCountA++; break;
		case Equipment.CupCake2: cupCakeCountB++; break;
		case Equipment.CupCake3: cupCakeCountC++; break;
		}
	}

	// A sun (firefly light): the cell shows the sun until the jewel is broken and the sun collected.
	public void EquipFireFlyLight()
	{
		equipment = Equipment.FireFlyLight;
		category = Category.None;

		// A cell holds at most one sun; one already there is reused.
		if (_basehold && !_basehold.ContainObject(Fly.Indexer.Sun))
		{
			GameObject sun = _basehold.GetObject(Fly.Indexer.Sun);
			if (sun)
			{
				sun.transform.parent = _basehold._platform;
				sun.transform.localPosition = new Vector3(0f, 0f, -25f);
				sun.transform.localScale = Vector3.one;
			}
		}
	}

	public bool EquipTurnRandomly()
	{
		StageControl controls = _stage.controls;
		// Only colour jewels qualify, and only when turnJewelMax is positive and the stage allows
		// it; Random.Range excludes its upper bound, so a max of 3 gives 1 to 3.
		if (controls.turnJewelMax <= 0 || !IsColor || !controls.IsTurnJewelReady)
			return false;

		EquipTurn(UnityEngine.Random.Range(1, controls.turnJewelMax + 1));
		_stage._history.AddTurnCount();
		return true;
	}

	public void EquipCoinRandomly()
	{
		StageControl controls = _stage.controls;
		if (controls.coinJewelMax <= 0 || !IsColor || !controls.IsCoinJewelReady)
			return;

		EquipCoin(UnityEngine.Random.Range(1, controls.coinJewelMax + 1));
		_stage._history.AddCoinCount();
	}

	public void AddRandomCount()
	{
		_stage._history.AddRandomCount();
	}

	// A new jewel dropped in by an entrance: the tutorial's jewels, a cupcake, or what the entrance makes.
	public void EquipRandom(BaseHold entrance)
	{
		TutorialControl tutorial = _stage._tutorialControl;
		// Manual tutorial jewels take the colour given for their column and no equipment, skipping
		// cupcakes and entrance kinds.
		if (tutorial && tutorial.makeJewelManual)
		{
			equipment = Equipment.None;
			category = tutorial.GetManualCategory(_x);
			return;
		}

		StageControl controls = _stage.controls;
		// A cupcake the mission still needs takes precedence over the entrance's own kind.
		if (controls.IsCupCakeReady)
		{
			Equipment cake = NextCupCake();
			if (cake != Equipment.None)
			{
				EquipCupCake(cake, true);
				return;
			}
		}

		if (entrance == null)
			return;

		// EntranceFilter picks out the entrance kind; the Random* count is recorded for every
		// jewel it drops, the plain count only when controls allow the equipment.
		switch (entrance.baseState & BaseHoldState.EntranceFilter)
		{
		case BaseHoldState.BombEntrance:
			_stage._history.AddRandomBombCount();
			if (controls.IsBombReady)
			{
				EquipBomb(UnityEngine.Random.Range(controls.minBombTimer, controls.maxBombTimer + 1));
				_stage._history.AddBombCount();
			}
			break;
		case BaseHoldState.BaramEntrance:
			_stage._history.AddRandomBaramCount();
			if (controls.IsBaramReady)
			{
				EquipBaram();
				_stage._history.AddBaramCount();
			}
			break;
		case BaseHoldState.MisteryEntrance:
			_stage._history.AddRandomMisteryCount();
			if (controls.IsMisteryReady)
			{
				EquipMistery();
				_stage._history.AddMisteryCount();
			}
			break;
		case BaseHoldState.ChameleonEntrance:
			_stage._history.AddRandomChamelCount();
			if (controls.IsChameleonReady)
			{
				EquipChameleon();
				_stage._history.AddChamelCount();
			}
			break;
		}
	}

	// A kind of cupcake the mission still waits for, chosen at random.
	Equipment NextCupCake()
	{
		// Example: counts A 2/3, B 3/3, C 0/1 give the choices CupCake1 and CupCake3, each with
		// chance one half; None when all are reached.
		List<Equipment> cakes = new List<Equipment>();
		if (cupCakeCountA < cupCakeMissionCountA) cakes.Add(Equipment.CupCake1);
		if (cupCakeCountB < cupCakeMissionCountB) cakes.Add(Equipment.CupCake2);
		if (cupCakeCountC < cupCakeMissionCountC) cakes.Add(Equipment.CupCake3);
		return cakes.Count > 0 ? cakes[UnityEngine.Random.Range(0, cakes.Count)] : Equipment.None;
	}

	// The flying copy that Scoreboard sends to the mission board shows this hyper jewel.
	public void DisplayHyper(Category c, HyperCategory hyper)
	{
		_category = c;
		// The fields are written directly, bypassing the setter, so the copy gets no callbacks,
		// marks or released equipment.
		_equipment = hyper == HyperCategory.Normal ? Equipment.None : Equipment.Hyper;
		_hyperCategory = hyper;
		UpdateSprite();
	}

	void ReleaseEquipment()
	{
		// Stage callbacks are removed only while a stage exists; marks are removed either way.
		switch (_equipment)
		{
		case Equipment.Bomb:
			if (_stage)
			{
				_stage.RemoveBombStartAction(CountDownBomb);
				_stage.RemoveBombEndAction(CheckBomb);
			}
			RemoveObject(Fly.Indexer.TimeBomb);
			break;
		case Equipment.Chameleon:
			if (_stage)
				_stage.RemoveEndAction(ChangeChameleon);
			break;
		case Equipment.Coin:
			RemoveObject(Fly.Indexer.Coin);
			break;
		}
		// Counters are zeroed whatever the equipment was.
		_bombTimer = 0;
		_jewelTurn = 0;
		_jewelCoin = 0;
		_misteryDurability = 0;
	}
	#endregion

	#region Bomb and chameleon
	void CountDownBomb()
	{
		// A bomb without a cell, or already banged, does not count down.
		if (_basehold == null || isAlreadyBang)
			return;

		bombTimer = _bombTimer - 1;
		// The warning plays on every countdown that leaves 3 or fewer, 0 included.
		if (_bombTimer <= 3)
			Speaker.instance.Play(SoundTags.IG_FX_BOMB_WARNING);
	}

	// At the end of the turn a bomb with no time left blows up: the level is lost unless continued.
	void CheckBomb()
	{
		// Once isBombed is set, other bombs at 0 in the same check are skipped, so only one
		// explosion starts.
		if (_basehold == null || isAlreadyBang || _bombTimer > 0 || _stage.controls.isBombed)
			return;

		_stage.controls.isBombed = true;
		BombExplosion(null);
	}

	void ShowBombTimer()
	{
		if (_equipment != Equipment.Bomb)
			return;

		GameObject timer = GetObject(Fly.Indexer.TimeBomb);
		if (timer)
		{
			timer.transform.parent = transform;
			timer.transform.localPosition = new Vector3(0f, 0f, -1f);
			timer.transform.localScale = Vector3.one;

			SpriteText text = timer.GetComponentInChildren<SpriteText>();
			if (text)
				text.Text = _bombTimer.ToString();
		}
	}

	public void BombExplosion(Action next)
	{
		Speaker.instance.Play(SoundTags.IG_FX_BOMB_EXPLOSION);

		PackedSprite explosion = GetObject<PackedSprite>(Fly.Indexer.Explosion);
		// With no explosion object, next runs at once and readyCount is left alone.
		if (explosion == null)
		{
			if (next != null)
				next();
			return;
		}

		// readyCount stays raised until the animation's completion callback lowers it, holding the
		// stage's breaks and falls meanwhile.
		++readyCount;
		explosion.transform.parent = transform;
		explosion.transform.localPosition = new Vector3(0f, 0f, -75f);
		explosion.transform.localScale = Vector3.one;
		explosion.PlayAnim(0);
		explosion.SetAnimCompleteDelegate((SpriteBase anim) => {
			// The delegate is cleared before the object is removed, so this closure runs once.
			explosion.SetAnimCompleteDelegate(null);
			RemoveObject(Fly.Indexer.Explosion);
			--readyCount;
			if (next != null)
				next();
		});
	}

	void ChangeChameleon()
	{
		if (_basehold == null || isAlreadyBang || _equipment != Equipment.Chameleon)
			return;

		// Example with max 6: current 2 and roll 2 step to 3, current 5 and roll 5 wrap to 0;
		// without canChangeToAllCategories the colour just cycles, 5 to 0.
		int max = Mathf.Max(_stage.controls.maxCategory, 1);
		Category next;
		if (_stage.controls.canChangeToAllCategories)
		{
			next = (Category)UnityEngine.Random.Range(0, max);
			if (next == _category && max > 1)
				next = (Category)(((int)next + 1) % max);
		}
		else
		{
			next = (Category)(((int)_category + 1) % max);
		}

		Speaker.instance.Play(SoundTags.IG_FX_CHAMELEON);
		PackedSprite change = _basehold.GetObject<PackedSprite>(Fly.Indexer.ChangeChamelColor);
		if (change)
		{
			// The cell is captured so the callback removes the effect from the cell that played
			// it.
			BaseHold hold = _basehold;
			change.transform.parent = hold._platform;
			change.transform.localPosition = new Vector3(0f, 0f, -30f);
			change.transform.localScale = Vector3.one;
			change.PlayAnim(0);
			change.SetAnimCompleteDelegate((SpriteBase anim) => {
				change.SetAnimCompleteDelegate(null);
				hold.RemoveObject(Fly.Indexer.ChangeChamelColor);
			});
		}
		// Set last; the setter redraws the new colour.
		category = next;
	}
	#endregion

	#region Bang
	// Hit by a match or a hyper: a hyper bursts, a mistery star cracks, a sun is collected, the rest break.
	public void Bang(Category trigger)
	{
		// A jewel without a cell, or already banged, ignores further hits.
		if (_basehold == null || isAlreadyBang)
			return;

		switch (_equipment)
		{
		// A mistery star is not marked banged, so later hits keep cracking it until it opens.
		case Equipment.Mistery:
			MisteryBang();
			return;

		case Equipment.FireFlyLight:
			_basehold.RemoveSun();
			_basehold.DestroySun();
			NormalBang();
			return;

		case Equipment.Hyper:
			isAlreadyBang = true;
			_stage._history.AddHyperBreakingCount();
			// The low three bits are masked off, so a stripe adds only Four: FourAsc (Four | 2)
			// adds Four.
			_stage.breakHyperTurn |= _hyperCategory & ~(HyperCategory)0x7;

			// a hyper of a combination is counted by the combination itself
			if (!hyperCombiSound && Scoreboard.instance && Scoreboard.instance.missionType == MissionType.HyperClear
				&& Scoreboard.instance.Achieve((int)_hyperCategory))
			{
				Scoreboard.instance.Capture(_basehold, (int)_category, 1, (int)_hyperCategory);
			}

			// A rainbow is queued first as a combination with no partner and does not join
			// breakJewels here.
			if (_hyperCategory == HyperCategory.I)
			{
				_stage.AddFirst(new Stage.HyperCombination(this, null, trigger));
				return;
			}

			// The jewel joins breakJewels now; its area bursts later in a coroutine run on the
			// stage.
			_stage.breakJewels.Add(this);
			_stage.StartCoroutine(_burst(trigger));
			return;
		}

		NormalBang();
	}

	// Broken as a plain jewel, without its hyper effect.
	public void NormalBang()
	{
		if (_basehold == null)
			return;

		isAlreadyBang = true;
		_stage.breakJewels.Add(this);
	}

	// A mistery star cracks at each hit; the last hit opens it into a hyper jewel of its colour.
	public void MisteryBang()
	{
		if (_basehold == null || _equipment != Equipment.Mistery)
			return;

		Speaker.instance.Play(SoundTags.IG_FX_FOTURN_BREAK);

		// Example with grade 3 and durability 3: hits leave 2 (crack frame 0), then 1 (frame 1),
		// then 0, which breaks the star; Min keeps durability within the grade.
		int grade = Mathf.Max(_stage.controls.misteryGrade, 1);
		_misteryDurability = Mathf.Min(_misteryDurability, grade) - 1;
		if (_misteryDurability > 0)
		{
			_basehold.CrackMistery(grade - _misteryDurability - 1);
			return;
		}

		_basehold.BreakMistery(_category);
		// The colour is kept and the star becomes a random stripe or five-shape.
		EquipHyper(HyperCategory.MagicWand);
	}

	// The stage breaks the banged jewels together once no effect is running.
	public void NormalBreak()
	{
		if (_basehold == null)
			return;

		// The cell is kept because Unload at the end clears _basehold.
		BaseHold hold = _basehold;
		_stage._history.AddHistory(this);

		if (isHyperFragment && Scoreboard.instance)
			Scoreboard.instance.Record(FRAGMENT_SCORE);

		if (IsColor)
		{
			// Breaking a colour jewel removes chain locks of that colour.
			_stage.RemoveChainLock(_category);

			if (Scoreboard.instance && Scoreboard.instance.missionType == MissionType.BlockClear && Scoreboard.instance.Achieve((int)_category, 0))
				Scoreboard.instance.Capture(hold, (int)_category, 0);
		}

		switch (_equipment)
		{
		case Equipment.Wing:
			// Wing and coin jewels pay their stored turns or coins into the stage.
			_stage.controls.turn += _jewelTurn;
			hold.AnimWing(_jewelTurn);
			break;
		case Equipment.Coin:
			_stage.controls.coin += _jewelCoin;
			hold.AnimCoin();
			break;
		case Equipment.Baram:
		case Equipment.BaramNew:
			Speaker.instance.Play(SoundTags.IG_FX_PIN_WHEEL_BREAK);
			break;
		}

		if (isHyperFragment && hyperXCombiEffEnable)
			hold.ShowHyperCombiParticle4();

		ShowBurst(hold.transform.position);
		// Unload comes last: the steps above read the equipment, counters and cell that it clears.
		Unload();
	}

	// The stage-clear sweep bursts the remaining jewels one by one (their cells unload them).
	public void ClearBangJewel()
	{
		if (_basehold == null)
			return;

		Speaker.instance.Play(SoundTags.IG_FX_PARTY_AUTO_BREAK);
		ShowBurst(_basehold.transform.position);
	}

	void ShowBurst(Vector3 position)
	{
		// The burst is pooled and released 0.5 seconds later by a coroutine on the stage.
		if (flyweights == null)
			return;

		GameObject burst = (GameObject)flyweights.Acquire((int)Fly.Indexer.BurstNormalS);
		if (burst == null)
			return;

		// z is lowered by 50 from the cell's position.
		position.z -= 50f;
		burst.transform.position = position;

		BurstNormal particle = burst.GetComponent<BurstNormal>();
		if (particle)
			particle.LoadParticle();

		_stage.StartCoroutine(_release(burst, 0.5f));
	}

	static IEnumerator _release(GameObject go, float delay)
	{
		yield return new WaitForSeconds(delay);
		if (go && flyweights != null)
			flyweights.Release(go);
	}

	IEnumerator _burst(Category trigger)
	{
		// readyCount and hyperBangCount stay raised for the whole burst, the 0.1 s trail delay
		// included.
		++readyCount;
		++_stage.hyperBangCount;

		// Cell and area are taken before the wait, so the burst hits the area of the cell it
		// started from.
		BaseHold center = _basehold;
		List<BaseHold> area = CollectBurstArea(center);

		BaseHold corner;
		Fly.Indexer trail = GetTrail(center, out corner);
		if (corner)
			corner.ShowHyperTrailEffect(trail, 0.1f);

		if (!hyperCombiSound)
			Speaker.instance.Play(GetBurstSound());

		yield return new WaitForSeconds(0.1f);

		foreach (BaseHold target in area)
		{
			if (target == null || target == center)
				continue;

			Jewel jewel = target.jewel;
			// An unbanged hyper in the area is not banged here but highlighted and queued in
			// breakHypers with the trigger, so the next burst comes later.
			if (jewel && jewel.IsHyper && !jewel.isAlreadyBang && !jewel.breakIHyper)
			{
				// another hyper bursts after this one, when the effects have ended
				target._savedTrigger = trigger;
				target.highlighted = true;
				_stage.breakHypers.Add(target);
			}
			else
			{
				target.SetCombiEffectEnable();
				target.Bang(trigger, true, true);
			}
		}

		--_stage.hyperBangCount;
		--readyCount;
	}

	// The cells a stripe (its line) or a five-shape (L, T, X) bursts.
	List<BaseHold> CollectBurstArea(BaseHold center)
	{
		List<BaseHold> result = new List<BaseHold>();
		if (center == null)
			return result;

		// A stripe collects its two line directions from Sequence.GetDirections.
		if ((_hyperCategory & HyperCategory.Four) == HyperCategory.Four)
		{
			LPDirection[] directions = Sequence.GetDirections(_hyperCategory);
			AddArea(result, center.CollectExceptBaram(directions[0]));
			AddArea(result, center.CollectExceptBaram(directions[1]));
		}
		else if (_hyperCategory == HyperCategory.X)
		{
			// X collects up to two cells out in each direction value up to SouthWest; the inner
			// loop stops early at the board's edge.
			for (int dir = 0; dir <= (int)LPDirection.SouthWest; ++dir)
			{
				BaseHold hold = center;
				for (int count = 0; count < 2 && hold; ++count)
				{
					hold = hold.GetDirection((LPDirection)dir);
					AddArea(result, hold);
				}
			}
		}
		else if (_hyperCategory == HyperCategory.L || _hyperCategory == HyperCategory.T)
		{
			// L and T collect the neighbours plus the outer cells reached by two steps: three
			// paths for L, six for T.
			AddArea(result, center.CollectNeighbors());

			LPDirection[][] corners = _hyperCategory == HyperCategory.L
				? new LPDirection[][] {
					new LPDirection[] { LPDirection.SouthEast, LPDirection.NorthEast },
					new LPDirection[] { LPDirection.South, LPDirection.SouthWest },
					new LPDirection[] { LPDirection.North, LPDirection.NorthWest } }
				: new LPDirection[][] {
					new LPDirection[] { LPDirection.North, LPDirection.NorthEast },
					new LPDirection[] { LPDirection.North, LPDirection.NorthWest },
					new LPDirection[] { LPDirection.South, LPDirection.SouthEast },
					new LPDirection[] { LPDirection.South, LPDirection.SouthWest },
					new LPDirection[] { LPDirection.SouthEast, LPDirection.NorthEast },
					new LPDirection[] { LPDirection.SouthWest, LPDirection.NorthWest } };

			foreach (LPDirection[] path in corners)
			{
				BaseHold hold = center.GetDirection(path[0]);
				AddArea(result, hold ? hold.GetDirection(path[1]) : null);
			}
		}

		// The centre never belongs to its own area.
		result.Remove(center);
		return result;
	}

	static void AddArea(List<BaseHold> area, IEnumerable<BaseHold> holds)
	{
		foreach (BaseHold hold in holds)
			AddArea(area, hold);
	}

	static void AddArea(List<BaseHold> area, BaseHold hold)
	{
		// Only map cells are added, each at most once.
		if (hold && hold.isMap && !area.Contains(hold))
			area.Add(hold);
	}

	// The trail of the burst and the cell it is shown on (the far end of a stripe's line).
	Fly.Indexer GetTrail(BaseHold center, out BaseHold corner)
	{
		corner = center;
		switch (_hyperCategory)
		{
		case HyperCategory.FourVrt:
			// A vertical stripe shows its trail at the cell of the last row in its column.
			corner = _stage.GetBaseHold(center.posX, Stage.MAX_BASE_HEIDHT - 1);
			return Fly.Indexer.VrtTrail;
		case HyperCategory.FourAsc:
			// Steps NorthEast until the next cell is missing or not valid.
			while (corner.GetDirection(LPDirection.NorthEast) && corner.GetDirection(LPDirection.NorthEast).isValid)
				corner = corner.GetDirection(LPDirection.NorthEast);
			return Fly.Indexer.AscTrail;
		case HyperCategory.FourDsc:
			while (corner.GetDirection(LPDirection.SouthEast) && corner.GetDirection(LPDirection.SouthEast).isValid)
				corner = corner.GetDirection(LPDirection.SouthEast);
			return Fly.Indexer.DscTrail;
		case HyperCategory.L:
			return Fly.Indexer.TriangleTrail;
		case HyperCategory.X:
			return Fly.Indexer.StarTrail;
		// T and every kind not listed use the flower trail.
		default:
			return Fly.Indexer.FlowerTrail;
		}
	}

	SoundTags GetBurstSound()
	{
		switch (_hyperCategory)
		{
		case HyperCategory.L: return SoundTags.IG_FX_HYPER_BREAK_TRIANGLE;
		case HyperCategory.T: return SoundTags.IG_FX_HYPER_BREAK_FLOWER;
		case HyperCategory.X: return SoundTags.IG_FX_HYPER_BREAK_SNOWFLOWER;
		default: return SoundTags.IG_FX_HYPER_BREAK_SPRITE;
		}
	}

	// A cupcake has reached the cake exit: it is counted for the cake mission and leaves the board.
	public void EnterCupCake(BaseHold exit)
	{
		Speaker.instance.Play(SoundTags.IG_FX_CUPCAKE_COLLECT);
		_stage._history.AddCupCakeCount();

		if (Scoreboard.instance && Scoreboard.instance.missionType == MissionType.CakeMove && Scoreboard.instance.Achieve((int)_equipment, 0))
			Scoreboard.instance.Capture(exit, (int)_equipment, 0);

		Unload();
	}
	#endregion

	#region Effects
	public void OnFocusIn()
	{
		if (_sprite)
			_sprite.transform.localScale = new Vector3(1.1f, 1.1f, 1f);
	}

	public void OnFocusOut()
	{
		if (_sprite)
			_sprite.transform.localScale = Vector3.one;
	}

	// A plain jewel shows its rainbow-struck frame; false for the others.
	public bool SetRainbowFrame()
	{
		// Only a plain colour jewel with no equipment changes its frame.
		if (_sprite == null || !IsColor || _equipment != Equipment.None)
			return false;

		_sprite.SetFrame((int)_category, 2);
		return true;
	}

	public void AddBustRainbow()
	{
		AddCover(Fly.Indexer.BurstRainbow);
	}

	public void AddSuperBustRainbow()
	{
		AddCover(Fly.Indexer.BurstSuperRainbow);
	}

	public void AddBurstHyper()
	{
		AddCover(Fly.Indexer.BurstHyper);
	}

	public void CoverOff()
	{
		RemoveObject(Fly.Indexer.BurstRainbow);
		RemoveObject(Fly.Indexer.BurstSuperRainbow);
		RemoveObject(Fly.Indexer.BurstHyper);
	}

	void AddCover(Fly.Indexer index)
	{
		GameObject cover = GetObject(index);
		if (cover)
		{
			cover.transform.parent = transform;
			cover.transform.localPosition = new Vector3(0f, 0f, -5f);
			cover.transform.localScale = Vector3.one;
		}
	}

	public void ShowHyperCombiBlockAni()
	{
		Animation anim = GetObject<Animation>(Fly.Indexer.HyperXCombination);
		if (anim)
		{
			anim.transform.parent = transform;
			anim.transform.localPosition = new Vector3(0f, 0f, -5f);
			anim.transform.localScale = Vector3.one;
			anim.Play();
		}
	}

	void UpdateSprite()
	{
		if (_sprite == null)
			return;

		// A negative category clamps to frame 0.
		int color = Mathf.Max((int)_category, 0);
		switch (_equipment)
		{
		case Equipment.Hyper:
			if (_hyperCategory == HyperCategory.I)
				_sprite.SetFrame("Rainbow", 0);
			else if ((_hyperCategory & HyperCategory.Five) == HyperCategory.Five)
				_sprite.SetFrame("Triangle", color);
			else if (_hyperCategory == HyperCategory.FourAsc)
				_sprite.SetFrame("StripeAsc", color);
			else if (_hyperCategory == HyperCategory.FourDsc)
				_sprite.SetFrame("StripeDsc", color);
			else
				_sprite.SetFrame("StripeVrt", color);
			break;
		case Equipment.CupCake1:
		case Equipment.CupCake2:
		case Equipment.CupCake3:
			// Frames 0, 1 and 2 for CupCake1, CupCake2 and CupCake3.
			_sprite.SetFrame("Key", _equipment - Equipment.CupCake1);
			break;
		case Equipment.Bomb:		_sprite.SetFrame("Bomb", color); break;
		case Equipment.Baram:
		case Equipment.BaramNew:	_sprite.SetFrame("Baram", 0); break;
		case Equipment.Mistery:		_sprite.SetFrame("Mistery", color); break;
		case Equipment.Chameleon:	_sprite.SetFrame("Chameleon", color); break;
		case Equipment.Wing:		_sprite.SetFrame("Wing", color); break;
		case Equipment.FireFlyLight: _sprite.SetFrame("FireFlyLight", 0); break;
		// Coin is not listed, so a coin jewel draws as its colour, with the coin mark that
		// EquipCoin attached.
		default:
			if (IsColor)
				_sprite.SetFrame(color, 0);
			else
				_sprite.SetFrame("Empty", 0);
			break;
		}
	}

	static HyperCategory RandomOf(params HyperCategory[] categories)
	{
		// Random.Range excludes its upper bound, so each given value has the same chance.
		return categories[UnityEngine.Random.Range(0, categories.Length)];
	}
	#endregion

	#region Read & Write
	// The "jewel" entry of a cell in the level JSON; null for a plain random jewel.
	public Dictionary<string, object> Write()
	{
		if (_category == Category.Random && _equipment == Equipment.None)
			return null;

		Dictionary<string, object> result = new Dictionary<string, object>();
		result["category"] = Enum.GetName(typeof(Category), _category);

		if (_equipment != Equipment.None)
			result["equipment"] = Enum.GetName(typeof(Equipment), _equipment);

		// Mistery durability and chameleon state are not written; Read rebuilds them through
		// EquipMistery and EquipChameleon.
		switch (_equipment)
		{
		case Equipment.Hyper:	result["hyper"] = Enum.GetName(typeof(HyperCategory), _hyperCategory); break;
		case Equipment.Bomb:	result["timer"] = _bombTimer; break;
		case Equipment.Wing:	result["turn"] = _jewelTurn; break;
		case Equipment.Coin:	result["coin"] = _jewelCoin; break;
		}
		return result;
	}

	public void Read(Dictionary<string, object> dict)
	{
		object val;
		if (dict.TryGetValue("category", out val))
			category = (Category)EnumHelper.Parse(typeof(Category), (string)val);

		Equipment equip = Equipment.None;
		if (dict.TryGetValue("equipment", out val))
			equip = (Equipment)EnumHelper.Parse(typeof(Equipment), (string)val);

		switch (equip)
		{
		case Equipment.Hyper:
			// A missing "hyper" entry defaults to Four, which EquipHyper turns into a random
			// stripe.
			HyperCategory hyper = HyperCategory.Four;
			if (dict.TryGetValue("hyper", out val))
				hyper = (HyperCategory)EnumHelper.Parse(typeof(HyperCategory), (string)val);
			EquipHyper(hyper);
			break;
		case Equipment.Bomb:
			if (dict.TryGetValue("timer", out val))
				EquipBomb((int)(long)val);
			else
				EquipBomb(UnityEngine.Random.Range(_stage.controls.minBombTimer, _stage.controls.maxBombTimer + 1));
			break;
		case Equipment.Baram:		EquipBaram(); break;
		case Equipment.Mistery:		EquipMistery(); break;
		case Equipment.Chameleon:	EquipChameleon(); break;
		case Equipment.CupCake1:
		case Equipment.CupCake2:
		// Cupcakes read from the level count as placed, so NextCupCake drops fewer of them.
		case Equipment.CupCake3:	EquipCupCake(equip, true); break;
		case Equipment.Wing:		EquipTurn(dict.TryGetValue("turn", out val) ? (int)(long)val : 1); break;
		case Equipment.Coin:		EquipCoin(dict.TryGetValue("coin", out val) ? (int)(long)val : 1); break;
		case Equipment.FireFlyLight: EquipFireFlyLight(); break;
		case Equipment.None:		break;
		// Other kinds, such as BaramNew, go through the setter without extra setup.
		default:					equipment = equip; break;
		}
	}
	#endregion
}
