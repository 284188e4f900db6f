/*
 * Holds the tunable settings of one puzzle stage and drives that stage from loading to uploading
 * its result. On Start a coroutine waits until the stage reports it has started. LoadMapData then
 * resets every setting through Initialize, applies a map dictionary through ReadStage, copies the
 * starting turn count into turn and begins the stage; Write builds the matching dictionary in the
 * same key layout. During play the spawn properties such as IsBombReady and IsTurnJewelReady turn
 * stored ratios (parts of 10000) or turn intervals into yes/no answers, relying on the used-turn
 * count kept by the turn setter. StartGameUI, the equipment helpers and RequestResult send charge
 * and result requests through NetworkController, picking the request type from the current
 * GameMode.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Calvirix;
using RENVIVIA;
using MiniJSON;

using UnityEngine;

/// <summary>
/// 스테이지의 정보를 다루고 전체적인 흐름을 컨트롤 한다.
/// </summary>
public class StageControl : MonoBehaviour
{
    public Stage _stage;
    //
    public GameUIControl _gameUI;
    //
    [SerializeField] int _mapIndex = 1;
    /// <summary>
    /// Parsed from the "type" key by ReadStage and written back by Write; only a Normal stage takes
    /// its starting turn count from the map or the start info.
    /// </summary>
    [SerializeField] public StageType _stageType;
    //
    SecInt _maxCategory;
    SecInt _misteryGrade;
    /// <summary>
    /// Number of turns the stage starts with; LoadMapData copies it into turn after ReadStage has
    /// run, and Write saves it under "turn".
    /// </summary>
    SecInt _turnInitializer;
    /// <summary>
    /// Remaining turns; lowering it through the turn setter is what advances _usedTurn.
    /// </summary>
    SecInt _turn;
    /// <summary>
    /// Count of turn decreases since the map was loaded; the Turn-mode cupcake and jewel checks
    /// test it against their intervals.
    /// </summary>
    SecInt _usedTurn;
    /// <summary>
    /// Filled from the local clock with DateTime.Now, both in Awake and again once the map has
    /// finished loading.
    /// </summary>
    DateTime _startServerTime;
    /// <summary>
    /// Item id to total count for the current play; LoadMapData clears it and GetUseItemForString
    /// serializes it.
    /// </summary>
    Dictionary<string, int> _useItems;
    [SerializeField] string _backgroundPath = "Prefabs/Background/Bg_2";
    SecInt _coin;
    //
    SecInt _maxBombTimer;
    SecInt _minBombTimer;
    SecInt _bombRatio;
    SecInt _windmillRatio;
    SecInt _misteryRatio;
    bool _canChangeToAllCategories;
    SecInt _chameleonRatio;
    [SerializeField] CupCakeCategory _cupCakeCategory;
    SecInt _cupCakeRatio;
    SecInt _conveyorBombRatio;
    SecInt _conveyorWindmillRatio;
    SecInt _conveyorChamleonRatio;
    SecInt _cupCakeTurn;
    [SerializeField] TurnJewelCategory _turnJewelCategory;
    SecInt _turnJewelRatio;
    SecInt _turnJewelTurn;
    SecInt _turnJewelLimit;
    SecInt _turnJewelMax;
    [SerializeField] CoinJewelCategory _coinJewelCategory;
    SecInt _coinJewelRatio;
    SecInt _coinJewelTurn;
    SecInt _coinJewelLimit;
    SecInt _coinJewelMax;
    SecInt _bujangTurn;
    [SerializeField] int _tutorialIndex;
    bool _isBombed;
    /// <summary>
    /// The turn (cupcake) or used-turn value (jewels) at which a Turn-mode spawn last fired, so
    /// repeated reads of the same ready property within one turn fire only once.
    /// </summary>
    int _prevCupCakeTurn;
    int _prevturnJewelTurn;
    int _prevCoinJewelTurn;

    /// <summary>
    /// Set by the activation coroutine once the map is loaded or the editor state is ready.
    /// </summary>
    public bool _isLoaded = false;
    /// <summary>
    /// Cleared when StartGameUI sends the charge request; RetryPlayCharge only resends while it is
    /// false, and every result request reports it as isItemConsumeOnLevelStart.
    /// </summary>
    public bool _isCharged = false;
    public GameMode mode;
    //
    bool _isShowRubyPromotionPopup;

	/// <summary>
	/// Guard so useEquipment runs its body only once between calls to StartGameUI.
	/// </summary>
	bool hasUse;
    /// <summary>
    /// Completion flag of the last RequestResult, reused by ReRequestResult and by the delayed
    /// daily-level request.
    /// </summary>
    bool isGameComplete;
    /// <summary>
    /// Points at the live component from Awake until OnDestroy sets it back to null; a second
    /// component would overwrite it.
    /// </summary>
    public static StageControl instance { get; private set; }

    public int mapIndex
    {
        get
        {
            return _mapIndex;
        }
        set
        {
            _mapIndex = value;
        }
    }

    public string backgroundPath
    {
        get
        {
            return _backgroundPath;
        }
        set
        {
            // The path is kept only when the UI reports the background loaded, so a failed path
            // leaves the previous background and path in place.
            if (_gameUI.LoadBackground(value))
            {
                _backgroundPath = value;
            }
        }
    }

    public int maxCategory
    {
        get { return (int)_maxCategory; }
        set
        {
            // Values are clamped to 3..7, so 2 becomes 3 and 9 becomes 7.
            if (value < 3)
            {
                _maxCategory = 3;
            }
            else if (value > 7)
            {
                _maxCategory = 7;
            }
            else
            {
                _maxCategory = value;
            }
        }
    }

    public int misteryGrade
    {
        get { return (int)_misteryGrade; }
        set
        {
            // Values are clamped to 1..8.
            if (value < 1)
            {
                _misteryGrade = 1;
            }
            else if (value > 8)
            {
                _misteryGrade = 8;
            }
            else
            {
                _misteryGrade = value;
            }
        }
    }

    public int turnInitializer
    {
        get
        {
            return (int)_turnInitializer;
        }
        set
        {
            _turnInitializer = value;
        }
    }

    public int turn
    {
        get
        {
            return (int)_turn;
        }
        set
        {
            // Only a decrease counts as a used turn, and it counts as one no matter how large:
            // going from 20 to 19 or from 20 to 17 adds 1 to usedTurn, while raising the count
            // from 20 to 25 adds nothing.
            if ((int)_turn > value)
            {
                usedTurn++;
            }
            _turn = new SecInt(value);
            // Every assignment also refreshes the turn display, so _gameUI must be set before this
            // setter is used.
            _gameUI.SetTurn(value);
        }
    }

    public int usedTurn
    {
        get
        {
            return (int)_usedTurn;
        }
        set
        {
            _usedTurn = new SecInt(value);
        }
    }

    /// <summary>
    /// Returns seconds elapsed since _startServerTime, measured with the local clock; the value
    /// restarts when the activation coroutine finishes loading.
    /// </summary>
    public double GetUseTime()
    {
        TimeSpan timeSpan = DateTime.Now - _startServerTime;
        return timeSpan.TotalSeconds;
    }

    /// <summary>
    /// Adds count to any earlier total for the same item; a negative count lowers the total, and an
    /// entry that reaches zero stays in the dictionary.
    /// </summary>
    public void AddUseItem(string item, int count)
    {
        if (_useItems.ContainsKey(item))
        {
            int currentValue = _useItems[item] + count;
            _useItems[item] = currentValue;
        }
        else
        {
            _useItems.Add(item, count);
        }
    }

    /// <summary>
    /// Returns the live dictionary, so changes made by a caller show up in later calls and in
    /// GetUseItemForString.
    /// </summary>
    public Dictionary<string, int> GetUseItems()
    {
        return _useItems;
    }

    /// <summary>
    /// Serializes each entry on its own with MiniJSON and joins them with commas inside brackets: a
    /// single entry "a" with count 2 gives [{"L_IID":"a","L_CNT":2}], and an empty dictionary gives
    /// "[]".
    /// </summary>
    public string GetUseItemForString()
    {
        string items = string.Empty;

        int index = 0;

        Dictionary<string, object> item;
        foreach (KeyValuePair<string, int> use in _useItems)
        {
            item = new Dictionary<string, object>()
                    {
                        { "L_IID", use.Key},
                        { "L_CNT", use.Value}
                    };
            string temp = MiniJSON.Json.Serialize(item);
            if (index == 0)
            {
                items = temp;
            }
            else
            {
                items += ("," + temp);
            }

            index++;
        }

        items = string.Format("[{0}]", items);

        return items;
    }

    public int coin
    {
        get { return (int)_coin; }
        set
        {
            _coin = new SecInt(value);
            _gameUI.SetCoin(value);
        }
    }

    public int maxBombTimer
    {
        get { return (int)_maxBombTimer; }
        set { _maxBombTimer = new SecInt(value); }
    }

    public int minBombTimer
    {
        get { return (int)_minBombTimer; }
        set { _minBombTimer = new SecInt(value); }
    }

    public int bombRatio
    {
        get { return (int)_bombRatio; }
        // Ratios are in parts of 10000 and are clamped to 0..10000; IsBombReady compares a roll
        // against this value.
        set { _bombRatio = Mathf.Clamp(value, 0, 10000); }
    }

    public int windmillRatio
    {
        get { return (int)_windmillRatio; }
        set { _windmillRatio = Mathf.Clamp(value, 0, 10000); }
    }

    public int misteryRatio
    {
        get { return (int)_misteryRatio; }
        set { _misteryRatio = Mathf.Clamp(value, 0, 10000); }
    }

    public bool canChangeToAllCategories
    {
        get
        {
            return _canChangeToAllCategories;
        }
        set
        {
            _canChangeToAllCategories = value;
        }
    }

    public int chameleonRatio
    {
        get { return (int)_chameleonRatio; }
        set { _chameleonRatio = Mathf.Clamp(value, 0, 10000); }
    }

    public CupCakeCategory cupCakeCategory
    {
        get
        {
            return _cupCakeCategory;
        }
        set
        {
            _cupCakeCategory = value;
        }
    }

    public int cupCakeRatio
    {
        get { return (int)_cupCakeRatio; }
        set { _cupCakeRatio = Mathf.Clamp(value, 0, 10000); }
    }

    public int conveyorBombRatio
    {
        get { return (int)_conveyorBombRatio; }
        set
        {
            // The conveyor ratios share a 10000 budget: the value is clamped first, then cut back
            // to whatever the other two leave. With bomb 6000 and windmill 3000, setting chameleon
            // to 5000 gives a sum of 14000, so chameleon becomes 1000. The cap uses the current
            // values of the other two, so the order in which the three are assigned changes the
            // outcome.
            _conveyorBombRatio = Mathf.Clamp(value, 0, 10000);

            if ((int)_conveyorBombRatio + (int)_conveyorWindmillRatio + (int)_conveyorChamleonRatio > 10000)
            {
                _conveyorBombRatio = 10000 - (int)_conveyorWindmillRatio - (int)_conveyorChamleonRatio;
            }
        }
    }

    public int conveyorWindmillRatio
    {
        get { return (int)_conveyorWindmillRatio; }
        set
        {
            _conveyorWindmillRatio = Mathf.Clamp(value, 0, 10000);

            if ((int)_conveyorBombRatio + (int)_conveyorWindmillRatio + (int)_conveyorChamleonRatio > 10000)
            {
                _conveyorWindmillRatio = 10000 - (int)_conveyorBombRatio - (int)_conveyorChamleonRatio;
            }
        }
    }

    public int conveyorChamleonRatio
    {
        get { return (int)_conveyorChamleonRatio; }
        set
        {
            _conveyorChamleonRatio = Mathf.Clamp(value, 0, 10000);

            if ((int)_conveyorBombRatio + (int)_conveyorWindmillRatio + (int)_conveyorChamleonRatio > 10000)
            {
                _conveyorChamleonRatio = 10000 - (int)_conveyorBombRatio - (int)_conveyorWindmillRatio;
            }
        }
    }

    public int cupCakeTurn
    {
        get { return (int)_cupCakeTurn; }
        // Interval in used turns between Turn-mode cupcakes, clamped to 0..50; 0 disables
        // Turn-mode cupcakes.
        set { _cupCakeTurn = Mathf.Clamp(value, 0, 50); }
    }

    public TurnJewelCategory turnJewelCategory
    {
        get
        {
            return _turnJewelCategory;
        }
        set
        {
            _turnJewelCategory = value;
        }
    }

    public int turnJewelRatio
    {
        get { return (int)_turnJewelRatio; }
        set { _turnJewelRatio = Mathf.Clamp(value, 0, 10000); }
    }

    public int turnJewelTurn
    {
        get { return (int)_turnJewelTurn; }
        set { _turnJewelTurn = Mathf.Clamp(value, 0, 10000); }
    }

    public int turnJewelLimit
    {
        get { return (int)_turnJewelLimit; }
        // -1 means no limit on how many interval spawns may happen; otherwise the value times
        // turnJewelTurn is the last used turn that can spawn. Clamped to -1..100.
        set { _turnJewelLimit = Mathf.Clamp(value, -1, 100); }
    }

    public int turnJewelMax
    {
        get { return (int)_turnJewelMax; }
        // Clamped to at least 1, so the 0 that ReadStage falls back to when "turnBlockMax" is
        // missing is stored as 1.
        set { _turnJewelMax = Mathf.Clamp(value, 1, 10); }
    }

    public CoinJewelCategory coinJewelCategory
    {
        get
        {
            return _coinJewelCategory;
        }
        set
        {
            _coinJewelCategory = value;
        }
    }

    public int coinJewelRatio
    {
        get { return (int)_coinJewelRatio; }
        set { _coinJewelRatio = Mathf.Clamp(value, 0, 10000); }
    }

    public int coinJewelTurn
    {
        get { return (int)_coinJewelTurn; }
        set { _coinJewelTurn = Mathf.Clamp(value, 0, 10000); }
    }

    public int coinJewelLimit
    {
        get { return (int)_coinJewelLimit; }
        set { _coinJewelLimit = Mathf.Clamp(value, -1, 100); }
    }

    public int coinJewelMax
    {
        get { return (int)_coinJewelMax; }
        // Clamped to 1..1000, a wider range than turnJewelMax.
        set { _coinJewelMax = Mathf.Clamp(value, 1, 1000); }
    }

    public int bujangTurn
    {
        get { return (int)_bujangTurn; }
        // Clamped to 0..10.
        set { _bujangTurn = Mathf.Clamp(value, 0, 10); }
    }

    public int tutorialIndex
    {
        get { return _tutorialIndex; }
        // Clamps to -1..50 in two steps: 70 becomes 50 and -5 becomes -1.
        set { _tutorialIndex = Mathf.Max(value, -1); _tutorialIndex = Mathf.Min(_tutorialIndex, 50); }
    }

    // 폭탄 사용 여부
    public bool isBombed
    {
        get { return _isBombed; }
        set { _isBombed = value; }
    }

    // 폭탄 출현 여부
    public bool IsBombReady
    {
        get
        {
            // Random.Range with int bounds excludes the upper bound, so the roll is 0..10000
            // (10001 outcomes). A ratio of 2500 passes on 0..2499, 2500 of 10001 outcomes; a ratio
            // of 0 never passes and 10000 fails only on a roll of 10000. The same roll is used by
            // the other ratio checks.
            bool result = UnityEngine.Random.Range(0, 10001) < bombRatio;
            return result;
        }
    }

    // 바람개비 출현 여부
    public bool IsBaramReady
    {
        get
        {
            bool result = UnityEngine.Random.Range(0, 10001) < windmillRatio;
            return result;
        }
    }

    // 신비의 별 출현 여부
    public bool IsMisteryReady
    {
        get
        {
            // During party time the mystery star never spawns, and no roll is made.
            bool result = _stage.isPartyTime ? false : UnityEngine.Random.Range(0, 10001) < misteryRatio;
            return result;
        }
    }

    // 카멜레온 출현 여부
    public bool IsChameleonReady
    {
        get
        {
            bool result = UnityEngine.Random.Range(0, 10001) < chameleonRatio;
            return result;
        }
    }

    // 컵케이크 출현 여부
    public bool IsCupCakeReady
    {
        get
        {
            // Cupcakes appear only when the active mission is CakeMove; every other mission gives
            // false before any roll.
            if (Scoreboard.instance.missionType != MissionType.CakeMove)
            {
                return false;
            }

            bool result = false;
            switch (cupCakeCategory)
            {
            // Ratio mode rolls first and also requires that no cupcake is already on the board.
            case CupCakeCategory.Ratio:
                // 이미 등장한 컵케이크가 있는 경우 결과는 무조건 false이다.
                result = UnityEngine.Random.Range(0, 10001) < cupCakeRatio && !Jewel.IsCupCakeExist;
                break;
            case CupCakeCategory.Turn:
                // Turn mode fires when usedTurn is a multiple of cupCakeTurn and the
                // remaining-turn value differs from the one last recorded. With cupCakeTurn 5 it
                // fires at usedTurn 0, 5, 10 and so on, and at usedTurn 0 it fires too because
                // _prevCupCakeTurn starts at 0 while turn starts above 0. Reading the property
                // records the turn, so a second read in the same turn gives false.
                result = cupCakeTurn == 0 ? false : (_prevCupCakeTurn != turn && usedTurn % cupCakeTurn == 0);
                if (result)
                {
                    _prevCupCakeTurn = turn;
                }
                break;
            default:
                result = false;
                break;
            }

            return result;
        }
    }

    public bool IsTurnJewelReady
    {
        get
        {
            bool result = false;
            switch (turnJewelCategory)
            {
            case TurnJewelCategory.Ratio:
                result = UnityEngine.Random.Range(0, 10001) < turnJewelRatio;
                break;
            case TurnJewelCategory.Turn:
                // Fires when usedTurn is a multiple of turnJewelTurn, has not fired at this
                // usedTurn before, and is within the limit. With interval 4 and limit 3 it fires
                // at 4, 8 and 12 but not at 16, because 16 is above 4*3; usedTurn 0 never fires
                // because _prevturnJewelTurn starts at 0. A limit of 0 therefore never fires, and
                // -1 never stops.
                result = turnJewelTurn == 0 ? false : (_prevturnJewelTurn != usedTurn && usedTurn % turnJewelTurn == 0 && (usedTurn <= turnJewelTurn * turnJewelLimit || turnJewelLimit == -1));
                if (result)
                {
                    _prevturnJewelTurn = usedTurn;
                }
                break;
            default:
                result = false;
                break;
            }

            return result;
        }
    }

    public bool IsCoinJewelReady
    {
        get
        {
            bool result = false;
            switch (coinJewelCategory)
            {
            case CoinJewelCategory.Ratio:
                result = UnityEngine.Random.Range(0, 10001) < coinJewelRatio;
                break;
            case CoinJewelCategory.Turn:
                // Same interval and limit rules as the turn jewel. With coinJewelTurn 3 and limit
                // -1 it fires at used turns 3, 6, 9 and on without end.
                result = coinJewelTurn == 0 ? false : (_prevCoinJewelTurn != usedTurn && usedTurn % coinJewelTurn == 0 && (usedTurn <= coinJewelTurn * coinJewelLimit || coinJewelLimit == -1));
                if (result)
                {
                    _prevCoinJewelTurn = usedTurn;
                }
                break;
            default:
                result = false;
                break;
            }

            return result;
        }
    }

    public bool isShowRubyPromotionPopup
    {
        get
        {
            return _isShowRubyPromotionPopup;
        }
        set
        {
            _isShowRubyPromotionPopup = value;
        }
    }

    //-------------------------------------
    #region Unity's 메시지 함수
    //-------------------------------------
    void Awake()
    {
        // Assigns the backing fields directly instead of using the setters, which skips the clamps
        // and the _gameUI calls that the turn and coin setters make; Initialize later applies the
        // per-stage defaults through the setters.
        instance = this;
        _maxCategory = 7;
        _misteryGrade = 1;
        _turnInitializer = -100;
        _turn = -1;
        _usedTurn = 0;
        _coin = 0;
        _maxBombTimer = 10;
        _minBombTimer = 10;
        _bombRatio = 0;
        _windmillRatio = 0;
        _misteryRatio = 0;
        _chameleonRatio = 0;
        _cupCakeRatio = 0;
        _conveyorBombRatio = 0;
        _conveyorWindmillRatio = 0;
        _conveyorChamleonRatio = 0;
        _cupCakeTurn = 0;
        _bujangTurn = 0;
        _turnJewelRatio = 0;
        _turnJewelTurn = 0;
        _turnJewelLimit = -1;
        _turnJewelMax = 0;
        _coinJewelRatio = 0;
        _coinJewelTurn = 0;
        _coinJewelLimit = -1;
        _coinJewelMax = 0;
        // Reset again after loading in the activation coroutine, so this value matters only until
        // a map is ready.
        _startServerTime = DateTime.Now;
        _useItems = new Dictionary<string, int>();
    }

    void Start()
    {
        // Starts the coroutine that loads the map once the stage has started.
        OnActivated();
    }

    void OnDestroy()
    {
        // Clears the static instance and drops every reference; _useItems is emptied before it is
        // released.
        instance = null;
        _stage = null;
        _gameUI = null;
        _maxCategory = null;
        _misteryGrade = null;
        _turnInitializer = null;
        _turn = null;
        _usedTurn = null;
        _coin = null;
        _maxBombTimer = null;
        _minBombTimer = null;
        _bombRatio = null;
        _windmillRatio = null;
        _misteryRatio = null;
        _chameleonRatio = null;
        _cupCakeRatio = null;
        _conveyorBombRatio = null;
        _conveyorWindmillRatio = null;
        _conveyorChamleonRatio = null;
        _cupCakeTurn = null;
        _bujangTurn = null;
        _turnJewelRatio = null;
        _turnJewelTurn = null;
        _turnJewelLimit = null;
        _turnJewelMax = null;
        _coinJewelRatio = null;
        _coinJewelTurn = null;
        _coinJewelLimit = null;
        _coinJewelMax = null;
        _useItems.Clear();
        _useItems = null;
    }

    void Update()
    {
    }
    #endregion
    //-------------------------------------

    //
    // 운영에서 사용하지 않는 함수들
    //
    public void PlayGame(bool play)
    {
        // Does nothing when the stage is already in the requested state: preView false means
        // playing, so a play request is ignored unless preView is still true.
        if (_stage.preView != play)
        {
            return;
        }

        _stage.preView = !play;

        if (!play)
        {
            _gameUI.DisableAllButtons();
        }
        else
        {
            _gameUI.EnableAllButtons();
        }
    }

    public void OnActivated()
    {
        StartCoroutine(_OnActivated());
    }

    IEnumerator _OnActivated()
    {
        // Keeps the stage in preview while it waits; the loop yields one frame at a time until
        // _stage.started becomes true.
        _stage.preView = true;

        while (!_stage.started)
        {
            yield return null;
        }

        if (!LPCommon._mapEditor)
        {
            // mapID counts from 1 while LoadMapData(int) takes a zero-based index and adds 1 back
            // when it looks up the game mode.
            LoadMapData(LPCommon.instance.startGameInfo.mapID - 1);
        }
        else
        {
            // In the map editor no map is loaded here; only the base hold state is set up and
            // refreshed.
            _stage.InitBaseHoldState();
            _stage.UpdateBaseHoldInfo();
        }

        _isLoaded = true;
        // Restarts the play timer so GetUseTime measures from the moment the map is ready.
        _startServerTime = DateTime.Now;
    }

    public void StartGameUI()
    {
      
        // Ends preview, then, outside the map tool, sends the heart and item charge request with
        // the level number and the equipped items converted to reward codes.
        _gameUI.StartGameUI();

        _stage.preView = false;

        // 맵 에디터가 없는 경우에만
        if (MapInfoTool.instance == null)
        {
            // Cleared before the request goes out; RetryPlayCharge resends the request for as long
            // as this stays false.
            _isCharged = false;
            Logger.Log("REQ_V1_PlayChargeHeartAndItem");
            Logger.Log("nTxId = " + LPCommon.instance.startGameInfo.nTxId);
            REQ_V1_PlayChargeHeartAndItem req_get_charge = new REQ_V1_PlayChargeHeartAndItem();
            req_get_charge.nPlayLevel = (short)LPCommon.instance.startGameInfo.mapID;
            req_get_charge.buyGameItemCodeList = LPCommon.instance.GetCommonRewardTypeList(LPCommon.instance.startGameInfo._lstEquipItems);
            NetworkController.instance.HttpAsyncCall(req_get_charge);
            foreach (CommonRewardType type in LPCommon.instance.startGameInfo._lstEquipItems)
            {
                Logger.Log("item = " + type);
            }
        }

		// Reset so the next useEquipment call runs its body again.
		hasUse = false;
    }



    /// <summary>
    /// Opens the free-equipment popup for the given type and hands it the callback to run when the
    /// popup finishes.
    /// </summary>
    FreeEquipmentPopup ShowFreeEquipmentPopup(CommonRewardType type, Action next)
    {
        FreeEquipmentPopup popup = PopupManager.instance.ShowPopup<FreeEquipmentPopup>();
        popup.SetInfo(type);
        popup.SetDelegate(next);

        return popup;
    }

    public void ShowMissionInfo()
    {
        if (Scoreboard.instance.mission)
        {
            // The callback turns the tutorial check back on once the mission popup is done.
            Scoreboard.instance.mission.ShowMissionInfo(delegate()
            {
                // 미션 팝업이 뜬 이후로 다시 튜토리얼이 켜지게끔 변경.
                instance._stage._tutorialControl.tutorialCheck = true;
            });
        }
    }

    public void useEquipment()
    {
		// Returns at once after the first call until StartGameUI clears the flag.
		if(hasUse)
			return;
		hasUse = true;
        useEquipmentAfter();
    }

    void useEquipmentAfter()
    {
        // Runs only outside the map tool and only while the static FirstShowFreeItem flag is set;
        // clearing the flag first makes later calls skip all of this.
        if (MapInfoTool.instance == null && Stage.FirstShowFreeItem)
        {
            Stage.FirstShowFreeItem = false;
            _stage.SetEquipItem();
            if (LPCommon.instance.isFreeStageLevel(LPCommon.instance.clickedLevel))
            {
                _stage.SetFreeStageLevelEquipItem();
            }
            // The free-equipment popup needs a positive type, no tutorial in progress and a lobby
            // UI instance.
            if (LPCommon.instance.freeEquipmentType > 0 && !TutorialManager.instance.isOnGoing && LobbyUIControl.instance)
            {
                ShowFreeEquipmentPopup(LPCommon.instance.freeEquipmentType, () =>
                {
                    // When the popup closes, an EveryDay level gets the item as a time-limited
                    // item with count 1; any other mode adds it directly to the stage.
                    if (LPCommon.instance.GetGameModeByLevel(LPCommon.instance.startGameInfo.mapID) == GameMode.EveryDay)
                    {
                        GameUIControl.instance.AddTimeLimitItem(LPCommon.instance.freeEquipmentType, 1, -1);
                    }
                    else
                    {
                        _stage.SetFreeItem(LPCommon.instance.freeEquipmentType);
                    }
                });
            }
        }
    }

    /// <summary>
    /// Waits the given number of seconds, then runs next if one was given.
    /// </summary>
    IEnumerator _delay(float time, Action next)
    {
        yield return new WaitForSeconds(time);
        if (next != null)
        {
            next();
        }
    }

    public void CheckEquipItem(Action next)
    {
        // With equipped items, applies them and continues half a second later; with none,
        // continues at once. In both paths next is called, so these Check methods can be chained.
        if (LPCommon.instance.startGameInfo._lstEquipItems.Count > 0)
        {
            _stage.SetEquipItem();
            StartCoroutine(_delay(0.5f, () =>
            {
                if (next != null)
                {
                    next();
                }
            }));
        }
        else
        {
            if (next != null)
            {
                next();
            }
        }
    }

    public void CheckFreeStageLevelEquipItem(Action next)
    {
        // Same pattern as CheckEquipItem but driven by the free items of a free stage level.
        if (LPCommon.instance.FreeUseItem.Count > 0)
        {
            _stage.SetFreeStageLevelEquipItem();
            StartCoroutine(_delay(0.5f, () =>
            {
                if (next != null)
                {
                    next();
                }
            }));
        }
        else
        {
            if (next != null)
            {
                next();
            }
        }
    }

    public void CheckFreeEquipItem(Action next)
    {
        // With a free equipment type and a lobby UI, next runs only from the popup callback, after
        // the free item has been applied; without either, next runs at once.
        if (LPCommon.instance.freeEquipmentType > 0)
        {
            if (LobbyUIControl.instance)
            {
                ShowFreeEquipmentPopup(LPCommon.instance.freeEquipmentType, () =>
                {
                    _stage.SetFreeItem(LPCommon.instance.freeEquipmentType);
                    if (next != null)
                    {
                        next();
                    }
                });
            }
            else
            {
                if (next != null)
                {
                    next();
                }
            }
        }
        else
        {
            if (next != null)
            {
                next();
            }
        }
    }

    public void RetryPlayChargeTurn()
    {
        // Retries on turn counts that are multiples of 3, for example 30, 27 and 24, and also at
        // 0.
        if(turn % 3 == 0)
        {
            Logger.Log("RetryPlayChargeTurn()");
            RetryPlayCharge();
        }
    }

    public void RetryPlayCharge()
    {
        // Rebuilds the same request StartGameUI sends, only outside the map tool and only while
        // the charge has not been confirmed.
        if (MapInfoTool.instance == null && (_isCharged == false))
        {
            Logger.Log("RetryPlayCharge()");
            Logger.Log("nTxId = " + LPCommon.instance.startGameInfo.nTxId);
            REQ_V1_PlayChargeHeartAndItem req_get_charge = new REQ_V1_PlayChargeHeartAndItem();
            req_get_charge.nPlayLevel = (short)LPCommon.instance.startGameInfo.mapID;
            req_get_charge.buyGameItemCodeList = LPCommon.instance.GetCommonRewardTypeList(LPCommon.instance.startGameInfo._lstEquipItems);
            NetworkController.instance.HttpAsyncCall(req_get_charge);
        }
    }

    public RENVIVIAInGameStat GetGameStat()
    {
        // Copies the gem, special-piece and combination counters from the stage history into the
        // stat object sent with result requests.
        RENVIVIAInGameStat stat = new RENVIVIAInGameStat();
        stat.yellow = _stage._history.yellow;
        stat.brown = _stage._history.brown;
        stat.green = _stage._history.green;
        stat.blue = _stage._history.blue;
        stat.white = _stage._history.white;
        stat.pink = _stage._history.pink;
        stat.red = _stage._history.red;
        stat.stripe = _stage._history.stripe;
        stat.flower = _stage._history.flower;
        stat.rainbow = _stage._history.rainbow;
        stat.stripexstripe = _stage._history.stripexstripe;
        stat.flowerxflower = _stage._history.flowerxflower;
        stat.rainbowxrainbow = _stage._history.rainbowxrainbow;
        stat.stripexflower = _stage._history.stripexflower;
        stat.stripexrainbow = _stage._history.stripexrainbow;
        stat.flowerxrainbow = _stage._history.flowerxrainbow;
        stat.jelly = _stage._history.jellyCount;
        stat.cupcake = _stage._history.cupCakeCount;
        return stat;
    }

    public void ReRequestResult()
    {
        // Resends the result with the completion flag stored by the last RequestResult call.
        RequestResult(isGameComplete);
    }

    public void RequestCompleteResult()
    {
        RequestResult(true);
    }

    public void RequestResult(bool bComplete)
    {
        // Without a network controller nothing is recorded or sent, so isGameComplete keeps its
        // previous value.
        if (NetworkController.instance == null)
        {
            return;
        }
        isGameComplete = bComplete;

        LPCommon.instance.CountProcessStep(4);
        switch (mode)
        {
        // Normal levels go through the advance request while the advance process flag is set;
        // otherwise refresh is locked and the V200 result is sent.
        case GameMode.Normal:
            if (LPCommon._advanceProcessState == true)
            {
                Req_PlayAdvanceLevelResult(bComplete);
            }
            else
            {
                LPRefreshController.instance.SetRefreshState(RefreshStateDef.State_Lock);
                Req_V200_PlayLevelResult(bComplete);
            }
            break;

        // BearPark sends a result only while the advance process flag is set and sends nothing
        // otherwise.
        case GameMode.BearPark:
            if (LPCommon._advanceProcessState == true)
            {
                Req_PlayAdvanceLevelResult(bComplete);
            }
            break;

        case GameMode.Bonus:
            LPRefreshController.instance.SetRefreshState(RefreshStateDef.State_Lock);
            REQ_V200_BonusLevelResult req_bonus_level = new REQ_V200_BonusLevelResult();
            req_bonus_level.levelId = LPCommon.instance.startGameInfo.mapID;
            req_bonus_level.isComplete = bComplete;
            req_bonus_level.score = Scoreboard.instance.score;
            // A completed level reports at least medal 1, so grade 0 becomes 1 and grade 3 stays
            // 3; a failed level reports 0. The same rule is used by every result request except
            // the daily one.
            req_bonus_level.medal = bComplete ? (byte)Mathf.Max((int)Scoreboard.instance.grade, 1) : (byte)0;
            req_bonus_level.equippedItemIdList = LPCommon.instance.startGameInfo._lstEquipItems;
            req_bonus_level.isItemConsumeOnLevelStart = _isCharged;
            req_bonus_level.inGameStat = GetGameStat();
            NetworkController.instance.HttpAsyncCall(req_bonus_level);
            break;

        // Unlike Normal and Bonus, the event result does not lock refresh.
        case GameMode.Event:
            REQ_V200_EventLevelResult req_event_level = new REQ_V200_EventLevelResult();
            req_event_level.levelId = (short)LPCommon.instance.startGameInfo.mapID;
            req_event_level.isComplete = bComplete;
            req_event_level.score = Scoreboard.instance.score;
            req_event_level.medal = bComplete ? (byte)Mathf.Max((int)Scoreboard.instance.grade, 1) : (byte)0;
            req_event_level.equippedItemIdList = LPCommon.instance.startGameInfo._lstEquipItems;
            req_event_level.isItemConsumeOnLevelStart = _isCharged;
            req_event_level.inGameStat = GetGameStat();
            NetworkController.instance.HttpAsyncCall(req_event_level);

            Logger.Log("REQ_V140_EventPlayLevelResult isComplete = " + req_event_level.isComplete + " LPCommon.instance.nTxId = " + LPCommon.instance.nTxId);

            break;

        case GameMode.EveryDay:
            // Plays the collect finish animation, then sends the daily result 1.5 seconds later;
            // Invoke looks the method up by its name string, so renaming RequestDailyLevelResult
            // breaks this call.
            GameUIControl.instance.background.GetCollectPack().PlayCollectFinishAnim();
            Invoke("RequestDailyLevelResult", 1.5f);
            break;
        }
    }

    void RequestDailyLevelResult()
    {
        REQ_PlayDailyLevelLevelResult req_daily_level_level_result = new REQ_PlayDailyLevelLevelResult();
        req_daily_level_level_result.levelId = LPCommon.instance.startGameInfo.mapID;
        req_daily_level_level_result.isComplete = isGameComplete;
        // The score is the collected count at index 0, which needs the mission to be a Collect;
        // any other mission type throws InvalidCastException on this cast. The medal is always 0
        // and no in-game stats are sent.
        req_daily_level_level_result.score = ((Collect)Scoreboard.instance.mission).GetCount(0);
        req_daily_level_level_result.medal = 0;
        req_daily_level_level_result.equippedItemIdList = LPCommon.instance.startGameInfo._lstEquipItems;
        req_daily_level_level_result.isItemConsumeOnLevelStart = _isCharged;
        NetworkController.instance.HttpAsyncCall(req_daily_level_level_result);
    }

    //
    // V200 Level 결과 처리 변경
    void Req_V200_PlayLevelResult(bool bComplete)
    {
        REQ_V200_PlayLevelResult req_play_level_level_result = new REQ_V200_PlayLevelResult();
        // Level id and score are narrowed to ushort and uint for this request, while the other
        // requests use short or the plain values.
        req_play_level_level_result.levelId = (ushort)LPCommon.instance.startGameInfo.mapID;
        req_play_level_level_result.isComplete = bComplete;
        req_play_level_level_result.score = (uint)Scoreboard.instance.score;
        req_play_level_level_result.medal = bComplete ? (byte)Mathf.Max((int)Scoreboard.instance.grade, 1) : (byte)0;
        req_play_level_level_result.equippedItemIdList = LPCommon.instance.startGameInfo._lstEquipItems;
        req_play_level_level_result.inGameStat = GetGameStat();
        req_play_level_level_result.isItemConsumeOnLevelStart = _isCharged;

        NetworkController.instance.HttpAsyncCall(req_play_level_level_result);
    }
    
    //
    // V320 Rule BigLevel 결과 처리.
    void Req_PlayAdvanceLevelResult(bool bComplete)
    {
        // When the network is unreachable, a yes/no dialog is shown instead of sending: yes calls
        // this method again, which repeats the same check, and no returns to the level lobby.
        if (NetworkProxy.isNetWorkReachable() == false)
        {
            LPCommonDialog.ShowYesNo(Localization.Get("lobby_request_fail"),
                delegate
                {
                    // 확인버튼 
                    Req_PlayAdvanceLevelResult(bComplete);
                },
                delegate
                {
                    // 취소버튼
                    LPCommon.instance._lobbyView = LOBBY_VIEW.LEVEL_LOBBY;
                    LPCommon.instance.hasCameBackLobby = true;
                    LPCommon.ChangeScene("NewLobby", null);
                },
                "msg_btn_yes", "msg_btn_no");
            return;
        }

        REQ_PlayAdvanceLevelResult req_play_level_advance_level_result = new REQ_PlayAdvanceLevelResult();
        req_play_level_advance_level_result.levelId = (short)LPCommon.instance.startGameInfo.mapID;
        req_play_level_advance_level_result.isComplete = bComplete;
        req_play_level_advance_level_result.score = Scoreboard.instance.score;
        req_play_level_advance_level_result.medal = bComplete ? (byte)Mathf.Max((int)Scoreboard.instance.grade, 1) : (byte)0;
        req_play_level_advance_level_result.isItemConsumeOnLevelStart = _isCharged;
        // Sends the count of equipped items next to the list itself.
        req_play_level_advance_level_result.consumPropCount = (short)LPCommon.instance.startGameInfo._lstEquipItems.Count;
        req_play_level_advance_level_result.lstConsumProp = LPCommon.instance.startGameInfo._lstEquipItems;
        req_play_level_advance_level_result.inGameStat = GetGameStat();
        NetworkController.instance.HttpAsyncCall(req_play_level_advance_level_result);
    }

    void returnMainScene()
    {
        // Clears the advance process flag, returns to the level lobby scene and marks no level or
        // stage as playing.
        LPCommon._advanceProcessState = false;
        LPCommon._advanceProcessState = false;
        
        LPCommon.instance._lobbyView = LOBBY_VIEW.LEVEL_LOBBY;
        LPCommon.ChangeScene("NewLobby", null);
        
        LPCommon.instance.playingLevel = -1;
        LPCommon.instance.playingStage = -1;
    }

    #region 맵 데이터
    //-------------------------------------
    public void LoadMapData(int index)
    {
        Logger.Log("mapid = " + index);
        // Used items from a previous play are cleared before the next map is loaded.
        if (_useItems.Count > 0)
        {
            _useItems.Clear();
        }

        // The index is zero-based, so the game mode is looked up with index + 1, the level number.
        mode = LPCommon.instance.GetGameModeByLevel(index + 1);

        Dictionary<string, object> data = (Dictionary<string, object>)LPCommon.instance.GetStage(index);
        LoadMapData(data);
    }
    //-------------------------------------
    public void LoadMapData(Dictionary<string, object> dict)
    {
        // Stops running animations and resets the score before any state is rebuilt.
        EZAnimator.instance.StopAll();

        Scoreboard.instance.Reset();
        Speaker.instance.Stop();
        // Blocks new sounds while the map loads; the flag is lowered again only after the stage
        // has begun.
        Speaker.instance.StopAdd = true;
        // Defaults come first so that keys missing from the dictionary leave stage defaults rather
        // than values from the previous map; a null dictionary loads only those defaults. The
        // conveyor ratios are not touched by Initialize, so when their keys are missing they keep
        // their earlier values.
        Initialize();
        if (dict != null)
        {
            ReadStage(dict);
        }
        _stage.UpdateBaseHoldInfo();

        // Assigned after ReadStage so the map or server turn count is used; for a non-Normal stage
        // this is still the 50 set by Initialize.
        turn = turnInitializer;
        // Reset after the turn assignment because the turn setter adds 1 to usedTurn when the new
        // count is lower than the old one, for example 30 left from a previous play and 20 for the
        // new map.
        usedTurn = 0;

        // Stage objects are created only outside the map editor.
        if (!LPCommon._mapEditor)
        {
            _stage.InitStageObjects();
        }

        _stage.Begin();

        // ItemSettings is added first, once the stage has begun.
        _stage.AddFirst(new ItemSettings(this));

        Speaker.instance.StopAdd = false;

        UpdateUI();
    }
    //-------------------------------------
    public void UpdateUI()
    {
        Scoreboard.instance.UpdateUI();
    }
    //-------------------------------------
    public void Initialize()
    {
        Logger.Log("StageControl.Initialize()");
        // Goes through the setters, so the coin and turn-related UI and the clamps are applied;
        // the coin display is reset to 0.
        coin = 0;

        maxCategory = 7;
        misteryGrade = 1;
        turnInitializer = 50;

        // Goes through the setter, so the default is kept only if the UI loads it.
        backgroundPath = "Prefabs/Background/Bg_2";

        maxBombTimer = 10;
        // The per-stage default minimum bomb timer is 9, while Awake starts it at 10.
        minBombTimer = 9;
        bombRatio = 0;
        windmillRatio = 0;
        misteryRatio = 0;
        chameleonRatio = 0;
        cupCakeRatio = 0;
        cupCakeTurn = 0;
        turnJewelRatio = 0;
        turnJewelTurn = 0;
        // The jewel limits default to 0 here; ReadStage replaces them with -1 in the Ratio branch
        // or when the limit key is missing.
        turnJewelLimit = 0;
        turnJewelMax = 1;
        coinJewelRatio = 0;
        coinJewelTurn = 0;
        coinJewelLimit = 0;
        coinJewelMax = 10;
        bujangTurn = 0;
        // -1 is the value used when the map has no tutorialIndex key.
        tutorialIndex = -1;

        // Clearing these lets interval spawns fire again on the new map.
        _prevCupCakeTurn = 0;
        _prevturnJewelTurn = 0;
        _prevCoinJewelTurn = 0;

        isBombed = false;
        isShowRubyPromotionPopup = false;

        // Scoreboard, stage and UI are reset after this component's own values.
        Scoreboard.instance.Initialize();
        _stage.Initialize();
        _gameUI.Initialize();
    }

    public Dictionary<string, object> Write()
    {
        // Produces the dictionary layout that ReadStage reads, including the same key names.
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict["type"] = _stageType;
        dict["turn"] = turnInitializer;
        dict["maxCategory"] = maxCategory;
        dict["misteryGrade"] = misteryGrade;
        dict["minBombTimer"] = minBombTimer;
        dict["maxBombTimer"] = maxBombTimer;
        dict["bombRatio"] = bombRatio;
        dict["windmillRatio"] = windmillRatio;
        dict["misteryRatio"] = misteryRatio;
        // The chameleon flag is stored under "chameleonType", the key ReadStage reads it back
        // from.
        dict["chameleonType"] = canChangeToAllCategories;
        dict["chameleonRatio"] = chameleonRatio;
        // Only the key of the active mode is written; ReadStage picks Turn mode when "cupCakeTurn"
        // exists, so writing both keys would turn a Ratio stage into a Turn stage on reload. The
        // turn and coin jewel blocks follow the same rule.
        if (cupCakeCategory == CupCakeCategory.Ratio)
        {
            dict["cupCakeRatio"] = cupCakeRatio;
        }
        else
        {
            dict["cupCakeTurn"] = cupCakeTurn;
        }
        if (turnJewelCategory == TurnJewelCategory.Ratio)
        {
            dict["turnBlock"] = turnJewelRatio;
        }
        else
        {
            dict["turnBlockTurn"] = turnJewelTurn;
            dict["turnBlockLimit"] = turnJewelLimit;
        }
        dict["turnBlockMax"] = turnJewelMax;
        if (coinJewelCategory == CoinJewelCategory.Ratio)
        {
            dict["coinBlock"] = coinJewelRatio;
        }
        else
        {
            dict["coinBlockTurn"] = coinJewelTurn;
            dict["coinBlockLimit"] = coinJewelLimit;
        }
        dict["coinBlockMax"] = coinJewelMax;
        dict["conveyorBombRatio"] = conveyorBombRatio;
        dict["conveyorWindmillRatio"] = conveyorWindmillRatio;
        dict["conveyorChamleonRatio"] = conveyorChamleonRatio;
        dict["bujangTurn"] = bujangTurn;
        dict["tutorialIndex"] = tutorialIndex;
        dict["backgroundPath"] = _backgroundPath;

        object mission = Scoreboard.instance.WriteMission();
        if (mission != null)
        {
            dict["clearCondition"] = mission;
        }

        dict["baseHolds"] = _stage.GetMapData();

        // Serializing and reading back through MiniJSON leaves only JSON types, which is what
        // ReadStage casts to: numbers come back as long and the stage type must come back as a
        // string.
        string result = Json.Serialize(dict);
        dict = (Dictionary<string, object>)Json.Deserialize(result);

        return dict;
    }

    //-------------------------------------
    public void ReadStage(Dictionary<string, object> dict)
    {
        Logger.Log("ReadStage");
        // "type", "maxCategory", "misteryGrade", the bomb timers, "bombRatio" and "windmillRatio"
        // are read with the indexer, so a missing key throws KeyNotFoundException; numbers must be
        // boxed long, as MiniJSON produces, or the casts throw.
        string type = (string)dict["type"];
        _stageType = (StageType)EnumHelper.Parse(typeof(StageType), type);

		// Only Normal stages set the starting turn count; other types keep the value from
		// Initialize.
		if (_stageType == StageType.Normal)
		{
            // The map's turn count is used in the map tool or when the start info gives 0;
            // otherwise the start info's turn count wins.
            if (MapInfoTool.instance != null || LPCommon.instance.startGameInfo.turn == 0)
            {
                _turnInitializer = (int)((long)dict["turn"]);
            }
            else
            {
                _turnInitializer = LPCommon.instance.startGameInfo.turn;
            }
		}

        // These go through the clamping setters, so a stored maxCategory of 9 loads as 7.
        maxCategory = (int)((long)dict["maxCategory"]);
        misteryGrade = (int)((long)dict["misteryGrade"]);
        minBombTimer = (int)((long)dict["minBombTimer"]);
        maxBombTimer = (int)((long)dict["maxBombTimer"]);
        bombRatio = (int)((long)dict["bombRatio"]);
        windmillRatio = (int)((long)dict["windmillRatio"]);

        object temp;
        if (dict.TryGetValue("misteryRatio", out temp))
        {
            misteryRatio = (int)((long)temp);
        }
        else
        {
            misteryRatio = 0;
        }

        if (dict.TryGetValue("chameleonType", out temp))
        {
            canChangeToAllCategories = (bool)temp;
        }
        else
        {
            canChangeToAllCategories = false;
        }

        if (dict.TryGetValue("chameleonRatio", out temp))
        {
            chameleonRatio = (int)((long)temp);
        }
        else
        {
            chameleonRatio = 0;
        }

        // The presence of "cupCakeTurn" selects Turn mode; otherwise "cupCakeRatio" is required.
        // The mode not chosen is zeroed so the two never mix.
        if (dict.TryGetValue("cupCakeTurn", out temp))
        {
            _cupCakeCategory = CupCakeCategory.Turn;
            cupCakeTurn = (int)((long)temp);
            cupCakeRatio = 0;
        }
        else
        {
            _cupCakeCategory = CupCakeCategory.Ratio;
            cupCakeRatio = (int)((long)dict["cupCakeRatio"]);
            cupCakeTurn = 0;
        }

        // The turn jewel mode is chosen by the presence of "turnBlockTurn"; a missing limit means
        // -1, no limit. In Ratio mode a missing "turnBlock" means ratio 0.
        if (dict.TryGetValue("turnBlockTurn", out temp))
        {
            _turnJewelCategory = TurnJewelCategory.Turn;
            turnJewelTurn = (int)((long)temp);

            if (dict.TryGetValue("turnBlockLimit", out temp))
            {
                turnJewelLimit = (int)((long)temp);
            }
            else
            {
                turnJewelLimit = -1;
            }

            turnJewelRatio = 0;
        }
        else
        {
            _turnJewelCategory = TurnJewelCategory.Ratio;
            if (dict.TryGetValue("turnBlock", out temp))
            {
                turnJewelRatio = (int)((long)temp);
            }
            else
            {
                turnJewelRatio = 0;
            }
            turnJewelTurn = 0;
            turnJewelLimit = -1;
        }

        // A missing "turnBlockMax" falls back to 0, which the setter stores as 1.
        if (dict.TryGetValue("turnBlockMax", out temp))
        {
            turnJewelMax = (int)((long)temp);
        }
        else
        {
            turnJewelMax = 0;
        }

        // Same mode selection as the turn jewel, keyed on "coinBlockTurn" and "coinBlockLimit".
        if (dict.TryGetValue("coinBlockTurn", out temp))
        {
            _coinJewelCategory = CoinJewelCategory.Turn;
            coinJewelTurn = (int)((long)temp);

            if (dict.TryGetValue("coinBlockLimit", out temp))
            {
                coinJewelLimit = (int)((long)temp);
            }
            else
            {
                coinJewelLimit = -1;
            }

            coinJewelRatio = 0;
        }
        else
        {
            _coinJewelCategory = CoinJewelCategory.Ratio;
            if (dict.TryGetValue("coinBlock", out temp))
            {
                coinJewelRatio = (int)((long)temp);
            }
            else
            {
                coinJewelRatio = 0;
            }
            coinJewelTurn = 0;
            coinJewelLimit = -1;
        }

        // A missing "coinBlockMax" falls back to 10, the same default Initialize uses.
        if (dict.TryGetValue("coinBlockMax", out temp))
        {
            coinJewelMax = (int)((long)temp);
        }
        else
        {
            coinJewelMax = 10;
        }

        // Assigned in bomb, windmill, chameleon order; each setter caps its value using the other
        // two as they stand at that moment.
        if (dict.TryGetValue("conveyorBombRatio", out temp))
        {
            conveyorBombRatio = (int)((long)temp);
        }

        if (dict.TryGetValue("conveyorWindmillRatio", out temp))
        {
            conveyorWindmillRatio = (int)((long)temp);
        }

        if (dict.TryGetValue("conveyorChamleonRatio", out temp))
        {
            conveyorChamleonRatio = (int)((long)temp);
        }

        // A missing key means 0 for bujangTurn and -1 for tutorialIndex.
        if (dict.TryGetValue("bujangTurn", out temp))
        {
            bujangTurn = (int)((long)temp);
        }
        else
        {
            bujangTurn = 0;
        }

        if (dict.TryGetValue("tutorialIndex", out temp))
        {
            tutorialIndex = (int)((long)temp);
        }
        else
        {
            tutorialIndex = -1;
        }

        // The background is set to the default path on every load, whatever path the dictionary
        // holds.
        backgroundPath = "Prefabs/Background/Bg_2";

        // Without a clear condition the scoreboard is reinitialized instead of reading a mission.
        if (dict.TryGetValue("clearCondition", out temp))
        {
            Scoreboard.instance.ReadMission((Dictionary<string, object>)temp);
        }
        else
        {
            Scoreboard.instance.Initialize();
        }

        // Base holds are applied only when present; without them the stage keeps the layout left
        // by its Initialize.
        if (dict.TryGetValue("baseHolds", out temp))
        {
            List<object> baseHolds = (List<object>)temp;
            _stage.SetMapData(baseHolds);
        }

        LobbyUIControl.instance._topUI.SetHighLight(true);
    }
    //-------------------------------------
    #endregion
    //-------------------------------------
}
