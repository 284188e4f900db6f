/*
 * Drives a weekly mission popup in which each of the seven missions belongs to one weekday,
 * indexed Monday = 0 through Sunday = 6 as GetToday returns. SetInfo takes a server status
 * message, shows the week's reward and hands off to UpdateMissionList, which fills one
 * WeeklyMissionItem button per day and opens today's mission through SetMissionInfo.
 * SetMissionInfo renders the chosen day's detail panel and records that mission in _curMission,
 * and whether it is today's in _isToday; clicking a day button re-enters it with another index.
 * The _UpdateTime coroutine counts down to the week's end, rebuilds the list when the local day
 * changes and closes DayTaskPop once the week is over. Level and search actions go through
 * TraceLevels, which pushes today's mission to the stage map, closes popups and then runs a
 * follow-up action.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Popup lifecycle comes from LPCommonPopup; OnDestroy extends its teardown and Start wires the day
/// buttons.
/// </summary>
public class WeeklyMissionPopup : LPCommonPopup
{
    /// <summary>
    /// Heading naming the selected weekday, written only by setLabelDay.
    /// </summary>
    [SerializeField]
    private UILabel _labelDay;

    /// <summary>
    /// Countdown text written by _UpdateTime; visible only while the viewed mission is today's and
    /// not yet complete.
    /// </summary>
    [SerializeField]
    private UILabel _labelRemain;

    [SerializeField]
    private UILabel _labelDesc;

    /// <summary>
    /// Condition text of the selected mission, filled per mission type and subtype in
    /// SetMissionInfo.
    /// </summary>
    [SerializeField]
    private UILabel _labelCondition;

    /// <summary>
    /// Digit for the dayletter condition, the local day of the month modulo 10.
    /// </summary>
    [SerializeField]
    private UILabel _labelDayLetter;

    /// <summary>
    /// Detail panels: index 0 for specific-level missions, 1 for progress-based missions, 2 for
    /// players whose last level is 35 or lower.
    /// </summary>
    [SerializeField]
    private GameObject[] _missions;

    /// <summary>
    /// One button per weekday, Monday first; its length caps how many missions from the list are
    /// shown or considered.
    /// </summary>
    [SerializeField]
    private WeeklyMissionItem[] _buttons;

    /// <summary>
    /// Condition icons; SetMissionInfo hides all of them and then activates the single one matching
    /// the mission type and subtype.
    /// </summary>
    [SerializeField]
    private GameObject[] _missionImages;

    /// <summary>
    /// Block sprites: slot 0 for single-block missions, slots 1 and 2 for the two halves of a
    /// combination.
    /// </summary>
    [SerializeField]
    private UISprite[] _spriteBlock;

    /// <summary>
    /// Icon of the week's reward, set from rewardTypeId in SetInfo.
    /// </summary>
    [SerializeField]
    private UISprite _spriteReward;

    /// <summary>
    /// Reward amount, hidden for the timed reward types.
    /// </summary>
    [SerializeField]
    private UILabel _labelReward;

    /// <summary>
    /// Fill object of the progress bar, hidden while the bar value is zero.
    /// </summary>
    [SerializeField]
    private GameObject _foreground;

    /// <summary>
    /// Up to three level slots for specific-level missions, repositioned so that however many are
    /// used stay centred.
    /// </summary>
    [SerializeField]
    private WeeklyMissionLevel[] _levels;

    [SerializeField]
    private UISlider _progressbar;

    [SerializeField]
    private UILabel _labelProgress;

    /// <summary>
    /// Opens WeeklyMissionInfoPopup; hidden together with the title for players at level 35 or
    /// lower.
    /// </summary>
    [SerializeField]
    private GameObject _buttonInfo;

    /// <summary>
    /// Shown only for conditional level-clear missions when the viewed day is today.
    /// </summary>
    [SerializeField]
    private GameObject _buttonSearch;

    [SerializeField]
    private GameObject _title;

    /// <summary>
    /// Week result badge; UpdateMissionList chooses whether and with which sprite it shows from
    /// today's index and the completed days.
    /// </summary>
    [SerializeField]
    private UISprite _finalReward;

    /// <summary>
    /// Label shown with the badge only on Sunday when every mission is complete.
    /// </summary>
    [SerializeField]
    private GameObject _finalLable;

    /// <summary>
    /// Help text passed to the info popup, replaced on each SetMissionInfo for players above level
    /// 35.
    /// </summary>
    private string _missionDesc = string.Empty;

    /// <summary>
    /// Missions of the week as received; position i in the list is treated as weekday i.
    /// </summary>
    public List<RENVIVIAMissionInstance> _missionList;

    /// <summary>
    /// Mission currently on screen; UpdateLevels sends it to the stage map.
    /// </summary>
    private RENVIVIAMissionInstance _curMission;

    /// <summary>
    /// True when the mission on screen is today's; gates the countdown label, the search button and
    /// UpdateLevels.
    /// </summary>
    private bool _isToday;

    /// <summary>
    /// The countdown is stopped by the same name it was started with before teardown, so no later
    /// tick writes to labels that are about to be nulled; every serialized reference and collection
    /// entry is then dropped.
    /// </summary>
    public override void OnDestroy()
    {
        StopCoroutine("_UpdateTime");
        base.OnDestroy();
        _labelDay = null;
        _labelRemain = null;
        _labelDesc = null;
        _labelCondition = null;
        _labelDayLetter = null;
        _progressbar = null;
        _labelProgress = null;
        _buttonInfo = null;
        _buttonSearch = null;
        _foreground = null;
        _spriteReward = null;
        _labelReward = null;
        _title = null;
        _curMission = null;
        _finalReward = null;
        _finalLable = null;
        if (_missions != null)
        {
            for (int i = 0; i < _missions.Length; i++)
            {
                _missions[i] = null;
            }

            _missions = null;
        }

        if (_buttons != null)
        {
            for (int i = 0; i < _buttons.Length; i++)
            {
                _buttons[i] = null;
            }

            _buttons = null;
        }

        if (_missionImages != null)
        {
            for (int i = 0; i < _missionImages.Length; i++)
            {
                _missionImages[i] = null;
            }

            _missionImages = null;
        }

        if (_levels != null)
        {
            for (int i = 0; i < _levels.Length; i++)
            {
                _levels[i] = null;
            }

            _levels = null;
        }

        if (_spriteBlock != null)
        {
            for (int i = 0; i < _spriteBlock.Length; i++)
            {
                _spriteBlock[i] = null;
            }

            _spriteBlock = null;
        }

        // _missionList is the list object taken from the last status message, so its entries are
        // cleared in that list as well.
        if (_missionList != null)
        {
            for (int i = 0; i < _missionList.Count; i++)
            {
                _missionList[i] = null;
            }

            _missionList = null;
        }
    }

    /// <summary>
    /// Each button's Index is set to its array position and its click callback to
    /// OnButtonClickMission, which takes a day index, so button n opens mission n.
    /// </summary>
    private void Start()
    {
        for (int i = 0; i < _buttons.Length; i++)
        {
            _buttons[i].Index = i;
            _buttons[i]._onButtonClick = OnButtonClickMission;
        }
    }

    /// <summary>
    /// Entry point for a status response; fills the reward, rebuilds the day buttons and (re)starts
    /// the countdown to msg.endTimeMills.
    /// </summary>
    public void SetInfo(RES_V200_WeeklyMissionStatus msg)
    {
        // Today's day of the month is saved under WeeklyMission.Level before any check, so it is
        // stored even when the message carries no missions and the method returns early.
        PlayerPrefs.SetInt("WeeklyMission.Level", TimeManager.instance.GetLocalDateTime().Day);
        _missionList = msg.missionList;
        if (_missionList == null || _missionList.Count == 0)
        {
            return;
        }

        Logger.Log("msg.rewardTypeId = " + msg.rewardTypeId);
        ItemUtils.SetRewardTypeSprite(msg.rewardTypeId, _spriteReward);
        // The four timed rewards show only their sprite; every other type, unlisted ones included
        // through default, shows rewardAmount as text.
        switch (msg.rewardTypeId)
        {
            case CommonRewardType.CRT_TIMEBASE_FREEHEART_1HOUR:
            case CommonRewardType.CRT_MOVE_BUFF_FREE_1HOUR:
            case CommonRewardType.CRT_MOVE_BUFF_FREE_2HOUR:
            case CommonRewardType.CRT_TIMEBASE_FREEHEART_2HOUR:
                _labelReward.gameObject.SetActive(false);
                break;
            case CommonRewardType.CRT_ADDMOVE_THREE:
            case CommonRewardType.CRT_ADDMOVE_FIVE:
                _labelReward.gameObject.SetActive(true);
                _labelReward.text = msg.rewardAmount.ToString();
                break;
            case CommonRewardType.CRT_RUBY:
                _labelReward.gameObject.SetActive(true);
                _labelReward.text = msg.rewardAmount.ToString();
                break;
            default:
                _labelReward.gameObject.SetActive(true);
                _labelReward.text = msg.rewardAmount.ToString();
                break;
        }

        // UpdateMissionList also opens today's mission, so each new status refreshes the detail
        // panel as well as the buttons.
        UpdateMissionList();
        // Unity cannot start a coroutine on an inactive object, so the countdown starts only while
        // the popup is active; stopping by name first ends the countdown of an earlier SetInfo so
        // two never run at once.
        if (gameObject.activeInHierarchy)
        {
            StopCoroutine("_UpdateTime");
            StartCoroutine("_UpdateTime", msg.endTimeMills);
        }
    }

    /// <summary>
    /// Takes a 1-based weekday, 1 = Monday through 7 = Sunday, which is GetToday's index plus one;
    /// any other value leaves the label as it was.
    /// </summary>
    private void setLabelDay(int index)
    {
        switch (index)
        {
            case 7:
                _labelDay.text = Localization.Get("lb_weekly_mission_long_sun");
                break;
            case 1:
                _labelDay.text = Localization.Get("lb_weekly_mission_long_mon");
                break;
            case 2:
                _labelDay.text = Localization.Get("lb_weekly_mission_long_tue");
                break;
            case 3:
                _labelDay.text = Localization.Get("lb_weekly_mission_long_wed");
                break;
            case 4:
                _labelDay.text = Localization.Get("lb_weekly_mission_long_thu");
                break;
            case 5:
                _labelDay.text = Localization.Get("lb_weekly_mission_long_fri");
                break;
            case 6:
                _labelDay.text = Localization.Get("lb_weekly_mission_long_sat");
                break;
        }
    }

    /// <summary>
    /// Converts .NET DayOfWeek, where Sunday is 0, to a Monday-first index: Monday gives 1 - 1 = 0,
    /// Saturday 6 - 1 = 5, and Sunday is mapped to 6 explicitly.
    /// </summary>
    public static int GetToday()
    {
        DayOfWeek currentdDay = TimeManager.instance.GetLocalDateTime().DayOfWeek;
        return (currentdDay == DayOfWeek.Sunday) ? 6 : ((int)(currentdDay) -1);
    }

    /// <summary>
    /// Rebuilds every day button from _missionList and sets the countdown visibility and week
    /// result badge from today's position; missions beyond the number of buttons are ignored.
    /// </summary>
    private void UpdateMissionList()
    {
        if (_missionList == null || _missionList.Count == 0)
        {
            return;
        }

        var index = GetToday();
        var i = 0;
        // Stays true only if every mission from Monday through today, today included, is complete;
        // days after today do not count.
        var isComplete = true;
        var missionSuccess = false;
        foreach (var mission in _missionList)
        {
            if (i >= _buttons.Length)
            {
                break;
            }
            // Today's mission also opens in the detail panel, which sets _curMission and _isToday.
            if (index == i)
            {
                missionSuccess = mission.isComplete;
                SetMissionInfo(i);
            }

            // Example: on Wednesday (index 2) with Monday and Tuesday done but Wednesday still
            // open, isComplete ends false.
            if (!mission.isComplete && i <= index)
            {
                isComplete = false;
            }
            // After the reward come: unlocked when the last level is above 35 and the day is not
            // after today, highlighted when it is today, and the mission's own completion.
            _buttons[i].Set(mission.rewardTypeId, mission.rewardAmount, LPCommon.instance.lastLevel > 35&& !(index < i), index == i, mission.isComplete);
            i++;
        }

        // Reset on every rebuild and set again only in the Sunday all-complete case below.
        _finalLable.SetActive(false);
        
        // Repeats SetMissionInfo's rule for today: the countdown is visible only while today's
        // mission is incomplete.
        if (missionSuccess)
        {
            _labelRemain.gameObject.SetActive(false);
        }
        else
        {
            _labelRemain.gameObject.SetActive(true);
        }

        // Sunday: the badge is always shown; with every day complete it takes the "chenggong"
        // sprite and the final label appears, otherwise only the label is hidden.
        if (index == 6)
        {
            _finalReward.gameObject.SetActive(false);
            if (isComplete) // 모두완료
            {
                _finalReward.gameObject.SetActive(true);
                _finalReward.spriteName = "chenggong";
                _finalLable.SetActive(true);
            }
            else {
                _finalReward.gameObject.SetActive(true);
                _finalLable.SetActive(false);
            }
        }
        else if (index > 0)
        {
            // Tuesday to Saturday: the "shibai" badge appears as soon as any day up to today is
            // incomplete, so in the Wednesday example above it already shows while Wednesday is in
            // progress; with all those days complete it is hidden.
            if (!isComplete)
            {    
                _finalReward.gameObject.SetActive(true);
                _finalReward.spriteName = "shibai";
            }
            else
            {
                _finalReward.gameObject.SetActive(false);
            }
        }
        else if (index == 0)
        {
            // Monday: no badge, whatever the state.
            _finalReward.gameObject.SetActive(false);

        }
    }

    /// <summary>
    /// Countdown loop that runs until the week ends or it is stopped by name from SetInfo or
    /// OnDestroy.
    /// </summary>
    private IEnumerator _UpdateTime(double endEventTime)
    {
        // endEventTime is milliseconds since 1970; adding TimeUtils.gzHour hours puts it on the
        // same clock as TimeManager's local time so the two can be subtracted.
        var endTime = new DateTime(1970, 1, 1, 0, 0, 0, 0).AddHours(TimeUtils.gzHour).AddMilliseconds(endEventTime);
        var curTimeStamp = TimeManager.instance.GetLocalDateTime();
        var curDay = curTimeStamp.DayOfWeek;

        // The first wait lasts until the next whole minute, 1 to 60 seconds since Second is 0 to
        // 59, so later 60-second ticks fall on minute boundaries; at 12:00:45 it waits 15 seconds.
        float refreshTime = Mathf.Clamp(60 - curTimeStamp.Second, 0, 60);

        do
        {
            var curTime = TimeManager.instance.GetLocalDateTime();
            var remain = endTime - curTime;
            // A change of local weekday either closes out the week or moves today's index.
            if (curDay != curTime.DayOfWeek)
            {
                curDay = curTime.DayOfWeek;
                // Past the end time a dialog announces the renewal, its OK closes DayTaskPop, and
                // the loop exits without rescheduling.
                if (remain.TotalMilliseconds <= 0)
                {
                    LPCommonDialog.ShowOkay(Localization.Get("lb_weekly_mission_renewal"), () =>
                    {
                        PopupManager.instance.HidePopup<DayTaskPop>(false);
                    });
                    break;
                }

                // New day within the week: rebuilding makes the new day today and opens its
                // detail.
                UpdateMissionList();
            }

            // All three components are zero when less than a second remains, so the list is
            // rebuilt around the end time.
            if (remain.Seconds== 0 && remain.Hours == 0 && remain.Minutes == 0)
            {
                UpdateMissionList();
            }

            // Hours and Minutes are TimeSpan components (0 to 23 and 0 to 59), not totals. Under
            // one minute only seconds are shown and ticks come every second; 0:00:42 shows 42.
            if (remain.Seconds != 0 && remain.Hours == 0 && remain.Minutes == 0)
            {
                refreshTime =1f;
                _labelRemain.text = string.Format(Localization.Get("lb_weekly_mission_left_time2"), remain.Seconds);
            }
            else
            {
                _labelRemain.text = string.Format(Localization.Get("lb_weekly_mission_left_time"), remain.Hours, remain.Minutes);
                // Within the last three minutes the hour and minute text is refreshed every
                // second; 0:02:30 ticks each second, 2:10:00 waits 60.
                if (remain.Hours == 0 && remain.Minutes <= 3)
                {
                    refreshTime = 1f;
                }
            }

            yield return new WaitForSeconds(refreshTime);

            // The next interval is chosen from remain as measured before the wait: one second near
            // the end, otherwise 60 seconds.
            if (remain.Seconds != 0 && remain.Hours == 0 && remain.Minutes == 0)
            {
                refreshTime = 1f;
            }
            else if (remain.Hours == 0 && remain.Minutes <= 3)
            {
                refreshTime = 1f;
            }
            else
            {
                refreshTime = 60f;
            }

        } while (true);
    }

    /// <summary>
    /// Builds a mission's text from raw integer fields without a popup instance, using the same
    /// keys and format arguments SetMissionInfo uses for _labelCondition; a specific-level mission
    /// gets its help text. Unknown types or subtypes return an empty string.
    /// </summary>
    public static string GetWeeklyMissionName(int type, int blockType, int hyperType, string targetLevelCondition, int missionLevelRangeBegin, int goal)
    {
        string result = string.Empty;
        switch ((RENVIVIAMissionType)type)
        {
            case RENVIVIAMissionType.SPECIFIC_LEVEL_CLEAR:
                result = Localization.Get("lb_weekly_mission_help11");
                break;
            case RENVIVIAMissionType.BLOCK_DELETE:
                switch ((RENVIVIABlockType)blockType)
                {
                    case RENVIVIABlockType.SALLY:
                        result = Localization.Get("lb_weekly_mission_block_clear_001");
                        break;
                    case RENVIVIABlockType.BROWN:
                        result = Localization.Get("lb_weekly_mission_block_clear_002");
                        break;
                    case RENVIVIABlockType.LEONARD:
                        result = Localization.Get("lb_weekly_mission_block_clear_003");
                        break;
                    case RENVIVIABlockType.JESSICA:
                        result = Localization.Get("lb_weekly_mission_block_clear_004");
                        break;
                    case RENVIVIABlockType.MOON:
                        result = Localization.Get("lb_weekly_mission_block_clear_005");
                        break;
                    case RENVIVIABlockType.CONY:
                        result = Localization.Get("lb_weekly_mission_block_clear_006");
                        break;
                    case RENVIVIABlockType.STRIPE:
                        result = Localization.Get("lb_weekly_mission_block_clear_stripe");
                        break;
                    case RENVIVIABlockType.FLOWER:
                        result = Localization.Get("lb_weekly_mission_block_clear_flower");
                        break;
                    case RENVIVIABlockType.RAINBOW:
                        result = Localization.Get("lb_weekly_mission_block_clear_rainbow");
                        break;
                    case RENVIVIABlockType.RED_BALL:
                        result = Localization.Get("lb_weekly_mission_block_clear_007");
                        break;
                }
                break;
            case RENVIVIAMissionType.BLOCK_HYPER:
                switch ((RENVIVIACombinationBlockType)hyperType)
                {
                    case RENVIVIACombinationBlockType.STRIPExSTRIPE:
                        result = Localization.Get("lb_weekly_mission_hyper_combo_001");
                        break;
                    case RENVIVIACombinationBlockType.STRIPExFLOWER:
                        result = Localization.Get("lb_weekly_mission_hyper_combo_002");
                        break;
                    case RENVIVIACombinationBlockType.STRIPExRAINBOW:
                        result = Localization.Get("lb_weekly_mission_hyper_combo_003");
                        break;
                    case RENVIVIACombinationBlockType.FLOWERxFLOWER:
                        result = Localization.Get("lb_weekly_mission_hyper_combo_004");
                        break;
                    case RENVIVIACombinationBlockType.FLOWERxRAINBOW:
                        result = Localization.Get("lb_weekly_mission_hyper_combo_005");
                        break;
                    case RENVIVIACombinationBlockType.RAINBOWxRAINBOW:
                        result = Localization.Get("lb_weekly_mission_hyper_combo_006");
                        break;
                }
                break;
            case RENVIVIAMissionType.CODITIONAL_LEVEL_CLEAR:
                switch (targetLevelCondition)
                {
                    case "dayletter":
                        // The digit is read at call time from the local day of the month modulo
                        // 10, so on the 23rd it is 3; the mission itself does not supply it.
                        result = string.Format(Localization.Get("lb_weekly_mission_level_clear_number"), missionLevelRangeBegin.ToString(), (TimeManager.instance.GetLocalDateTime().Day % 10).ToString());
                        break;
                    case "ice":
                        result = string.Format(Localization.Get("lb_weekly_mission_level_clear_ice"), missionLevelRangeBegin.ToString());
                        break;
                    case "key":
                        result = string.Format(Localization.Get("lb_weekly_mission_level_clear_key"), missionLevelRangeBegin.ToString());
                        break;
                }
                break;
            case RENVIVIAMissionType.POINT_GATHERING:
                result = Localization.Get("lb_weekly_mission_gather_score");
                break;
            case RENVIVIAMissionType.RENEW_MEDAL:
                // Medal missions format with goal, while score missions use
                // missionLevelRangeBegin.
                result = string.Format(Localization.Get("lb_weekly_mission_overtake_medal"), goal.ToString());
                break;
            case RENVIVIAMissionType.RENEW_POINT:
                result = string.Format(Localization.Get("lb_weekly_mission_overtake_score"), missionLevelRangeBegin.ToString());
                break;
        }

        return result;
    }

    /// <summary>
    /// Renders the detail for day index (0 = Monday) and marks that button selected. An index
    /// outside _missionList changes nothing. Called by UpdateMissionList for today and by button
    /// clicks for any day.
    /// </summary>
    private void SetMissionInfo(int index)
    {
        if (index < 0 || index >= _missionList.Count)
        {
            return;
        }

        // Compared with GetToday at call time, so a day opened before midnight counts as today
        // only until the next rebuild.
        _isToday = index == GetToday();

        var success = false;

        var i = 0;
        foreach (var mission in _missionList)
        {
            if (i >= _buttons.Length)
            {
                break;
            }

            // success is read only when the viewed day is today, so for any other day the
            // countdown label is hidden.
            if (index == i && _isToday)
            {
                success = mission.isComplete;
            }

            i++;

        }

        if (_isToday && !success)
        {
            _labelRemain.gameObject.SetActive(true);
        }else
        {
            _labelRemain.gameObject.SetActive(false);
        }
        
        // setLabelDay expects 1-based days, hence the + 1.
        setLabelDay(index + 1);

        for (i = 0; i < _buttons.Length; i++)
        {
            _buttons[i].isSelected = i == index;
        }

        // All panels, icons and the search button are hidden first so nothing from the previous
        // selection stays visible; the branches below turn on exactly what they need.
        foreach (var m in _missions)
            m.SetActive(false);

        foreach (var obj in _missionImages)
            obj.SetActive(false);


        _buttonSearch.SetActive(false);

        _curMission = _missionList[index];
        // Players whose last level is 35 or lower get locked panel 2 without title or info button,
        // and _missionDesc keeps its previous text.
        if(LPCommon.instance.lastLevel > 35) {
            _title.SetActive(true);
            _buttonInfo.SetActive(true);
            var missionType = (RENVIVIAMissionType)(int)_curMission.missionType;
            if (missionType == RENVIVIAMissionType.SPECIFIC_LEVEL_CLEAR)
            {
                _missions[0].SetActive(true);
                // Slots sit at y -62 and are centred: one at x 0, two at -95 and 95, three at
                // -142, 0 and 142. Any other count leaves the slots as they were.
                switch (_curMission.targetLevels.Count)
                {
                    case 1:
                        _levels[0].gameObject.SetActive(true);
                        _levels[1].gameObject.SetActive(false);
                        _levels[2].gameObject.SetActive(false);
                        _levels[0].transform.localPosition = new Vector3(0f, -62f, 0f);
                        // A slot is marked cleared when clearedLevels contains its target level.
                        _levels[0].Set(_curMission.targetLevels[0], _curMission.clearedLevels.Contains(_curMission.targetLevels[0]));
                        break;
                    case 2:
                        _levels[0].gameObject.SetActive(true);
                        _levels[1].gameObject.SetActive(true);
                        _levels[2].gameObject.SetActive(false);
                        _levels[0].transform.localPosition = new Vector3(-95f, -62f, 0f);
                        _levels[1].transform.localPosition = new Vector3(95f, -62f, 0f);
                        _levels[0].Set(_curMission.targetLevels[0], _curMission.clearedLevels.Contains(_curMission.targetLevels[0]));
                        _levels[1].Set(_curMission.targetLevels[1], _curMission.clearedLevels.Contains(_curMission.targetLevels[1]));
                        break;
                    case 3:
                        _levels[0].gameObject.SetActive(true);
                        _levels[1].gameObject.SetActive(true);
                        _levels[2].gameObject.SetActive(true);
                        _levels[0].transform.localPosition = new Vector3(-142f, -62f, 0f);
                        _levels[1].transform.localPosition = new Vector3(0f, -62f, 0f);
                        _levels[2].transform.localPosition = new Vector3(142f, -62f, 0f);
                        _levels[0].Set(_curMission.targetLevels[0], _curMission.clearedLevels.Contains(_curMission.targetLevels[0]));
                        _levels[1].Set(_curMission.targetLevels[1], _curMission.clearedLevels.Contains(_curMission.targetLevels[1]));
                        _levels[2].Set(_curMission.targetLevels[2], _curMission.clearedLevels.Contains(_curMission.targetLevels[2]));
                        break;
                    default:
                        break;
                }

                _missionDesc = Localization.Get("lb_weekly_mission_help11");
            }
            else
            {
                _missions[1].SetActive(true);
                // Progress is clamped to 0..goal before display, so 150 against a goal of 100
                // shows 100/100 and a full bar, and a negative value shows 0.
                var progress = Mathf.Clamp((int)_curMission.progress, 0, (int)_curMission.goal);
                _progressbar.value = progress / (float)_curMission.goal;
                _foreground.SetActive(_progressbar.value > 0);
                _labelProgress.text = string.Format("{0}/{1}", progress, _curMission.goal);
                
                switch (missionType)
                {
                    case RENVIVIAMissionType.BLOCK_DELETE:
                        // Each block subtype shows one icon and its condition text; plain blocks
                        // and the rainbow item reuse icon 0 with a swapped sprite, which
                        // MakePixelPerfect resizes to its native size.
                        switch ((RENVIVIABlockType)(int)_curMission.blockType)
                        {
                            case RENVIVIABlockType.SALLY:
                                _missionImages[0].SetActive(true);
                                _spriteBlock[0].spriteName = "block_01";
                                _spriteBlock[0].MakePixelPerfect();
                                _labelCondition.text = Localization.Get("lb_weekly_mission_block_clear_001");
                                _missionDesc = Localization.Get("lb_weekly_mission_help1");
                                break;
                            case RENVIVIABlockType.BROWN:
                                _missionImages[0].SetActive(true);
                                _spriteBlock[0].spriteName = "block_02";
                                _spriteBlock[0].MakePixelPerfect();
                                _labelCondition.text = Localization.Get("lb_weekly_mission_block_clear_002");
                                _missionDesc = Localization.Get("lb_weekly_mission_help1");
                                break;
                            case RENVIVIABlockType.LEONARD:
                                _missionImages[0].SetActive(true);
                                _spriteBlock[0].spriteName = "block_03";
                                _spriteBlock[0].MakePixelPerfect();
                                _labelCondition.text = Localization.Get("lb_weekly_mission_block_clear_003");
                                _missionDesc = Localization.Get("lb_weekly_mission_help1");
                                break;
                            case RENVIVIABlockType.JESSICA:
                                _missionImages[0].SetActive(true);
                                _spriteBlock[0].spriteName = "block_04";
                                _spriteBlock[0].MakePixelPerfect();
                                _labelCondition.text = Localization.Get("lb_weekly_mission_block_clear_004");
                                _missionDesc = Localization.Get("lb_weekly_mission_help1");
                                break;
                            case RENVIVIABlockType.MOON:
                                _missionImages[0].SetActive(true);
                                _spriteBlock[0].spriteName = "block_05";
                                _spriteBlock[0].MakePixelPerfect();
                                _labelCondition.text = Localization.Get("lb_weekly_mission_block_clear_005");
                                _missionDesc = Localization.Get("lb_weekly_mission_help1");
                                break;
                            case RENVIVIABlockType.CONY:
                                _missionImages[0].SetActive(true);
                                _spriteBlock[0].spriteName = "block_06";
                                _spriteBlock[0].MakePixelPerfect();
                                _labelCondition.text = Localization.Get("lb_weekly_mission_block_clear_006");
                                _missionDesc = Localization.Get("lb_weekly_mission_help1");
                                break;
                            case RENVIVIABlockType.STRIPE:
                                _missionImages[2].SetActive(true);
                                _labelCondition.text = Localization.Get("lb_weekly_mission_block_clear_stripe");
                                _missionDesc = Localization.Get("lb_weekly_mission_help2");
                                break;
                            case RENVIVIABlockType.FLOWER:
                                _missionImages[3].SetActive(true);
                                _labelCondition.text = Localization.Get("lb_weekly_mission_block_clear_flower");
                                _missionDesc = Localization.Get("lb_weekly_mission_help3");
                                break;
                            case RENVIVIABlockType.RAINBOW:
                                _missionImages[0].SetActive(true);
                                _spriteBlock[0].spriteName = "block_item_rainbow";
                                _spriteBlock[0].MakePixelPerfect();
                                _labelCondition.text = Localization.Get("lb_weekly_mission_block_clear_rainbow");
                                _missionDesc = Localization.Get("lb_weekly_mission_help4");
                                break;
                            case RENVIVIABlockType.RED_BALL:
                                _missionImages[0].SetActive(true);
                                _spriteBlock[0].spriteName = "block_07";
                                _spriteBlock[0].MakePixelPerfect();
                                _labelCondition.text = Localization.Get("lb_weekly_mission_block_clear_007");
                                _missionDesc = Localization.Get("lb_weekly_mission_help1");
                                break;
                        }
                        break;
                    case RENVIVIAMissionType.BLOCK_HYPER:
                        // Combination missions use icon 1 with one sprite per half; for
                        // STRIPExRAINBOW the rainbow half is set to 67 by 66 rather than its
                        // native size.
                        switch ((RENVIVIACombinationBlockType)(int)_curMission.hyperType)
                        {
                            case RENVIVIACombinationBlockType.STRIPExSTRIPE:
                                _missionImages[1].SetActive(true);
                                _spriteBlock[1].spriteName = "block_stripes";
                                _spriteBlock[2].spriteName = "block_stripes";
                                _spriteBlock[1].MakePixelPerfect();
                                _spriteBlock[2].MakePixelPerfect();
                                _labelCondition.text = Localization.Get("lb_weekly_mission_hyper_combo_001");
                                _missionDesc = Localization.Get("lb_weekly_mission_help5");
                                break;
                            case RENVIVIACombinationBlockType.STRIPExFLOWER:
                                _missionImages[1].SetActive(true);
                                _spriteBlock[1].spriteName = "block_stripes";
                                _spriteBlock[2].spriteName = "block_08_triangle";
                                _spriteBlock[1].MakePixelPerfect();
                                _spriteBlock[2].MakePixelPerfect();
                                _labelCondition.text = Localization.Get("lb_weekly_mission_hyper_combo_002");
                                _missionDesc = Localization.Get("lb_weekly_mission_help6");
                                break;
                            case RENVIVIACombinationBlockType.STRIPExRAINBOW:
                                _missionImages[1].SetActive(true);
                                _spriteBlock[1].spriteName = "block_stripes";
                                _spriteBlock[2].spriteName = "block_item_rainbow";
                                _spriteBlock[1].MakePixelPerfect();
                                _spriteBlock[2].SetDimensions(67, 66);
                                _labelCondition.text = Localization.Get("lb_weekly_mission_hyper_combo_003");
                                _missionDesc = Localization.Get("lb_weekly_mission_help5");
                                break;
                            case RENVIVIACombinationBlockType.FLOWERxFLOWER:
                                _missionImages[1].SetActive(true);
                                _spriteBlock[1].spriteName = "block_08_triangle";
                                _spriteBlock[2].spriteName = "block_flower";
                                _spriteBlock[1].MakePixelPerfect();
                                _spriteBlock[2].MakePixelPerfect();
                                _labelCondition.text = Localization.Get("lb_weekly_mission_hyper_combo_004");
                                _missionDesc = Localization.Get("lb_weekly_mission_help7");
                                break;
                            case RENVIVIACombinationBlockType.FLOWERxRAINBOW:
                                _missionImages[1].SetActive(true);
                                _spriteBlock[1].spriteName = "block_08_triangle";
                                _spriteBlock[2].spriteName = "block_item_rainbow";
                                _spriteBlock[1].MakePixelPerfect();
                                _spriteBlock[2].MakePixelPerfect();
                                _labelCondition.text = Localization.Get("lb_weekly_mission_hyper_combo_005");
                                _missionDesc = Localization.Get("lb_weekly_mission_help7");
                                break;
                            case RENVIVIACombinationBlockType.RAINBOWxRAINBOW:
                                _missionImages[1].SetActive(true);
                                _spriteBlock[1].spriteName = "block_item_rainbow";
                                _spriteBlock[2].spriteName = "block_item_rainbow";
                                _spriteBlock[1].MakePixelPerfect();
                                _spriteBlock[2].MakePixelPerfect();
                                _labelCondition.text = Localization.Get("lb_weekly_mission_hyper_combo_006");
                                _missionDesc = Localization.Get("lb_weekly_mission_help5");
                                break;
                        }
                        break;
                    case RENVIVIAMissionType.CODITIONAL_LEVEL_CLEAR:
                        // In all three conditional cases the search button appears only when the
                        // viewed day is today.
                        switch (_curMission.targetLevelCondition)
                        {
                            case "dayletter":
                                _missionImages[5].SetActive(true);
                                _buttonSearch.SetActive(_isToday);
                                // Same day-of-month digit as GetWeeklyMissionName, shown both in
                                // its own label and in the condition text.
                                var day = TimeManager.instance.GetLocalDateTime().Day % 10;
                                _labelDayLetter.text = day.ToString();
                                _labelCondition.text = string.Format(Localization.Get("lb_weekly_mission_level_clear_number"), _curMission.missionLevelRangeBegin.ToString(), day.ToString());
                                _missionDesc = Localization.Get("lb_weekly_mission_help12");
                                break;
                            case "ice":
                                _missionImages[4].SetActive(true);
                                _buttonSearch.SetActive(_isToday);
                                _labelCondition.text = string.Format(Localization.Get("lb_weekly_mission_level_clear_ice"), _curMission.missionLevelRangeBegin.ToString());
                                _missionDesc = Localization.Get("lb_weekly_mission_help14");
                                break;
                            case "key":
                                _missionImages[6].SetActive(true);
                                _buttonSearch.SetActive(_isToday);
                                _labelCondition.text = string.Format(Localization.Get("lb_weekly_mission_level_clear_key"), _curMission.missionLevelRangeBegin.ToString());
                                _missionDesc = Localization.Get("lb_weekly_mission_help13");
                                break;
                        }
                        break;
                    case RENVIVIAMissionType.POINT_GATHERING:
                        _missionImages[7].SetActive(true);
                        _labelCondition.text = Localization.Get("lb_weekly_mission_gather_score");
                        _missionDesc = Localization.Get("lb_weekly_mission_help8");
                        break;
                    case RENVIVIAMissionType.RENEW_MEDAL:
                        _missionImages[8].SetActive(true);
                        _labelCondition.text = string.Format(Localization.Get("lb_weekly_mission_overtake_medal"), _curMission.goal.ToString());
                        _missionDesc = Localization.Get("lb_weekly_mission_help10");
                        break;
                    case RENVIVIAMissionType.RENEW_POINT:
                        _missionImages[9].SetActive(true);
                        _labelCondition.text = string.Format(Localization.Get("lb_weekly_mission_overtake_score"), _curMission.missionLevelRangeBegin.ToString());
                        _missionDesc = Localization.Get("lb_weekly_mission_help9");
                        break;
                }

            }
        }else {
            _title.SetActive(false);
            _buttonInfo.SetActive(false);
            _missions[2].SetActive(true);
        }
        
    }

    /// <summary>
    /// Click callback wired in Start; re-renders the detail for the clicked day without rebuilding
    /// the buttons or the list.
    /// </summary>
    public void OnButtonClickMission(int index)
    {
        Logger.Log("WeeklyMissionPopup OnButtonClick : " + index);
        SetMissionInfo(index);
    }

    /// <summary>
    /// Shows the help text chosen by the last SetMissionInfo for a player above level 35.
    /// </summary>
    public void OnButtonClickInfo()
    {
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        PopupManager.instance.ShowPopup<WeeklyMissionInfoPopup>().SetInfo(_missionDesc);
    }

    /// <summary>
    /// Sends today's mission to the stage map, then runs next and closes DayTaskPop. With a
    /// HorizontalStageController present and LevelStartPopup open, next is placed in that popup's
    /// delegate together with a reset of its default UI before the popup is hidden; otherwise next
    /// runs at once. DayTaskPop is hidden in every case.
    /// </summary>
    private void TraceLevels(Action next)
    {
        UpdateLevels();
        if (HorizontalStageController.instance)
        {
            if (PopupManager.instance.IsPopupShown<LevelStartPopup>())
            {
                var levelStartPopup = PopupManager.instance.GetPopup<LevelStartPopup>();
                levelStartPopup.SetDelegate(() =>
                {
                    levelStartPopup.SetDefaultUI();
                    if (next != null)
                    {
                        next();
                    }
                });
                PopupManager.instance.HidePopup(levelStartPopup);
            }
            else if (next != null)
            {
                next();
            }
        }
        else if (next != null)
        {
            next();
        }

        PopupManager.instance.HidePopup<DayTaskPop>(false);
    }

    /// <summary>
    /// After tracing, GetStageIndex converts the level number to its stage and the map scrolls to
    /// that stage and level.
    /// </summary>
    public void OnButtonClickLevel(int index)
    {
        Logger.Log("OnButtonClickLevel = " + index);
        TraceLevels(() =>
        {
            var stage = HorizontalStageController.instance.GetStageIndex(index);
            HorizontalStageController.instance.SetScrollPosition(stage, index, 0);
        });
    }

    /// <summary>
    /// Asks for confirmation first; on OK, lobby input is disabled during TraceLevels and is
    /// re-enabled only when the follow-up action runs.
    /// </summary>
    public void OnButtonClickHighlight()
    {
        LPCommonDialog.ShowOkay(Localization.Get("lb_mission_level_popup"), () =>
        {
            LobbyUIControl.instance.SetInputEnabled(false);
            TraceLevels(() =>
            {
                LobbyUIControl.instance.SetInputEnabled(true);
            });
        });
    }

    /// <summary>
    /// Sends _curMission to the stage map only when it is today's mission and a
    /// HorizontalStageController exists; after a click on another day _isToday is false and nothing
    /// is sent.
    /// </summary>
    public void UpdateLevels()
    {
        if (_isToday && _curMission != null && HorizontalStageController.instance)
        {
            HorizontalStageController.instance.UpdateWeeklyLevels(_curMission);
        }
    }
}
