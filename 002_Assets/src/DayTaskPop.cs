/*
 * Runs the daily-task popup and its tab for switching to weekly missions. It sends network
 * requests for day or week data and takes the replies through OnReceiveDayTaskList, InitPopup and
 * updateItemView. Those replies are stored in _dayTaskList, which fills the draggable task list,
 * the mystery board and a four-threshold activity bar. The bar's fill is animated by the
 * UpdateScorePbr coroutine toward _scorePbrValue. Claim buttons send REQ_GetDayTask with
 * rewardType 2 for threshold rewards or 3 for the mystery reward, and updateItemView branches on
 * the same numbers (plus 1 for single tasks). Awake must run first, because updateRewardView
 * depends on the spans it measures, and _dayTaskList must be set before any view or claim method
 * reads it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using RENVIVIA;

public class DayTaskPop : LPCommonPopup
{
    [SerializeField]
    private GameObject _dayPop;

    [SerializeField]
    private GameObject _weekPop;

    [SerializeField]
    public WeeklyMissionPopup weeklyMissionPopup;

    [SerializeField]
    private UISlider _progressBar;

    [SerializeField]
    private UIWidget _foreground;

    [SerializeField]
    private GameObject _mysteryBoard;

    [SerializeField]
    private GameObject _mysteryButton;

    [SerializeField]
    private GameObject _dayButton1, _dayButton2, _weekButton1, _weekButton2;

    [SerializeField]
    private GameObject _progressHead;

    [SerializeField]
    private List<UISprite> _itemIcons = new List<UISprite>();

    [SerializeField]
    private GameObject[] _itemContainer;

    [SerializeField]
    private GameObject _eggContainer;

    [SerializeField]
    private GameObject _bearContainer;

    [SerializeField]
    private Animator _eggAnim;

    [SerializeField]
    private List<UILabel> _itemCountLabels = new List<UILabel>();

    [SerializeField]
    private List<GameObject> _itemButtonBgs = new List<GameObject>();

    [SerializeField]
    private List<GameObject> _characters = new List<GameObject>();

    [SerializeField]
    private List<GameObject> _itemCollectedAnim = new List<GameObject>();

    [SerializeField]
    private UILabel _score;

    [SerializeField]
    private UILabel[] _scoreLabels;

    /// <summary>
    /// Activity thresholds drawn as the four bar labels, in ascending order; the bar mapping in
    /// updateRewardView relies on that order.
    /// </summary>
    private int[] _scoreLabelNums = new int[] { 25, 50, 75, 100 };

    /// <summary>
    /// Label positions cached in Awake, plus per-segment spans: _scoreSpan holds points per segment
    /// (25 each here) and _scoreLabelXSpan the local x distance each segment covers.
    /// </summary>
    private Vector3[] _scoreLabelPoses = new Vector3[4];
    private int[] _scoreSpan = new int[4];
    private float[] _scoreLabelXSpan = new float[4];

    [SerializeField]
    private GameObject[] _scoreArrows;

    [SerializeField]
    private GameObject[] _taskContainer;

    [SerializeField]
    private GameObject[] _taskBG;

    [SerializeField]
    private GameObject[] _itemBG;

    /// <summary>
    /// Full bar length in the same local x units as the labels and the progress head; a fill value
    /// of 1 means this length.
    /// </summary>
    private float _scorePbrLen = 402.0f;

    public UIDraggablePanel2 _dragPanel;
    /// <summary>
    /// Start position of the list, restored in SetInfoView so each refresh shows the list from the
    /// top.
    /// </summary>
    private Vector3 _dragPanelPos;

    /// <summary>
    /// Latest day-task reply; null until the first one arrives, which DestroyItem, GetItemName and
    /// OnClickDayButton check.
    /// </summary>
    private RES_DayTaskList _dayTaskList;
    /// <summary>
    /// False until updateRewardView has run once since opening; it picks the faster first fill
    /// speed and skips the collect animation on first display. CloseCallback sets it back to false.
    /// </summary>
    private bool _isRewardDataInited = false;
    /// <summary>
    /// Target fill from 0 to 1 that UpdateScorePbr animates toward.
    /// </summary>
    private float _scorePbrValue = 0;
    /// <summary>
    /// One-shot close callback, run and cleared in CloseCallback.
    /// </summary>
    private Action _onClosed;

    public override void Awake()
    {
        base.Awake();

        // Cached before any SetInfoView moves the panel.
        _dragPanelPos = _dragPanel.transform.localPosition;

        // Points in each segment: the first runs from 0, the others between adjacent thresholds,
        // so with 25/50/75/100 every span is 25.
        _scoreSpan[0] = _scoreLabelNums[0];
        _scoreSpan[1] = _scoreLabelNums[1] - _scoreLabelNums[0];
        _scoreSpan[2] = _scoreLabelNums[2] - _scoreLabelNums[1];
        _scoreSpan[3] = _scoreLabelNums[3] - _scoreLabelNums[2];

        // The first span is label 0's own x, which makes the bar's origin local x 0; later spans
        // are gaps between neighbouring labels.
        _scoreLabelXSpan[0] = _scoreLabels[0].transform.localPosition.x;
        _scoreLabelXSpan[1] = _scoreLabels[1].transform.localPosition.x - _scoreLabels[0].transform.localPosition.x;
        _scoreLabelXSpan[2] = _scoreLabels[2].transform.localPosition.x - _scoreLabels[1].transform.localPosition.x;
        _scoreLabelXSpan[3] = _scoreLabels[3].transform.localPosition.x - _scoreLabels[2].transform.localPosition.x;

        for (int i = 0; i < 4; i++)
        {
            _scoreLabelPoses[i] = _scoreLabels[i].transform.localPosition;
            _scoreLabels[i].text = _scoreLabelNums[i].ToString();
            // Arrows start hidden; UpdateScorePbr turns each on once the head passes its label.
            _scoreArrows[i].SetActive(false);
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        _progressBar = null;
        _foreground = null;

        if (_itemIcons != null)
        {
            _itemIcons.Clear();
            _itemIcons = null;
        }

        if (_itemCountLabels != null)
        {
            _itemCountLabels.Clear();
            _itemCountLabels = null;
        }
        _mysteryBoard = null;
        _mysteryButton = null;

        _dayButton1 = _dayButton2 = null;
        _weekButton1 = _weekButton2 = null;

        _progressHead = null;

        _dragPanel = null;

        _dayTaskList = null;
    }

    /// <summary>
    /// When the day tab is visible on show, restarts the fill animation from the bar's current
    /// value. The speed is 0.02 per frame before the first reward refresh and 0.006 after.
    /// </summary>
    public override void ShowPopup(Action completed = null, float completedDelay = 0f, bool needDayRefresh = false, bool ignoreAnim = false)
    {
        base.ShowPopup(completed, completedDelay, needDayRefresh, ignoreAnim);

        if (_dayPop.activeInHierarchy)
        {
            // The coroutine is started by name so that this StopCoroutine can cancel an earlier
            // run and avoid two runs stepping the bar.
            StopCoroutine("UpdateScorePbr");
            StartCoroutine("UpdateScorePbr", (_isRewardDataInited ? 0.006f : 0.02f));
        }
    }



    public void ReqWeekData()
    {
        REQ_V200_WeeklyMissionStatus weekData = new REQ_V200_WeeklyMissionStatus();
        NetworkController.instance.HttpAsyncCall(weekData);
    }

    /// <summary>
    /// A non-null weekly reply switches to the week tab and passes the reply to the weekly popup. A
    /// null reply falls back to requesting day data. The egg is hidden first either way until
    /// updateMysteryView decides.
    /// </summary>
    public void InitPopup(RES_V200_WeeklyMissionStatus msg)
    {
        _eggContainer.SetActive(false);
        if (msg != null)
        {
            OnClickWeekButton();
            weeklyMissionPopup.SetInfo(msg);
        }
        else
        {
            ReqDayData();
        }
    }

    public void ReqDayData()
    {
        REQ_DayTaskList req_DayTaskList = new REQ_DayTaskList();
        req_DayTaskList.userNo = LPCommon.instance.user._number;
        NetworkController.instance.HttpAsyncCall(req_DayTaskList);
    }

    /// <summary>
    /// Comparison for List.Sort: completed tasks come before uncompleted ones, and ties are ordered
    /// by ascending id. It returns 1 rather than 0 for equal ids.
    /// </summary>
    static public int SortByisCompleted(TaskInfo a, TaskInfo b)
    {
        if (a.isCompleted && !b.isCompleted)
            return -1;
        if (b.isCompleted && !a.isCompleted)
            return 1;
        if (a.id < b.id)
            return -1;
        return 1;
    }


    public void OnReceiveDayTaskList(RES_DayTaskList msg)
    {
        _dayTaskList = msg;
        // Sorting puts claimable tasks at index 0, which IsRewardCanReceive and GetFirstGetButton
        // rely on.
        _dayTaskList.taskInfoList.Sort(SortByisCompleted);
        SetInfoView();
    }

    /// <summary>
    /// Thanks to the sort, the first task being completed means at least one task is claimable; an
    /// empty list gives false.
    /// </summary>
    public bool IsRewardCanReceive()
    {
        return _dayTaskList.taskInfoList.Count > 0 ? _dayTaskList.taskInfoList[0].isCompleted : false;
    }

    /// <summary>
    /// Returns the claim button of the list row at panel index 0, which after sorting is a
    /// completed task whenever one exists.
    /// </summary>
    public GameObject GetFirstGetButton()
    {
        DayTaskListItem item = _dragPanel.GetItem(0).GetComponent<DayTaskListItem>();

        return item.getButton;
    }

    /// <summary>
    /// Rebuilds the day tab from _dayTaskList: it resets the panel's position and clip, re-inits
    /// the list with a row count and a fill callback, and refreshes the mystery board and the
    /// reward bar.
    /// </summary>
    public void SetInfoView()
    {
        _dayPop.SetActive(true);
        _weekPop.SetActive(false);

        _dragPanel.transform.localPosition = _dragPanelPos;
        _dragPanel.panel.clipOffset = new Vector2(0, 0);

        _dragPanel.Init(_dayTaskList.taskInfoList.Count, (item, index) =>
        {
            // The fill callback ignores indices outside the current task list, since the panel may
            // ask for rows after items are removed.
            if (index >= 0 && _dayTaskList.taskInfoList.Count > index)
            {
                DayTaskListItem dayItem = (DayTaskListItem)item;
                dayItem.SetInfo(_dayTaskList.taskInfoList[index]);
            }
        });

        updateMysteryView();
        _dragPanel.ResetPosition();

        updateRewardView();

        _dayButton1.gameObject.SetActive(true);
        _dayButton1.gameObject.SetActive(false);
        _dayButton2.gameObject.SetActive(true);
        _weekButton1.gameObject.SetActive(true);
        _weekButton2.gameObject.SetActive(false);
        // The panel's spring is turned off whenever the panel component is disabled.
        if (!_dragPanel.enabled)
            _dragPanel.DisableSpring();
    }

    /// <summary>
    /// The mystery board appears only when no tasks remain. Then the bear shows if the mystery
    /// reward was already taken; otherwise the egg shows with its "flag" animator bool cleared, so
    /// it is idle until claimed.
    /// </summary>
    private void updateMysteryView()
    {
        if (_dayTaskList.taskInfoList == null || _dayTaskList.taskInfoList.Count == 0)
        {
            _mysteryBoard.SetActive(true);
            _mysteryButton.SetActive(true);
            if (_dayTaskList.isGetMysteryReward)
            {
                _bearContainer.SetActive(true);
                _eggContainer.SetActive(false);
            }
            else
            {
                _bearContainer.SetActive(false);
                _eggContainer.SetActive(true);
                _eggAnim.SetBool("flag", false);
            }
            if (_dayTaskList.taskInfoList == null || _dayTaskList.taskInfoList.Count == 0)
            {

            }
            else
            {
                _mysteryButton.SetActive(false);
            }
        }
        else
        {
            _mysteryBoard.SetActive(false);
        }
    }

    private void showEggContainer()
    {
        _eggContainer.SetActive(true);
    }

    /// <summary>
    /// Turns curActive into a fill value by walking the threshold segments, then sets up each
    /// threshold reward slot. Worked example, with labels at x 100, 200, 300, 400 and score 60: 60
    /// &gt; 25 adds 100 and 60 &gt; 50 adds 100 more; 60 &gt; 75 fails at index 2. The rest, (60 -
    /// 50) / 25 × 100 = 40, gives 240, and 240 / 402 ≈ 0.597.
    /// </summary>
    private void updateRewardView()
    {
        _progressBar.foregroundWidget = _foreground;
        float score = _dayTaskList.curActive;
        _score.text = string.Format(Localization.Get("lb_dailytask_score"), score);

        // Within this branch the score is at most 100, so the loop stops at index 3 or lower and
        // _scoreSpan[index] stays in range. At exactly 100, index ends at 3 with a remainder of
        // 25, covering the full last segment.
        if (score <= _scoreLabelNums[3])
        {
            // This local shadows the 402 field; the field is reached below as this._scorePbrLen to
            // turn the length into a 0–1 fraction.
            float _scorePbrLen = 0;
            int index = 0;
            while (index < 4)
            {
                if (score > _scoreLabelNums[index])
                {
                    _scorePbrLen += _scoreLabelXSpan[index];
                    index++;
                }
                else
                    break;
            }

            float tempScore = (index > 0) ? score - _scoreLabelNums[index - 1] : score;
            _scorePbrLen += tempScore / _scoreSpan[index] * _scoreLabelXSpan[index];

            _scorePbrValue = (_scorePbrLen) / this._scorePbrLen;
        }
        else
        {
            // Any score past the last threshold fills the bar completely.
            _scorePbrValue = 1;
        }

        if (score == 0)
        {
            // At zero score the foreground is hidden rather than drawn at zero width.
            _foreground.gameObject.SetActive(false);
        }
        else
        {
            _foreground.gameObject.SetActive(true);
        }

        if (_dayPop.activeInHierarchy)
        {
            StopCoroutine("UpdateScorePbr");
            StartCoroutine("UpdateScorePbr", (_isRewardDataInited ? 0.006f : 0.02f));
        }

        // The loop runs over _itemIcons.Count and indexes activeRewardList and the parallel slot
        // lists by the same i, so each must have at least that many entries.
        for (int i = 0; i < _itemIcons.Count; i++)
        {
            _itemCountLabels[i].text = "x" + _dayTaskList.activeRewardList[i].rewardAmount;
            ItemUtils.SetRewardTypeSprite(_dayTaskList.activeRewardList[i].rewardType, _itemIcons[i]);

            if (_dayTaskList.activeRewardList[i].isReceive)
            {
                // On first display, slots already collected are shown in their final state at
                // once, without the collect effect.
                if (!_isRewardDataInited)
                {
                    _characters[i].SetActive(true);
                    _itemButtonBgs[i].SetActive(false);

                    _taskContainer[i].GetComponent<Animator>().SetBool("UI_renwulingqu", false);
                    _taskContainer[i].GetComponent<Animator>().enabled = false;
                    _taskBG[i].GetComponent<UISprite>().enabled = false;
                    _itemBG[i].SetActive(true);
                }
                else
                {
                    // On later refreshes, only a slot that just turned collected (its character
                    // not shown yet) plays the collect effect for 0.3 s. The callback then sets
                    // the final collected look; the slot index is passed through as idx.
                    if (!_characters[i].activeSelf)
                    {
                        _itemCollectedAnim[i].SetActive(true);
                        _itemCollectedAnim[i].GetComponent<LPBehaviourDelayCall>().DelayCall(idx =>
                        {
                            _itemCollectedAnim[(int)idx].SetActive(false);
                            _characters[(int)idx].SetActive(true);
                            _itemButtonBgs[(int)idx].SetActive(false);

                            _taskContainer[(int)idx].GetComponent<Animator>().SetBool("UI_renwulingqu", false);
                            _taskContainer[(int)idx].GetComponent<Animator>().enabled = false;
                            _taskBG[(int)idx].GetComponent<UISprite>().enabled = false;
                            _itemBG[(int)idx].SetActive(true);
                        }, 0.3f, i);
                    }
                }
            }
            else
            {
                _characters[i].SetActive(false);

                // Uncollected slots are claimable when curActive has reached their threshold: they
                // get the button background, the playing "UI_renwulingqu" animation and the
                // highlight sprite. Otherwise they stay locked with the animator off.
                if (_dayTaskList.curActive >= _dayTaskList.activeRewardList[i].active)
                {
                    _itemButtonBgs[i].SetActive(true);

                    _taskContainer[i].GetComponent<Animator>().enabled = true;
                    _taskContainer[i].GetComponent<Animator>().Play("UI_renwulingqu");
                    _taskBG[i].GetComponent<UISprite>().enabled = true;
                    _itemBG[i].SetActive(false);
                }
                else
                {
                    _taskContainer[i].GetComponent<Animator>().SetBool("UI_renwulingqu", false);
                    _itemButtonBgs[i].SetActive(false);

                    _taskContainer[i].GetComponent<Animator>().enabled = false;
                    _taskBG[i].GetComponent<UISprite>().enabled = false;
                    _itemBG[i].SetActive(true);
                }
            }
        }

        _isRewardDataInited = true;

        // Opening and refreshing this view completes the Outside_9 tutorial step if it is current.
        if (TutorialManager.instance.checkstep(TutorialManager.TutorialStep.Outside_9))
        {
            TutorialManager.instance.NextStep(TutorialManager.TutorialStep.Outside_9);
        }
    }

    /// <summary>
    /// Steps the bar up by speed each frame until it reaches _scorePbrValue. It only moves forward,
    /// so a target below the current value leaves the bar unchanged. At 0.02 a full bar takes 50
    /// frames; at 0.006 about 167.
    /// </summary>
    IEnumerator UpdateScorePbr(float speed)
    {
        float v = _progressBar.value;

        while (v < _scorePbrValue)
        {
            v += speed;

            if (v > _scorePbrValue)
                v = _scorePbrValue;

            _progressBar.value = v;

            // The head follows the fill in local x, capped at the full 402.
            Vector3 headPos = new Vector3(_progressBar.value * _scorePbrLen <= _scorePbrLen ? _progressBar.value * _scorePbrLen : 402, 0, 0);

            _progressHead.transform.localPosition = headPos;

            for (int i = 0; i < 4; i++)
            {
                // Arrows whose label the head has reached or passed are shown; nothing in this
                // loop hides them again.
                if (headPos.x >= _scoreLabels[i].transform.localPosition.x)
                {
                    _scoreArrows[i].SetActive(true);
                }
            }
            yield return 0;
        }
    }

    /// <summary>
    /// Looks up a task's name by id in the loaded list; it returns an empty string when no data is
    /// loaded or the id is not found.
    /// </summary>
    public string GetItemName(int taskid)
    {
        string name = string.Empty;

        if (null == _dayTaskList)
        {
            return name;
        }

        for (int i = 0; i < _dayTaskList.taskInfoList.Count; i++)
        {
            if (_dayTaskList.taskInfoList[i].id == taskid)
            {
                name = _dayTaskList.taskInfoList[i].name;
                break;
            }
        }

        return name;
    }

    /// <summary>
    /// Handles a claim reply; any non-zero errorCode is ignored. Type 1 is a single task: the
    /// task's activity points are added to curActive and the task is removed from both the list and
    /// the panel. Removing the last task makes updateMysteryView show the board. Type 2 marks the
    /// threshold reward whose active value matches taskId. Type 3 is the mystery reward.
    /// </summary>
    public void updateItemView(RES_GetDayTask updata)
    {
        if (updata.errorCode == 0)
        {
            if (updata.rewardType == 1)//RewardType.daytask
            {
                Speaker.instance.Play(SoundTags.U_PARK_LEVELREWARD);
                int del_index = -1;
                for (int i = 0; i < _dayTaskList.taskInfoList.Count; i++)
                {
                    if (_dayTaskList.taskInfoList[i].id == updata.taskId)
                    {
                        del_index = i;
                        break;
                    }
                }

                bool isReceiveStamina = false;
                if (del_index > -1)
                {
                    // A task whose own rewardType is 3 skips the result dialog below.
                    if (_dayTaskList.taskInfoList[del_index].rewardType == 3)
                        isReceiveStamina = true;

                    _dayTaskList.curActive += _dayTaskList.taskInfoList[del_index].active;
                    _dayTaskList.taskInfoList.RemoveAt(del_index);
                    _dragPanel.offset_y = 200;
                    _dragPanel.RemoveAt(del_index, true, 0, null);
                }
                if (!isReceiveStamina)
                {
                    ShowResultReward(1);
                }

                updateMysteryView();
                updateRewardView();
            }
            else if (updata.rewardType == 2)//RewardType.activeview
            {
                Speaker.instance.Play(SoundTags.U_PARK_LEVELREWARD);
                bool isReceiveStamina = false;
                for (int i = 0; i < _dayTaskList.activeRewardList.Count; i++)
                {
                    // Threshold rewards are matched by their active value because the claim
                    // buttons send that value as taskId.
                    if (updata.taskId == _dayTaskList.activeRewardList[i].active)
                    {
                        _dayTaskList.activeRewardList[i].isReceive = true;

                        if (_dayTaskList.activeRewardList[i].rewardType == CommonRewardType.CRT_FRIEND_COIN)
                            isReceiveStamina = true;

                        updateRewardView();
                        break;
                    }
                }
                if (!isReceiveStamina)
                {
                    ShowResultReward(2);
                }

            }
            else if (updata.rewardType == 3)//RewardType.mystreyboard
            {
                Speaker.instance.Play(SoundTags.U_MYSTERYAWARD);
                _dayTaskList.isGetMysteryReward = true;
                _eggAnim.SetBool("flag", true);
                // Both calls are by name, 1.5 s later, which gives the egg's "flag" animation time
                // to play. Because isGetMysteryReward is now true, the refresh switches to the
                // bear.
                Invoke("updateMysteryView", 1.5f);
                Invoke("ShowMysteryResultReward", 1.5f);
            }
        }
    }

    void ShowMysteryResultReward()
    {
        ShowResultReward(3);
    }

    /// <summary>
    /// Type 1 shows a modal OK dialog with CheckTutorial as its callback; every other type shows
    /// the success message through LPCommonShowItems.
    /// </summary>
    void ShowResultReward(int rewardType)
    {
        if (rewardType == 1)
        {
            LPCommonDialog.ShowOkay(Localization.Get("lb_achievement_receive_success_tip"), CheckTutorial);
        }
        else
        {
            LPCommonShowItems.instance.SetInfo(Localization.Get("lb_achievement_receive_success_tip"));
        }
    }

    private void CheckTutorial()
    {

    }

    /// <summary>
    /// 关闭弹窗相关方法
    /// </summary>
    public void OnCloseButtonClicked()
    {
        OnCloseButtonClicked(null);
    }

    /// <summary>
    /// Stores the optional callback, registers CloseCallback through SetDelegate, then starts the
    /// base close. Any callback stored earlier is overwritten.
    /// </summary>
    public void OnCloseButtonClicked(Action onClosed)
    {
        _onClosed = onClosed;
        Action onColsePopup = () =>
        {
            CloseCallback();
        };

        SetDelegate(onColsePopup, false);

        OnClosePopupButtonClicked();
    }

    /// <summary>
    /// Resets the popup for the next opening: it selects the day tab, empties the list, and clears
    /// _isRewardDataInited so the next reward refresh counts as first display. It also stops the
    /// fill animation, zeroes the bar, and runs the stored callback once.
    /// </summary>
    private void CloseCallback()
    {
        _dayButton1.gameObject.SetActive(false);
        _dayButton2.gameObject.SetActive(true);
        _weekButton1.gameObject.SetActive(true);
        _weekButton2.gameObject.SetActive(false);

        _dayPop.SetActive(true);
        _weekPop.SetActive(false);

        DestroyItem();

        _isRewardDataInited = false;

        StopCoroutine("UpdateScorePbr");

        _progressBar.value = 0;

        if (_onClosed != null)
        {
            _onClosed();
            _onClosed = null;
        }
    }

    public void DestroyItem()
    {
        // With no data loaded the panel is left alone.
        if (null == _dayTaskList)
        {
            return;
        }

        _dragPanel.RemoveAll();
    }

    /// <summary>
    /// 点击回调
    /// </summary>
    public void OnClickRewardBtn1()
    {
        if (TutorialManager.instance.isOnGoing)
        {
            TutorialManager.instance.NextStep(TutorialManager.TutorialStep.Outside_20, true);
            return;
        }
        //快捷检测
        if(NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
        {
            OnCloseButtonClicked();
            return;
        }


        if (_dayTaskList.curActive >= _dayTaskList.activeRewardList[0].active)
        {
            // The claimed threshold is also stored as text on LPCommon.dayTaskActiveReward.
            LPCommon.instance.dayTaskActiveReward = _dayTaskList.activeRewardList[0].active.ToString();
            REQ_GetDayTask getReward = new REQ_GetDayTask();
            getReward.userNo = LPCommon.instance.user._number;
            getReward.rewardType = 2;
            getReward.taskId = _dayTaskList.activeRewardList[0].active;
            NetworkController.instance.HttpAsyncCall(getReward);
        }
    }

    /// <summary>
    /// Same as OnClickRewardBtn1 for slot 1.
    /// </summary>
    public void OnClickRewardBtn2()
    {
        if (TutorialManager.instance.isOnGoing)
        {
            TutorialManager.instance.NextStep(TutorialManager.TutorialStep.Outside_20, true);
            return;
        }

        //快捷检测
        if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
        {
            OnCloseButtonClicked();
            return;
        }

        if (_dayTaskList.curActive >= _dayTaskList.activeRewardList[1].active)
        {
            LPCommon.instance.dayTaskActiveReward = _dayTaskList.activeRewardList[1].active.ToString();
            REQ_GetDayTask getReward = new REQ_GetDayTask();
            getReward.userNo = LPCommon.instance.user._number;
            getReward.rewardType = 2;
            getReward.taskId = _dayTaskList.activeRewardList[1].active;
            NetworkController.instance.HttpAsyncCall(getReward);
        }
    }

    /// <summary>
    /// Same as OnClickRewardBtn1 for slot 2.
    /// </summary>
    public void OnClickRewardBtn3()
    {
        if (TutorialManager.instance.isOnGoing)
        {
            TutorialManager.instance.NextStep(TutorialManager.TutorialStep.Outside_20, true);
            return;
        }

        //快捷检测
        if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
        {
            OnCloseButtonClicked();
            return;
        }

        if (_dayTaskList.curActive >= _dayTaskList.activeRewardList[2].active)
        {
            LPCommon.instance.dayTaskActiveReward = _dayTaskList.activeRewardList[2].active.ToString();
            REQ_GetDayTask getReward = new REQ_GetDayTask();
            getReward.userNo = LPCommon.instance.user._number;
            getReward.rewardType = 2;
            getReward.taskId = _dayTaskList.activeRewardList[2].active;
            NetworkController.instance.HttpAsyncCall(getReward);
        }
    }

    /// <summary>
    /// Same as OnClickRewardBtn1 for slot 3.
    /// </summary>
    public void OnClickRewardBtn4()
    {
        if (TutorialManager.instance.isOnGoing)
        {
            TutorialManager.instance.NextStep(TutorialManager.TutorialStep.Outside_20, true);
            return;
        }

        //快捷检测
        if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
        {
            OnCloseButtonClicked();
            return;
        }

        if (_dayTaskList.curActive >= _dayTaskList.activeRewardList[3].active)
        {
            LPCommon.instance.dayTaskActiveReward = _dayTaskList.activeRewardList[3].active.ToString();
            REQ_GetDayTask getReward = new REQ_GetDayTask();
            getReward.userNo = LPCommon.instance.user._number;
            getReward.rewardType = 2;
            getReward.taskId = _dayTaskList.activeRewardList[3].active;
            NetworkController.instance.HttpAsyncCall(getReward);
        }
    }

    /// <summary>
    /// Same as OnClickRewardBtn1 for slot 4, so activeRewardList must hold at least five entries
    /// when this runs.
    /// </summary>
    public void OnClickRewardBtn5()
    {
        if (TutorialManager.instance.isOnGoing)
        {
            TutorialManager.instance.NextStep(TutorialManager.TutorialStep.Outside_20, true);
            return;
        }

        //快捷检测
        if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
        {
            OnCloseButtonClicked();
            return;
        }

        if (_dayTaskList.curActive >= _dayTaskList.activeRewardList[4].active)
        {
            LPCommon.instance.dayTaskActiveReward = _dayTaskList.activeRewardList[4].active.ToString();
            REQ_GetDayTask getReward = new REQ_GetDayTask();
            getReward.userNo = LPCommon.instance.user._number;
            getReward.rewardType = 2;
            getReward.taskId = _dayTaskList.activeRewardList[4].active;
            NetworkController.instance.HttpAsyncCall(getReward);
        }
    }

    /// <summary>
    /// The mystery reward can be claimed only once every task is gone from the list; otherwise a
    /// message asks the player to finish all tasks. The request uses rewardType 3 and taskId -1.
    /// </summary>
    public void OnClickMysteryBtn()
    {
        if (TutorialManager.instance.isOnGoing)
        {
            TutorialManager.instance.NextStep(TutorialManager.TutorialStep.Outside_20, true);
            return;
        }
        //快捷检测
        if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
        {
            OnCloseButtonClicked();
            return;
        }

        if (_dayTaskList.taskInfoList.Count > 0)
        {
            LPCommonShowItems.instance.SetInfo(Localization.Get("lb_err_dayTask_do_all"));
            return;
        }
        REQ_GetDayTask getReward = new REQ_GetDayTask();
        getReward.userNo = LPCommon.instance.user._number;
        getReward.rewardType = 3;
        getReward.taskId = -1;
        NetworkController.instance.HttpAsyncCall(getReward);
    }

    /// <summary>
    /// Switches to the day tab and requests day data only if none has been loaded yet; already
    /// loaded data is shown as is.
    /// </summary>
    public void OnClickDayButton()
    {
        if (TutorialManager.instance.isOnGoing)
        {
            TutorialManager.instance.NextStep(TutorialManager.TutorialStep.Outside_20, true);
            return;
        }

        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

        //快捷检测
        if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
        {
            OnCloseButtonClicked();
            return;
        }

        _dayButton1.gameObject.SetActive(false);
        _dayButton2.gameObject.SetActive(true);
        _weekButton1.gameObject.SetActive(true);
        _weekButton2.gameObject.SetActive(false);

        _dayPop.SetActive(true);
        _weekPop.SetActive(false);

        if (null == _dayTaskList)
        {
            ReqDayData();
        }
    }

    /// <summary>
    /// The week tab needs player level 35 or more. If the weekly popup has no mission list yet,
    /// this only requests week data and returns without switching tabs.
    /// </summary>
    public void OnClickWeekButton()
    {
        if (TutorialManager.instance.isOnGoing)
        {
            TutorialManager.instance.NextStep(TutorialManager.TutorialStep.Outside_20, true);
            return;
        }

        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

        //快捷检测
        if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
        {
            OnCloseButtonClicked();
            return;
        }

        if (LPCommon.instance.curLevel < 35)
        {
            LPCommonShowItems.instance.SetInfo(Localization.Get("lb_weekly_mission_notyet"));
            return;
        }

        if (null == weeklyMissionPopup._missionList)
        {
            ReqWeekData();
            return;
        }

        _dayButton1.gameObject.SetActive(true);
        _dayButton2.gameObject.SetActive(false);
        _weekButton1.gameObject.SetActive(false);
        _weekButton2.gameObject.SetActive(true);

        _dayPop.SetActive(false);
        _weekPop.SetActive(true);
    }

    /// <summary>
    /// On the daily reset, re-requests data for whichever tab is visible; if neither is visible,
    /// nothing is requested.
    /// </summary>
    public override void OnDailyRefresh()
    {
        if (_dayPop.activeInHierarchy)
        {
            ReqDayData();
        }
        else if (_weekPop.activeInHierarchy)
        {
            ReqWeekData();
        }
    }

    /// <summary>
    /// Checked every frame: dragging the list while the tutorial's control step is 1 advances the
    /// tutorial to Outside_20.
    /// </summary>
    void Update()
    {
        if(TutorialManager.instance.isOnGoing && _dragPanel.isDragging && TutorialManager.instance.control.tutorialStep == 1)
        {
            TutorialManager.instance.NextStep(TutorialManager.TutorialStep.Outside_20, true);
        }
    }
}
