/*
 * Holds the board state for one stage: the [x][y] grid of holds, the event and passive queues, the
 * hash sets shared with the match and break logic, and the game flags. Start waits in _Prepare for
 * the flyweight pool and Speaker to start, then builds the grid and sets started. Begin runs Setup
 * to reset per-play state and queues IdleProcess. The rest scans the grid (hypers, jewels, bujang
 * candidates), runs boss and big hammer effects, sets hint timing and applies the equip items
 * chosen before play. OnDestroy drops every reference and resets the static shield and armor
 * counts.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class Stage : MonoBehaviour
{
	[SerializeField]
	Flyweights _flyweights;

	/// <summary>
	/// The pool is found by GameObject name on first use when not assigned. When it is missing, an
	/// error is logged and null is returned, and the lookup is tried again on the next access.
	/// </summary>
	public Flyweights flyweights
	{
		get
		{
			if (_flyweights == null)
			{
				var gameObject = GameObject.Find("Flyweights");
				if (gameObject)
				{
					_flyweights = gameObject.GetComponent<Flyweights>();
				}
				else
				{
					modules.Logger.LogError("can not Find Flyweights");
				}
			}
			return _flyweights;
		}
	}

	[SerializeField]
	StageControl _controls;
	public int theyCount = 0;
	public bool changeMission{ get; set;}
	public bool firstload{ get; set;}

	public change_board_type _changeType = change_board_type.normal;

	public enum change_board_type
	{
		ChangeBoard_2_1,
		ChangeBoard_3_2,
		normal,
	}

	public StageControl controls { get { return _controls; } }

	IInput _input;

	public HashSet<Jewel> breakJewels { get { return _breakJewels; } }
	public HashSet<BaseHold> breakBaseHolds { get { return _breakBaseHolds; } }
	public HashSet<BaseHold> breakHypers { get { return _breakHypers; } }
	public HashSet<BaseHold> impacted { get { return _impacted; } }
	public HashSet<BaseHold> pared { get { return _pared; } }
	public HashSet<BaseHold> chainLocks { get { return _chainLocks; } }
	public HashSet<GameObject> boundary { get { return _boundary; } }
	public HashSet<GameObject> magicgloveArround { get { return _magicgloveArround; } }
	public HashSet<BaseHold> hints { get { return _hints; } }

	/// <summary>
	/// Setup clears _passives and Begin adds IdleProcess to it. _events is the queue that AddFirst
	/// and AddLast in this class feed.
	/// </summary>
	LinkedList<IPassive> _passives = new LinkedList<IPassive>();
	LinkedList<IEvent> _events = new LinkedList<IEvent>();
	
	List<MultiBaseObject> _multiBaseObjects = new List<MultiBaseObject>();
	
	public int chainCount = 0;
	public TutorialControl _tutorialControl = null;

	[SerializeField] Transform _anchor;
	public Transform anchor { get { return _anchor; } }
	
	Judge _judge;
	public Judge judge { get { return _judge; } }
	
	/// <summary>
	/// The grid is indexed [x][y]. GetBaseHold bounds x by MAX_BASE_WIDTH (9) and y by
	/// MAX_BASE_HEIDHT (11).
	/// </summary>
	public BaseHold _baseholdPrefab; BaseHold[][] _baseholds;
	public const float BASE_DIS_Y = 79f;
	public const float BASE_DIS_X = 68f;
	public const float BASE_DIS_Y_HALF = 39.5f;
	public static float SLIDE_DIS_X;
	public static float SLIDE_DIS_Y;
	public static float SLIDE_CORRECT;
	public BaseHold[][] baseholds { get { return _baseholds; } }
	public const int MAX_BASE_HEIDHT = 11;
	public const int MAX_BASE_WIDTH = 9;

	// BT 지형 STAGE 1~20단계까지 
	public const int HINT_STAGE_1_MAX = 20;
	// BT 지형 + 컨베이어 STAGE 21~80단계까지
	public const int HINT_STAGE_2_MAX = 80;

	/// <summary>
	/// Normal-mode delays grow with the level: 5 s up to 20, 8 s up to 80 and 10 s beyond. For
	/// example, level 50 gives 8 s. Every other mode gets 8 s. The mode is looked up by
	/// playingLevel, but the thresholds use curLevel.
	/// </summary>
	public float GetHintDelaySeconds()
	{
		float result = 10f;

		GameMode currGameMode = LPCommon.instance.GetGameModeByLevel(LPCommon.instance.playingLevel);
		if (currGameMode == GameMode.Normal)
		{
			if (LPCommon.instance.curLevel <= HINT_STAGE_1_MAX)
			{
				result = 5f;
			}
			else if (LPCommon.instance.curLevel <= HINT_STAGE_2_MAX)
			{
				result = 8f;
			}
			else
			{
				result = 10f;
			}
		}
		else
		{
			result = 8f;
		}

		return result;
	}

	/// <summary>
	/// The finger tip is hidden only in Normal mode above level 80.
	/// </summary>
	public bool isShowFingerTip()
	{
		GameMode currGameMode = LPCommon.instance.GetGameModeByLevel(LPCommon.instance.playingLevel);
		if (currGameMode == GameMode.Normal && LPCommon.instance.curLevel > HINT_STAGE_2_MAX)
		{
			return false;
		}

		return true;
	}

	[SerializeField] bool _preView = false;
	/// <summary>
	/// Leaving preview starts the board falling when nothing is waiting to break and no Fall is
	/// queued. The HasEvent check stops repeated false assignments from queuing extra Falls.
	/// </summary>
	public bool preView 
	{
		get { return _preView; }
		set 
		{
			_preView = value;
			if (_preView == false && !HasJewelsToBreak() && !HasEvent(typeof(Fall)))
			{
				AddLast(new Fall(this));
			}
		}
	}
	/// <summary>
	/// The static field is shared by every Stage instance. Setup and EnableStage reset it to false.
	/// </summary>
	[SerializeField] static bool _turnStart = false;

	System.Action _turnStartAction = null;
	System.Action _turnEndAction = null;
	System.Action _bombStartAction = null;
	System.Action _bombEndAction = null;
	System.Action _conveyorAction = null;
	System.Action _freezeSnowFlakeAction = null;
	System.Action _multiplySnowFlakeAction = null;
	System.Action _equipFireflyLightAction = null;
	public HyperCategory breakHyperTurn { get; set;}

	[SerializeField] 
	private bool _makeHoneyTurn = true;

	/// <summary>
	/// Defaults to true. The hammer clears it before banging its target.
	/// </summary>
	public bool makeHoneyTurn { get{ return _makeHoneyTurn;} set{ _makeHoneyTurn = value;} }

	[SerializeField] private string _eventName = string.Empty;
	
	[SerializeField] HashSet<Jewel> _breakJewels = new HashSet<Jewel> ();
	[SerializeField] HashSet<BaseHold> _breakBaseHolds = new HashSet<BaseHold> ();
	HashSet<BaseHold> _breakHypers = new HashSet<BaseHold> ();
	[SerializeField] HashSet<BaseHold> _impacted = new HashSet<BaseHold> ();
	[SerializeField] HashSet<BaseHold> _pared = new HashSet<BaseHold> ();
	[SerializeField] HashSet<BaseHold> _chainLocks = new HashSet<BaseHold> ();
	[SerializeField] HashSet<GameObject> _boundary = new HashSet<GameObject> ();
	[SerializeField] HashSet<GameObject> _magicgloveArround = new HashSet<GameObject> ();
	[SerializeField] HashSet<BaseHold> _hints = new HashSet<BaseHold> ();

	[SerializeField] int _bombTime = 2;

	[SerializeField] GameObject[] _line = new GameObject[9];

	float _warningTime;
	float _warningValue;

	float _alphaTime = 0.0f;
	float _alphaValue = 0.0f;
	bool _isAlphaRising = true;
	
	public bool _warnSound= false;
	
	public History _history = new History();

	public BaseHold _bujang;
	public int capturingAnimCount;

	int clearMode;
	public bool isForbidCreateFall;

	[SerializeField] Vector3 _touchBegan;
	bool _holded;
	/// <summary>
	/// The threshold is 900, which is 30 squared.
	/// </summary>
	const float SqrDragThreshold = 900f;
	Jewel _LastTouchJw;

	[SerializeField] PickedJewels _pickedJewels;
	public PackedSprite _hammer;
	public PackedSprite _hammerBurst;
	public PackedSprite _magicwand;
	public PackedSprite _magicwandBurst;
	public System.Action useItemDelegate;
	public const int MIN_MATCH = 3;
	public bool isRemainBlockBanging;
	float _distributeTime;

	[SerializeField] float _swapDuration = 0.15f;
	int _Nictationstate = 1;
	ItemTypeInGame _selectedItem = ItemTypeInGame.None;
	List<Jewel> _pairsForMatching = new List<Jewel>();
	List<Jewel> _sequenceForHint = new List<Jewel>();

	/// <summary>
	/// Returns null before the grid exists, and for any coordinate outside the 9 × 11 bounds.
	/// </summary>
	public BaseHold GetBaseHold(int x, int y)
	{
		if (_baseholds == null)
		{
			Logger.Log("BaseHold is not Initialized.");
			return null;
		}

		if (x >= 0 && x < MAX_BASE_WIDTH && y >= 0 && y < MAX_BASE_HEIDHT)
		{
			return _baseholds[x][y];
		}

		return null;
	}

	/// <summary>
	/// The current bujang is removed first, so with no candidate _bujang ends up null. Only
	/// Normal-state holds with a jewel count. The first non-empty bucket wins, in the order hypers,
	/// plain (None, Normal, Coin), chameleon, then bomb or mistery. A random hold is picked within
	/// that bucket. Other equipment is never chosen.
	/// </summary>
	public void SetBujang()
	{
		RemoveBujang();

		var hypers = new List<BaseHold>();
		var normals = new List<BaseHold>();
		var chameleons = new List<BaseHold>();
		var bombs = new List<BaseHold>();

		for (int x = 0; x < _baseholds.Length; x++)
		{
			for (int y = 0; y < _baseholds[x].Length; y++)
			{
				if (_baseholds[x][y].baseState == BaseState.Normal)
				{
					BaseHold b = _baseholds[x][y];
					if (b.HasJewel())
					{
						if (b.IsHyper)
						{
							hypers.Add(_baseholds[x][y]);
						}
						else if (b.jewel.equipment == Equipment.Chameleon)
						{
							chameleons.Add(_baseholds[x][y]);
						}
						else if (b.jewel.equipment == Equipment.Bomb || b.jewel.equipment == Equipment.Mistery)
						{
							bombs.Add(_baseholds[x][y]);
						}
						else if (b.jewel.equipment == Equipment.None || b.jewel.equipment == Equipment.Normal || b.jewel.equipment == Equipment.Coin)
						{
							normals.Add(_baseholds[x][y]);
						}
					}
				}
			}
		}

		if (hypers.Count > 0)
		{
			_bujang = hypers[UnityEngine.Random.Range(0, hypers.Count)];
		}
		else if (normals.Count > 0)
		{
			_bujang = normals[UnityEngine.Random.Range(0, normals.Count)];
		}
		else if (chameleons.Count > 0)
		{
			_bujang = chameleons[UnityEngine.Random.Range(0, chameleons.Count)];
		}
		else if (bombs.Count > 0)
		{
			_bujang = bombs[UnityEngine.Random.Range(0, bombs.Count)];
		}

		hypers.Clear();
		normals.Clear();
		chameleons.Clear();
		bombs.Clear();

		if (_bujang != null)
		{
			_bujang.EquipBujang(_controls.bujangTurn);
		}
	}

	public void RemoveBujang()
	{
		if (_bujang != null)
		{
			_bujang.RemoveBujang();
			_bujang = null;
		}
	}

	public void DevourNeighbor()
	{
		if (_bujang)
		{
			_bujang.DevourNeighbor();
		}
	}

    #region Boss Function
    Boss _boss = null;

	public Boss boss
	{
		get { return _boss; }
		set { _boss = value; }
	}

	/// <summary>
	/// The setter clamps at 0, so two raises and three lowers still end at 0. Any positive value
	/// shows the effect curtain and the happy animation on every set. Zero hides the curtain.
	/// </summary>
	[SerializeField]int _hyperBangCount;
	public bool hasShild { get{ return Shild.shildCount > 0;} }
	public bool hasArmor { get{ return Armor.armorCount > 0;} }
	public int hyperBangCount
	{ 
		get{ return _hyperBangCount; }
		set
		{
			_hyperBangCount = Mathf.Max (value, 0);
			if (_hyperBangCount > 0)
			{
				GameUIControl.instance.effectCurtain.gameObject.SetActive (true);
				GameUIControl.instance.background.ShowAnimationHappy();
			}
			else
			{
				GameUIControl.instance.effectCurtain.gameObject.SetActive (false);
			}
		}
	}
	
	public bool started { get; private set; }
	bool _isPartyTime = false;
	[SerializeField] bool _inputEnabled = true;
	bool _isFinished = false;

    public bool isPartyTime{ get { return _isPartyTime; } set { _isPartyTime = value; } }
    public bool isFinished { get { return _isFinished; } set { _isFinished = value; } }
    bool _isRefreshed = false;
    public bool isRefreshed { get { return _isRefreshed; } }

	/// <summary>
	/// True while a hyper is on the board or turns are left.
	/// </summary>
	public bool HasRemain()
	{
		return HasHyper() || controls.turn > 0;
	}

	public bool HasHyper()
	{
		for (int x = 0; x < _baseholds.Length; x++)
		{
			for (int y = 0; y < _baseholds[x].Length; y++)
			{
				if (_baseholds[x][y].IsHyper)
				{
					return true;
				}
			}
		}
		return false;
	}

	public bool HasJewel()
	{
		for (int x = 0; x < _baseholds.Length; x++)
		{
			for (int y = 0; y < _baseholds[x].Length; y++)
			{
				if (_baseholds[x][y].HasJewel())
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Entrance holds are skipped even when they hold a jewel. The starting capacity of 2 only sets
	/// the initial size.
	/// </summary>
	public List<Jewel> CollectJewels()
	{
		var jewels = new List<Jewel>(2);
		for (int x = 0; x < _baseholds.Length; x++)
		{
			for (int y = 0; y < _baseholds[x].Length; y++)
			{
				if (_baseholds[x][y].HasJewel() && !_baseholds[x][y].isEntrance)
				{
					jewels.Add(_baseholds[x][y].jewel);
				}
			}
		}
		return jewels;
	}

	/// <summary>
	/// Only holds flagged isMap are returned. SetEquipItem and the big hammer effects use them.
	/// </summary>
	public List<BaseHold> CollectBaseHold()
	{
		var holds = new List<BaseHold>(2);
		for (int x = 0; x < _baseholds.Length; x++)
		{
			for (int y = 0; y < _baseholds[x].Length; y++)
			{
				if (_baseholds[x][y].isMap)
				{
					holds.Add(_baseholds[x][y]);
				}
			}
		}
		return holds;
	}

	/// <summary>
	/// The weak point is shown only when no shield is left, whereas ShowBossWeakPoint shows it
	/// unconditionally.
	/// </summary>
	public void InitBoss()
	{
		if(_boss != null && !hasShild)
		{
			_boss.ShowWeakPoint(true);
		}
	}

	public void ShowBossWeakPoint()
	{
		if (_boss != null)
		{
			_boss.ShowWeakPoint(true);
		}
	}

    public void RemoveBoss()
    {
 		if(_boss && _boss.basehold)
 		{
 			_boss.basehold.RemoveBoss();
 		}
    }

    /// <summary>
    /// The boss is removed and a Fall queued only when Jewel.readyCount is above zero at the time
    /// of the call.
    /// </summary>
    public void ClearBoss()
    {
    	modules.Logger.Log("CheckBoss");
        if (_boss != null)
        {
           	_boss.AnimClear();
        }

        if (Jewel.readyCount > 0)
        {
			StartCoroutine(_delay(() => { RemoveBoss(); AddLast(new Fall(this)); }));
        }
    }
	
	/// <summary>
	/// The list is nulled in OnDestroy, so adds and removes after that do nothing.
	/// </summary>
	public void AddMultiBaseObject(MultiBaseObject multiBaseObject)
	{
		if(_multiBaseObjects != null)
			_multiBaseObjects.Add(multiBaseObject);
	}

	public void RemoveMultiBaseObject(MultiBaseObject multiBaseObject)
	{
		if(_multiBaseObjects != null)
			_multiBaseObjects.Remove(multiBaseObject);
	}

	 /// <summary>
	 /// True when any tracked object reports itself cleared. An empty list gives false.
	 /// </summary>
	 public bool CheckMultiBaseObjects()
	{
		if(_multiBaseObjects != null && _multiBaseObjects.Count > 0)
		{
			foreach(var obj in _multiBaseObjects)
			{
				if(obj.CheckClear())
				{
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Bangs every breakable map hold, except BigHammer and DamagePoint fixtures, once the shared
	/// effect has played. Then the big hammer is removed from each cleared object's hold.
	/// Jewel.readyCount is raised for the whole sequence and lowered in the callback. For example,
	/// 0 goes to 1 here, 2 during the animation, back to 1, then 0.
	/// </summary>
	public void ClearBigHammer()
	{
		if(_multiBaseObjects != null && _multiBaseObjects.Count > 0)
		{
			var lst = new List<BaseHold>();
			foreach(var obj in _multiBaseObjects)
			{
				if(obj.CheckClear())
				{
					lst.Add(obj.basehold);
				}
			}

			if(lst.Count > 0)
			{
				Jewel.readyCount++;

				StartCoroutine(_animBigHammerEffect(delegate {
					Speaker.instance.Play(SoundTags.IG_FX_BIGHAMMER4);
					foreach(var b in CollectBaseHold())
					{
						if(b && b.isBreakable && b.fixtureCategory != FixtureCategory.BigHammer && b.fixtureCategory != FixtureCategory.DamagePoint)
						{
							b.Bang(Category.None, true, true);
						}
					}

					foreach(var b in lst)
					{
						if(b)
						{
							b.RemoveBigHammer();
						}
					}
					lst.Clear();
					
					Jewel.readyCount--;
				}));
			}
			else
			{
				lst.Clear();
			}

		}
	}

	/// <summary>
	/// Same flow as ClearBigHammer, but it spares BigHammerNew fixtures and resets them instead of
	/// removing them.
	/// </summary>
	public void ClearBigHammerNew()
	{
		if(_multiBaseObjects != null && _multiBaseObjects.Count > 0)
		{
			var lst = new List<BaseHold>();
			foreach(var obj in _multiBaseObjects)
			{
				if(obj.CheckClear())
				{
					lst.Add(obj.basehold);
				}
			}

			if(lst.Count > 0)
			{
				Jewel.readyCount++;
				StartCoroutine(_animBigHammerEffect(delegate {
					Speaker.instance.Play(SoundTags.IG_FX_BIGHAMMER4);
					foreach(var b in CollectBaseHold())
					{
						if(b && b.isBreakable && b.fixtureCategory != FixtureCategory.BigHammerNew && b.fixtureCategory != FixtureCategory.DamagePoint)
						{
							b.Bang(Category.None, true, true);
						}
					}

					foreach(var b in lst)
					{
						if(b)
						{
							b.resetBigHammerNew();
						}
					}
					lst.Clear();

					Jewel.readyCount--;
				}));
			}
			else
			{
				lst.Clear();
			}
		}
	}

	/// <summary>
	/// The effect is placed 100 units nearer than the stage. The sound plays after 40 % of the clip
	/// and the pooled object is released after the remaining 60 %. readyCount stays raised only
	/// during that wait. next runs after the release.
	/// </summary>
	IEnumerator _animBigHammerEffect(System.Action next)
	{
		GameObject go = (GameObject)flyweights.Acquire(62);
		var anim = go.GetComponent<Animation>();

		var p = this.transform.position;
		p.z -= 100f;
		anim.transform.position = p;
		
		if (anim != null)
		{
			anim.Play("BigHammerEffect");
			
			Jewel.readyCount++;

			yield return new WaitForSeconds(anim["BigHammerEffect"].length * 0.4f);
			Speaker.instance.Play(SoundTags.IG_FX_BIGHAMMER3);
			yield return new WaitForSeconds(anim["BigHammerEffect"].length * 0.6f);
			
			Jewel.readyCount--;
		}
		flyweights.Release(go);

		if(next != null)
			next();
	}

	/// <summary>
	/// Each tracked hold that still holds a ChainLock object is damaged with the given category.
	/// Holds without one are skipped.
	/// </summary>
	public void RemoveChainLock(Category category)
	{
		if (_chainLocks == null || _chainLocks.Count == 0)
			return;

		foreach (BaseHold baseHold in _chainLocks)
		{
			if (baseHold == null || baseHold.ContainObject(Fly.Indexer.ChainLock) == false)
				continue;

			ChainLock chain = baseHold.GetObject<ChainLock>(Fly.Indexer.ChainLock);

			if (chain)
				chain.TakeDamage(category);
		}
	}
	#endregion


	// Use this for initialization
	void Awake ()
	{
       // The slide constants are the unit vector of a diagonal step of 68 by 39.5. The length is
       // sqrt(68² + 39.5²) ≈ 78.64, so SLIDE_DIS_X ≈ 0.865 and SLIDE_DIS_Y ≈ 0.502. SLIDE_CORRECT
       // is that length over BASE_DIS_Y (79), about 0.995. The values are static, so every stage
       // shares them.
       _judge = new Judge(this);	
       SLIDE_CORRECT = Vector2.Distance(new Vector2(0, 0), new Vector2(Stage.BASE_DIS_X, Stage.BASE_DIS_Y_HALF)) / Stage.BASE_DIS_Y;
       SLIDE_DIS_X = (BASE_DIS_X / Mathf.Sqrt(68f * 68f + 39.5f * 39.5f));
       SLIDE_DIS_Y = (BASE_DIS_Y_HALF / Mathf.Sqrt(68f * 68f + 39.5f * 39.5f));
	}
		
	void Start ()
	{
		NewbieDotController.Send("scene", "stamp", "stage" + LPCommon.instance.startGameInfo.mapID, "start");
		StartCoroutine (_Prepare ());
 	}

    /// <summary>
    /// Also resets the static shield and armor counts, so the next stage's hasShild and hasArmor
    /// start false.
    /// </summary>
    void OnDestroy()
    {
        _history = null;
        _flyweights = null;
        _controls = null;
        _tutorialControl = null;
        _line = null;
        _baseholdPrefab = null;
        _baseholds = null;
        _anchor = null;
        _judge = null;
        _turnStartAction = null;
        _turnEndAction = null;
        _bombStartAction = null;
        _bombEndAction = null;
        _conveyorAction = null;
        _freezeSnowFlakeAction = null;
        _multiplySnowFlakeAction = null;
        _equipFireflyLightAction = null;
		useItemDelegate = null;

		_pickedJewels = null;
		_hammer = null;
		_hammerBurst = null;
		_magicwand = null;
		_magicwandBurst = null;
        _boss = null;
 		Shild.shildCount = 0;
		Armor.armorCount = 0;

        if (_multiBaseObjects != null)
        {
            _multiBaseObjects.Clear();
            _multiBaseObjects = null;
        }

        if (_breakJewels != null)
        {
            _breakJewels.Clear();
            _breakJewels = null;
        }

        if (_breakBaseHolds != null)
        {
            _breakBaseHolds.Clear();
            _breakBaseHolds = null;
        }

        if (_breakHypers != null)
        {
            _breakHypers.Clear();
            _breakHypers = null;
        }

        if (_impacted != null)
        {
            _impacted.Clear();
            _impacted = null;
        }

        if (_pared != null)
        {
            _pared.Clear();
            _pared = null;
        }


        if (_chainLocks != null)
        {
            _chainLocks.Clear();
            _chainLocks = null;
        }

        if (_boundary != null)
        {
            _boundary.Clear();
            _boundary = null;
        }

        if (_magicgloveArround != null)
        {
            _magicgloveArround.Clear();
            _magicgloveArround = null;
        }

        if (_hints != null)
        {
            _hints.Clear();
            _hints = null;
        }

        if (_pairsForMatching != null)
        {
            _pairsForMatching.Clear();
            _pairsForMatching = null;
        }

        if (_sequenceForHint != null)
        {
            _sequenceForHint.Clear();
            _sequenceForHint = null;
        }
    }

	/// <summary>
	/// Polls once per frame until both the flyweight pool and Speaker report started, then builds
	/// the grid and sets the first input. started is set last, so a true value means the grid
	/// exists.
	/// </summary>
	IEnumerator _Prepare ()
	{
		while (!flyweights.started)
		{
			yield return null;
		}

		while (!Speaker.instance.started)
		{
			Logger.Log("while (!Speaker.instance.started)");
			yield return null;
		}

		AddTutorialControl();	StageObject.NewStage (this);
		
		StageObject.NewStage (this);
		
		InitBaseHold ();
		
		NewInput (new PickLhs ());

		if(UITools.isIphoneX)
		{
			// On iPhone X the stage is scaled by 1136 over the root height. For example, a height
			// of 1280 gives about 0.8875.
			float fMultiS = 1136f / UITools.GetNGUIRootManualHeight();
			transform.localScale = new Vector3(fMultiS,fMultiS,1f);
		}


		started = true;
	}
	/// <summary>
	/// Skipped when MapInfoTool exists. Each of the six item counters shows the inventory count, or
	/// 0 when the inventory has no entry.
	/// </summary>
	public void UpdateItemCount()
	{
		if (MapInfoTool.instance)
			return;

		if (LPCommon.instance._dicInventory.ContainsKey(CommonRewardType.CRT_HAMMER))
		{
			GameUIControl.instance.SetHammerCount(LPCommon.instance._dicInventory[CommonRewardType.CRT_HAMMER].nRemainCount);
			Logger.Log("contain IT_HAMMER");
		}
		else
		{
			GameUIControl.instance.SetHammerCount(0);
			Logger.LogError("not contain IT_HAMMER");
		}

		if (LPCommon.instance._dicInventory.ContainsKey(CommonRewardType.CRT_MAGICSTICK))
		{
			Logger.Log("contain IT_MAGICWAND");
			GameUIControl.instance.SetRainbowCount(LPCommon.instance._dicInventory[CommonRewardType.CRT_MAGICSTICK].nRemainCount);
		}
		else
		{
			GameUIControl.instance.SetRainbowCount(0);
			Logger.LogError("not contain IT_MAGICWAND");
		}

		if (LPCommon.instance._dicInventory.ContainsKey(CommonRewardType.CRT_ADDMOVE_FIVE))
		{
			Logger.Log("contain IT_ADDMOVE_FIVE");
			GameUIControl.instance.SetMovePlusCount(LPCommon.instance._dicInventory[CommonRewardType.CRT_ADDMOVE_FIVE].nRemainCount);
		}
		else
		{
			GameUIControl.instance.SetMovePlusCount(0);
			Logger.LogError("not contain IT_ADDMOVE_FIVE");
		}

		if (LPCommon.instance._dicInventory.ContainsKey(CommonRewardType.CRT_REFRESH))
		{
			Logger.Log("contain IT_REFRESH");
			GameUIControl.instance.SetRefreshCount(LPCommon.instance._dicInventory[CommonRewardType.CRT_REFRESH].nRemainCount);
		}
		else
		{
			GameUIControl.instance.SetRefreshCount(0);
			Logger.LogError("not contain IT_REFRESH");
		}

		if (LPCommon.instance._dicInventory.ContainsKey(CommonRewardType.CRT_MAGIC_HAND))
		{
			Logger.Log("contain IT_MAGIC_HAND");
			GameUIControl.instance.SetMagicSwapCount(LPCommon.instance._dicInventory[CommonRewardType.CRT_MAGIC_HAND].nRemainCount);
		}
		else
		{
			GameUIControl.instance.SetMagicSwapCount(0);
			Logger.LogError("not contain IT_MAGIC_HAND");
		}

		if (LPCommon.instance._dicInventory.ContainsKey(CommonRewardType.CRT_BOMB_TRIGGER))
		{
			Logger.Log("contain IT_BOMB_TRIGGER");
			GameUIControl.instance.SetBombTriggerCount(LPCommon.instance._dicInventory[CommonRewardType.CRT_BOMB_TRIGGER].nRemainCount);
		}
		else
		{
			GameUIControl.instance.SetBombTriggerCount(0);
			Logger.LogError("not contain IT_BOMB_TRIGGER");
		}
	}

	void Setup ()
	{
        Speaker.instance.PlayMusic (SoundTags.GameMusic);
		// StopAllCoroutines stops every coroutine started on this component, including pending
		// item or notification coroutines, before the passives are cleared.
		StopAllCoroutines ();
		_passives.Clear ();
		if(LobbyUIControl.instance)
			LobbyUIControl.instance._bgCurtain.color = new Color (0, 0, 0, 0.6f);

		// Time-limited item counts start at zero for each play, before UpdateItemCount redraws the
		// counters.
		GameUIControl.instance.itemHammerTimeLimitCount = 0;
		GameUIControl.instance.itemRainbowTimeLimitCount = 0;
		GameUIControl.instance.itemMovePlusTimeLimitCount = 0;
		GameUIControl.instance.itemRefreshTimeLimitCount = 0;
		GameUIControl.instance.itemMagicSwapTimeLimitCount = 0;
		GameUIControl.instance.itemBombTriggerTimeLimitCount = 0;
		UpdateItemCount ();
		GameUIControl.instance.UpdateEvent (); // 이벤트
		_tutorialControl.tutorialStep = 0;
		_tutorialControl.tutorialCheck = true;
        _turnStart = false;
        capturingAnimCount = 0;
	}
	
	public void Begin ()
	{
		modules.Logger.LogWarning ("Stage.Begin");
		Setup ();
		
		// Input stays off after setup. Because Setup cleared the passives, IdleProcess is the only
		// one queued.
		inputEnabled = false;
		_passives.AddLast (new IdleProcess (this));
	}

	/// <summary>
	/// Applies each equipped item once. Move-three adds 3 turns with the equip-item frame. Rainbow
	/// ball gives one jewel HyperCategory.I. Mix ball gives Four and Five to two different jewels.
	/// A break inside a case block leaves only the switch, so the loop goes on with the next item.
	/// </summary>
	public void SetEquipItem()
	{
		Logger.Log("SetEquipItem()");
		var info = LPCommon.instance.startGameInfo;
		var isEquipMoveRecover = false;
		foreach(var ct in info._lstEquipItems)
		{
			switch(ct)
			{
			case CommonRewardType.CRT_ADDMOVE_THREE:
			{
				isEquipMoveRecover = true;
				ShowTurnTrail(3, true);
			}	break;
			case CommonRewardType.CRT_RAINBOW_BALL:
			{
				var lstJewels = CollectJewels();
				if(lstJewels!= null && lstJewels.Count > 0)
				{
					
					var normalJewels = new List<Jewel>();
					for(var index = 0; index < lstJewels.Count; index++)
					{
						// Preferred targets are movable, non-hyper jewels with no equipment. When
						// none exist, any non-hyper jewel with a category is used.
						if(lstJewels[index].basehold.isMovable && !lstJewels[index].IsHyper && lstJewels[index].equipment == Equipment.None)
						{
							normalJewels.Add(lstJewels[index]);
						}
					}
					if(normalJewels.Count == 0)
					{
						Logger.Log("can not find normal Jewel. ");
						for(var index = 0; index < lstJewels.Count; index++)
						{
							if(lstJewels[index].category != Category.None && !lstJewels[index].IsHyper)
							{
								normalJewels.Add(lstJewels[index]);
							}
						}
					}
					if(normalJewels.Count == 0)
					{
						Logger.LogError("can not find jewel");
						break;
					}
					var randIndex = UnityEngine.Random.Range(0, normalJewels.Count);
					normalJewels[randIndex].EquipHyper(HyperCategory.I);
					normalJewels[randIndex].basehold.ShowHyperEquipEffect();
					_history.AddEquipHyperCount();
				}
				else
				{
					Logger.LogError("equip rainbow item Error");
					break;
				}


			}	break;
			case CommonRewardType.CRT_MIX_BALL:
			{
				var lstJewels = CollectJewels();
				if(lstJewels!= null && lstJewels.Count > 0)
				{
					
					var normalJewels = new List<Jewel>();
					for(var index = 0; index < lstJewels.Count; index++)
					{
						if(lstJewels[index].basehold.isMovable && !lstJewels[index].IsHyper && lstJewels[index].equipment == Equipment.None)
						{
							normalJewels.Add(lstJewels[index]);
						}
					}
					if(normalJewels.Count == 0)
					{
						Logger.Log("can not find normal Jewel. ");
						for(var index = 0; index < lstJewels.Count; index++)
						{
							if(lstJewels[index].category != Category.None && !lstJewels[index].IsHyper)
							{
								normalJewels.Add(lstJewels[index]);
							}
						}
					}
					if(normalJewels.Count == 0)
					{
						Logger.LogError("can not find jewel");
						break;
					}
					var randIndex = UnityEngine.Random.Range(0, normalJewels.Count);
					normalJewels[randIndex].EquipHyper(HyperCategory.Four);
					normalJewels[randIndex].basehold.ShowHyperEquipEffect();
					// The first pick is removed from the list, so the Five hyper goes to a
					// different jewel.
					normalJewels.RemoveAt(randIndex);
					_history.AddEquipHyperCount();

					if(normalJewels.Count == 0)
					{
						Logger.LogError("can not find jewel");
						break;
					}
					randIndex = UnityEngine.Random.Range(0, normalJewels.Count);
					normalJewels[randIndex].EquipHyper(HyperCategory.Five);
					normalJewels[randIndex].basehold.ShowHyperEquipEffect();
					normalJewels.Clear();
					_history.AddEquipHyperCount();
				}
				else
				{
					Logger.LogError("equip mixball item Error");
					break;
				}

			}	break;
			}
		}
		  
		// With an active buff, 3 more turns are added. When the move-three trail already runs,
		// this waits one second so the two trails do not play at the same moment.
		if(LPCommon.instance.buffRemainTime > 0)
		{
			if(isEquipMoveRecover)
			{
				Invoke("ShowBuffEffTurn", 1f);
			}
			else
			{
				ShowBuffEffTurn();
			}
		}

	}

	/// <summary>
	/// Called by name through Invoke in SetEquipItem, so renaming it breaks that call.
	/// </summary>
	public void ShowBuffEffTurn()
	{
		ShowTurnTrail(3, true);
	}
}
