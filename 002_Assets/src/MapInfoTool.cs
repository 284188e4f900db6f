/*
 * Runs an in-editor map tool. It keeps one GameMapInfo entry per stage of the current GameMode,
 * loads those entries from numbered JSON text files under MapData, and writes them back along with
 * a binary version index, a per-mode JSON summary and CSV reports. Selecting an entry pushes its
 * stored map data into the StageControl in _controls, and RefreshAll then copies the control and
 * Scoreboard mission values into the NGUI inputs; submitting an input goes the other way, parsing
 * its text, storing it in _controls or the current mission and rewriting the input with the stored
 * value. Saving runs SubmitAll, captures _controls.Write() into the selected entry and rewrites
 * only entries flagged isChanged. List position is the shared key: SyncListToScrollItem keeps
 * mapIndex equal to it, file numbers are position plus one, and a _curMapIndex of -1 means nothing
 * is selected.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using MiniJSON;
using System.Text;

/// <summary>
/// Start reads the onSubmit and onChange lists of the public input fields without any null checks,
/// so each input referenced there must be set on the component before Start runs, or Start throws
/// at that line.
/// </summary>
public class MapInfoTool : MonoBehaviour {
    /// <summary>
    /// Awake assigns this, so scripts such as the list items can reach the tool statically; a later
    /// Awake of another instance would replace the reference.
    /// </summary>
    public static MapInfoTool instance { get; private set; }
    /// <summary>
    /// The StageControl that every option setter writes into and that LoadMapData, Initialize and
    /// Write go through; its _stage also gates selection, play and saving through its started flag.
    /// </summary>
    public StageControl _controls;

    public UILabel      _titleLabel;
    public UILabel      _villageLabel;
    /// <summary>
    /// Shows the selected entry as a one-based number after LoadMapData, and the raw -1 after
    /// InitGameMap.
    /// </summary>
    public UILabel      _selectMapIndex;
    public UILabel      _selectMapTurn;

    public UILabel      _playLabel;
    public UILabel      _modeLabel;

    public UILabel      _backgroundLabel;

    public UILabel      _firstDescLabel;
    public UILabel      _secondDescLabel;
    public UILabel      _systemDescLabel;

    public GameObject   _gameMapItem;
    public GameObject   _backgroundItem;
    public GameObject   _toolTipItem;

    public UIScrollView _scrollForStage;
    public UIScrollView _scrollForBackground;
    public UIScrollView _scrollForTooltip;
    public UIScrollView _scrollForMission;

    public UIDraggablePanel2 _dragPanelForStage;
    public UIGrid            _dragPanelForBackground;
    public UIGrid            _dragPanelForTooltip;
    public UIGrid            _dragPanelForMission;

    public GameObject _village;
    public GameObject _viewSelectStage;
    public GameObject _viewSetOption;
    public GameObject _viewSetMissions;
    public GameObject _viewShowToolTip;
    public GameObject _viewSelectBackground;
    public GameObject _viewSetGameProperties;

    public GameObject _itemBlocks;
    public GameObject _itemCupcakes;
    public GameObject _itemEggs;
    public GameObject _itemHyperBlocks;
    public GameObject _itemScores;
    public GameObject _itemBoss;
    /// <summary>
    /// Start sets the block and cupcake heights; the other height fields are declared here with the
    /// mission height fixed at 80.
    /// </summary>
    private float _heightBlocks;
    private float _heightCupcakes;
    private float _heightScores;
    private const float _heightMission = 80.0f;

    public UIInput      _inputMaxCategory;
    public UIInput      _inputMisteryLevel;
    public UIInput      _inputPlayTurn;
    public UIInput      _inputMaxBombTimer;
    public UIInput      _inputMinBombTimer;
    public UIInput      _inputBombRatio;
    public UIInput      _inputWindmillRatio;
    public UIInput      _inputMisteryRatio;
    public UIInput      _inputChameleonRatio;
    public UIInput      _inputCupCakeRatio;
    public UIInput      _inputCupCakeTurn;
    public UIInput      _inputBujangTurn;
    public UIInput      _inputCBRatio;
    public UIInput      _inputCWRatio;
    public UIInput      _inputCCRatio;
    public UIInput      _inputTutorialIndex;
    /// <summary>
    /// The three score inputs feed Scoreboard.SetGradePoint in order, and RefreshScore fills them
    /// from gradePointOne, gradePointTwo and gradePointThree.
    /// </summary>
    public UIInput[]    _inputScore = new UIInput[3];
    public UIInput[]    _inputCupcake = new UIInput[3];
    public UIInput[]    _inputEgg = new UIInput[3];
    /// <summary>
    /// Slot order matches the Category values 0 to 6 used by OnSubmitGoalBlock and the
    /// Yellow-to-Red order in RefreshBlock.
    /// </summary>
    public UIInput[]    _inputBlock = new UIInput[7];
    /// <summary>
    /// Nine slots, indexed 0 to 8 in the same order by both OnSubmitGoalHyperBlock and
    /// RefreshHyperBlock.
    /// </summary>
    public UIInput[]    _inputHyperBlock = new UIInput[9];
    /// <summary>
    /// Sized on the component. Start binds elements 0 to 7 one by one, so the array needs at least
    /// eight entries, and slot 7 is shared by the Ninja and Roboot categories.
    /// </summary>
    public UIInput[]    _inputBoss;
    /// <summary>
    /// Element i stands for CollectCategory value i: OnChangeCollect names categories by position
    /// and RefreshCollect indexes the array with the category number.
    /// </summary>
    public UIToggle[]   _inputCollect;

    public GameObject   _saveButton;
    public GameObject   _loadButton;
    public GameObject   _modeButton;

    /// <summary>
    /// The position of the entry loaded into _controls. Write and PlayGame refuse to run while it
    /// is -1, and SelectGameMap skips a reload when asked for this same position.
    /// </summary>
    private int         _curMapIndex = -1;
    /// <summary>
    /// Picks the file names used by Read, ReadMapInfo, Write, WriteMapInfo and WriteUnifiedMapInfo;
    /// assign it through modeToggle so the label updates and the list is reread.
    /// </summary>
    private GameMode    _modeToggle = GameMode.Normal;
    /// <summary>
    /// True while a play session runs. Assign it through playToggle so the label, preview flag and
    /// file buttons follow.
    /// </summary>
    private bool        _playToggle = false;


    /// <summary>
    /// Upper bound applied to each block goal in OnSubmitGoalBlock; the lower bound there is 0.
    /// </summary>
    [SerializeField]
    private int         _maxBlockCount = 200;
    /// <summary>
    /// Upper bound for every boss goal value in both OnSubmitBossClear overloads.
    /// </summary>
    [SerializeField]
    private int         _maxBossHP = 9999;
    [SerializeField]
    private int         _maxCupCakeCount = 200;
    [SerializeField]
    private int         _maxHyperCount = 200;
    /// <summary>
    /// Upper bound for the maximum bomb timer in OnSubmitBombTimer; the minimum is then capped by
    /// the resulting maximum.
    /// </summary>
    public int          _maxBombTimer = 100;


    /// <summary>
    /// Stage entries of the current mode in file order: the entry at position i is saved as file
    /// number i + 1.
    /// </summary>
    private List<GameMapInfo> _lstGameMap = new List<GameMapInfo>();
    /// <summary>
    /// Background list items created by ShowViewtoSelectBackground, kept so the next call can
    /// destroy them before listing the prefabs again.
    /// </summary>
    private List<BackgroundListItem> _lstBackground = new List<BackgroundListItem>();
    /// <summary>
    /// Tooltip items from ReadToolTipInfo. A non-empty list makes later calls skip loading, and
    /// RemoveToolTip empties it.
    /// </summary>
    private List<ToolTipListItem> _lstToolTip = new List<ToolTipListItem>();

    /// <summary>
    /// SelectMissionToggle raises this just before switching a mission toggle on from code, and
    /// OnChangeMissionType lowers it and skips its work once, so showing an existing mission does
    /// not re-add it to the Scoreboard.
    /// </summary>
    private bool preventChangeMissionTypeEvent = false;
    /// <summary>
    /// Decides whether boss slot 7 is written as Ninja or Roboot; LoadMapData copies it from the
    /// stage boss, and SetBossCategory sets it directly.
    /// </summary>
    private BossCategory _bossCategory = BossCategory.Ninja;


    /// <summary>
    /// Property wrappers for the serialized limits and the bomb timer cap, with no checks added on
    /// set.
    /// </summary>
    public int maxBlockCount
    {
        get { return _maxBlockCount; }
        set { _maxBlockCount = value; }
    }
    public int maxCupCakeCount
    {
        get { return _maxCupCakeCount; }
        set { _maxCupCakeCount = value; }
    }
    public int maxHyperCount
    {
        get { return _maxHyperCount; }
        set { _maxHyperCount = value; }
    }
    public int maxBombTimer
    {
        get { return _maxBombTimer; }
        set { _maxBombTimer = value; }
    }
    /// <summary>
    /// Also drives the editor state around a play session: preview is on only while stopped, and
    /// the save, load and mode buttons are hidden while playing so no file operation or mode switch
    /// can start mid-session.
    /// </summary>
    public bool playToggle
    {
        get { return _playToggle; }
        set
        {
            _playToggle = value;
            if (_playToggle)
                _playLabel.text = "STOP";
            else
                _playLabel.text = "PLAY";

            // The stage previews while the tool is stopped and runs normally while playing.
            _controls._stage.preView = !_playToggle;

            _saveButton.SetActive(!_playToggle);
            _loadButton.SetActive(!_playToggle);
            _modeButton.SetActive(!_playToggle);
        }
    }
    /// <summary>
    /// Setting a mode reloads the map list from disk through Read, which first resets the selection
    /// and drops all entries of the previous mode, so edits not yet written by Write are lost.
    /// </summary>
    public GameMode modeToggle
    {
        get { return _modeToggle; }
        set
        {
            _modeToggle = value;
            switch (_modeToggle)
            {
                case GameMode.Normal:
                    _modeLabel.text = "Normal";
                    break;
                case GameMode.Bonus:
                    _modeLabel.text = "Bonus";
                    break;
                case GameMode.Event:
                    _modeLabel.text = "Event";
                    break;
                case GameMode.EveryDay:
                    _modeLabel.text = "EveryDay";
                    break;
                case GameMode.BearPark:
                    _modeLabel.text = "BearPark";
                    break;
            }
            // Read runs for every assignment, including assigning the same mode again.
            Read();
        }
    }

    /// <summary>
    /// Used for boss slot 7: OnSubmitBossClearH only submits when this is Ninja or Roboot, and both
    /// OnSubmitBossClear overloads name slot 7 after it.
    /// </summary>
    public void SetBossCategory(BossCategory bc)
    {
        _bossCategory = bc;
    }

    /// <summary>
    /// Awake runs before any Start, so instance and the editor flag on LPCommon are in place before
    /// other scripts' Start methods look at them.
    /// </summary>
    void Awake()
    {
        MapInfoTool.instance = this;

        LPCommon._mapEditor = true;
    }

    // Test code : 시작한 다음 데일리 모드 스테이지를 강제로 세팅
    void TestEveryDayMode()
    {
        // Fills startGameInfo with a fixed map ID and transaction id, turns showActivity off,
        // stamps the level start from local time divided by 1000, clears the item use log and
        // assigns the edited info back to LPCommon.
        LPCommon.StartGameInfo info = LPCommon.instance.startGameInfo;
        info.mapID = 31006;
        info.nTxId = 1506596617;
        info.showActivity = false;
        info.levelStartTime = (int)(TimeManager.instance.getLocalTime() / 1000);
        info.itemUseLog.Clear();
        LPCommon.instance.startGameInfo = info;
    }

    /// <summary>
    /// Opens on the stage selection view with only the score goal panel shown, then binds each
    /// input to its submit handler.
    /// </summary>
    void Start()
    {
        // view init
        _viewSelectStage.SetActive(true);
        _viewSetOption.SetActive(false);
        _viewSetMissions.SetActive(false);
        _viewShowToolTip.SetActive(false);

        // Sets the panel heights for the cupcake and block goals.
        _heightCupcakes = 85.0f;
        _heightBlocks   = 180.0f;

        _itemScores.SetActive(true);
        _itemCupcakes.SetActive(false);
        _itemEggs.SetActive(false);
        _itemBlocks.SetActive(false);
        _itemHyperBlocks.SetActive(false);

        // 이벤트 실행 시작
        // init event functions
        EventDelegate.Set(_inputMaxCategory.onSubmit, OnSubmitMaxCategory);
        // EventDelegate.Set replaces whatever is already on each list, so running Start again
        // leaves one binding per input.
        EventDelegate.Set(_inputMisteryLevel.onSubmit, OnSubmitMisteryLevel);
        EventDelegate.Set(_inputPlayTurn.onSubmit, OnSubmitPlayTurn);
        // Both bomb timer inputs call the same handler, so submitting either one re-checks the
        // pair and keeps the minimum at or below the maximum.
        EventDelegate.Set(_inputMaxBombTimer.onSubmit, OnSubmitBombTimer);
        EventDelegate.Set(_inputMinBombTimer.onSubmit, OnSubmitBombTimer);

        EventDelegate.Set(_inputBombRatio.onSubmit, OnSubmitBombRatio);
        EventDelegate.Set(_inputWindmillRatio.onSubmit, OnSubmitWindmillRatio);
        EventDelegate.Set(_inputMisteryRatio.onSubmit, OnSubmitMisteryRatio);
        EventDelegate.Set(_inputChameleonRatio.onSubmit, OnSubmitChameleonRatio);
        EventDelegate.Set(_inputCupCakeRatio.onSubmit, OnSubmitCupCakeRatio);
        EventDelegate.Set(_inputCupCakeTurn.onSubmit, OnSubmitCupCakeTurn);
        EventDelegate.Set(_inputBujangTurn.onSubmit, OnSubmitBujangTurn);

        // The three conveyor inputs share one handler, which parses all three and stores only
        // those that differ from _controls.
        EventDelegate.Set(_inputCBRatio.onSubmit, OnSubmitConveyorRatio);
        EventDelegate.Set(_inputCWRatio.onSubmit, OnSubmitConveyorRatio);
        EventDelegate.Set(_inputCCRatio.onSubmit, OnSubmitConveyorRatio);

        EventDelegate.Set(_inputTutorialIndex.onSubmit, OnSubmitTutorialIndex);

        // Each score input submits the whole set of three, because SetGradePoint takes all grade
        // points together.
        foreach (UIInput input in _inputScore)
            EventDelegate.Set(input.onSubmit, OnSubmitGoalScore);

        foreach (UIInput input in _inputCupcake)
            EventDelegate.Set(input.onSubmit, OnSubmitGoalCupcake);

        foreach (UIInput input in _inputEgg)
            EventDelegate.Set(input.onSubmit, OnSubmitGoalEggClear);

        foreach (UIInput input in _inputBlock)
            EventDelegate.Set(input.onSubmit, OnSubmitGoalBlock);

        foreach (UIInput input in _inputHyperBlock)
            EventDelegate.Set(input.onSubmit, OnSubmitGoalHyperBlock);

        // Each boss input gets its own wrapper carrying its slot number, so submitting one boss
        // value clears the others; see OnSubmitBossClear(int).
        EventDelegate.Set(_inputBoss[0].onSubmit, OnSubmitBossClearA);
        EventDelegate.Set(_inputBoss[1].onSubmit, OnSubmitBossClearB);
        EventDelegate.Set(_inputBoss[2].onSubmit, OnSubmitBossClearC);
        EventDelegate.Set(_inputBoss[3].onSubmit, OnSubmitBossClearD);
        EventDelegate.Set(_inputBoss[4].onSubmit, OnSubmitBossClearE);
        EventDelegate.Set(_inputBoss[5].onSubmit, OnSubmitBossClearF);
        EventDelegate.Set(_inputBoss[6].onSubmit, OnSubmitBossClearG);
        EventDelegate.Set(_inputBoss[7].onSubmit, OnSubmitBossClearH);

        // Every collect toggle change rebuilds the full Collect list from the current state of all
        // toggles.
        foreach (UIToggle input in _inputCollect)
            EventDelegate.Set(input.onChange, OnChangeCollect);

        // 이벤트 실행 끝
    }

    /// <summary>
    /// Renumbers the entries, then resets the stage list panel and gives it the entry count plus a
    /// fill callback; the callback sets each visible list item from the entry at its index and
    /// leaves items outside the list as they are.
    /// </summary>
    public void InitMapList()
    {
        Logger.Log("InitMapList()");
        SyncListToScrollItem();

        // set draggable panel for map list
        _dragPanelForStage.transform.localPosition = new Vector3(0.0f, -37.0f, 0.0f);
        // Clears the clip offset along with the position reset above, so a rebuilt list is not
        // left scrolled to an old offset.
        _dragPanelForStage.panel.clipOffset = Vector2.zero;
        _dragPanelForStage.Init(_lstGameMap.Count, delegate(LPUIListItem item, int index)
        {
            if (index >= 0 && index < _lstGameMap.Count)
            {
                GameMapListItem listItem = (GameMapListItem)item;
                // The item gets mapIndex, which SyncListToScrollItem has just set to the same
                // position.
                listItem.index = _lstGameMap[index].mapIndex;
                listItem.nickName = _lstGameMap[index].nickName;
            }
        });
    }

    /// <summary>
    /// Refreshes list items in place when the entry count is unchanged, such as after a move or
    /// swap.
    /// </summary>
    public void UpdateMapList()
    {
        SyncListToScrollItem();
        _dragPanelForStage.UpdateItem();
    }

    /// <summary>
    /// Used after add and remove, where the panel must learn the new entry count.
    /// </summary>
    public void UpdateMapList(int count)
    {
        SyncListToScrollItem();
        _dragPanelForStage.UpdateItem(count);
    }

    /// <summary>
    /// Destroys every child under the stage panel, then asks Unity to unload assets nothing
    /// references any more.
    /// </summary>
    void DestroyMapList()
    {
        foreach (Transform child in _dragPanelForStage.gameObject.transform)
            GameObject.Destroy(child.gameObject);

        Resources.UnloadUnusedAssets();
    }

    public void SetDescLabel(string first, string second)
    {
        _firstDescLabel.text = first;
        _secondDescLabel.text = second;
    }

    public void SetSystemLabel(string text)
    {
        _systemDescLabel.text = text;
    }

    /// <summary>
    /// Pushes every option and goal input into _controls and the current mission. SaveGameMapInfo
    /// and PlayGame call it, so values typed but never submitted still count. The conveyor inputs
    /// are not part of this set.
    /// </summary>
    void SubmitAll()
    {
        Logger.Log("MapToolInfo : SubmitAll");

        OnSubmitMaxCategory();
        OnSubmitMisteryLevel();
        OnSubmitPlayTurn();

        OnSubmitGoalScore();
        OnSubmitGoalCupcake();
        OnSubmitGoalEggClear();
        OnSubmitGoalBlock();
        OnSubmitGoalHyperBlock();
        // The parameterless overload submits all boss slots at once, unlike the per-slot wrappers
        // bound in Start.
        OnSubmitBossClear();

        OnSubmitBombTimer();
        OnSubmitBombRatio();
        OnSubmitWindmillRatio();
        OnSubmitMisteryRatio();
        OnSubmitChameleonRatio();
        OnSubmitCupCakeRatio();
        OnSubmitCupCakeTurn();
        OnSubmitBujangTurn();

        OnSubmitTutorialIndex();
        // Rebuilds the Collect goals from the toggles; this happens only when the current mission
        // is a Collect mission.
        OnChangeCollect();

        // Refreshes the mission display after its goals were replaced above.
        Scoreboard.instance.mission.UpdateUI();
    }

    /// <summary>
    /// Makes mapIndex equal to list position; run after any change to the list order, since file
    /// numbers and list items depend on it.
    /// </summary>
    void SyncListToScrollItem()
    {
        for (int i = 0; i < _lstGameMap.Count; i++)
            _lstGameMap[i].mapIndex = i;
    }

    /// <summary>
    /// Logs the name first, so an out-of-range index throws from the list indexer before anything
    /// changes. The selection is cleared before the removal because positions after the removed
    /// entry shift down by one.
    /// </summary>
    public void RemoveGameMap(int index)
    {
        Logger.Log("MapToolInfo : map_" + (index + 1) + " is removed : " + _lstGameMap[index].nickName);

        InitGameMap();
        _lstGameMap.RemoveAt(index);
        SyncListToScrollItem();

        UpdateMapList(_lstGameMap.Count);
        _villageLabel.text = "Total Map : " + _lstGameMap.Count.ToString();
    }

    /// <summary>
    /// Returns without a change for an index at or past the end or an identical name. Otherwise
    /// marks the entry isChanged, which is what makes Write rewrite its file.
    /// </summary>
    public void ChangeNickName(int index, string nickName)
    {
        if (_lstGameMap == null || index >= _lstGameMap.Count)
            return;

        if (_lstGameMap[index].nickName == nickName)
            return;

        Logger.Log("MapToolInfo : ChangeNickName");
        _lstGameMap[index].nickName = nickName;
        _lstGameMap[index].isChanged = true;
    }

    /// <summary>
    /// Moves one entry to a new position; for [A, B, C] with index 0 and dest 2, RemoveAt gives [B,
    /// C] and Insert gives [B, C, A]. Equal or out-of-range positions leave the list as it is.
    /// </summary>
    public void SubmitIndex(int index, int dest)
    {
        if (index == dest)
            return;

        if (index < 0 || index >= _lstGameMap.Count)
            return;

        if (dest < 0 || dest >= _lstGameMap.Count)
            return;

        Logger.Log("MapToolInfo : Index of map_" + (index + 1) + " is changed from " + (index) + " to " + (dest));

        // Clears the selection first, since the loaded entry may no longer sit at _curMapIndex
        // after the move.
        InitGameMap();
        Logger.Log("MapToolInfo : index = " + index + " dest = " + dest);
        GameMapInfo info = _lstGameMap[index];
        _lstGameMap.RemoveAt(index);
        _lstGameMap.Insert(dest, info);

        UpdateMapList();
    }

    /// <summary>
    /// Returns today's local date as yyMMdd. Write converts it with Convert.ToInt32 into the
    /// six-digit version stored in each saved file and in the bytes index, so every save on the
    /// same day produces the same version.
    /// </summary>
    public string GetVersion()
    {
        DateTime date = System.DateTime.Now;
        string version = date.ToString("yyMMdd");
        return version;
    }

    /// <summary>
    /// Resets the stage through _controls.Initialize, then refreshes the inputs from that reset
    /// state and clears the selection labels.
    /// </summary>
    public void InitGameMap()
    {
        _controls.Initialize();
        RefreshAll();

        _titleLabel.text = "Map is not selected.";
        _curMapIndex = -1;

        _selectMapIndex.text = "Index : " + _curMapIndex.ToString();
        _selectMapTurn.text = "Turn  :0";
    }

    void AddGameMap()
    {
        InitGameMap();

        GameMapInfo info = new GameMapInfo();
        int count = _lstGameMap.Count;

        // The new entry goes to the end, so its mapIndex is the count before the Add.
        info.mapIndex = count;
        info.nickName = "NewStage";
        _lstGameMap.Add(info);

        count = _lstGameMap.Count;
        _villageLabel.text = "Total Map : " + count.ToString();

        // Builds the stage panel on first use, for the case where no list has been built yet.
        if (!_dragPanelForStage.isInitialized)
            InitMapList();

        UpdateMapList(count);
        Logger.Log("MapToolInfo : map_" + count + " is added");
    }

    /// <summary>
    /// Ignored until the stage has started, and ignored when the same position is already loaded.
    /// Otherwise loads the entry, refreshes the inputs from it and ends any play session through
    /// playToggle.
    /// </summary>
    public void SelectGameMap(int mapindex)
    {
        if (!_controls._stage.started)
            return;

        // 이미 플레이 중인 덱스이면 
        if (mapindex == _curMapIndex)
        {
            Logger.Log("MapToolInfo : This map is already selected.");
            return;
        }

        LoadMapData(mapindex);

        RefreshAll();
        playToggle = false;
    }

    /// <summary>
    /// Swaps the names and map data of an entry and the one above it, while both entries keep their
    /// positions. For mapindex 3 the contents of positions 2 and 3 trade places, and the log shows
    /// a move from 4 to 3 in one-based numbers.
    /// </summary>
    public void ChangeWithUpperItem(int mapindex)
    {
        if (mapindex > 0)
        {
            InitGameMap();
            Logger.Log("MapToolInfo : Index of map_" + (mapindex + 1) + " is changed from " + (mapindex + 1) + " to " + (mapindex));

            // ChangeNickName marks an entry changed only when its name really differs; those flags
            // are what let Write rewrite the two swapped files.
            string tempName = _lstGameMap[mapindex - 1].nickName;
            ChangeNickName(mapindex - 1, _lstGameMap[mapindex].nickName);
            ChangeNickName(mapindex, tempName);

            // The upper entry's data is held here because the next line overwrites it.
            Dictionary<string, object> mapdata = _lstGameMap[mapindex - 1].GetMapData();
            _lstGameMap[mapindex - 1].SetMapData(_lstGameMap[mapindex].GetMapData());
            _lstGameMap[mapindex].SetMapData(mapdata);

            UpdateMapList();
        }
    }

    /// <summary>
    /// Mirror of ChangeWithUpperItem for the entry below; nothing happens when mapindex is already
    /// the last position.
    /// </summary>
    public void ChangeWithLowerItem(int mapindex)
    {
        if (mapindex < _lstGameMap.Count - 1)
        {
            InitGameMap();
            Logger.Log("MapToolInfo : Index of map_" + (mapindex + 1) + " is changed from " + (mapindex + 1) + " to " + (mapindex + 2));

            string tempName = _lstGameMap[mapindex + 1].nickName;
            ChangeNickName(mapindex + 1, _lstGameMap[mapindex].nickName);
            ChangeNickName(mapindex, tempName);

            // The current entry's data is held here before the lower entry's data replaces it.
            Dictionary<string, object> mapdata = _lstGameMap[mapindex].GetMapData();
            _lstGameMap[mapindex].SetMapData(_lstGameMap[mapindex + 1].GetMapData());
            _lstGameMap[mapindex + 1].SetMapData(mapdata);

            UpdateMapList();
        }
    }

    /// <summary>
    /// Loads the stored map data of one entry into _controls and labels it. The index label adds 1
    /// for display, while _curMapIndex stays zero-based.
    /// </summary>
    public void LoadMapData(int mapindex)
    {
        _curMapIndex = mapindex;
        // Throws when mapindex is outside the list, after _curMapIndex has already been set.
        _controls.LoadMapData(_lstGameMap[_curMapIndex].GetMapData());

        _titleLabel.text = _lstGameMap[_curMapIndex].nickName;
        _selectMapIndex.text = "Index : " + (_curMapIndex + 1).ToString();
        _selectMapTurn.text = "Turn : " + _controls.turnInitializer.ToString();

        // The Unity object check passes only for a live boss. Copying its category keeps boss slot
        // 7 writing the loaded stage's Ninja or Roboot choice.
        if (_controls._stage.boss)
            _bossCategory = _controls._stage.boss.category;
    }

    /// <summary>
    /// Shows the village object again; nothing here hides the tool views.
    /// </summary>
    void OnBackButtonClicked()
    {
        _village.SetActive(true);
    }

    /// <summary>
    /// Reads the files of one mode, numbered from 1, into a new list and leaves _lstGameMap alone.
    /// WriteUnifiedMapInfoCSV uses it to report all modes.
    /// </summary>
    List<GameMapInfo> ReadMapInfo(GameMode mode)
    {
        List<GameMapInfo> lstRead = new List<GameMapInfo>();
        // The loop has no end test; it stops at the first missing number, at a file without a
        // stage object, or at once for a mode the switch does not name.
        for (int i = 0; ; i++)
        {
            Dictionary<string, object> map_dic = null;
            string fileName = string.Empty;
            string filePath = string.Empty;

            switch (mode)
            {
                case GameMode.Normal:
                    fileName = "mapdata_" + (i + 1) + ".txt";
                    break;
                case GameMode.Bonus:
                    fileName = "mapdata_bonus_" + (i + 1) + ".txt";
                    break;
                case GameMode.Event:
                    fileName = "mapdata_event_" + (i + 1) + ".txt";
                    break;
                case GameMode.EveryDay:
                    fileName = "mapdata_everyDay_" + (i + 1) + ".txt";
                    break;
                case GameMode.BearPark:
                    fileName = "mapdata_bearPark_" + (i + 1) + ".txt";
                    break;
            }
            // A mode outside the switch leaves the file name empty, which ends the read with an
            // empty list.
            if (fileName == string.Empty)
                break;

            filePath = "MapData/" + fileName;
            // file not found.
            if (!File.Exists(filePath))
            {
                Logger.Log("MapToolInfo : Cant find " + filePath);
                break;
            }
            string dataAsJson = File.ReadAllText(filePath);
            // Can't read the file
            if (dataAsJson == null)
            {
                Logger.Log("MapToolInfo : Cant read " + filePath);
                break;
            }

            // MiniJSON returns integers as long and objects as Dictionary<string, object>, which
            // is why index is cast through long below.
            map_dic = (Dictionary<string, object>)Json.Deserialize(dataAsJson);
            object tempValue;
            GameMapInfo info = new GameMapInfo();

            // The entry is added before its index, version and nick are read, so those fields keep
            // their defaults when the keys are missing.
            if (map_dic.TryGetValue("stage", out tempValue))
            {
                Dictionary<string, object> dic = (Dictionary<string, object>)tempValue;
                info.SetMapData(dic);
                lstRead.Add(info);
            }
            else
                break;

            if (map_dic.TryGetValue("index", out tempValue))
            {
                int val = (int)(long)tempValue;
                info.mapIndex = val;
            }

            if (map_dic.TryGetValue("version", out tempValue))
            {
                // Write stores the version as a string, so it is parsed here rather than cast.
                int val = Convert.ToInt32((string)tempValue);
                info.version = val;
            }

            if (map_dic.TryGetValue("nick", out tempValue))
                info.nickName = (string)tempValue;
        }
        return lstRead;
    }

    /// <summary>
    /// Reads file number index + 1 of the current mode and appends it to _lstGameMap. It returns
    /// false when the file is missing or has no stage object, and that ends the loop in Read.
    /// </summary>
    bool ReadMapInfo(int index, int version)
    {
        Dictionary<string, object> map_dic = null;
        string fileName = string.Empty;
        string filePath = string.Empty;

        switch (_modeToggle)
        {
            case GameMode.Normal:
                fileName = "mapdata_" + (index + 1) + ".txt";
                break;
            case GameMode.Bonus:
                fileName = "mapdata_bonus_" + (index + 1) + ".txt";
                break;
            case GameMode.Event:
                fileName = "mapdata_event_" + (index + 1) + ".txt";
                break;
            case GameMode.EveryDay:
                fileName = "mapdata_everyDay_" + (index + 1) + ".txt";
                break;
            case GameMode.BearPark:
                fileName = "mapdata_bearPark_" + (index + 1) + ".txt";
                break;
        }

        filePath = "MapData/" + fileName;
        // file not found.
        if (!File.Exists(filePath))
        {
            Logger.Log("MapToolInfo : Cant find " + filePath);
            return false;
        }
        string dataAsJson = File.ReadAllText(filePath);
        // Can't read the file
        if (dataAsJson == null)
        {
            Logger.Log("MapToolInfo : Cant read " + filePath);
            return false;
        }

        map_dic = (Dictionary<string, object>)Json.Deserialize(dataAsJson);
        object tempValue;
        GameMapInfo info = new GameMapInfo();

        // A stage object is required; the entry is appended before the optional keys are read.
        if (map_dic.TryGetValue("stage", out tempValue))
        {
            Dictionary<string, object> dic = (Dictionary<string, object>)tempValue;
            info.SetMapData(dic);
            _lstGameMap.Add(info);
        }
        else
            return false;

        if (map_dic.TryGetValue("index", out tempValue))
        {
            int val = (int)(long)tempValue;
            info.mapIndex = val;
        }

        if (map_dic.TryGetValue("version", out tempValue))
        {
            int val = Convert.ToInt32((string)tempValue);
            info.version = val;
            // A file version equal to the one in the bytes index means the file matches the last
            // save, so the entry starts unchanged and Write skips it until something edits it.
            if (version == val)
                info.isChanged = false;
        }

        if (map_dic.TryGetValue("nick", out tempValue))
            info.nickName = (string)tempValue;

        return true;
    }

    /// <summary>
    /// Rebuilds the list for the current mode. The bytes file holds an int32 count followed by that
    /// many int32 versions, and each version is checked against the matching JSON file.
    /// </summary>
    public void Read()
    {
        InitGameMap();
        // Drops every entry and clears the selection before reading, so entries never mix across
        // modes.
        RemoveGameMapInfo();

        // if the file has stored before, then try to read
        BinaryReader binReader;
        Stream stream = null;
        string binReadPath = string.Empty;
        switch (_modeToggle)
        {
            case GameMode.Normal:
                binReadPath = "MapData/MapInfo.bytes";
                break;
            case GameMode.Bonus:
                binReadPath = "MapData/BonusInfo.bytes";
                break;
            case GameMode.Event:
                binReadPath = "MapData/EventInfo.bytes";
                break;
            case GameMode.EveryDay:
                binReadPath = "MapData/EveryDayInfo.bytes";
                break;
            case GameMode.BearPark:
                binReadPath = "MapData/BearParkInfo.bytes";
                break;
        }

        // Without the bytes file no JSON file is read, and the stage panel is built for an empty
        // list.
        FileInfo fileInfo = new FileInfo(binReadPath);
        if (!fileInfo.Exists)
        {
            Logger.Log("MapToolInfo : Cant find MapInfo.bytes");
            InitMapList();
            return;
        }

        try
        {
            // The whole file is read into memory, so the BinaryReader below works on a
            // MemoryStream and keeps no handle to the file.
            byte[] byteArray = File.ReadAllBytes(binReadPath);
            stream = new MemoryStream(byteArray);
            binReader = new BinaryReader(stream);
        }
        catch (IOException e)
        {
            Logger.Log(e.Message + "\n Cannot open file.");
            return;
        }

        try
        {
            // Reads the count and the first version, then feeds versions to ReadMapInfo in step
            // with the file numbers.
            int size = binReader.ReadInt32();
            int i = 0;
            int version = binReader.ReadInt32();
            while (ReadMapInfo(i, version))
            {
                i++;
                // After the counted versions, -1 is passed, so files past the count still load but
                // never match and stay flagged as they were. For a count of 2: file 1 gets version
                // one, file 2 gets version two, and file 3 onward get -1 until a file is missing.
                if (i < size)
                    version = binReader.ReadInt32();
                else
                    version = -1;
            }
        }
        catch (IOException e)
        {
            Logger.Log(e.Message + "\n Cannot read from file.");
            return;
        }
        binReader.Close();

        _villageLabel.text = "Total Map : " + _lstGameMap.Count.ToString();
        InitMapList();
    }

    /// <summary>
    /// Writes the bytes index that Read expects: the entry count, then each entry's version in list
    /// order. FileMode.Create replaces an existing file.
    /// </summary>
    public void WriteMapInfo()
    {
        // write anything in file.
        BinaryWriter binWriter;
        string binWritePath = string.Empty;
        switch (_modeToggle)
        {
            case GameMode.Normal:
                binWritePath = "MapData/MapInfo.bytes";
                break;
            case GameMode.Bonus:
                binWritePath = "MapData/BonusInfo.bytes";
                break;
            case GameMode.Event:
                binWritePath = "MapData/EventInfo.bytes";
                break;
            case GameMode.EveryDay:
                binWritePath = "MapData/EveryDayInfo.bytes";
                break;
            case GameMode.BearPark:
                binWritePath = "MapData/BearParkInfo.bytes";
                break;
        }

        try
        {
            binWriter = new BinaryWriter(new FileStream(binWritePath, FileMode.Create));
        }
        catch (IOException e)
        {
            SetSystemLabel("[FF0000]" + e.Message);
            Logger.Log(e.Message + "\n Cannot create file.");
            return;
        }

        if (binWriter != null)
        {
            try
            {
                // The count is an int, so BinaryWriter writes it as int32, matching ReadInt32 in
                // Read.
                binWriter.Write(_lstGameMap.Count);
                for (int i = 0; i < _lstGameMap.Count; i++)
                    binWriter.Write(_lstGameMap[i].version);
            }
            catch (IOException e)
            {
                SetSystemLabel("[FF0000]" + e.Message);
                Logger.Log(e.Message + "\n Cannot write to file.");
                return;
            }
            binWriter.Close();
        }
    }

    /// <summary>
    /// Saves the current mode. It writes the CSV report, checks that a map is selected and not
    /// playing, captures the stage into the selected entry, rewrites each changed entry's JSON
    /// file, deletes leftover higher-numbered files, and then writes the bytes index and the
    /// unified summary.
    /// </summary>
    void Write()
    {
        Logger.Log("Write");
        SetSystemLabel(string.Empty);

        if (!Directory.Exists("MapData"))
            Directory.CreateDirectory("MapData");

        // The CSV is built from the files on disk before this save changes them, and it is written
        // even when a check below stops the save; a CSV write error aborts the whole save.
        if (!WriteUnifiedMapInfoCSV())
        {
            Logger.Log("MapToolInfo : Save is failed.");
            return;
        }

        // SaveGameMapInfo needs a selected entry to hold the captured stage.
        if( _curMapIndex ==  -1)
        {
            SetSystemLabel("[FF0000]Please select map files to save.");
            Logger.Log("MapToolInfo : Save is failed.");
            return;
        }

        // Saving while the stage is not started or during play is refused, since the board would
        // not hold the edited layout.
        if (!_controls._stage.started || playToggle)
        {
            SetSystemLabel("[FF0000]Please stop playing to save files.");
            Logger.Log("MapToolInfo : Save is failed.");
            return;
        }

        // Runs SubmitAll and stores _controls.Write() in the selected entry; a false result means
        // the index was outside the list.
        if (!SaveGameMapInfo(_curMapIndex))
        {
            SetSystemLabel("[FF0000]Index is wrong. : " + _curMapIndex);
            Logger.Log("MapToolInfo : Save is failed.");
            return;
        }

        // All entries written in this save share this date version.
        string version = GetVersion();

        try
        {
            string fileName = string.Empty;
            string filePath = string.Empty;
            for (int i = 0; i < _lstGameMap.Count; i++)
            {
                GameMapInfo info = _lstGameMap[i];
                // Only entries flagged as changed are rewritten; the others keep their files and
                // their versions.
                if (!info.isChanged)
                    continue;

                // Cleared as the entry is written, so the next save skips it unless it is edited
                // again.
                info.isChanged = false;

                Dictionary<string, object> dic = new Dictionary<string, object>();
                Dictionary<string, object> data = info.GetMapData();
                // The new version goes into the entry too, so WriteMapInfo records it and the next
                // Read finds file and index equal.
                info.version = Convert.ToInt32(version);
                dic["index"] = info.mapIndex;
                dic["nick"] = info.nickName;
                dic["version"] = version;
                dic["stage"] = data;

                string jsonString = Json.Serialize(dic);

                // File number is position plus one, the same naming ReadMapInfo reads back, so an
                // entry moved in the list lands in the file for its new position.
                switch (_modeToggle)
                {
                    case GameMode.Normal:
                        fileName = "mapdata_" + (i + 1) + ".txt";
                        break;
                    case GameMode.Bonus:
                        fileName = "mapdata_bonus_" + (i + 1) + ".txt";
                        break;
                    case GameMode.Event:
                        fileName = "mapdata_event_" + (i + 1) + ".txt";
                        break;
                    case GameMode.EveryDay:
                        fileName = "mapdata_everyDay_" + (i + 1) + ".txt";
                        break;
                    case GameMode.BearPark:
                        fileName = "mapdata_bearPark_" + (i + 1) + ".txt";
                        break;
                }
                filePath = "MapData/" + fileName;

                StreamWriter sw = File.CreateText(filePath);
                sw.Write(jsonString);
                sw.Close();
            }

            // 남은 파일들이 있으면 다 지우기
            int rest = _lstGameMap.Count;
            // Deletes files numbered past the list, starting at count + 1 and stopping at the
            // first gap. With 5 entries and files 1 to 7 on disk, files 6 and 7 are removed.
            while (true)
            {
                switch (_modeToggle)
                {
                    case GameMode.Normal:
                        filePath = "MapData/mapdata_" + (rest + 1) + ".txt";
                        break;
                    case GameMode.Bonus:
                        filePath = "MapData/mapdata_bonus_" + (rest + 1) + ".txt";
                        break;
                    case GameMode.Event:
                        filePath = "MapData/mapdata_event_" + (rest + 1) + ".txt";
                        break;
                    case GameMode.EveryDay:
                        filePath = "MapData/mapdata_everyDay_" + (rest + 1) + ".txt";
                        break;
                    case GameMode.BearPark:
                        filePath = "MapData/mapdata_bearPark_" + (rest + 1) + ".txt";
                        break;
                }

                FileInfo file = new FileInfo(filePath);
                if (file.Exists)
                {
                    File.Delete(filePath);
                    // The matching Unity .meta file is deleted with each data file.
                    File.Delete(filePath + ".meta");
                    rest++;
                }
                else
                    break;
            }
        }
        catch (IOException e)
        {
            SetSystemLabel("[FF0000]" + e.Message);
            Logger.Log(e.Message + "\n Cannot write to file.");
            return;
        }

        // write bin file
        WriteMapInfo();

        // Writes the per-mode JSON summary of every entry after the files and the bytes index.
        WriteUnifiedMapInfo();

        SetSystemLabel("[00FF00]Save is completed");
        Logger.Log("MapToolInfo : Save is completed.");
    }

    /// <summary>
    /// Builds gameinfo.csv with one row per level number and one block of five cells per mode for
    /// GameMode values 1 to 6. Each block holds the turn count, three score thresholds and the
    /// tutorial index of that mode's level. Returns false, with the message shown, if the file
    /// cannot be written.
    /// </summary>
    bool WriteUnifiedMapInfoCSV()
    {
        List<string> csvList = new List<string>();
        string filePath = "MapData/" + "gameinfo.csv";

        csvList.Add("Index");
        for (int i = 1; i < 7; i++)
        {
            // The title cell of each mode is followed by four empty cells, giving a header block
            // as wide as the data block.
            string title = System.Enum.GetName(typeof(GameMode), i);
            csvList[0] += "," + title + ",,,,";
            List<GameMapInfo> lstRead = ReadMapInfo((GameMode)i);

            // Loops over the longer of this mode's levels and the rows already made, so a shorter
            // mode pads the existing rows with empty cells.
            int max = Mathf.Max(lstRead.Count, csvList.Count - 1);
            for (int j = 0; j < max; ++j)
            {
                string readString = string.Empty;
                if (lstRead.Count > j)
                {
                    GameMapInfo info = lstRead[j];
                    Dictionary<string, object> map_dic;
                    map_dic = info.GetMapData();
                    if (map_dic != null)
                    {
                        object tempValue;
                        if (map_dic.TryGetValue("clearCondition", out tempValue))
                        {
                            Dictionary<string, object> clearCondition = (Dictionary<string, object>)tempValue;
                            List<object> scores = (List<object>)clearCondition["scores"];
                            // Reads turn, the three score thresholds and tutorialIndex from the
                            // stage data; a stage without clearCondition gets its turn with scores
                            // of 5000 and -1, and an entry without data gets 50 turns.
                            readString = map_dic["turn"].ToString() + "," + scores[0] + "," + scores[1] + "," + scores[2] + "," + map_dic["tutorialIndex"];
                        }
                        else
                        {
                            readString = map_dic["turn"].ToString() + ",5000,5000,5000,-1";
                        }
                    }
                    else
                    {
                        readString = "50,5000,5000,5000,-1";
                    }
                }
                else
                {
                    // Four commas plus the leading comma added below give five empty cells for a
                    // mode with no level at this row.
                    readString = ",,,,";
                }

                if (csvList.Count > j + 1)
                {
                    csvList[j + 1] += "," + readString;
                }
                else
                {
                    // A new row starts with its one-based level number, then 5 commas per earlier
                    // mode to fill their blocks; for the third mode that is 10 commas, two empty
                    // five-cell blocks, before this mode's block.
                    csvList.Add((j + 1) + new string(',', 5 * (i - 1)) + "," + readString);
                }
            }
        }

        var sb = new StringBuilder();

        for (int i = 0; i < csvList.Count; i++)
            sb.AppendLine(csvList[i]);

        Logger.Log(sb);

        try
        {
            File.WriteAllText(filePath, sb.ToString());
        }
        catch (Exception e)
        {
            SetSystemLabel("[FF0000]" + e.Message);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Appends one row per call to playinfo.csv: a time stamp, the map title from the title label,
    /// whether the goal was achieved, the score, the Scoreboard clearTurn and the stage history
    /// counters.
    /// </summary>
    public void WritePlayInfo()
    {
        List<string> csvList = new List<string>();
        string filePath = "MapData/" + "playinfo.csv";

        // The header is added only when the file does not exist yet, so repeated calls add data
        // rows under a single header.
        if (!System.IO.File.Exists(filePath))
        {
            csvList.Add("Time,Level,Complete,Score,RemainTurn, Yellow,Brown,Green,Blue,White,Pink,Red,Stripe,Flower,Rainbow,StripeXStripe,FlowerXFlower,RainbowXRainbow,StripeXFlower,StripeXRainbow,FlowerXRainbow");
        }

        string s = System.DateTime.Now.ToString("yyyy.MM.dd HH:mm")
            + "," + _titleLabel.text
            + "," + Scoreboard.instance.IsAchieved()
            + "," + Scoreboard.instance.score
            + "," + Scoreboard.instance.clearTurn
            + "," + StageControl.instance._stage._history.yellow
            + "," + StageControl.instance._stage._history.brown
            + "," + StageControl.instance._stage._history.green
            + "," + StageControl.instance._stage._history.blue
            + "," + StageControl.instance._stage._history.white
            + "," + StageControl.instance._stage._history.pink
            + "," + StageControl.instance._stage._history.red
            + "," + StageControl.instance._stage._history.stripe
            + "," + StageControl.instance._stage._history.flower
            + "," + StageControl.instance._stage._history.rainbow

            + "," + StageControl.instance._stage._history.stripexstripe
            + "," + StageControl.instance._stage._history.flowerxflower
            + "," + StageControl.instance._stage._history.rainbowxrainbow
            + "," + StageControl.instance._stage._history.stripexflower
            + "," + StageControl.instance._stage._history.stripexrainbow
            + "," + StageControl.instance._stage._history.flowerxrainbow;

        csvList.Add(s);

        var sb = new StringBuilder();

        for (int i = 0; i < csvList.Count; i++)
            sb.AppendLine(csvList[i]);

        Logger.Log(sb);

        // AppendAllText creates the file on first use and adds to it afterwards.
        System.IO.File.AppendAllText(filePath, sb.ToString());
    }

    /// <summary>
    /// Writes the unified JSON summary for the current mode: the save version, the mode, a per-mode
    /// start value and one level object per entry with its condition, level, turn and maxCategory.
    /// </summary>
    void WriteUnifiedMapInfo()
    {
        string version = GetVersion();

        try
        {
            string fileName = string.Empty;
            string filePath = string.Empty;

            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic["version"] = version;
            dic["mode"] = modeToggle;
            // Each mode writes its own fixed start value, and modes outside the switch write 1.
            switch (_modeToggle)
            {
                case GameMode.Normal:
                    dic["start"] = 1;
                    break;
                case GameMode.Bonus:
                    dic["start"] = 10001;
                    break;
                case GameMode.Event:
                    dic["start"] = 20023;
                    break;
                case GameMode.EveryDay:
                    dic["start"] = 31001;
                    break;
                case GameMode.BearPark:
                    dic["start"] = 32001;
                    break;
                default:
                    dic["start"] = 1;
                    break;
            }

            List<object> levelList = new List<object>();
            for (int i = 0; i < _lstGameMap.Count; i++)
            {
                GameMapInfo info = _lstGameMap[i];
                Dictionary<string, object> levelInfo = new Dictionary<string, object>();
                
                Dictionary<string, object> data = info.GetMapData();
                if (data != null)
                {
                    object tempValue;
                    if (data.TryGetValue("clearCondition", out tempValue))
                    {
                        Dictionary<string, object> clearCondition = (Dictionary<string, object>)tempValue;
                        // Uses the condition stored in the entry's clear condition; a stage
                        // without one is listed as GoalScore.
                        levelInfo["condition"] = clearCondition["condition"];
                    }
                    else
                    {
                        levelInfo["condition"] = "GoalScore";
                    }
              
                    // Entries with data report mapIndex, which SyncListToScrollItem keeps equal to
                    // the list position; entries without data report position plus one.
                    levelInfo["level"] = info.mapIndex;
                    levelInfo["turn"] = data["turn"];
                    levelInfo["maxCategory"] = data["maxCategory"];
                }
                else
                {
                    // Entries that have no map data are written with fixed values.
                    levelInfo["condition"] = "GoalScore";
                    levelInfo["level"] = i + 1;
                    levelInfo["turn"] = 50;
                    levelInfo["maxCategory"] = 6;
                }
                levelList.Add(levelInfo);
            }
            dic["levels"] = levelList;

            switch (_modeToggle)
            {
                case GameMode.Normal:
                    fileName = "UnifiedMapInfo.txt";
                    break;
                case GameMode.Bonus:
                    fileName = "UnifiedBonusMapInfo.txt";
                    break;
                case GameMode.Event:
                    fileName = "UnifiedEventMapInfo.txt";
                    break;
                case GameMode.EveryDay:
                    fileName = "UnifiedEveryDayMapInfo.txt";
                    break;
                case GameMode.BearPark:
                    fileName = "UnifiedBearParkMapInfo.txt";
                    break;
            }

            // The summary file name comes from the mode, so each mode keeps its own summary.
            filePath = "MapData/" + fileName;

            string jsonString = Json.Serialize(dic);

            StreamWriter sw = File.CreateText(filePath);
            sw.Write(jsonString);
            sw.Close();
        }
        catch (IOException e)
        {
            SetSystemLabel("[FF0000]" + e.Message);
            Logger.Log(e.Message + "\n Cannot write to file.");
            return;
        }

        Logger.Log("MapToolInfo : WriteTurnInfo is completed.");
    }

    /// <summary>
    /// Rebuilds the background choice list from the prefab files, destroying the previous items
    /// first so repeated opens do not stack duplicates.
    /// </summary>
    void ShowViewtoSelectBackground()
    {
        foreach (BackgroundListItem item in _lstBackground)
            GameObject.Destroy(item.gameObject);

        _lstBackground.Clear();

        // The folder path is relative to the process working directory.
        DirectoryInfo resourcesInfo = new DirectoryInfo("Assets/Resources/Prefabs/Background/");
        FileInfo[] recourceInfos = resourcesInfo.GetFiles("*.prefab");
        foreach (FileInfo info in recourceInfos)
        {
            GameObject itemObject = NGUITools.AddChild(_dragPanelForBackground.gameObject, _backgroundItem);
            itemObject.name = "BackgroundListItem";
            BackgroundListItem item = itemObject.GetComponent<BackgroundListItem>();
            // Drops everything from the first dot, so Bg_2.prefab becomes Bg_2; SelectBackground
            // then prefixes Prefabs/Background/ to give the same form as the default path in
            // InitOptions.
            item.fileName = info.Name.Remove(info.Name.IndexOf("."));
            _lstBackground.Add(item);
        }

        // Asks the grid to lay out the new children on its next update.
        _dragPanelForBackground.repositionNow = true;
    }

    /// <summary>
    /// Stores the current board in the entry at index and returns true, or returns false for -1 or
    /// an index past the end.
    /// </summary>
    bool SaveGameMapInfo(int index)
    {
        if (index != -1 && _lstGameMap.Count > index)
        {
            // Submitting first makes the written stage include input values never confirmed with
            // enter.
            SubmitAll();
            Dictionary<string, object> map_dic = _controls.Write();
            _lstGameMap[index].SetMapData(map_dic);

            Logger.Log("MapToolInfo : map_" + index + " is saved");
            return true;
        }
        else
            Logger.Log("MapToolInfo : map index is wrong");

        return false;
    }

    /// <summary>
    /// Each entry releases its map data before the list is emptied, and the selection is reset
    /// since no entry remains.
    /// </summary>
    void RemoveGameMapInfo()
    {
        foreach (GameMapInfo info in _lstGameMap)
            info.RemoveMapData();

        _lstGameMap.Clear();
        _curMapIndex = -1;
    }

    /// <summary>
    /// Starts or stops a play session on the selected stage. Nothing happens before the stage has
    /// started or with nothing selected, and stopping is refused while the stage reports a pending
    /// event.
    /// </summary>
    void PlayGame(bool value)
    {
        if (!_controls._stage.started)
            return;

        if (_curMapIndex == -1)
            return;

        if (playToggle && _controls._stage.HasEvent())
        {
            return;
        }

        if (value)
        {
            // Starting resets the jewel ready count, submits all inputs and sets up stage objects,
            // equipped items and the game UI in that order.
            Jewel.readyCount = 0;
            SubmitAll();
            _controls._stage.makeHoneyTurn = true;
            _controls._stage.InitStageObjects();
            _controls._stage.SetEquipItem();
            _controls.StartGameUI();
        }
        else
        {
            // Stopping reloads the entry's stored data, replacing the played board with the layout
            // from the last load or save.
            LoadMapData(_curMapIndex);
            RefreshAll();
            // When the mission view is open its toggle and panels are matched to the reloaded
            // mission type.
            if (_viewSetMissions.activeSelf)
                SelectMissionToggle(Scoreboard.instance.missionType);
        }

        playToggle = value;
    }

    void OnPlayButtonClicked()
    {
        PlayGame(!playToggle);
    }

    /// <summary>
    /// Cycles Normal, Bonus, Event, EveryDay, BearPark and back to Normal; each step goes through
    /// modeToggle and so rereads that mode's maps. Ignored during play.
    /// </summary>
    void OnToggleButtonClicked()
    {
        if (playToggle)
            return;
        
        switch (_modeToggle)
        {
            case GameMode.Normal:
                modeToggle = GameMode.Bonus;
                break;
            case GameMode.Bonus:
                modeToggle = GameMode.Event;
                break;
            case GameMode.Event:
                modeToggle = GameMode.EveryDay;
                break;
            case GameMode.EveryDay:
                modeToggle = GameMode.BearPark;
                break;
            case GameMode.BearPark:
                modeToggle = GameMode.Normal;
                break;
            default:
                modeToggle = GameMode.Normal;
                break;
        }
    }

    // options
    void OnSelectStageTapClicked()
    {
        Logger.Log("MapToolInfo : OnSelectStageTapClicked");

        // Shows the stage selection view only; switching tabs leaves the loaded stage and inputs
        // as they are.
        _viewSelectStage.SetActive(true);
        _viewSetOption.SetActive(false);
        _viewSetMissions.SetActive(false);
        _viewShowToolTip.SetActive(false);
        _viewSelectBackground.SetActive(false);
        _viewSetGameProperties.SetActive(false);
    }

    /// <summary>
    /// Shows the option view together with the game properties panel, then sets the chameleon and
    /// cupcake toggles from _controls.
    /// </summary>
    void OnSetOptionTapClicked()
    {
        Logger.Log("MapToolInfo : OnSetOptionTapClicked");

        _viewSelectStage.SetActive(false);
        _viewSetOption.SetActive(true);
        _viewSetMissions.SetActive(false);
        _viewShowToolTip.SetActive(false);
        _viewSelectBackground.SetActive(false);
        _viewSetGameProperties.SetActive(true);

        // The option view is active before the toggles are set, so the change handlers, which
        // return early while it is hidden, accept these values.
        SelectChameleonToggle(_controls.canChangeToAllCategories);
        SelectCupCakeToggle(_controls.cupCakeCategory);
    }

    /// <summary>
    /// Shows the mission view and switches its toggle and goal panel to the current mission type.
    /// </summary>
    void OnSetMissionTapClicked()
    {
        Logger.Log("MapToolInfo : OnSetMissionTapClicked");

        _viewSelectStage.SetActive(false);
        _viewSetOption.SetActive(false);
        _viewSetMissions.SetActive(true);
        _viewShowToolTip.SetActive(false);
        _viewSelectBackground.SetActive(false);
        _viewSetGameProperties.SetActive(false);

        SelectMissionToggle(Scoreboard.instance.missionType);
    }

    /// <summary>
    /// Copies values from _controls and the Scoreboard into the inputs, the reverse of SubmitAll.
    /// </summary>
    void RefreshAll()
    {
        RefreshOptions();
        RefreshMissions();
    }

    /// <summary>
    /// Resets the option and goal inputs to default text without touching _controls or the mission.
    /// </summary>
    void Initialize()
    {
        InitOptions();
        InitMissions();
    }

    void InitOptions()
    {
        _inputMaxCategory.value = "7";
        _inputMisteryLevel.value = "1";
        _inputPlayTurn.value = "50";
        // The default background matches the form SelectBackground produces: the prefab folder
        // path plus the prefab name.
        _backgroundLabel.text = "Prefabs/Background/Bg_2";

        _inputMaxBombTimer.value = "10";
        _inputMinBombTimer.value = "9";

        _inputBombRatio.value = "0";
        _inputWindmillRatio.value = "0";
        _inputMisteryRatio.value = "0";
        _inputChameleonRatio.value = "0";
        _inputCupCakeRatio.value = "0";
        _inputCupCakeTurn.value = "0";
        _inputBujangTurn.value = "0";
        _inputCBRatio.value = "0";
        _inputCWRatio.value = "0";
        _inputCCRatio.value = "0";
        _inputTutorialIndex.value = "-1";
    }

    /// <summary>
    /// Shows each _controls value in its input; InitGameMap, SelectGameMap and PlayGame call it so
    /// the inputs match the stage just set up.
    /// </summary>
    void RefreshOptions()
    {
        _inputMaxCategory.value = _controls.maxCategory.ToString();
        _inputMisteryLevel.value = _controls.misteryGrade.ToString();
        _inputPlayTurn.value = _controls.turnInitializer.ToString();
        _backgroundLabel.text = _controls.backgroundPath;

        _inputMaxBombTimer.value = _controls.maxBombTimer.ToString();
        _inputMinBombTimer.value = _controls.minBombTimer.ToString();

        _inputBombRatio.value = _controls.bombRatio.ToString();
        _inputWindmillRatio.value = _controls.windmillRatio.ToString();
        _inputMisteryRatio.value = _controls.misteryRatio.ToString();
        _inputChameleonRatio.value = _controls.chameleonRatio.ToString();
        _inputCupCakeRatio.value = _controls.cupCakeRatio.ToString();
        _inputCupCakeTurn.value = _controls.cupCakeTurn.ToString();
        _inputBujangTurn.value = _controls.bujangTurn.ToString();
        _inputCBRatio.value = _controls.conveyorBombRatio.ToString();
        _inputCWRatio.value = _controls.conveyorWindmillRatio.ToString();
        _inputCCRatio.value = _controls.conveyorChamleonRatio.ToString();
        _inputTutorialIndex.value = _controls.tutorialIndex.ToString();
    }

    /// <summary>
    /// Sets every numeric goal input to 0; the collect toggles are not touched.
    /// </summary>
    void InitMissions()
    {
        string five = "0";

        foreach (UIInput input in _inputScore)
            input.value = five;

        foreach (UIInput input in _inputCupcake)
            input.value = five;

        foreach (UIInput input in _inputEgg)
            input.value = five;

        foreach (UIInput input in _inputBlock)
            input.value = five;

        foreach (UIInput input in _inputHyperBlock)
            input.value = five;

        foreach (UIInput input in _inputBoss)
            input.value = five;
    }

    /// <summary>
    /// Refreshes the score inputs and the inputs of the current mission type.
    /// </summary>
    void RefreshMissions()
    {
        SetMissions(Scoreboard.instance.missionType);
    }

    /// <summary>
    /// Turns on the first group 3 toggle whose object name ends in All or Two. NGUI toggle groups
    /// switch off the other members, and nothing changes when no name matches.
    /// </summary>
    void SelectChameleonToggle(bool canChangeToAllCategories)
    {
        string tail = (canChangeToAllCategories) ? "All": "Two";

        foreach (UIToggle toggle in UIToggle.list)
        {
            if (toggle.group == 3 && toggle.gameObject.name.EndsWith(tail))
            {
                toggle.value = true;
                break;
            }
        }
    }

    /// <summary>
    /// Turns on the group 2 toggle whose object name ends with the category's enum name.
    /// </summary>
    void SelectCupCakeToggle(CupCakeCategory category)
    {
        string name = Enum.GetName(typeof(CupCakeCategory), category);
        if (name == string.Empty)
        {
            Logger.LogError("Category is wrong. : " + category);
            return;
        }

        foreach (UIToggle toggle in UIToggle.list)
        {
            if (toggle.group == 2 && toggle.gameObject.name.EndsWith(name))
            {
                toggle.value = true;
                break;
            }
        }
    }

    /// <summary>
    /// Selects the group 1 toggle named for the mission type and arranges the goal panels for it.
    /// </summary>
    void SelectMissionToggle(MissionType type)
    {
        Logger.Log("MapToolInfo : SelectMissionToggle = " + type);

        string name = Enum.GetName(typeof(MissionType), type);
        if (name == string.Empty)
        {
            Logger.LogError("Condition is wrong. : " + type);
            return;
        }

        foreach (UIToggle toggle in UIToggle.list)
        {
            if (toggle.group == 1 && toggle.gameObject.name.EndsWith(name))
            {
                // The suppression flag is raised only when the toggle actually changes, since only
                // then does OnChangeMissionType fire and lower it; raising it for an already-on
                // toggle would swallow the next real user change.
                if (!toggle.value)
                {
                    preventChangeMissionTypeEvent = true;
                    toggle.value = true;
                }
                ArrageMissions(type);
                break;
            }
        }
    }

    /// <summary>
    /// Score inputs are refreshed for every mission type; the other inputs only for the types
    /// listed. Other types have no goal inputs of their own.
    /// </summary>
    void SetMissions(MissionType type)
    {
        Logger.Log("MapToolInfo : SetMissions = " + type);
        RefreshScore();

        switch (type)
        {
            case MissionType.CakeMove:
                RefreshCupcake();
                break;

            case MissionType.EggClear:
                RefreshEgg();
                break;

            case MissionType.BlockClear:
                RefreshBlock();
                break;

            case MissionType.HyperClear:
                RefreshHyperBlock();
                break;

            case MissionType.BossClear:
                RefreshBoss();
                break;

            case MissionType.Collect:
                RefreshCollect();
                break;
        }
    }

    /// <summary>
    /// Shows only the goal panel of the given mission type; GoalScore and JellyClear hide all of
    /// them, and a type outside the switch leaves the panels as they were. The grid is then relaid
    /// and the scroll view returned to its start.
    /// </summary>
    void ArrageMissions(MissionType type)
    {
        switch (type)
        {
            case MissionType.GoalScore:
                _itemCupcakes.SetActive(false);
                _itemEggs.SetActive(false);
                _itemBlocks.SetActive(false);
                _itemHyperBlocks.SetActive(false);
                _itemBoss.SetActive(false);
                break;

            case MissionType.CakeMove:
                _itemCupcakes.SetActive(true);
                _itemEggs.SetActive(false);
                _itemBlocks.SetActive(false);
                _itemHyperBlocks.SetActive(false);
                _itemBoss.SetActive(false);
                break;

            case MissionType.EggClear:
                _itemCupcakes.SetActive(false);
                _itemEggs.SetActive(true);
                _itemBlocks.SetActive(false);
                _itemHyperBlocks.SetActive(false);
                _itemBoss.SetActive(false);
                break;

            case MissionType.JellyClear:
                _itemCupcakes.SetActive(false);
                _itemEggs.SetActive(false);
                _itemBlocks.SetActive(false);
                _itemHyperBlocks.SetActive(false);
                _itemBoss.SetActive(false);
                break;

            case MissionType.BlockClear:
                _itemCupcakes.SetActive(false);
                _itemEggs.SetActive(false);
                _itemBlocks.SetActive(true);
                _itemHyperBlocks.SetActive(false);
                _itemBoss.SetActive(false);
                break;

            case MissionType.HyperClear:
                _itemCupcakes.SetActive(false);
                _itemEggs.SetActive(false);
                _itemBlocks.SetActive(false);
                _itemHyperBlocks.SetActive(true);
                _itemBoss.SetActive(false);
                break;

            case MissionType.BossClear:
                _itemCupcakes.SetActive(false);
                _itemEggs.SetActive(false);
                _itemBlocks.SetActive(false);
                _itemHyperBlocks.SetActive(false);
                _itemBoss.SetActive(true);
                break;
        }

        // Reposition runs first so the scroll reset below works on the new layout.
        _dragPanelForMission.Reposition();
        _scrollForMission.SetDragAmount(0.0f, 0.0f, false);
        _scrollForMission.SetDragAmount(0.0f, 0.0f, true);
    }

    /// <summary>
    /// Copies the three grade points from the Scoreboard into the score inputs.
    /// </summary>
    void RefreshScore()
    {
        Logger.Log("MapToolInfo" + Scoreboard.instance.gradePointOne + " " + Scoreboard.instance.gradePointTwo + " " + Scoreboard.instance.gradePointThree);
        _inputScore[0].value = Scoreboard.instance.gradePointOne.ToString();
        _inputScore[1].value = Scoreboard.instance.gradePointTwo.ToString();
        _inputScore[2].value = Scoreboard.instance.gradePointThree.ToString();
    }

    /// <summary>
    /// Fills the cupcake inputs from the current mission's goal list; a mission of another type
    /// leaves the inputs unchanged.
    /// </summary>
    void RefreshCupcake()
    {
        CakeMove cm = Scoreboard.instance.mission as CakeMove;
        if (cm == null)
            return;

        // Write returns the mission's goals as a list of dictionaries holding category and
        // threshold.
        List<object> list = cm.Write() as List<object>;
        if (list == null)
            return;

        // Clear
        foreach (UIInput input in _inputCupcake)
            input.value = "0";

        // Inputs were zeroed above, so a category missing from the list shows 0.
        foreach (Dictionary<string, object> item in list)
        {
            // Each category has a fixed slot: the three cupcake categories go to slots 0, 1 and 2.
            Equipment cat = (Equipment)item["category"];
            int thres = (int)item["threshold"];

            Logger.Log("MapToolInfo : RefreshCupcake category = " + cat + " threshold = " + thres);

            switch (cat)
            {
                case Equipment.CupCake1:
                    _inputCupcake[0].value = thres.ToString();
                    break;
                case Equipment.CupCake2:
                    _inputCupcake[1].value = thres.ToString();
                    break;
                case Equipment.CupCake3:
                    _inputCupcake[2].value = thres.ToString();
                    break;
            }
        }
    }

    /// <summary>
    /// Same pattern as RefreshCupcake for the three egg categories, which fill slots 0 to 2 in the
    /// order of the switch.
    /// </summary>
    void RefreshEgg()
    {
        EggClear ec = Scoreboard.instance.mission as EggClear;
        if (ec == null)
        {
            Logger.Log("ec is null");
            return;
        }

        List<object> list = ec.Write() as List<object>;
        if (list == null)
            return;

        // Clear
        foreach (UIInput input in _inputEgg)
            input.value = "0";

        foreach (Dictionary<string, object> item in list)
        {
            Egg.EGG_CATEGORY cat = (Egg.EGG_CATEGORY)item["category"];
            int thres = (int)item["threshold"];

            Logger.Log("MapToolInfo : RefreshEgg category = " + cat + " threshold = " + thres);

            switch (cat)
            {
                case Egg.EGG_CATEGORY.SALLY:
                    _inputEgg[0].value = thres.ToString();
                    break;
                case Egg.EGG_CATEGORY.EDWARD:
                    _inputEgg[1].value = thres.ToString();
                    break;
                case Egg.EGG_CATEGORY.LEONARD:
                    _inputEgg[2].value = thres.ToString();
                    break;
            }
        }
    }

    /// <summary>
    /// Same pattern for block goals, mapping Yellow through Red to slots 0 to 6.
    /// </summary>
    void RefreshBlock()
    {
        BlockClear bc = Scoreboard.instance.mission as BlockClear;
        if (bc == null)
            return;

        List<object> list = bc.Write() as List<object>;
        if (list == null)
            return;

        // Clear
        foreach (UIInput input in _inputBlock)
            input.value = "0";

        foreach (Dictionary<string, object> item in list)
        {
            Category cat = (Category)item["category"];
            int thres = (int)item["threshold"];

            switch (cat)
            {
                case Category.Yellow:
                    _inputBlock[0].value = thres.ToString();
                    break;
                case Category.Brown:
                    _inputBlock[1].value = thres.ToString();
                    break;
                case Category.Green:
                    _inputBlock[2].value = thres.ToString();
                    break;
                case Category.Blue:
                    _inputBlock[3].value = thres.ToString();
                    break;
                case Category.White:
                    _inputBlock[4].value = thres.ToString();
                    break;
                case Category.Pink:
                    _inputBlock[5].value = thres.ToString();
                    break;
                case Category.Red:
                    _inputBlock[6].value = thres.ToString();
                    break;
            }
        }
    }

    /// <summary>
    /// Same pattern for the nine hyper categories, in the slot order used by
    /// OnSubmitGoalHyperBlock.
    /// </summary>
    void RefreshHyperBlock()
    {
        HyperClear ec = Scoreboard.instance.mission as HyperClear;
        if (ec == null)
            return;

        List<object> list = ec.Write() as List<object>;
        if (list == null)
            return;

        // Clear
        foreach (UIInput input in _inputHyperBlock)
            input.value = "0";

        foreach (Dictionary<string, object> item in list)
        {
            HyperCategory cat = (HyperCategory)item["category"];
            int thres = (int)item["threshold"];

            switch (cat)
            {
                case HyperCategory.Four:
                    _inputHyperBlock[0].value = thres.ToString();
                    break;
                case HyperCategory.I:
                    _inputHyperBlock[1].value = thres.ToString();
                    break;
                case HyperCategory.T:
                    _inputHyperBlock[2].value = thres.ToString();
                    break;
                case HyperCategory.CombFF:
                    _inputHyperBlock[3].value = thres.ToString();
                    break;
                case HyperCategory.CombFI:
                    _inputHyperBlock[4].value = thres.ToString();
                    break;
                case HyperCategory.CombFT:
                    _inputHyperBlock[5].value = thres.ToString();
                    break;
                case HyperCategory.CombII:
                    _inputHyperBlock[6].value = thres.ToString();
                    break;
                case HyperCategory.CombLI:
                    _inputHyperBlock[7].value = thres.ToString();
                    break;
                case HyperCategory.CombLX:
                    _inputHyperBlock[8].value = thres.ToString();
                    break;
            }
        }
    }

    /// <summary>
    /// Same pattern for boss goals; the last two categories share slot 7.
    /// </summary>
    void RefreshBoss()
    {
        BossClear bc = Scoreboard.instance.mission as BossClear;
        if (bc == null)
            return;

        List<object> list = bc.Write() as List<object>;
        if (list == null)
            return;

        // Clear
        foreach (UIInput input in _inputBoss)
            input.value = "0";

        foreach (Dictionary<string, object> item in list)
        {
            BossCategory cat = (BossCategory)item["category"];
            int thres = (int)item["threshold"];

            switch (cat)
            {
                case BossCategory.Oni:
                    _inputBoss[0].value = thres.ToString();
                    break;
                case BossCategory.Sally:
                    _inputBoss[1].value = thres.ToString();
                    break;
                case BossCategory.Brown:
                    _inputBoss[2].value = thres.ToString();
                    break;
                case BossCategory.Edward:
                    _inputBoss[3].value = thres.ToString();
                    break;
                case BossCategory.Moon:
                    _inputBoss[4].value = thres.ToString();
                    break;
                case BossCategory.Cony:
                    _inputBoss[5].value = thres.ToString();
                    break;
                case BossCategory.Star:
                    _inputBoss[6].value = thres.ToString();
                    break;
                // Both categories map to the single input at slot 7.
                case BossCategory.Ninja:
                case BossCategory.Roboot:
                    _inputBoss[7].value = thres.ToString();
                    break;
            }
        }
    }

    /// <summary>
    /// Sets the collect toggles from the mission: all go off, then each listed category turns its
    /// toggle on.
    /// </summary>
    void RefreshCollect()
    {

        Collect cl = Scoreboard.instance.mission as Collect;
        if (cl == null)
            return;

        List<object> list = cl.Write() as List<object>;
        if (list == null)
            return;

        // Clear
        foreach (UIToggle input in _inputCollect)
            input.value = false;
        

        foreach (Dictionary<string, object> item in list)
        {
            // The category number is used directly as the toggle index, so each CollectCategory
            // value needs a toggle at that position.
            int cat = (int)item["category"];
            _inputCollect[cat].value = true;
            
        }
    }

    /// <summary>
    /// Shows the tooltip view and loads its entries on first use.
    /// </summary>
    void OnShowToolTipTapClicked()
    {
        Logger.Log("MapToolInfo : OnShowToolTipTapClicked");

        _viewSelectStage.SetActive(false);
        _viewSetOption.SetActive(false);
        _viewSetMissions.SetActive(false);
        _viewShowToolTip.SetActive(true);
        _viewSelectBackground.SetActive(false);
        _viewSetGameProperties.SetActive(false);

        ReadToolTipInfo();
    }

    /// <summary>
    /// Loads tooltip entries once, from a JSON file with a tooltip array whose objects have image,
    /// desc and key strings.
    /// </summary>
    void ReadToolTipInfo()
    {
        // A non-empty list means the items already exist; RemoveToolTip empties it so they can be
        // rebuilt.
        if (_lstToolTip.Count > 0)
            return;

        Dictionary<string, object> map_dic = null;
        // The path is relative to the working directory, and a read error is not caught here.
        string dataAsJson = File.ReadAllText("./tooltipdata.txt");
        map_dic = (Dictionary<string, object>)Json.Deserialize(dataAsJson);
        object tempValue;

        if (map_dic.TryGetValue("tooltip", out tempValue))
        {
            List<object> dirList = (List<object>)tempValue; 
            for (int i = 0; i < dirList.Count; i++)
            {
                Dictionary<string, object> dic = (Dictionary<string, object>)dirList[i];
                string image = (string)dic["image"];
                string desc = (string)dic["desc"];
                string sprite = (string)dic["key"];

                GameObject itemObject = NGUITools.AddChild(_dragPanelForTooltip.gameObject, _toolTipItem);
                itemObject.name = "ToolTipListItem";
                ToolTipListItem item = itemObject.GetComponent<ToolTipListItem>();
                item.SetToolTip(image, desc, sprite);
                _lstToolTip.Add(item);
            }

            _dragPanelForTooltip.repositionNow = true;
        }
    }

    /// <summary>
    /// Destroys the tooltip items and empties the list, so the next ReadToolTipInfo rebuilds them
    /// from the file.
    /// </summary>
    void RemoveToolTip()
    {
        if (_lstToolTip == null)
            return;

        foreach (ToolTipListItem item in _lstToolTip)
            GameObject.Destroy(item.gameObject);

        _lstToolTip.Clear();
    }

    // submit options
    void OnSelectBackgroundButtonClicked()
    {
        // Show the view to select the background.
        _viewSelectBackground.SetActive(true);
        _viewSetGameProperties.SetActive(false);
        // Rebuilds the choices each time the view opens, so prefabs added since the last open
        // appear.
        ShowViewtoSelectBackground();
    }

    /// <summary>
    /// Receives a prefab name from a background list item, closes the chooser and stores the full
    /// resource path in _controls.
    /// </summary>
    public void SelectBackground(string back)
    {
        Logger.Log("MapToolInfo : SelectBackground = " + back);
        _viewSelectBackground.SetActive(false);
        _viewSetGameProperties.SetActive(true);

        _controls.backgroundPath = "Prefabs/Background/" + back;
        _backgroundLabel.text = _controls.backgroundPath;
    }

    /// <summary>
    /// Empty text is ignored, and non-numeric text throws from Convert.ToInt32. The input is
    /// rewritten from _controls afterward, so it shows the value the control holds after the
    /// assignment; the option handlers below follow the same pattern.
    /// </summary>
    public void OnSubmitMaxCategory()
    {
        Logger.Log("MapToolInfo : OnSubmitMaxCategory");
        string text = _inputMaxCategory.value;
        if (text != string.Empty)
        {
            _controls.maxCategory = Convert.ToInt32(text);
            _inputMaxCategory.value = _controls.maxCategory.ToString();
        }
    }

    void OnSubmitMisteryLevel()
    {
        Logger.Log("MapToolInfo : OnSubmitMisteryLevel");
        string text = _inputMisteryLevel.value;

        if (text != string.Empty)
        {
            _controls.misteryGrade = Convert.ToInt32(text);
            _inputMisteryLevel.value = _controls.misteryGrade.ToString();
        }
    }

    /// <summary>
    /// Sets both the starting and current turn, so the board's turn count restarts, and updates the
    /// turn label.
    /// </summary>
    void OnSubmitPlayTurn()
    {
        Logger.Log("MapToolInfo : OnSubmitPlayTurn Start");
        string text = _inputPlayTurn.value;

        if (text != string.Empty)
        {
            _controls.turnInitializer = Convert.ToInt32(text);
            _controls.turn = _controls.turnInitializer;
            _inputPlayTurn.value = _controls.turnInitializer.ToString();
            _selectMapTurn.text = "Turn : " + _controls.turnInitializer.ToString();
        }
        else
            Logger.Log("text is empty");

        Logger.Log("MapToolInfo : OnSubmitPlayTurn End");
    }

    /// <summary>
    /// Needs both texts. The max is capped at maxBombTimer and the min at the resulting max: with
    /// cap 100, max 150 and min 120 become 100 and 100, and max 10 with min 12 becomes 10 and 10.
    /// No lower bound is applied.
    /// </summary>
    void OnSubmitBombTimer()
    {
        Logger.Log("MapToolInfo : OnSubmitMaxBombTimer");
        string maxText = _inputMaxBombTimer.value;
        string minText = _inputMinBombTimer.value;

        if (maxText != string.Empty && minText != string.Empty)
        {
            int max = Convert.ToInt32(maxText);
            int min = Convert.ToInt32(minText);

            // maxBombTimer is the component's cap, not the value in _controls.
            max = Mathf.Min(maxBombTimer, max);
            min = Mathf.Min(max, min);

            _controls.maxBombTimer = max;
            _controls.minBombTimer = min;

            _inputMaxBombTimer.value = max.ToString();
            _inputMinBombTimer.value = min.ToString();
        }
    }

    void OnSubmitBombRatio()
    {
        Logger.Log("MapToolInfo : OnSubmitBombRatio");
        string text = _inputBombRatio.value;

        if (text != string.Empty)
        {
            _controls.bombRatio = Convert.ToInt32(text);
            _inputBombRatio.value = _controls.bombRatio.ToString();
        }
    }

    void OnSubmitWindmillRatio()
    {
        Logger.Log("MapToolInfo : OnSubmitWindmillRatio");
        string text = _inputWindmillRatio.value;

        if (text != string.Empty)
        {
            _controls.windmillRatio = Convert.ToInt32(text);
            _inputWindmillRatio.value = _controls.windmillRatio.ToString();
        }
    }

    void OnSubmitMisteryRatio()
    {
        Logger.Log("MapToolInfo : OnSubmitMisteryRatio");
        string text = _inputMisteryRatio.value;

        if (text != string.Empty)
        {
            _controls.misteryRatio = Convert.ToInt32(text);
            _inputMisteryRatio.value = _controls.misteryRatio.ToString();
        }
    }

    void OnSubmitChameleonRatio()
    {
        Logger.Log("MapToolInfo : OnSubmitChameleonRatio");
        string text = _inputChameleonRatio.value;

        if (text != string.Empty)
        {
            _controls.chameleonRatio = Convert.ToInt32(text);
            _inputChameleonRatio.value = _controls.chameleonRatio.ToString();
        }
    }

    void OnSubmitCupCakeRatio()
    {
        Logger.Log("MapToolInfo : OnSubmitCupCakeRatio");
        string text = _inputCupCakeRatio.value;

        if (text != string.Empty)
        {
            _controls.cupCakeRatio = Convert.ToInt32(text);
            _inputCupCakeRatio.value = _controls.cupCakeRatio.ToString();
        }
    }

    void OnSubmitCupCakeTurn()
    {
        Logger.Log("MapToolInfo : OnSubmitCupCakeTurn");
        string text = _inputCupCakeTurn.value;

        if (text != string.Empty)
        {
            _controls.cupCakeTurn = Convert.ToInt32(text);
            _inputCupCakeTurn.value = _controls.cupCakeTurn.ToString();
        }
    }

    /// <summary>
    /// Same pattern for the Bujang turn value.
    /// </summary>
    void OnSubmitBujangTurn()
    {
        Logger.Log("MapToolInfo : OnSubmitBujangTurn");
        string text = _inputBujangTurn.value;

        if (text != string.Empty)
        {
            _controls.bujangTurn = Convert.ToInt32(text);
            _inputBujangTurn.value = _controls.bujangTurn.ToString();
        }
    }

    /// <summary>
    /// Same pattern for the tutorial index, which InitOptions sets to -1.
    /// </summary>
    void OnSubmitTutorialIndex()
    {
        Logger.Log("MapToolInfo : OnSubmittutorialIndex");
        string text = _inputTutorialIndex.value;

        if (text != string.Empty)
        {
            _controls.tutorialIndex = Convert.ToInt32(text);
            _inputTutorialIndex.value = _controls.tutorialIndex.ToString();
        }
    }

    /// <summary>
    /// Parses all three conveyor inputs on every submit and assigns only the values that differ
    /// from _controls. There is no empty check, so Convert.ToInt32 throws on an empty input.
    /// </summary>
    void OnSubmitConveyorRatio()
    {
        Logger.Log("MapToolInfo : OnSubmitConveyorRatio");
        int prevCB = Convert.ToInt32(_inputCBRatio.value);
        int prevCW = Convert.ToInt32(_inputCWRatio.value);
        int prevCC = Convert.ToInt32(_inputCCRatio.value);

        if (prevCB != _controls.conveyorBombRatio)
        {
            _controls.conveyorBombRatio = prevCB;
            _inputCBRatio.value = _controls.conveyorBombRatio.ToString();
        }

        if (prevCW != _controls.conveyorWindmillRatio)
        {
            _controls.conveyorWindmillRatio = prevCW;
            _inputCWRatio.value = _controls.conveyorWindmillRatio.ToString();
        }

        if (prevCC != _controls.conveyorChamleonRatio)
        {
            _controls.conveyorChamleonRatio = prevCC;
            _inputCCRatio.value = _controls.conveyorChamleonRatio.ToString();
        }
    }

    /// <summary>
    /// All three scores are needed. SetGradePoint takes them by ref and may change them, and the
    /// inputs show the returned values.
    /// </summary>
    void OnSubmitGoalScore()
    {
        Logger.Log("MapToolInfo : OnSubmitGoalScore");
        string textOne = _inputScore[0].value;
        string textTwo = _inputScore[1].value;
        string textThree = _inputScore[2].value;

        if (textOne != string.Empty && textTwo != string.Empty && textThree != string.Empty)
        {
            int intOne = Convert.ToInt32(textOne);
            int intTwo = Convert.ToInt32(textTwo);
            int intThree = Convert.ToInt32(textThree);

            // The inputs are rewritten from the values SetGradePoint hands back.
            Scoreboard.instance.SetGradePoint(ref intOne, ref intTwo, ref intThree);
            _inputScore[0].value = intOne.ToString();
            _inputScore[1].value = intTwo.ToString();
            _inputScore[2].value = intThree.ToString();
        }
    }

    /// <summary>
    /// Builds the cupcake goal list from the inputs. Each value is clamped to 0.._maxCupCakeCount,
    /// and zeros are left out of the list.
    /// </summary>
    void OnSubmitGoalCupcake()
    {
        Logger.Log("MapToolInfo : OnSubmitGoalCupcake");
        int value;
        string text;
        List<object> lstObject = new List<object>();

        // The three inputs take Equipment values 7, 8 and 9 in order, and each is named through
        // Enum.GetName.
        int category = 7;
        foreach (UIInput input in _inputCupcake)
        {
            text = input.value;
            if (text != string.Empty)
            {
                value = Convert.ToInt32(text);
                value = Mathf.Max(value, 0);
                value = Mathf.Min(value, _maxCupCakeCount);
                input.value = value.ToString();

                if (value > 0)
                {
                    Dictionary<string, object> dic = new Dictionary<string, object>();
                    // Stored as long, the type MiniJSON gives integers in loaded map data.
                    dic["threshold"] = (long)value;
                    dic["category"] = Enum.GetName(typeof(Equipment), category);
                    lstObject.Add(dic);
                }
            }
            category++;
        }

        // With every value at zero the list stays empty and the mission keeps its previous goals.
        if (lstObject.Count > 0)
        {
            CakeMove cm = Scoreboard.instance.mission as CakeMove;
            if (cm != null)
                cm.Read(lstObject);
        }
    }

    /// <summary>
    /// Same pattern for eggs, with values clamped to 0..50 and categories taken from the
    /// EGG_CATEGORY values 0, 1 and 2.
    /// </summary>
    void OnSubmitGoalEggClear()
    {
        Logger.Log("MapToolInfo : OnSubmitGoalEggClear");
        int value;
        string text;
        List<object> lstObject = new List<object>();

        int category = 0;
        foreach (UIInput input in _inputEgg)
        {
            text = input.value;
            Logger.Log("text = " + text);
            if (text != string.Empty)
            {
                value = Convert.ToInt32(text);
                value = Mathf.Clamp(value, 0, 50);
                input.value = value.ToString();

                if (value > 0)
                {
                    Dictionary<string, object> dic = new Dictionary<string, object>();
                    dic["threshold"] = (long)value;
                    dic["category"] = Enum.GetName(typeof(Egg.EGG_CATEGORY), category);
                    lstObject.Add(dic);
                }
            }
            category++;
        }
        Logger.Log("Count = " + lstObject.Count);
        if (lstObject.Count > 0)
        {
            EggClear ec = Scoreboard.instance.mission as EggClear;
            if (ec != null)
                ec.Read(lstObject);
        }
    }

    /// <summary>
    /// Same pattern for blocks, clamped to 0.._maxBlockCount and named from Category values 0 to 6.
    /// </summary>
    void OnSubmitGoalBlock()
    {
        Logger.Log("MapToolInfo : OnSubmitGoalBlock");
        int value;
        string text;
        List<object> lstObject = new List<object>();

        int category = 0;
        foreach (UIInput input in _inputBlock)
        {
            text = input.value;
            if (text != string.Empty)
            {
                value = Convert.ToInt32(text);
                value = Mathf.Max(value, 0);
                value = Mathf.Min(value, _maxBlockCount);
                input.value = value.ToString();

                if (value > 0)
                {
                    Dictionary<string, object> dic = new Dictionary<string, object>();
                    dic["threshold"] = (long)value;
                    dic["category"] = Enum.GetName(typeof(Category), category);
                    lstObject.Add(dic);
                }
            }
            category++;
        }

        if (lstObject.Count > 0)
        {
            BlockClear bc = Scoreboard.instance.mission as BlockClear;
            if (bc != null)
                bc.Read(lstObject);
        }
    }

    /// <summary>
    /// Same pattern for hyper blocks, clamped to 0.._maxHyperCount.
    /// </summary>
    void OnSubmitGoalHyperBlock()
    {
        Logger.Log("MapToolInfo : OnSubmitGoalHyperBlock");
        int value;
        string text;
        List<object> lstObject = new List<object>();

        int category = 0;
        foreach (UIInput input in _inputHyperBlock)
        {
            text = input.value;
            if (text != string.Empty)
            {
                value = Convert.ToInt32(text);
                value = Mathf.Max(value, 0);
                value = Mathf.Min(value, _maxHyperCount);
                input.value = value.ToString();

                if (value > 0)
                {
                    Dictionary<string, object> dic = new Dictionary<string, object>();
                    dic["threshold"] = (long)value;

                    // Slots are mapped to categories explicitly, so the slot order holds whatever
                    // the HyperCategory values are.
                    switch (category)
                    {
                        case 0:
                            dic["category"] = Enum.GetName(typeof(HyperCategory), HyperCategory.Four);
                            break;
                        case 1:
                            dic["category"] = Enum.GetName(typeof(HyperCategory), HyperCategory.I);
                            break;
                        case 2:
                            dic["category"] = Enum.GetName(typeof(HyperCategory), HyperCategory.T);
                            break;
                        case 3:
                            dic["category"] = Enum.GetName(typeof(HyperCategory), HyperCategory.CombFF);
                            break;
                        case 4:
                            dic["category"] = Enum.GetName(typeof(HyperCategory), HyperCategory.CombFI);
                            break;
                        case 5:
                            dic["category"] = Enum.GetName(typeof(HyperCategory), HyperCategory.CombFT);
                            break;
                        case 6:
                            dic["category"] = Enum.GetName(typeof(HyperCategory), HyperCategory.CombII);
                            break;
                        case 7:
                            dic["category"] = Enum.GetName(typeof(HyperCategory), HyperCategory.CombLI);
                            break;
                        case 8:
                            dic["category"] = Enum.GetName(typeof(HyperCategory), HyperCategory.CombLX);
                            break;
                        default:
                            Logger.LogError("HyperCategory is wrong");
                            break;
                    }

                    lstObject.Add(dic);
                }
            }
            category++;
        }

        if (lstObject.Count > 0)
        {
            HyperClear bc = Scoreboard.instance.mission as HyperClear;
            if (bc != null)
                bc.Read(lstObject);
        }
    }

    /// <summary>
    /// Each wrapper fixes the slot of one boss input for the per-slot submit.
    /// </summary>
    void OnSubmitBossClearA() { OnSubmitBossClear(0); }
    void OnSubmitBossClearB() { OnSubmitBossClear(1); }
    void OnSubmitBossClearC() { OnSubmitBossClear(2); }
    void OnSubmitBossClearD() { OnSubmitBossClear(3); }
    void OnSubmitBossClearE() { OnSubmitBossClear(4); }
    void OnSubmitBossClearF() { OnSubmitBossClear(5); }
    void OnSubmitBossClearG() { OnSubmitBossClear(6); }
    /// <summary>
    /// Slot 7 is submitted only when the boss category is Ninja or Roboot; otherwise submitting it
    /// does nothing.
    /// </summary>
    void OnSubmitBossClearH()
    {
        if (_bossCategory == BossCategory.Ninja)
            OnSubmitBossClear(7);
        else if (_bossCategory == BossCategory.Roboot)
            OnSubmitBossClear(7);
    }

    /// <summary>
    /// Keeps a single boss goal: the submitted slot is clamped to 0.._maxBossHP, and every other
    /// non-empty boss input is reset to 0. A value of 0 leaves the list empty, so the mission is
    /// not updated.
    /// </summary>
    void OnSubmitBossClear(int index)
    {
        Logger.Log("MapToolInfo : OnSubmitBossClear");
        int value;
        List<object> lstObject = new List<object>();

        int category = 0;
        foreach (UIInput input in _inputBoss)
        {
            string text = input.value;
            if (text != string.Empty)
            {
                // Only the submitted slot is parsed; the other slots are cleared without being
                // read.
                if (category == index)
                {
                    value = Convert.ToInt32(text);
                    value = Mathf.Clamp(value, 0, _maxBossHP);
                    input.value = value.ToString();

                    if (value > 0)
                    {
                        Dictionary<string, object> dic = new Dictionary<string, object>();
                        dic["threshold"] = (long)value;

                        switch (category)
                        {
                            case 0:
                                dic["category"] = Enum.GetName(typeof(BossCategory), BossCategory.Oni);
                                break;
                            case 1:
                                dic["category"] = Enum.GetName(typeof(BossCategory), BossCategory.Sally);
                                break;
                            case 2:
                                dic["category"] = Enum.GetName(typeof(BossCategory), BossCategory.Brown);
                                break;
                            case 3:
                                dic["category"] = Enum.GetName(typeof(BossCategory), BossCategory.Edward);
                                break;
                            case 4:
                                dic["category"] = Enum.GetName(typeof(BossCategory), BossCategory.Moon);
                                break;
                            case 5:
                                dic["category"] = Enum.GetName(typeof(BossCategory), BossCategory.Cony);
                                break;
                            case 6:
                                dic["category"] = Enum.GetName(typeof(BossCategory), BossCategory.Star);
                                break;
                            case 7:
                                dic["category"] = Enum.GetName(typeof(BossCategory), (_bossCategory == BossCategory.Roboot) ? BossCategory.Roboot : BossCategory.Ninja); break;
                            case 8:
                                dic["category"] = Enum.GetName(typeof(BossCategory), BossCategory.Roboot);
                                break;
                            default:
                                Logger.LogError("BossCategory is wrong");
                                dic["category"] = Enum.GetName(typeof(BossCategory), BossCategory.Sally);
                                break;
                        }

                        lstObject.Add(dic);
                    }
                }
                else
                {
                    // Resetting the other slots makes the inputs show the single goal that reaches
                    // the mission.
                    input.value = "0";
                }
            }
            category++;
        }

        // BossClear receives a list with at most one goal.
        if (lstObject.Count > 0)
        {
            BossClear bc = Scoreboard.instance.mission as BossClear;
            if (bc != null)
                bc.Read(lstObject);
        }
    }

    /// <summary>
    /// Submits every non-empty boss slot at once, clamped to 0.._maxBossHP; SubmitAll uses this
    /// overload.
    /// </summary>
    void OnSubmitBossClear()
    {
        Logger.Log("MapToolInfo : OnSubmitBossClear");
        int value;
        List<object> lstObject = new List<object>();

        int category = 0;
        foreach (UIInput input in _inputBoss)
        {
            string text = input.value;
            if (text != string.Empty)
            {
                value = Convert.ToInt32(text);
                value = Mathf.Clamp(value, 0, _maxBossHP);
                input.value = value.ToString();

                if (value > 0)
                {
                    Dictionary<string, object> dic = new Dictionary<string, object>();
                    dic["threshold"] = (long)value;

                    switch (category)
                    {
                        case 0:
                            dic["category"] = Enum.GetName(typeof(BossCategory), BossCategory.Oni);
                            break;
                        case 1:
                            dic["category"] = Enum.GetName(typeof(BossCategory), BossCategory.Sally);
                            break;
                        case 2:
                            dic["category"] = Enum.GetName(typeof(BossCategory), BossCategory.Brown);
                            break;
                        case 3:
                            dic["category"] = Enum.GetName(typeof(BossCategory), BossCategory.Edward);
                            break;
                        case 4:
                            dic["category"] = Enum.GetName(typeof(BossCategory), BossCategory.Moon);
                            break;
                        case 5:
                            dic["category"] = Enum.GetName(typeof(BossCategory), BossCategory.Cony);
                            break;
                        case 6:
                            dic["category"] = Enum.GetName(typeof(BossCategory), BossCategory.Star);
                            break;
                        case 7:
                            // Slot 7 follows _bossCategory, taken from the loaded boss or
                            // SetBossCategory.
                            if (_bossCategory == BossCategory.Ninja)
                                dic["category"] = Enum.GetName(typeof(BossCategory), BossCategory.Ninja);
                            else if (_bossCategory == BossCategory.Roboot)
                                dic["category"] = Enum.GetName(typeof(BossCategory), BossCategory.Roboot);
                            break;
                        default:
                            Logger.LogError("BossCategory is wrong");
                            dic["category"] = Enum.GetName(typeof(BossCategory), BossCategory.Sally);
                            break;
                    }

                    lstObject.Add(dic);
                }
            }
            category++;
        }

        if (lstObject.Count > 0)
        {
            BossClear bc = Scoreboard.instance.mission as BossClear;
            if (bc != null)
                bc.Read(lstObject);
        }
    }

    /// <summary>
    /// Lists each toggled-on collect category with threshold 0, named by its position in
    /// _inputCollect; with nothing toggled the mission keeps its previous list.
    /// </summary>
    public void OnChangeCollect()
    {
        List<object> lstObject = new List<object>();

        int category = 0;
        foreach (UIToggle input in _inputCollect)
        {
            if (input.value == true)
            {
                Dictionary<string, object> dic = new Dictionary<string, object>();
                // Collect goals carry no count, only the category.
                dic["threshold"] = (long)0;
                dic["category"] = Enum.GetName(typeof(CollectCategory), category);

                lstObject.Add(dic);
            }
            category++;
        }

        if (lstObject.Count > 0)
        {
            Collect bc = Scoreboard.instance.mission as Collect;
            if (bc != null)
                bc.Read(lstObject);
        }

    }

    //  Event for mission types
    string GetSeletedToggleName(int group)
    {
        // Returns the active toggle's object name after its first For, so a toggle named
        // ToggleForBlockClear yields BlockClear. With no For, IndexOf gives -1 and the first two
        // characters are dropped.
        UIToggle toggle = UIToggle.GetActiveToggle(group);
        if (toggle == null)
        {
            Logger.Log("MapToolInfo : Selected toggle is none.");
            return string.Empty;
        }
        string name = toggle.gameObject.name;
        int fromIdx = name.IndexOf("For") + 3;
        name = name.Substring(fromIdx);
        return name;
    }

    /// <summary>
    /// Handles a change in the mission toggle group: parses the selected name as a MissionType,
    /// then adds that mission to the Scoreboard and rebuilds the goal inputs, panels and mission
    /// UI.
    /// </summary>
    public void OnChangeMissionType()
    {
        Logger.Log("MapToolInfo : OnChangeMissionType");

        string name = GetSeletedToggleName(1);
        if (name == string.Empty)
        {
            Logger.Log("MapToolInfo : name is none");
            return;
        }

        // Names that parse to None are rejected before the suppression flag is checked, so the
        // flag stays raised until a valid toggle change arrives.
        MissionType result = (MissionType)EnumHelper.Parse(typeof(MissionType), name);
        if (result == MissionType.None)
        {
            Logger.LogError("Selected toggle name is wrong.");
            return;
        }

        // Set by SelectMissionToggle for a change it made itself; the mission already exists, so
        // it is not added again.
        if (preventChangeMissionTypeEvent)
        {
            preventChangeMissionTypeEvent = false;
            Logger.Log("MapToolInfo : Prevent from calling OnChangeMissionType");
            return;
        }

        // The new mission is added first, so SetMissions and SetUI below work on it.
        Scoreboard.instance.AddMission(result);
        SetMissions(result);
        ArrageMissions(result);

        Scoreboard.instance.mission.SetUI();
    }

    /// <summary>
    /// Reads the group 2 toggle name as a CupCakeCategory and stores it in _controls; changes are
    /// ignored while the option view is hidden, and None is rejected.
    /// </summary>
    public void OnChangeCupCakeCategory()
    {
        if (!_viewSetOption.activeSelf)
        {
            Logger.Log("MapToolInfo : When option view is disabled, can't change cupcake category.");
            return;
        }

        string name = GetSeletedToggleName(2);
        if (name == string.Empty)
        {
            Logger.Log("MapToolInfo : name is none");
            return;
        }

        CupCakeCategory result = (CupCakeCategory)EnumHelper.Parse(typeof(CupCakeCategory), name);
        if (result == CupCakeCategory.None)
        {
            Logger.LogError("Selected toggle name is wrong.");
            return;
        }

        _controls.cupCakeCategory = result;
    }

    /// <summary>
    /// Reads the group 3 toggle: a name ending in All allows changing to every category, one ending
    /// in Two does not, and any other name changes nothing.
    /// </summary>
    public void OnChangeChameleonType()
    {
        if (!_viewSetOption.activeSelf)
        {
            Logger.Log("MapToolInfo : When option view is disabled, can't change chameleon type.");
            return;
        }
            
        string name = GetSeletedToggleName(3);
        if (name == string.Empty)
        {
            Logger.Log("MapToolInfo : name is none");
            return;
        }

        if (name.EndsWith("All"))
        {
            _controls.canChangeToAllCategories = true;
        }
        else if (name.EndsWith("Two"))
        {
            _controls.canChangeToAllCategories = false;
        }
        else
        {
            Logger.Log("MapToolInfo : name is wrong : " + name);
            return;
        }
    }
}
