/*
 * Runs the sprint reward popup. InitPopup requests the reward list and plays the top Spine intro.
 * onReward numbers the entries by level, re-sorts them for display and hands them to the draggable
 * panel. A once-a-second coroutine counts the longest remaining time down against the local clock
 * and moves _rewardState to -1 when it runs out. onRewardItem marks a claimed entry and reports
 * how many are still claimable to the lobby. Closing resets the top animation and empties the
 * panel through the close delegate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

public class SpritReward : LPCommonPopup
{
    /// <summary>
    /// Last list reply. Its lst is sorted in place for display and later edited by onRewardItem, so
    /// the panel callback and onRewardItem read the same list.
    /// </summary>
    private RES_SprintRewardList msgData;
    public UIDraggablePanel2 _dragPanel;

    [SerializeField]
    private GameObject _endTSDes; // 任務結束時的提示

    [SerializeField]
    private SkeletonAnimation _topAni; // 頂部的動畫

    [SerializeField]
    [SpineAnimation]
    private string _topAniName; // 頂部播放的動畫名稱

    [SerializeField]
    [SpineAnimation]
    private string _topLoopAniName; // 頂部循環播放動畫名稱

    /// <summary>
    /// Captured in Start so each refreshData can put the panel back at its starting local position
    /// before it rebuilds the list.
    /// </summary>
    private Vector3 _dragPanelPos;

    private int _spriteRewardLeftSeconds; // 冲刺获得奖励剩余时间, 秒为单位

    /// <summary>
    /// Despite the name, SetSprintRewardData sets this from the local clock. UpdateRewardLeftTime
    /// subtracts the local time elapsed since then from _spriteRewardLeftSeconds.
    /// </summary>
    private DateTime _lastServerTime; // 最后一次服务器传的时间

    /// <summary>
    /// SetSprintRewardData also writes 0 when no time is left. UpdateRewardLeftTime treats 0 the
    /// same as -1 and stops checking.
    /// </summary>
    private int _rewardState; // 任务状态， -1 结束， 1 进行中

    private void Start()
    {
        _dragPanelPos = _dragPanel.transform.localPosition;
    }

    public void InitPopup()
    {
        // The request carries only the user number. onReward is the method that consumes the
        // RES_SprintRewardList reply.
        REQ_SprintRewardList request = new REQ_SprintRewardList();
        request.userNo = LPCommon.instance.user._number;
        NetworkController.instance.HttpAsyncCall(request, true, false, -1, "rest/");
        ShowSpineAni();
    }
    /// <summary>
    /// Resets the skeleton and clears the tracks so the intro always starts from the setup pose. It
    /// plays _topAniName once on track 0, and that entry's Complete event switches to the loop.
    /// </summary>
    public void ShowSpineAni()
    {
        _topAni.skeleton.SetToSetupPose();
        var state = _topAni.state;
        state.ClearTracks();
        state.SetAnimation(0, _topAniName, false).Complete += delegate(Spine.AnimationState state1, int trackIndex1, int loopCount1)
        {
            ShowSpineLoopAni();
        };
    }

    private void ShowSpineLoopAni()
    {
        _topAni.skeleton.SetToSetupPose();
        var state = _topAni.state;
        state.ClearTracks();
        // Passing true makes the track loop, so no Complete chaining is needed here.
        state.SetAnimation(0, _topLoopAniName, true);
    }

    /// <summary>
    /// Display comparator. Entries with state 2 always sort last. Other differing states sort
    /// ascending, and equal states sort by ascending levelid. Example: (state 3, level 10), (state
    /// 2, level 5), (state 1, level 20) becomes 1/20, 3/10, 2/5.
    /// </summary>
    private int SortList(RES_SprintRewardListData data1, RES_SprintRewardListData data2)
    {
        if (data1.rewardState != data2.rewardState)
        {
            if (data1.rewardState == 2 && data2.rewardState != 2)
            {
                return 1;
            }
            else if (data1.rewardState != 2 && data2.rewardState == 2)
            {
                return -1;
            }
            else
            {
                if (data1.rewardState < data2.rewardState)
                {
                    return -1;
                }
                else
                {
                    return 1;
                }
            }
        }
        else
        {
            if (data1.levelid < data2.levelid)
            {
                return -1;
            }
            else
            {
                return data1.levelid > data2.levelid ? 1 : 0;
            }

        }

    }

    /// <summary>
    /// Orders by ascending levelid only and returns 0 for equal ids. onReward uses it to assign
    /// ranks before the display sort.
    /// </summary>
    private int SortListWithLevelID(RES_SprintRewardListData data1, RES_SprintRewardListData data2)
    {

        if (data1.levelid < data2.levelid)
        {
            return -1;
        }
        else
        {
            return data1.levelid > data2.levelid ? 1 : 0;
        }
    }

    /// <summary>
    /// Ranks must be written before SortList reorders the list, because rank keeps the position in
    /// level order that each row displays. Example: levels 30, 10, 20 get ranks 3, 1, 2.
    /// </summary>
    public  void onReward(RES_SprintRewardList msg)
    {
        // 有一个rank的概念，按照等级顺序排列，进行赋值

        msg.lst.Sort(SortListWithLevelID);
        for (int i = 0; i < msg.lst.Count; i++)
        {
            msg.lst[i].rank = i + 1;
        }

        // msgData is the reply object itself, so the second sort reorders the same list that was
        // just ranked.
        msgData = msg;
        msgData.lst.Sort(SortList);
        
        // Must follow the sort, because the panel callback reads msgData.lst by index.
        refreshData();

        // Takes the largest leftSeconds. The result is 0 for an empty list or when no entry is
        // positive, which puts SetSprintRewardData into state 0.
        int seconds = 0;
        for (int i = 0; i < msg.lst.Count; i++)
        {
            if (msg.lst[i].leftSeconds > seconds)
            {
                seconds = msg.lst[i].leftSeconds;
            }
        }

        SetSprintRewardData(seconds);

        StartCoroutine(UpdateRewardTime());
    }

    /// <summary>
    /// Stores the seconds together with the local time they were recorded. Zero or negative input
    /// is clamped to 0 and sets state 0.
    /// </summary>
    public void SetSprintRewardData(int seconds)
    {
        _spriteRewardLeftSeconds = seconds;

        if (seconds > 0)
        {
            _lastServerTime = DateTime.Now;
            _rewardState = 1;
        }
        else
        {
            _rewardState = 0;
            _spriteRewardLeftSeconds = 0;
        }
    }


    private void Update()
    {
    }

    /// <summary>
    /// The loop has no exit. It runs until the coroutine stops with its object.
    /// </summary>
    private IEnumerator UpdateRewardTime()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
           UpdateRewardLeftTime();
        }
    }

    /// <summary>
    /// 更新冲刺剩余时间
    /// </summary>
    private void UpdateRewardLeftTime()
    {
        if (_rewardState <= 0)
        {
            return;
        }

        if (_spriteRewardLeftSeconds > 0)
        {
            // 取出当前时间
            var curTime = DateTime.Now;

            // 上次时间和本次时间的间隔
            var d = curTime.Subtract(_lastServerTime);


            // 第一次的剩余时间减去 距离上次计算的剩余时间
            int totalSeconds = _spriteRewardLeftSeconds - (int)d.TotalSeconds;

            if (totalSeconds <= 0)
            {
                _rewardState = -1;
                return;
            }
        }
        else
        {
            _rewardState = -1;
        }
    }

    /// <summary>
    /// Ignores null. SetActive is called only when activeSelf differs from the requested value.
    /// </summary>
    private void SetActiveTools(GameObject go, bool isShow)
    {
        if (go == null)
        {
            return;
        }

        if (isShow)
        {
            if (!go.activeSelf)
            {
                go.SetActive(isShow);
            }
        }
        else
        {
            if (go.activeSelf)
            {
                go.SetActive(isShow);
            }
        }
    }

    /// <summary>
    /// Values of at least 86400 seconds use the localized days-and-hours format, for example 90061
    /// gives 1 day 1 hour. Smaller values give HH:MM:SS, for example 3725 gives 01:02:05.
    /// </summary>
    public static string parseTimeSeconds(int remainingForHeart)
    {
        if (remainingForHeart >= 86400)
        {
            TimeSpan remain = TimeSpan.FromSeconds((double)remainingForHeart);
            return string.Format(Localization.Get("lb_msg_date_dh"), remain.Days, remain.Hours);

        }
        TimeSpan t2 = TimeSpan.FromSeconds((double)remainingForHeart);
        string text = string.Format("{0:D2}:{1:D2}:{2:D2}", t2.Hours, t2.Minutes, t2.Seconds);
        return text;
    }

    public void onRewardItem(RES_GetSprintReward msg)
    {
        // A nonzero errorcode leaves the data and the lobby count unchanged.
        if (msg.errorcode != 0) return;

        foreach (var dataItem in msgData.lst)
        {
            if (dataItem.rewardId == msg.rewardid)
            {
                // Only the first entry with a matching rewardId is marked 2. The panel is not
                // redrawn here.
                dataItem.rewardState = 2;
                break;
            }
        }

        // Counts the entries still in state 1 (claimable) and sends that count to the lobby.
        int remindCount = 0;
        foreach (var dataItem in msgData.lst)
        {
            if (dataItem.rewardState == 1)
            {
                remindCount++;
            }
        }

        NewLobbyControl.instance.setRewardCount(remindCount);
    }

    

    private void refreshData()
    {
        // Puts the list one depth above the popup's panel. Resetting the position and clipOffset
        // makes the rebuilt list start at the top.
        _dragPanel.panel.depth = panel.depth + 1;
        _dragPanel.transform.localPosition = _dragPanelPos;
        _dragPanel.panel.clipOffset = new Vector2(0, 0);

        _dragPanel.Init(msgData.lst.Count,
            (item, index) =>
            {

                // The index check skips any callback outside the current list. Each row receives
                // its entry, the rank from the level order and its list index.
                if (index >= 0 && msgData.lst.Count > index)
                {
                    SpritRewardItem temp = (SpritRewardItem) item;
                    temp.SetInfo(msgData.lst[index],msgData.lst[index].rank,index);
                }


            });

        _dragPanel.ResetPosition();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        if (_dragPanel != null)
        {
            _dragPanel.RemoveAll();
            _dragPanel = null;
        }

        if (msgData != null)
        {
            msgData = null;
        }

        StopCoroutine("UpdateRewardTime");
    }

    public override void OnClosePopupButtonClicked()
    {
        // Runs only when the base close flag is not already set. CloseCallback is registered as
        // the delegate first, then the base close takes over.
        if (!close)
        {
            SetDelegate(() =>
            {
                CloseCallback();
            }, false);
            base.OnClosePopupButtonClicked();
        }
    }

    private void CloseCallback()
    {
        _topAni.skeleton.SetToSetupPose();
        var state = _topAni.state;
        state.ClearTracks();
        DestroyItem();

    }

    public void DestroyItem()
    {
         _dragPanel.RemoveAll();
    }
}
