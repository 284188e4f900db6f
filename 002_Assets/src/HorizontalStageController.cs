/*
 * Manages an ordered list of stage records and keeps a pooled scroll panel, which is positioned
 * along y, in step with it. Pooled items receive their stage data through the panel's callbacks,
 * and scroll targets come from summing per-stage map heights kept in the panel's mapHeightDic.
 * Server messages update shared LPCommon progress fields and trim the list to the open chapter
 * count before the visible items refresh. Read and Write load and save the stage layout as one
 * sequential binary record per stage, so their field order must match exactly; Write then also
 * emits a JSON chapter summary. The list must be filled, through Read or AddStage, before
 * InitStageList or SetUserStageLobbyInfo can do useful work, because both use its count.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MiniJSON;
using UnityEngine;

/// <summary>
/// MonoBehaviour whose static instance is set in Awake and cleared in OnDestroy. Every scroll
/// offset it computes is a negative y for the panel transform, paired with a positive clip offset
/// of the same size.
/// </summary>
public class HorizontalStageController : MonoBehaviour
{
    /// <summary>
    /// Used as the default map height for a blank stage added while fewer than two stages exist,
    /// and as the unscaled fallback height in mapHeightDic for a stage with no maps. Write also
    /// stores it for every map of the stage at position 0.
    /// </summary>
    public static readonly int DEFAULT_HEIGHT_ONE = 6144;
    /// <summary>
    /// Default map height for blank stages added once two or more stages already exist.
    /// </summary>
    public static readonly int DEFAULT_HEIGHT_TWO = 4096;

    /// <summary>
    /// Ordered stage records. After UpdateStageIndex, each entry's index equals its position here,
    /// and the scroll callbacks, mapHeightDic and item lookups rely on that match.
    /// </summary>
    [HideInInspector] public List<HorizontalStageData> _listItems = new List<HorizontalStageData>();

    public GameObject _stageListItem;

    public UIDraggablePanel _scroll;
    public UIPanel _panel;
    public bool _isLevelView = true;

    /// <summary>
    /// Scratch list filled by Write only when isStar is set. It holds the stages at positions 1 to
    /// 3 so they can serve as layout templates.
    /// </summary>
    private List<HorizontalStageData> dataList = new List<HorizontalStageData>();
    /// <summary>
    /// Maps a level number to its slot within its stage's level list. A stage's bonus level maps to
    /// that stage's levelCount, one past its last normal slot. SetUserStageLobbyInfo uses it only
    /// to test whether a level exists.
    /// </summary>
    private Dictionary<int, int> _dicLevel = new Dictionary<int, int>();

    /// <summary>
    /// Screen width divided by 920, set in Awake. It converts map heights and level y distances
    /// into scroll units. For example, a width of 1840 gives 2.0, so a 4096-high map takes 8192
    /// scroll units.
    /// </summary>
    public float curScale;

    /// <summary>
    /// Optional hook that runs first in every UpdatePosition, before the scroll panel and its items
    /// refresh.
    /// </summary>
    public System.Action _updateAction;
    /// <summary>
    /// Read every frame in LateUpdate to decide whether the panel position must be re-sampled.
    /// </summary>
    [SerializeField] private SpringPanel _spring;

    /// <summary>
    /// When true, Write replaces the layout of later stages with copies of the stages at positions
    /// 1 to 3. Nothing shown here sets it.
    /// </summary>
    private bool isStar = false;
    /// <summary>
    /// Highest level number seen by UpdateLevelInfo, starting from 1. It is the last fallback when
    /// picking the selected level.
    /// </summary>
    private int maxLevel;


    public static HorizontalStageController instance { get; private set; }

    private void Awake()
    {
        // The static instance is published first, so other components can reach the controller
        // from their own Start methods.
        instance = this;
        var width = UITools.GetScreenWidth();
        curScale = width / 920f;

        // Scales the whole list by the NGUI root's manual height relative to 1136. A manual height
        // of 1136 gives scale 1, and 1280 gives about 1.127.
        var scale = 1f * UITools.GetNGUIRootManualHeight() / 1136;
        gameObject.transform.localScale = new Vector3(scale, scale, scale);
    }
    
    private void Start()
    {
        // Hooks drag end so the panel is clamped back inside its limits after each drag or
        // auto-scroll.
        _scroll.onDragFinished = OnDragFinished;
    }

    public void LerpPosition()
    {
    }

    public void OnDragFinished(bool isAutoScroll)
    {
        // Gives up when no stage sits under the current scroll point, either because the index is
        // -1 or because it is past the end of the list.
        var index = GetCurrentIndex();
        if (index < 0 || _listItems.Count < index + 1)
            return;

        var data = _listItems[GetCurrentIndex()];

        // The sound plays only for user drags, not for scrolls the panel runs by itself.
        if (!isAutoScroll)
            Speaker.instance.Play(SoundTags.IG_FX_RIFFLE);
        // Items are refreshed before the bounds check, so they match the released position even
        // when no spring-back follows.
        UpdatePosition();

        if (_scroll.mList.Count == 0)
            return;

        float drag_max = 0;
        // The lower limit used below is -drag_min + 25. For example, if getMinY returns 1000,
        // drag_min is 1000 - 0 - 138 + 127 = 989, and the panel is pulled back whenever its y
        // falls below -964.
        float drag_min = _scroll.getMinY() - drag_max - 138 + 127; // hard coding

        var pos = _scroll.transform.localPosition;

        // A y above 0 has been dragged past the top. The panel's spring is disabled, then a
        // SpringPanel animation eases it back to y 0 with strength 10.
        if (pos.y > drag_max)
        {
            pos = new Vector3(pos.x, drag_max, pos.z);
            _scroll.DisableSpring();
            SpringPanel.Begin(_scroll.gameObject, pos, 10, (s) =>
            {

            }, null);
        }
        else if (pos.y < -drag_min + 25)
        {
            // Same spring-back as above, toward the lower limit instead of the top.
            pos = new Vector3(pos.x, -drag_min + 25, pos.z);
            _scroll.DisableSpring();
            SpringPanel.Begin(_scroll.gameObject, pos, 10, (s) =>
            {

            }, null);
        }
    }

    public int GetCount()
    {
        // Null-aware because OnDestroy sets the list to null, unlike GetStageCount.
        return _listItems == null ? 0 : _listItems.Count;
    }

    /// <summary>
    /// Runs in a fixed order: the external hook first, then the scroll panel's own position, then
    /// each visible item, so every item sees the panel's updated position.
    /// </summary>
    public void UpdatePosition()
    {
        if (_updateAction != null)
            _updateAction();

        _scroll.UpdateCurrentPosition();
        UpdateStagePosition();
    }

    public void UpdateStagePosition()
    {
        // The typed foreach casts every pooled entry to HorizontalStage, so an entry of any other
        // type throws InvalidCastException. The same applies to the other typed loops over mList
        // below.
        foreach (HorizontalStage item in _scroll.mList)
            item.OnUpdatePosition();
    }

    public void InitButtonAnim()
    {
        foreach (HorizontalStage item in _scroll.mList)
            item.InitButtonAnim();
    }

    public int GetStageCount()
    {
        return _listItems.Count;
    }

    /// <summary>
    /// Sums GetLevelCount over every stage record. An empty list gives 0.
    /// </summary>
    public int GetLevelCount()
    {
        if (_listItems.Count == 0)
            return 0;

        var count = 0;
        foreach(var stage in _listItems)
        {
            count += stage.GetLevelCount();
        }
        return count;
    }

    public int GetStageIndex(int level)
    {
        // Returns -1 when the level fits no stage or its mode is neither Bonus nor Normal.
        var stageIndex = -1;
        var gameMode = LPCommon.instance.GetGameModeByLevel(level);
        if (gameMode == GameMode.Bonus)
            stageIndex = level - 10001;
        else if (gameMode == GameMode.Normal)
        {
            // A normal level belongs to the first stage whose inclusive range startLevel to
            // endLevel contains it. For example, with ranges 1 to 20 and 21 to 40, level 21
            // returns the second stage's index.
            foreach (var stage in _listItems)
            {
                if (level >= stage.startLevel && level <= stage.endLevel)
                {
                    stageIndex = stage.index;
                    break;
                }
            }
        }
        return stageIndex;
    }

    public int GetCurrentIndex()
    {
        // Asks the panel which cell lies half a cell below the visible top. The panel's y is
        // negated because scrolling down makes it negative. For example, y -500 with CellHeight
        // 400 looks up the cell at 700.
        var index = _scroll.getCurrentIndexByY(-_scroll.transform.localPosition.y + _scroll.CellHeight / 2f);
        return index;
    }

    public HorizontalStageData GetCurrentStageData()
    {
        var index = GetCurrentIndex();
        // Returns null when the list is empty or no cell is under the scroll point.
        if (_listItems.Count <= 0)
        {
            return null;
        }
        return index == -1 ? null : _listItems[index];
    }

    public HorizontalStageData GetCurrentStage()
    {
        var index = GetCurrentIndex();
        return index == -1 ? null : _listItems[index];
    }

    public HorizontalStageData GetStageData(int index)
    {
        // Bounds-checked: any index outside 0 to Count - 1 gives null.
        if (index >= 0 && index < _listItems.Count)
            return _listItems[index];
        return null;
    }

    public void OnDestroy()
    {
        // The list is cleared before its reference is dropped, so any other holder of the same
        // list sees it empty.
        RemoveAll();

        instance = null;
        _stageListItem = null;
        _scroll = null;
        _updateAction = null;
        _panel = null;
        _spring = null;
        _listItems = null;
    }

    /// <summary>
    /// Rebuilds the level-number lookup and maxLevel from the current stage list. It is called from
    /// SetUserStageLobbyInfo after CheckValidStage, so trimmed stages are skipped.
    /// </summary>
    void UpdateLevelInfo()
    {
        maxLevel = 1;
        foreach (var stage in _listItems)
        {
            // Walks only the first levelCount entries of lstLevel, so lstLevel must hold at least
            // that many.
            for(int i = 0; i < stage.levelCount; ++ i)
            {
                var data = stage.lstLevel[i];
                _dicLevel[data.level] = i;
                maxLevel = Mathf.Max(maxLevel, data.level);
            }
            if (stage.bonus != null)
                _dicLevel[stage.bonus.level] = stage.levelCount;
        }
    }

    /// <summary>
    /// Renumbers each record's index to its list position. This must run after any insert, removal
    /// or trim, because mapHeightDic keys, GetStageIndex and the item lookups all use index.
    /// </summary>
    public void UpdateStageIndex()
    {
        for (int i = 0; i < _listItems.Count; ++ i)
        {
            _listItems[i].index = i;
        }
    }

    /// <summary>
    /// Applies the user's progress message in a fixed order: store it globally, trim the stage
    /// list, rebuild level data, update current, last and unlock levels, refresh locks, choose the
    /// selected level, push the message to each stage, then set scroll limits and open functions.
    /// An empty stage list stops everything after the message is stored.
    /// </summary>
    public void SetUserStageLobbyInfo(RES_UserStageLobbyInfo_v244 msg)
    {
        LPCommon.instance.userStageLobbyInfo = msg;

        if (_listItems.Count == 0)
            return;

        CheckValidStage();
        UpdateLevelInfo();

        // curLevelLast changes only when the current level changes, so it keeps the level held
        // before the most recent change.
        if (LPCommon.instance.curLevel != msg.nCurrentLevel)
            LPCommon.instance.curLevelLast = LPCommon.instance.curLevel;

        LPCommon.instance.curLevel = msg.nCurrentLevel;

        // Only the call that runs while _activityFirst is still false can schedule the activity
        // popup, because the flag is set right after. The popup is scheduled only if the current
        // level is at least 8 and the activity list is not empty.
        if (LPCommon.instance.curLevel >= 8 && !LPCommon._activityFirst && LPCommon._activityInfoV236 != null
            && LPCommon._activityInfoV236.activityList != null && LPCommon._activityInfoV236.activityList.Count > 0)
        {
            LPCommon.instance.ActivityEvent = () =>
                PopupManager.instance.ShowPopup<ActivityPopup>(null).SetInfo(LPCommon._activityInfoV236).ignoreEscape = true;
        }
        LPCommon._activityFirst = true;

        int lastLevel = 0;
        // Finds the highest normal level the user has played. For example, keys {3, 7, 10002} give
        // lastLevel 7, because 10002 is above 10000 and skipped.
        foreach (ushort level in msg.levelPlayInfo.Keys)
        {
            //Notes : bonus levels are ignored
            if (level > 10000)
                continue;

            lastLevel = Mathf.Max(level, lastLevel);
        }

        // Suppose an earlier call set lastLevel to 8 when the user had played up to 7. After
        // completing level 8, the highest played key is also 8. The values match, so
        // lastUnlockLevel becomes 9 and lastLevel stays 8. When they differ, lastLevel moves to
        // highest + 1 and lastUnlockLevel is reset to -1.
        if (LPCommon.instance.isSelectedLevelCompleted && LPCommon.instance.lastLevel == lastLevel)
        {
            LPCommon.instance.lastUnlockLevel = lastLevel + 1;
        }
        else
        {
            LPCommon.instance.lastLevel = lastLevel + 1;
            LPCommon.instance.lastUnlockLevel = -1;
        }

        // The server's last unlocked stage is capped at the stage count. For example, 15 with 12
        // stages stores 12.
        LPCommon.instance.lastUnlockStage = (msg.nLastUnlockStage <= _listItems.Count) ? msg.nLastUnlockStage : _listItems.Count;

        foreach (LPUIListItem item in _scroll.mList)
        {
            // Only HorizontalStage items are refreshed; other list item types are skipped here.
            if (item is HorizontalStage)
                (item as HorizontalStage).refreshLock();
        }

        // The selected level is left alone while _advanceProcessState is set. Otherwise the first
        // existing level is chosen from the start-game map id, then lastLevel, then the highest
        // known level.
        if (!LPCommon._advanceProcessState)
        {
            //Notes : if the level has info.
            if (_dicLevel.ContainsKey(LPCommon.instance.startGameInfo.mapID))
            {
                LPCommon.instance.selectedLevel = LPCommon.instance.startGameInfo.mapID;
            }
            else if (_dicLevel.ContainsKey(LPCommon.instance.lastLevel))
            {
                LPCommon.instance.selectedLevel = LPCommon.instance.lastLevel;
            }
            else
            {
                //Notes : max level selected
                LPCommon.instance.selectedLevel = maxLevel;
            }
        }

        // Every stage record gets the same message so it can set its own lock and progress state.
        for (int i = 0; i < _listItems.Count; ++ i)
            _listItems[i].SetUserStageLobbyInfo(msg);

        NewLobbyControl.instance.chapterList.UpdateData();

        // The panel's extra height depends on whether the last stage in the list is the last
        // unlocked one: -1177 when it is, -677 otherwise.
        if (_listItems[_listItems.Count - 1].index == LPCommon.instance.lastUnlockStage)
        {
            _scroll.totalHeightIncrement = -1177;
        }   
        else
            _scroll.totalHeightIncrement = -677;

        // For each kind of function, the Init call runs first, and the Update call runs only when
        // Init returns false.
        if (!FuncOpenHelper.instance.InitShownFunc())
            FuncOpenHelper.instance.UpdateShownFunc();
        if (!FuncOpenHelper.instance.InitOpenedFunc())
            FuncOpenHelper.instance.UpdateNewOpenFunc();
    }

    /// <summary>
    /// Price entries are keyed by 1-based stage number. The stage at position i reads key i + 1,
    /// and stages with no entry keep their current price info. An empty list returns at once.
    /// </summary>
    public void SetStageOpenPriceInfo(RES_StageOpenPriceInfo msg)
    {
        if (_listItems.Count == 0)
            return;

        STAGE_OPEN_PRICEINFO_LIST item = null;
        for(int i = 0; i < _listItems.Count; ++ i)
        {
            if (msg.mapStageOpenPrice.TryGetValue((ushort)(i + 1), out item))
            {
                _listItems[i].SetStageOpenPriceInfo(item);
            }
        }
    }

    /// <summary>
    /// Searches only the currently pooled items, so a stage that isn't present in mList returns
    /// null even if its data exists.
    /// </summary>
    public HorizontalStage getHorizontalStageItem(int index)
    {
        foreach (HorizontalStage item in _scroll.mList)
        {
            if (item._stageData.index == index)
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// Resets the panel to the top before setting it up, so the later scroll target is set from a
    /// known position. Outside the stage tool, items are filled through mCallback and the view
    /// jumps to a level. Inside the tool, Init receives both a fill callback and a save callback,
    /// and the position stays at the top.
    /// </summary>
    public void InitStageList()
    {
        _scroll.transform.localPosition = Vector3.zero;
        _scroll.panel.clipOffset = Vector2.zero;

        if (NewStageLevelTool.instance == null)
        {
            // Init gets no callbacks here; mCallback is assigned right after and fills each item
            // as the panel binds it.
            _scroll.Init(_listItems.Count, curScale, null, null);

            _scroll.mCallback = (item, index) =>
                {
                    // Pool slots past the list's end are left unfilled. The two boolean flags mark
                    // the last and the second-to-last stage.
                    if (index < _listItems.Count)
                    {
                        var hStage = (HorizontalStage)item;
                        if (hStage._controller == null)
                            hStage._controller = this;

                        hStage.SetStageData(_listItems[index], index == _listItems.Count - 1, _isLevelView, false, index == _listItems.Count - 2);

                        // A level-move check runs only after a completed level and outside the
                        // advance process.
                        if (LPCommon.instance.isSelectedLevelCompleted && !LPCommon._advanceProcessState)
                            hStage.CheckMoveLevel();
                    }
                };

            // With no newly unlocked level, the view jumps to the selected level; otherwise it
            // jumps to lastLevel. Both go through GetStageIndex, so the level must map to a valid
            // stage.
            if (LPCommon.instance.lastUnlockLevel == -1)
                SetScrollPosition(GetStageIndex(LPCommon.instance.selectedLevel), LPCommon.instance.selectedLevel, _listItems.Count);
            else
                SetScrollPosition(GetStageIndex(LPCommon.instance.lastLevel), LPCommon.instance.lastLevel, _listItems.Count);
        }
        else
        {
            _scroll.Init(_listItems.Count, curScale,
                (item, index) =>
                {
                    if (index < _listItems.Count)
                    {
                        var hStage = (HorizontalStage)item;
                        if (hStage._controller == null)
                            hStage._controller = this;

                        hStage.SetStageData(_listItems[index], index == _listItems.Count - 1, _isLevelView, false, index == _listItems.Count - 2);

                        if (LPCommon.instance.isSelectedLevelCompleted && !LPCommon._advanceProcessState)
                            hStage.CheckMoveLevel();
                    }
                },
                (item, index) =>
                {
                    // Save callback used by the stage tool: it writes the item's edited state back
                    // into its stage data.
                    if (index < _listItems.Count)
                    {
                        var hStage = (HorizontalStage)item;
                        hStage.SaveStageData();
   
                        if (LPCommon.instance.isSelectedLevelCompleted && !LPCommon._advanceProcessState)
                            hStage.CheckMoveLevel();
                    }
                }
            );
        }

        // The flag is cleared before the click handler runs, so the daily level view opens once
        // per request.
        if (LPCommon._isShowEveryDayLevel)
        {
            LPCommon._isShowEveryDayLevel = false;
            NewLobbyControl.instance.OnEveryDayLevelClick();
        }
    }

    public void ShowTutorial817()
    {
        // The flag is cleared before the tutorial starts, so it can start once per time the flag
        // is set.
        if(LPCommon.instance.isTutorial817Show)
        {
            LPCommon.instance.isTutorial817Show = false;
            TutorialManager.instance.StartTutorial(TutorialManager.TutorialStep.Outside_16, true); //Tutorial817
        }
    }

    /// <summary>
    /// Appends a stage and keeps the panel in step. A record already in the list is ignored. A null
    /// argument makes a blank stage with one default map: the first two blank stages get height
    /// 6144 and "map001", later ones 4096 and "map002".
    /// </summary>
    public void AddStage(HorizontalStageData stageData = null)
    {
        if (_listItems.Contains(stageData))
            return;

        if (stageData == null)
        {
            stageData = new HorizontalStageData();
            var mapData = new MapData();
            mapData.allHeight = (_listItems.Count < 2) ? DEFAULT_HEIGHT_ONE : DEFAULT_HEIGHT_TWO;
            mapData.allWidth = 920;
            mapData.spriteName = (_listItems.Count < 2) ? "map001" :  "map002";
            stageData.lstMap.Add(mapData);
        }

        // Only the stage tool loads intro textures here.
        if (stageData.intro != string.Empty && NewStageLevelTool.instance != null)
        {
            stageData.introTexture = NewStageLevelTool.instance.GetIntroTexture(stageData.intro);
        }

        _listItems.Add(stageData);
        // The record's index is rewritten to its list position, which replaces any index read from
        // the file.
        UpdateStageIndex();

        // The scroll height is the first map's height times curScale. For example, 4096 at scale
        // 1.2 gives 4915.2. A stage with no maps falls back to the unscaled 6144.
        if (stageData.lstMap.Count > 0)
            _scroll.mapHeightDic[stageData.index] = stageData.lstMap[0].allHeight * curScale;
        else
            _scroll.mapHeightDic[stageData.index] = DEFAULT_HEIGHT_ONE;

        // The panel is rebuilt and then repositioned after each single addition, so Read does this
        // once per stage.
        UpdateStage();
        UpdatePosition();
    }

    /// <summary>
    /// Builds a blank stage the same way AddStage does, but inserts it just before the final entry.
    /// For example, with 5 stages it goes in at position 4, and the old last stage moves to 5.
    /// Math.Max keeps the position at 0 for an empty list.
    /// </summary>
    public void InsertStageBeforeComingSoon(HorizontalStageData stageData = null)
    {
        if (_listItems.Contains(stageData))
            return;

        if (stageData == null)
        {
            stageData = new HorizontalStageData();
            var mapData = new MapData();
            mapData.allHeight = (_listItems.Count < 2) ? DEFAULT_HEIGHT_ONE : DEFAULT_HEIGHT_TWO;
            mapData.allWidth = 920;
            mapData.spriteName = (_listItems.Count < 2) ? "map001" : "map002";
            stageData.lstMap.Add(mapData);
        }

        int insertIdx = Mathf.Max(_listItems.Count - 1, 0);
        _listItems.Insert(insertIdx, stageData);
        UpdateStageIndex();

        UpdateStage();
        UpdatePosition();
    }

    /// <summary>
    /// An out-of-range index removes nothing but still refreshes the panel. If the removed stage
    /// was the last one, the view springs to the new last stage. For example, with 4 stages,
    /// removing 3 leaves 3 stages, and GoToPosition(2, 10) runs. Removing index 0 never triggers
    /// that spring.
    /// </summary>
    public void RemoveStage(int index)
    {
        Logger.Log("RemoveStage index = " + index + ", Count = " + _listItems.Count);
        if (index < _listItems.Count)
        {
            _listItems.RemoveAt(index);
            Logger.Log("Removed");
        }

        UpdateStage();
        if (index > 0 && index >= _listItems.Count)
        {
            GoToPosition(_listItems.Count - 1, 10);
        }

        UpdatePosition();
    }

    public void UpdateStage()
    {
        // Rebuilds the pooled items for the current count and scale; the final argument is passed
        // as true.
        _scroll.UpdateItem(_listItems.Count, curScale, true);
    }

    public void UpdateStageByIndex(int index)
    {
        // Indexes at or past the list's end are ignored.
        if (_listItems.Count <= index)
            return;
        _scroll.UpdateItemByIndex(index);
    }

    public void SaveStage()
    {
        _scroll.SaveItem();
    }

    public void RemoveAll()
    {
        _listItems.Clear();
    }

    public void MoveStageLeft(int index)
    {
        // Nothing happens with fewer than two stages or for the first stage. Otherwise the stage
        // swaps places with its left neighbour through remove then insert.
        if (_listItems.Count < 2 || index == 0)
            return;

        var left = index - 1;
        var stage = _listItems[index];
        _listItems.RemoveAt(index);
        _listItems.Insert(left, stage);
        _scroll.UpdateItem();
        UpdatePosition();
    }

    public void MoveStageRight(int index)
    {
        // Nothing happens with fewer than two stages or for the last stage, since it has no right
        // neighbour.
        if (_listItems.Count < 2 || index >= _listItems.Count - 1) 
            return;

        var right = index + 1;
        var stage = _listItems[index];
        _listItems.RemoveAt(index);
        _listItems.Insert(right, stage);
        _scroll.UpdateItem();
        UpdatePosition();
    }

    /// <summary>
    /// Returns the panel y that brings a level into view, as a value of 0 or less. It sums the
    /// heights of earlier stages, then adjusts by the level's role in its stage. curStage must be a
    /// valid index, because GetStageData returns null otherwise and the field reads below would
    /// throw.
    /// </summary>
    private float GetScrollPosByLevel(int curStage, int level)
    {
        float scrollPos = 0;
        for (int i = 0; i < curStage; i++)
        {
            if (_scroll.mapHeightDic.ContainsKey(i))
                scrollPos += _scroll.mapHeightDic[i];
        }
        HorizontalStageData data = GetStageData(curStage);

        // This branch is for a normal level that is not the stage's first. The scaled y distance
        // from the stage's start level to this level is added, then 358 is taken off. For example,
        // with 10240 above, a distance of 500 and scale 1, the result is 10240 + 500 - 358 =
        // 10382, and -10382 is returned.
        if (data.startLevel != level && (data.bonus == null || data.bonus.level != level))
        {
            Vector3 pos1 = Vector3.zero, pos2 = Vector3.zero;
            foreach (var lvlData in data.lstLevel)
            {
                if (data.startLevel == lvlData.level)
                    pos1 = lvlData.pos;
                if (level == lvlData.level)
                    pos2 = lvlData.pos;
            }

            // A zero vector stands for a level that was not found, so a level placed exactly at
            // the origin is treated as missing and adds no distance.
            if (pos1 != Vector3.zero && pos2 != Vector3.zero)
            {
                // Convert.ToInt32 rounds the scaled distance to the nearest whole number.
                scrollPos += System.Convert.ToInt32((pos2.y - pos1.y) * curScale);
            }
            scrollPos -= 308;
            scrollPos -= 50;
        }
        else if (data.startLevel != 1 || (data.bonus != null && data.bonus.level == level))
        {
            if (data.isLocked)
            {
                scrollPos -= 713;
            }
            else if (data.bonus != null && data.bonus.level == level)
            {
                // A bonus view moves past the whole of its own stage, so mapHeightDic must hold an
                // entry for curStage here.
                scrollPos += _scroll.mapHeightDic[curStage];
                scrollPos -= 713;
            }
            else
            {
                scrollPos -= 353;
            }
        }

        // Clamped so the target never goes above the top of the list.
        if (scrollPos < 0)
            scrollPos = 0;

        return -scrollPos;
    }

    public void SetScrollPosition(int curStage, int level, int maxStage = 0)
    {
        float scrollPos = GetScrollPosByLevel(curStage, level);

        // The transform y and the clip offset move together, as a negative y paired with an equal
        // positive offset, so the clipped area matches the content.
        _scroll.transform.localPosition = new Vector2(0, scrollPos);
        _scroll.panel.clipOffset = new Vector2(0, Mathf.Abs(scrollPos));

        UpdatePosition();
    }
    /// <summary>
    /// Selects the type of the view.
    /// False - Stage View
    /// True - Level View
    /// </summary>
    /// <param name="isLevelView">If set to <c>true</c> is level view.</param>
    public void SelectView(bool isLevelView)
    {
        // Stores the mode, rebuilds the items so they redraw in that mode, then refreshes their
        // positions.
        _isLevelView = isLevelView;
        UpdateStage();
        UpdateStagePosition();
    }

    /// <summary>
    /// Trims the list to maxOpenChapter + 1 entries while keeping the final entry. For example,
    /// with 12 stages and maxOpenChapter 8, RemoveRange(8, 3) drops positions 8 to 10 and leaves 0
    /// to 7 plus the old last. A shorter list is not padded; maxOpenChapter is lowered to Count - 1
    /// instead.
    /// </summary>
    public void CheckValidStage()
    {
        if (LPCommon.instance.maxOpenChapter != _listItems.Count - 1)
        {
            var remained = (_listItems.Count - LPCommon.instance.maxOpenChapter - 1);
            if (remained > 0)
            {
                _listItems.RemoveRange(LPCommon.instance.maxOpenChapter, remained);
            }
            LPCommon.instance.maxOpenChapter = _listItems.Count - 1;
        }
        UpdateStageIndex();

        // Needs at least two stages. lastMapID becomes the end level of the entry just before the
        // final one.
        LPCommon.instance.stageInfo.lastMapID = _listItems[_listItems.Count - 2].endLevel;
    }

    /// <summary>
    /// Fills the stage list from the binary StageInfo asset. Mission types come from the
    /// UnifiedMapInfo JSON. The stage tool reads the file under Assets; otherwise the downloaded
    /// asset is used, with the bundled resource as fallback. Only IOException is caught, which
    /// includes EndOfStreamException from a short file.
    /// </summary>
    public void Read()
    {
        Logger.Log("Read");
        TextAsset unifiedMapInfo = LPDownload.instance.Load(LPDownload.eResourceType.MAPDATA, "UnifiedMapInfo") as TextAsset;
        // MiniJSON turns objects into Dictionary<string, object> and arrays into List<object>,
        // which the casts here and below depend on.
        Dictionary<string, object> jsonObj1 = (Dictionary<string, object>)Json.Deserialize(unifiedMapInfo.text);

        object localObj1 = null;
        List<object> levels = null;
        if (jsonObj1.TryGetValue("levels", out localObj1))
        {
            levels = (List<object>)localObj1;
        }

        BinaryReader reader;
        Stream stream = null;
        try
        {
            if(NewStageLevelTool.instance!=null)
            {
                byte[] b = System.IO.File.ReadAllBytes("Assets/Resources/StageData/StageInfo.bytes");
                stream = new MemoryStream(b);
            }
            else
            {
                TextAsset stageInfo = LPDownload.instance.Load(LPDownload.eResourceType.MAPDATA, "StageInfo") as TextAsset;
                if(stageInfo==null)
                {
                    stageInfo = Resources.Load("StageData/StageInfo") as TextAsset;
                }
                stream = new MemoryStream(stageInfo.bytes);
            }

            reader = new BinaryReader(stream);
        }
        catch (IOException e)
        {
            Logger.Log(e.Message + "\n Cannot open file.");
            return;
        }

        try
        {
            // Existing stages are cleared before any record is read, so a read that fails partway
            // leaves only the stages read so far.
            RemoveAll();

            int count = reader.ReadInt32();
            int maxLevel = 0;
            for (int i = 0; i < count; ++i)
            {
                var stage = new HorizontalStageData();
                // Each record is read in the exact order Write writes it. That order is: chapter,
                // title, six colour bytes, intro and index; an optional gate and an optional
                // bonus, each behind a flag; thirteen counted lists; then start and end level.
                stage.chapter = reader.ReadString();
                stage.title = reader.ReadString();
                stage.titleColor.r = reader.ReadByte();
                stage.titleColor.g = reader.ReadByte();
                stage.titleColor.b = reader.ReadByte();
                stage.titleShadow.r = reader.ReadByte();
                stage.titleShadow.g = reader.ReadByte();
                stage.titleShadow.b = reader.ReadByte();
                stage.intro = reader.ReadString();
                stage.index = reader.ReadInt32();

                bool existGate = reader.ReadBoolean();
                if (existGate)
                {
                    var gateData = new GateData();
                    gateData.spriteName = reader.ReadString();
                    gateData.pos.x = reader.ReadSingle();
                    gateData.pos.y = reader.ReadSingle();
                    gateData.pos.z = reader.ReadSingle();
                    gateData.depth = reader.ReadInt32();
                    gateData.value = reader.ReadSingle();
                    stage.gate = gateData;
                }

                bool existBonus = reader.ReadBoolean();
                if (existBonus)
                {
                    var bonusData = new BonusData();
                    bonusData.level = reader.ReadInt32();
                    bonusData.spriteName = reader.ReadString();
                    bonusData.pos.x = reader.ReadSingle();
                    bonusData.pos.y = reader.ReadSingle();
                    bonusData.pos.z = reader.ReadSingle();
                    bonusData.rotate.x = reader.ReadSingle();
                    bonusData.rotate.y = reader.ReadSingle();
                    bonusData.rotate.z = reader.ReadSingle();
                    bonusData.depth = reader.ReadInt32();
                    bonusData.flip = (UISprite.Flip)reader.ReadInt32();
                    bonusData.direction = (HorizontalBonus.RoadDirection)reader.ReadInt32();
                    stage.bonus = bonusData;
                }

                int countLevel = reader.ReadInt32();
                for (int j = 0; j < countLevel; ++j)
                {
                    var lvlData = new LevelData();
                    lvlData.level = reader.ReadInt32();

                    // JSON level entries are 1-based: level n reads entry n - 1. Any failure, such
                    // as a missing key, a bad cast or an unknown condition name, is logged and
                    // leaves the type at its default. A level number past the JSON array's end
                    // skips the lookup.
                    if(levels!=null && levels.Count >= lvlData.level)
                    {
                        try
                        {
                            Dictionary<string, object> jsonLevel = (Dictionary<string, object>)levels[lvlData.level-1];
                            string conditionName = (string)jsonLevel["condition"];
                            lvlData.type = (MissionType)EnumHelper.Parse(typeof(MissionType),conditionName);
                        }
                        catch(Exception)
                        {
                            Logger.Log ("levelData.level = "+lvlData.level +", levelData.type = "+ lvlData.type);
                        }
                    }
                    lvlData.spriteName = reader.ReadString();
                    lvlData.pos.x = reader.ReadSingle();
                    lvlData.pos.y = reader.ReadSingle();
                    lvlData.pos.z = reader.ReadSingle();
                    lvlData.depth = reader.ReadInt32();
                    lvlData.value = reader.ReadSingle();
                    stage.lstLevel.Add(lvlData);
                }

                countLevel = reader.ReadInt32();
                for (int j = 0; j < countLevel; ++j)
                {
                    RoadData rdata = new RoadData();
                    rdata.category = reader.ReadInt32();
                    rdata.prefix = reader.ReadString();
                    rdata.pos.x = reader.ReadSingle();
                    rdata.pos.y = reader.ReadSingle();
                    rdata.pos.z = reader.ReadSingle();
                    rdata.width = reader.ReadSingle();
                    stage.lstRoad.Add(rdata);
                }

                countLevel = reader.ReadInt32();
                for (int j = 0; j < countLevel; ++j)
                {
                    DecoData deco = new DecoData();
                    deco.spriteName = reader.ReadString();
                    deco.pos.x = reader.ReadSingle();
                    deco.pos.y = reader.ReadSingle();
                    deco.pos.z = reader.ReadSingle();
                    deco.scale.x = reader.ReadSingle();
                    deco.scale.y = reader.ReadSingle();
                    deco.scale.z = reader.ReadSingle();
                    deco.rotate.x = reader.ReadSingle();
                    deco.rotate.y = reader.ReadSingle();
                    deco.rotate.z = reader.ReadSingle();
                    deco.depth = reader.ReadInt32();
                    deco.flip = (UISprite.Flip)reader.ReadInt32();
                    stage.lstDeco.Add(deco);
                }

                countLevel = reader.ReadInt32();
                for (int j = 0; j < countLevel; ++j)
                {
                    DecoData deco = new DecoData();
                    deco.spriteName = reader.ReadString();
                    deco.pos.x = reader.ReadSingle();
                    deco.pos.y = reader.ReadSingle();
                    deco.pos.z = reader.ReadSingle();
                    deco.scale.x = reader.ReadSingle();
                    deco.scale.y = reader.ReadSingle();
                    deco.scale.z = reader.ReadSingle();
                    deco.rotate.x = reader.ReadSingle();
                    deco.rotate.y = reader.ReadSingle();
                    deco.rotate.z = reader.ReadSingle();
                    deco.depth = reader.ReadInt32();
                    deco.flip = (UISprite.Flip)reader.ReadInt32();
                    stage.lstBG.Add(deco);
                }

                countLevel = reader.ReadInt32();
                for (int j = 0; j < countLevel; ++j)
                {
                    DecoData deco = new DecoData();
                    deco.spriteName = reader.ReadString();
                    deco.pos.x = reader.ReadSingle();
                    deco.pos.y = reader.ReadSingle();
                    deco.pos.z = reader.ReadSingle();
                    deco.scale.x = reader.ReadSingle();
                    deco.scale.y = reader.ReadSingle();
                    deco.scale.z = reader.ReadSingle();
                    deco.rotate.x = reader.ReadSingle();
                    deco.rotate.y = reader.ReadSingle();
                    deco.rotate.z = reader.ReadSingle();
                    deco.depth = reader.ReadInt32();
                    deco.flip = (UISprite.Flip)reader.ReadInt32();
                    stage.lstIntroDeco.Add(deco);
                }

                countLevel = reader.ReadInt32();
                for (int j = 0; j < countLevel; ++j)
                {
                    AniData ani = new AniData();
                    ani.spriteName = reader.ReadString();
                    ani.pos.x = reader.ReadSingle();
                    ani.pos.y = reader.ReadSingle();
                    ani.pos.z = reader.ReadSingle();
                    ani.scale.x = reader.ReadSingle();
                    ani.scale.y = reader.ReadSingle();
                    ani.scale.z = reader.ReadSingle();
                    ani.rotate.x = reader.ReadSingle();
                    ani.rotate.y = reader.ReadSingle();
                    ani.rotate.z = reader.ReadSingle();
                    ani.depth = reader.ReadInt32();
                    ani.flip = (UISprite.Flip)reader.ReadInt32();
                    ani.aniState = reader.ReadString();
                    ani.pivot = (UIWidget.Pivot)reader.ReadInt32();
                    ani.speed = reader.ReadSingle();
                    stage.lstAni.Add(ani);
                }

                countLevel = reader.ReadInt32();
                for (int j = 0; j < countLevel; ++j)
                {
                    AniData ani = new AniData();
                    ani.spriteName = reader.ReadString();
                    ani.pos.x = reader.ReadSingle();
                    ani.pos.y = reader.ReadSingle();
                    ani.pos.z = reader.ReadSingle();
                    ani.scale.x = reader.ReadSingle();
                    ani.scale.y = reader.ReadSingle();
                    ani.scale.z = reader.ReadSingle();
                    ani.rotate.x = reader.ReadSingle();
                    ani.rotate.y = reader.ReadSingle();
                    ani.rotate.z = reader.ReadSingle();
                    ani.depth = reader.ReadInt32();
                    ani.flip = (UISprite.Flip)reader.ReadInt32();
                    ani.aniState = reader.ReadString();
                    ani.pivot = (UIWidget.Pivot)reader.ReadInt32();
                    ani.speed = reader.ReadSingle();
                    stage.lstIntroAni.Add(ani);
                }

                countLevel = reader.ReadInt32();
                for (int j = 0; j < countLevel; ++j)
                {
                    SpriteData data = new SpriteData();
                    data.spriteName = reader.ReadString();
                    data.pos.x = reader.ReadSingle();
                    data.pos.y = reader.ReadSingle();
                    data.pos.z = reader.ReadSingle();
                    data.scale.x = reader.ReadSingle();
                    data.scale.y = reader.ReadSingle();
                    data.scale.z = reader.ReadSingle();
                    data.rotate.x = reader.ReadSingle();
                    data.rotate.y = reader.ReadSingle();
                    data.rotate.z = reader.ReadSingle();
                    data.depth = reader.ReadInt32();
                    data.flip = (UISprite.Flip)reader.ReadInt32();
                    data.fps = reader.ReadInt32();
                    stage.lstSprite.Add(data);
                }

                countLevel = reader.ReadInt32();
                for (int j = 0; j < countLevel; ++j)
                {
                    SpriteData data = new SpriteData();
                    data.spriteName = reader.ReadString();
                    data.pos.x = reader.ReadSingle();
                    data.pos.y = reader.ReadSingle();
                    data.pos.z = reader.ReadSingle();
                    data.scale.x = reader.ReadSingle();
                    data.scale.y = reader.ReadSingle();
                    data.scale.z = reader.ReadSingle();
                    data.rotate.x = reader.ReadSingle();
                    data.rotate.y = reader.ReadSingle();
                    data.rotate.z = reader.ReadSingle();
                    data.depth = reader.ReadInt32();
                    data.flip = (UISprite.Flip)reader.ReadInt32();
                    data.fps = reader.ReadInt32();
                    stage.lstIntroSprite.Add(data);
                }

                countLevel = reader.ReadInt32();
                for (int j = 0; j < countLevel; ++j)
                {
                    BalloonData balloon = new BalloonData();
                    balloon.spriteName = reader.ReadString();
                    balloon.pos.x = reader.ReadSingle();
                    balloon.pos.y = reader.ReadSingle();
                    balloon.pos.z = reader.ReadSingle();
                    balloon.scale.x = reader.ReadSingle();
                    balloon.scale.y = reader.ReadSingle();
                    balloon.scale.z = reader.ReadSingle();
                    balloon.rotate.x = reader.ReadSingle();
                    balloon.rotate.y = reader.ReadSingle();
                    balloon.rotate.z = reader.ReadSingle();
                    balloon.depth = reader.ReadInt32();
                    balloon.flip = (UISprite.Flip)reader.ReadInt32();
                    balloon.width = reader.ReadInt32();
                    balloon.height = reader.ReadInt32();
                    balloon.text = reader.ReadString();
                    balloon.size = reader.ReadInt32();
                    stage.lstBalloon.Add(balloon);
                }

                countLevel = reader.ReadInt32();
                for (int j = 0; j < countLevel; ++j)
                {
                    BalloonData balloon = new BalloonData();
                    balloon.spriteName = reader.ReadString();
                    balloon.pos.x = reader.ReadSingle();
                    balloon.pos.y = reader.ReadSingle();
                    balloon.pos.z = reader.ReadSingle();
                    balloon.scale.x = reader.ReadSingle();
                    balloon.scale.y = reader.ReadSingle();
                    balloon.scale.z = reader.ReadSingle();
                    balloon.rotate.x = reader.ReadSingle();
                    balloon.rotate.y = reader.ReadSingle();
                    balloon.rotate.z = reader.ReadSingle();
                    balloon.depth = reader.ReadInt32();
                    balloon.flip = (UISprite.Flip)reader.ReadInt32();
                    balloon.width = reader.ReadInt32();
                    balloon.height = reader.ReadInt32();
                    balloon.text = reader.ReadString();
                    balloon.size = reader.ReadInt32();
                    stage.lstIntroBalloon.Add(balloon);
                }

                countLevel = reader.ReadInt32();
                for (int j = 0; j < countLevel; ++j)
                {
                    MapData map = new MapData();
                    map.spriteName = reader.ReadString();
                    map.pos.x = reader.ReadSingle();
                    map.pos.y = reader.ReadSingle();
                    map.pos.z = reader.ReadSingle();
                    map.scale.x = reader.ReadSingle();
                    map.scale.y = reader.ReadSingle();
                    map.scale.z = reader.ReadSingle();
                    map.rotate.x = reader.ReadSingle();
                    map.rotate.y = reader.ReadSingle();
                    map.rotate.z = reader.ReadSingle();
                    map.depth = reader.ReadInt32();
                    map.allHeight = reader.ReadInt32();
                    map.allWidth = reader.ReadInt32();
                    map.flip = (UISprite.Flip)reader.ReadInt32();
                    stage.lstMap.Add(map);
                }


                countLevel = reader.ReadInt32();
                for (int j = 0; j < countLevel; ++j)
                {
                    EffectData effect = new EffectData();
                    effect._effectName = reader.ReadString();
                    effect.pos.x = reader.ReadSingle();
                    effect.pos.y = reader.ReadSingle();
                    effect.pos.z = reader.ReadSingle();
                    effect.scale.x = reader.ReadSingle();
                    effect.scale.y = reader.ReadSingle();
                    effect.scale.z = reader.ReadSingle();
                    effect.rotate.x = reader.ReadSingle();
                    effect.rotate.y = reader.ReadSingle();
                    effect.rotate.z = reader.ReadSingle();

                    effect.depth = reader.ReadInt32();
                    effect.flip = (UISprite.Flip)reader.ReadInt32();
                    stage.lstEffect.Add(effect);
                }

                stage.startLevel = reader.ReadInt32();
                stage.endLevel = reader.ReadInt32();               

                if (NewStageLevelTool.instance == null)
                {
                    // Outside the stage tool, the record whose chapter text is "4000" goes to
                    // BeerParkController instead of the list. It does not count toward maxLevel.
                    if (stage.chapter.ToString() == 4000.ToString())
                    {
                        BeerParkController.horizontalStageData = stage;
                        continue;
                    }
                }

                // maxLevel tracks the highest end level among added stages only.
                AddStage(stage);
                maxLevel = Mathf.Max(maxLevel, stage.endLevel);
            }

            UpdateStageIndex();
            // lastMapID is set here from the highest end level, then reset by CheckValidStage when
            // lobby info arrives.
            LPCommon.instance.stageInfo.lastMapID = maxLevel;
            //Notes : status display+
            if (NewStageLevelTool.instance)
                NewStageLevelTool.instance.history = "Load is succeeded.";
        }
        catch (IOException e)
        {
            if (NewStageLevelTool.instance)
                NewStageLevelTool.instance.history = "[FF0000]" + "Load is failed.";
            Logger.Log(e.Message + "\n Cannot read from file.");
            return;
        }

        // The reader is closed only on a successful read; the error path returns first.
        reader.Close();
        Logger.Log("Read Done");
    }


    /// <summary>
    /// Writes every stage in the record layout Read expects to the StageInfo file under Assets,
    /// overwriting it through FileMode.Create, then writes the JSON chapter summary. A null stage
    /// entry is written as four zero Int32 values.
    /// </summary>
    public void Write()
    {
        Logger.Log("Write");
        BinaryWriter bw;
        try
        {
            bw = new BinaryWriter(new FileStream(@"Assets/Resources/StageData/StageInfo.bytes", FileMode.Create));
        }
        catch (IOException e)
        {
            Logger.Log(e.Message + "\n Cannot create file.");
            return;
        }

        try
        {
            int count = GetStageCount();
            bw.Write(count);
            dataList.Clear();
            if (isStar)
            {
                // Stages at positions 1 to 3 become the templates for the replacement below.
                for (int i = 1; i < 4; i++)
                {
                    dataList.Add(GetStageData(i));
                }
            }
            for (int i = 0; i < count; ++i)
            {
                var stage = GetStageData(i);
                // With isStar set, stages past position 3, except chapters "4000" and "100", are
                // written using a template's layout. Up to 11 the template is (i - 1) % 3, after
                // that (i - 2) % 3. For example, 4 uses template 0, 5 uses 1, and 12 uses 1.
                if (isStar && i > 3 && !stage.chapter.Equals("4000") && !stage.chapter.Equals("100"))
                {
                    HorizontalStageData newData = null;
                    if (i <= 11)
                        newData = dataList[(i - 1) % 3];
                    else
                        newData = dataList[(i - 2) % 3];

                    // The template object itself is overwritten with this stage's identity, levels
                    // and intro content, and written at once. The next reuse of the same template
                    // overwrites it again. The stage must have a bonus, and the template needs at
                    // least as many level entries as the stage.
                    newData.chapter = stage.chapter;
                    Debug.Log("data.bonus.level = " + stage.bonus.level);
                    newData.bonus.level = stage.bonus.level;
                    newData.endLevel = stage.endLevel;
                    newData.startLevel = stage.startLevel;
                    newData.coinCost = stage.coinCost;
                    for (int j = 0; j < stage.lstLevel.Count; j++)
                    {
                        newData.lstLevel[j].level = stage.lstLevel[j].level;
                    }
                    newData.title = stage.title;
                    newData.index = stage.index;
                    newData.intro = stage.intro;
                    newData.lstIntroAni = stage.lstIntroAni;
                    newData.lstIntroBalloon = stage.lstIntroBalloon;
                    newData.lstIntroDeco = stage.lstIntroDeco;
                    newData.lstIntroSprite = stage.lstIntroSprite;
                    stage = newData;
                }

                if (stage != null)
                {
                    bw.Write(stage.chapter);
                    bw.Write(stage.title);
                    bw.Write(stage.titleColor.r);
                    bw.Write(stage.titleColor.g);
                    bw.Write(stage.titleColor.b);
                    bw.Write(stage.titleShadow.r);
                    bw.Write(stage.titleShadow.g);
                    bw.Write(stage.titleShadow.b);
                    bw.Write(stage.intro);
                    bw.Write(stage.index);

                    bool existGate = (stage.gate != null);
                    bw.Write(existGate);
                    if (existGate)
                    {
                        var gateData = stage.gate;
                        bw.Write(gateData.spriteName);
                        bw.Write(gateData.pos.x);
                        bw.Write(gateData.pos.y);
                        bw.Write(gateData.pos.z);
                        bw.Write(gateData.depth);
                        bw.Write(gateData.value);
                    }

                    bool existBonus = (stage.bonus != null);
                    bw.Write(existBonus);
                    if (existBonus)
                    {
                        var bonusData = stage.bonus;
                        // The bonus level field is written as 10000 plus the chapter parsed as an
                        // integer, so the chapter must parse. For example, chapter "5" writes
                        // 10005, and Read loads that back as the bonus level.
                        var chapter = 10000 + int.Parse(stage.chapter);
                        bw.Write(chapter);
                        bw.Write(bonusData.spriteName);
                        bw.Write(bonusData.pos.x);
                        bw.Write(bonusData.pos.y);
                        bw.Write(bonusData.pos.z);
                        bw.Write(bonusData.rotate.x);
                        bw.Write(bonusData.rotate.y);
                        bw.Write(bonusData.rotate.z);
                        bw.Write(bonusData.depth);
                        bw.Write((int)bonusData.flip);
                        bw.Write((int)bonusData.direction);
                    }

                    bw.Write(stage.lstLevel.Count);
                    for (int j = 0; j < stage.lstLevel.Count; ++j)
                    {
                        var lvlData = stage.lstLevel[j];
                        bw.Write(lvlData.level);
                        bw.Write(lvlData.spriteName);
                        bw.Write(lvlData.pos.x);
                        bw.Write(lvlData.pos.y);
                        bw.Write(lvlData.pos.z);
                        bw.Write(lvlData.depth);
                        bw.Write(lvlData.value);
                    }

                    bw.Write(stage.lstRoad.Count);
                    for (int j = 0; j < stage.lstRoad.Count; ++j)
                    {
                        var rdata = stage.lstRoad[j];
                        bw.Write(rdata.category);
                        bw.Write(rdata.prefix);
                        bw.Write(rdata.pos.x);
                        bw.Write(rdata.pos.y);
                        bw.Write(rdata.pos.z);
                        bw.Write(rdata.width);
                    }

                    bw.Write(stage.lstDeco.Count);
                    for (int j = 0; j < stage.lstDeco.Count; ++j)
                    {
                        var deco = stage.lstDeco[j];
                        bw.Write(deco.spriteName);
                        bw.Write(deco.pos.x);
                        bw.Write(deco.pos.y);
                        bw.Write(deco.pos.z);
                        bw.Write(deco.scale.x);
                        bw.Write(deco.scale.y);
                        bw.Write(deco.scale.z);
                        bw.Write(deco.rotate.x);
                        bw.Write(deco.rotate.y);
                        bw.Write(deco.rotate.z);
                        bw.Write(deco.depth);
                        bw.Write((int)deco.flip);
                    }

                    bw.Write(stage.lstBG.Count);
                    for (int j = 0; j < stage.lstBG.Count; ++j)
                    {
                        var deco = stage.lstBG[j];
                        bw.Write(deco.spriteName);
                        bw.Write(deco.pos.x);
                        bw.Write(deco.pos.y);
                        bw.Write(deco.pos.z);
                        bw.Write(deco.scale.x);
                        bw.Write(deco.scale.y);
                        bw.Write(deco.scale.z);
                        bw.Write(deco.rotate.x);
                        bw.Write(deco.rotate.y);
                        bw.Write(deco.rotate.z);
                        bw.Write(deco.depth);
                        bw.Write((int)deco.flip);
                    }

                    bw.Write(stage.lstIntroDeco.Count);
                    for (int j = 0; j < stage.lstIntroDeco.Count; ++j)
                    {
                        var deco = stage.lstIntroDeco[j];
                        bw.Write(deco.spriteName);
                        bw.Write(deco.pos.x);
                        bw.Write(deco.pos.y);
                        bw.Write(deco.pos.z);
                        bw.Write(deco.scale.x);
                        bw.Write(deco.scale.y);
                        bw.Write(deco.scale.z);
                        bw.Write(deco.rotate.x);
                        bw.Write(deco.rotate.y);
                        bw.Write(deco.rotate.z);
                        bw.Write(deco.depth);
                        bw.Write((int)deco.flip);
                    }

                    bw.Write(stage.lstAni.Count);
                    for (int j = 0; j < stage.lstAni.Count; ++j)
                    {
                        var ani = stage.lstAni[j];
                        bw.Write(ani.spriteName);
                        bw.Write(ani.pos.x);
                        bw.Write(ani.pos.y);
                        bw.Write(ani.pos.z);
                        bw.Write(ani.scale.x);
                        bw.Write(ani.scale.y);
                        bw.Write(ani.scale.z);
                        bw.Write(ani.rotate.x);
                        bw.Write(ani.rotate.y);
                        bw.Write(ani.rotate.z);
                        bw.Write(ani.depth);
                        bw.Write((int)ani.flip);
                        bw.Write(ani.aniState);
                        bw.Write((int)ani.pivot);
                        bw.Write(ani.speed);
                    }

                    bw.Write(stage.lstIntroAni.Count);
                    for (int j = 0; j < stage.lstIntroAni.Count; ++j)
                    {
                        var ani = stage.lstIntroAni[j];
                        bw.Write(ani.spriteName);
                        bw.Write(ani.pos.x);
                        bw.Write(ani.pos.y);
                        bw.Write(ani.pos.z);
                        bw.Write(ani.scale.x);
                        bw.Write(ani.scale.y);
                        bw.Write(ani.scale.z);
                        bw.Write(ani.rotate.x);
                        bw.Write(ani.rotate.y);
                        bw.Write(ani.rotate.z);
                        bw.Write(ani.depth);
                        bw.Write((int)ani.flip);
                        bw.Write(ani.aniState);
                        bw.Write((int)ani.pivot);
                        bw.Write(ani.speed);
                    }

                    bw.Write(stage.lstSprite.Count);
                    for (int j = 0; j < stage.lstSprite.Count; ++j)
                    {
                        var data = stage.lstSprite[j];
                        bw.Write(data.spriteName);
                        bw.Write(data.pos.x);
                        bw.Write(data.pos.y);
                        bw.Write(data.pos.z);
                        bw.Write(data.scale.x);
                        bw.Write(data.scale.y);
                        bw.Write(data.scale.z);
                        bw.Write(data.rotate.x);
                        bw.Write(data.rotate.y);
                        bw.Write(data.rotate.z);
                        bw.Write(data.depth);
                        bw.Write((int)data.flip);
                        bw.Write(data.fps);
                    }
                    bw.Write(stage.lstIntroSprite.Count);
                    for (int j = 0; j < stage.lstIntroSprite.Count; ++j)
                    {
                        var data = stage.lstIntroSprite[j];
                        bw.Write(data.spriteName);
                        bw.Write(data.pos.x);
                        bw.Write(data.pos.y);
                        bw.Write(data.pos.z);
                        bw.Write(data.scale.x);
                        bw.Write(data.scale.y);
                        bw.Write(data.scale.z);
                        bw.Write(data.rotate.x);
                        bw.Write(data.rotate.y);
                        bw.Write(data.rotate.z);
                        bw.Write(data.depth);
                        bw.Write((int)data.flip);
                        bw.Write(data.fps);
                    }

                    bw.Write(stage.lstBalloon.Count);
                    for (int j = 0; j < stage.lstBalloon.Count; ++j)
                    {
                        var balloon = stage.lstBalloon[j];
                        bw.Write(balloon.spriteName);
                        bw.Write(balloon.pos.x);
                        bw.Write(balloon.pos.y);
                        bw.Write(balloon.pos.z);
                        bw.Write(balloon.scale.x);
                        bw.Write(balloon.scale.y);
                        bw.Write(balloon.scale.z);
                        bw.Write(balloon.rotate.x);
                        bw.Write(balloon.rotate.y);
                        bw.Write(balloon.rotate.z);
                        bw.Write(balloon.depth);
                        bw.Write((int)balloon.flip);
                        bw.Write(balloon.width);
                        bw.Write(balloon.height);
                        bw.Write(balloon.text);
                        bw.Write(balloon.size);
                    }

                    bw.Write(stage.lstIntroBalloon.Count);
                    for (int j = 0; j < stage.lstIntroBalloon.Count; ++j)
                    {
                        var balloon = stage.lstIntroBalloon[j];
                        bw.Write(balloon.spriteName);
                        bw.Write(balloon.pos.x);
                        bw.Write(balloon.pos.y);
                        bw.Write(balloon.pos.z);
                        bw.Write(balloon.scale.x);
                        bw.Write(balloon.scale.y);
                        bw.Write(balloon.scale.z);
                        bw.Write(balloon.rotate.x);
                        bw.Write(balloon.rotate.y);
                        bw.Write(balloon.rotate.z);
                        bw.Write(balloon.depth);
                        bw.Write((int)balloon.flip);
                        bw.Write(balloon.width);
                        bw.Write(balloon.height);
                        bw.Write(balloon.text);
                        bw.Write(balloon.size);
                    }

                    bw.Write(stage.lstMap.Count);
                    for (int j = 0; j < stage.lstMap.Count; ++j)
                    {
                        var map = stage.lstMap[j];
                        bw.Write(map.spriteName);
                        bw.Write(map.pos.x);
                        bw.Write(map.pos.y);
                        bw.Write(map.pos.z);
                        bw.Write(map.scale.x);
                        bw.Write(map.scale.y);
                        bw.Write(map.scale.z);
                        bw.Write(map.rotate.x);
                        bw.Write(map.rotate.y);
                        bw.Write(map.rotate.z);
                        bw.Write(map.depth);
                        // Every map of the stage at position 0 is saved with height 6144, whatever
                        // its stored height. Other stages keep their own heights.
                        bw.Write(i == 0 ? DEFAULT_HEIGHT_ONE : map.allHeight);
                        bw.Write(map.allWidth);
                        bw.Write((int)map.flip);
                    }

                    bw.Write(stage.lstEffect.Count);
                    for (int j = 0; j < stage.lstEffect.Count; ++j)
                    {
                        var effect = stage.lstEffect[j];
                        bw.Write(effect._effectName);
                        bw.Write(effect.pos.x);
                        bw.Write(effect.pos.y);
                        bw.Write(effect.pos.z);
                        bw.Write(effect.scale.x);
                        bw.Write(effect.scale.y);
                        bw.Write(effect.scale.z);
                        bw.Write(effect.rotate.x);
                        bw.Write(effect.rotate.y);
                        bw.Write(effect.rotate.z);
                        bw.Write(effect.depth);
                        bw.Write((int)effect.flip);
                    }

                    bw.Write(stage.startLevel);
                    bw.Write(stage.endLevel);
                }
                else
                {
                    bw.Write(0);
                    bw.Write(0);
                    bw.Write(0);
                    bw.Write(0);
                }
            }
            //Notes : status display+
            if (NewStageLevelTool.instance)
                NewStageLevelTool.instance.history = "Save is succeeded.";
            Logger.Log("Succeeded in saving files!!!!!");
        }
        catch (IOException e)
        {
            //Notes : status display+
            if (NewStageLevelTool.instance)
                NewStageLevelTool.instance.history = "[FF0000]" + "Save is failed.";
            Logger.Log(e.Message + "\n Cannot write to file.");
            return;
        }
        // The writer is closed, and the JSON summary written, only when the binary write
        // succeeded.
        bw.Close();

        WriteUnifiedLobbyInfo();
    }

    public string GetVersion()
    {
        DateTime now = DateTime.Now;
        // A six-digit string of the local date as two-digit year, month and day, used as the JSON
        // version.
        string version = now.ToString("yyMMdd");
        return version;
    }

    /// <summary>
    /// Writes version plus one chapter object per stage, excluding the final stage. For example, 10
    /// stages give 9 chapters. Each chapter carries its number (index + 1), its start and end
    /// level, and its bonus level, or 0 when it has none. The file is overwritten, and only
    /// IOException is caught.
    /// </summary>
    private void WriteUnifiedLobbyInfo()
    {
        var version = GetVersion();
        try
        {
            string fileName;
            string fullPath;

            var jolevels = new Dictionary<string, object>();

            jolevels["version"] = version;

            int count = Mathf.Max(GetStageCount() - 1, 0);
            List<object> levels = new List<object>();
            for (int i = 0; i < count; ++i)
            {
                var stage = GetStageData(i);

                var level = new Dictionary<string, object>();
                level["chapter"] = stage.index + 1;
                level["start"] = stage.startLevel;
                level["end"] = stage.endLevel;
                level["bonus"] = stage.bonus == null ? 0 : stage.bonus.level;
                levels.Add (level);
            }

            jolevels["chapters"] = levels;

            fileName="UnifiedLobbyInfo.txt";
            fullPath = "Assets/Resources/StageData/"+fileName;
            var jsonText = Json.Serialize(jolevels);
            StreamWriter file = System.IO.File.CreateText(fullPath);
            file.Write(jsonText);
            file.Close();
        }
        catch (IOException e)
        {
            Logger.Log(e.Message + "\n Cannot write to file.");
        }
    }

    public void OnPlayArrowSound()
    {
        Logger.Log("OnPlayArrowSound");
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
    }

    public bool IsLocked(int index)
    {
        // Indexes at or past the list's end count as unlocked.
        if (_listItems.Count <= index)
            return false;
        return _listItems[index].isLocked;
    }

    /// <summary>
    /// Gos to position.
    /// </summary>
    /// <param name="index">Index.</param>
    /// <param name="strength">Strength.</param>
    /// <param name="next">Next.</param>
    public void GoToPosition(int index, float strength, System.Action next = null)
    {
        // Scrolls so the given stage's top sits 713 units below its usual place. For example, for
        // index 2 with heights 6144 and 4096 above, the target y is -(10240 - 713) = -9527. Index
        // 0 gives y 713. Input is disabled during the spring and turned back on when it completes.
        index = Mathf.Clamp(index, 0, _listItems.Count - 1);
        var targetPos = _scroll.transform.localPosition;
        float stageHeight = 0;
        for (int i = 0; i < index; ++i)
        {
            if (_scroll.mapHeightDic.ContainsKey(i))
                stageHeight += _scroll.mapHeightDic[i];
        }

        stageHeight -= 713;

        targetPos.y = -stageHeight;
        // Both coordinates are rounded so the panel comes to rest on whole units.
        targetPos.x = Mathf.Round(targetPos.x);
        targetPos.y = Mathf.Round(targetPos.y);

        if(LobbyUIControl.instance != null)
        {
            LobbyUIControl.instance.SetInputEnabled(false, true);
        }

        SpringPanel.Begin(_scroll.gameObject, targetPos, strength, (s) =>
            {
                if(LobbyUIControl.instance != null)
                {
                    LobbyUIControl.instance.SetInputEnabled(true, true);
                }
                // After the spring completes, items are refreshed before the continuation runs.
                // Clearing next keeps the same delegate from running again.
                UpdatePosition();
                if (next != null)
                {
                    next();
                }
                next = null;
            }, null);
    }

    /// <summary>
    /// Gos to position.
    /// </summary>
    /// <param name="stage">Stage.</param>
    /// <param name="level">Level.</param>
    /// <param name="strength">Strength.</param>
    /// <param name="next">Next.</param>
    public void GoToPosition(int stage, int level, float strength, System.Action next = null)
    {
        // Springs to the same target SetScrollPosition would jump to, keeping the current x.
        // Unlike the stage overload, this one leaves input enabled.
        var scrollPos = GetScrollPosByLevel(stage, level);
        var targetPos = _scroll.transform.localPosition;
        targetPos.y = scrollPos;

        SpringPanel.Begin(_scroll.gameObject, targetPos, strength, (s) =>
            {
                UpdatePosition();
                if (next != null)
                {
                    next();
                }
                next = null;
            }, null);
    }

    public void GotoGate(int index, System.Action next)
    {
        // Every pooled item showing that stage index is asked to run the gate sequence with the
        // same continuation.
        foreach (HorizontalStage item in _scroll.mList)
        {
            if (item.GetStageData().index == index)
            {
                item.GotoGate(next);
            }
        }
    }

    private void LateUpdate()
    {
        // While a spring animation runs, the panel's current position is re-sampled each frame
        // after movement, so scroll-dependent state keeps up.
        if (_spring.enabled)
            _scroll.UpdateCurrentPosition();
    }

    public void OpenStage(int index)
    {
        // index is a 1-based stage number in the range 1 to Count. For example, OpenStage(3)
        // unlocks _listItems[2] and records 3 as the last unlocked stage.
        if (index <= 0 || index > _listItems.Count)
            return;

        _listItems[index - 1].isLocked = false;
        LPCommon.instance.lastUnlockStage = index;

        foreach (HorizontalStage item in _scroll.mList)
        {
            // The pooled item for the opened stage hides the chapter popup and plays the unlock
            // effect. Every other pooled item refreshes its own lock state.
            if (item.GetStageData().index == (index - 1))
            {
                PopupManager.instance.HidePopup<ChapterPopup>();
            
                item.isLocked = false;
                item.ShowOpenLockEffect();
            }
            else
            {
                item.refreshLock();
            }
        }
    }

    public ChapterPopup ShowChapterPopupByIndex(int stageIndex, System.Action next = null)
    {
        // Returns the first pooled item's popup for that stage, or null when the stage has no
        // pooled item.
        for (int i=0; i<_scroll.mList.Count; i++)
        {
            var horizonStageItem = (HorizontalStage)(_scroll.mList[i]);
            if (horizonStageItem.GetStageData().index == stageIndex)
            {
                return horizonStageItem.ShowChapterPopup(next);
            }
        }

        return null;
    }

    public void ShowAllGoldEffect(bool show)
    {
        foreach (HorizontalStage item in _scroll.mList)
        {
            // Null pooled entries are skipped here, unlike in the other item loops.
            if (item != null)
                item.ShowAllGoldEff(show);
        }
    }

    public void ShowContents(bool isShown)
    {
        foreach (HorizontalStage item in _scroll.mList)
        {
            item.isContentsShown = isShown;
        }
    }

    /// <summary>
    /// Shifts the current stage's roads and bonus so its first road lines up in y with the previous
    /// stage's last road. For example, a last road at y 300 and a first road at y 120 give an
    /// offset of 180. The data is changed in place, so a repeat call computes an offset of 0. It
    /// needs at least three stages and a current stage that is neither first nor last.
    /// </summary>
    public void AdjustRoadOffset()
    {
        if (_listItems == null) return;
        if (_listItems.Count < 3) return;
        var index = GetCurrentIndex();
        if (index == 0 || index >= _listItems.Count - 1) return;

        var up = _listItems[index - 1];
        var data = _listItems[index];
        if (data == null || up == null)
            return;
        if (data.lstRoad == null || up.lstRoad == null)
            return;
        if (data.lstRoad.Count == 0 || up.lstRoad.Count == 0)
            return;

        var yOffset = up.lstRoad[up.lstRoad.Count - 1].pos.y - data.lstRoad[0].pos.y;
        if (data.bonus != null)
            data.bonus.pos.y += yOffset;

        foreach (var option in data.lstRoad)
        {
            option.pos.y += yOffset;
        }
        
        // The panel is rebuilt so the shifted positions show up.
        UpdateStage();
    }

    public void UpdateWeeklyLevels(RENVIVIAMissionInstance mission)
    {
        // Each level of every stage takes the mission, and the visible items are then refreshed
        // once.
        for (int i=0; i<_listItems.Count; i++)
        {
            if (_listItems[i].lstLevel != null && _listItems[i].lstLevel.Count > 0)
            {
                foreach (var level in _listItems[i].lstLevel)
                {
                    level.SetWeeklyMission(mission);
                }
            }
        }
        UpdateStagePosition();
    }

    public void RequestUnlockChapter(byte type, ushort cost, ushort unlockStage)
    {
        // Builds the unlock request from the user's number, the money type and the stage to
        // unlock, then sends it through the network controller's async HTTP call.
        var rec = new REQ_StageOpen();
        rec.nUserNo = LPCommon.instance.user._number;
        rec.nOpenMoneyType = type;
        rec.nUnlockStage = unlockStage;

        NetworkController.instance.HttpAsyncCall(rec, true, false, -1L, "rest/");
    }

}
