/*
 * Fills and animates one row of the sprint reward list. The popup's panel callback calls SetInfo,
 * which stores the entry, rank and index, stamps the local time and starts a one-second coroutine
 * calling refrshState. refrshState subtracts the elapsed local time from leftSeconds and switches
 * the row between four layouts: counting down, time expired, claimable and claimed. _curState
 * remembers the last layout so objects are toggled only on a change, while the bar, the timer
 * text, the background sprites and the animators are rewritten every tick. RequestData sends the
 * claim for this row's rewardId.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpritRewardItem : LPUIListItem
{
    public GameObject timeEndObj;

    public GameObject hasFinishObj;

    public GameObject canFinishObj;

    public UIScrollBar uiscrollbar;

    public UILabel bartext;

    public UILabel remain_seconds; // 剩余时间

    public GameObject barObj;

    public UILabel targetNum;

    public UILabel levelNum;

    public UISprite[] icon;

    public UILabel[] iconnum;

    /// <summary>
    /// Holds the rank passed by the popup, not the list position. It is shown in targetNum.
    /// </summary>
    private int rewardIndex;

    private RES_SprintRewardListData _curData;

    /// <summary>
    /// Set from the local clock in SetInfo. The elapsed time since then is subtracted from
    /// leftSeconds.
    /// </summary>
    private DateTime _requestTime; // 服务器传回来的时间

    [SerializeField]
    private GameObject _timeIcon;

    [SerializeField]
    private UISprite _itembg;

    [SerializeField]
    private List<UISprite> _itembgList;

    [SerializeField]
    private List<Animator> _animList; 

    [SerializeField]
    private Animator _breathAni; // 背景呼吸的动画
    
    /// <summary>
    /// Written by refrshState: 1 counting down, 2 time expired, 3 claimable, 4 claimed, -1 before
    /// the first refresh. SetInfo does not reset it, so a row given a new entry in the same layout
    /// skips the toggling.
    /// </summary>
    private int _curState = -1; // 保存当前的数值，仅方便控制，没有任何意义

    /// <summary>
    /// The list index from the popup. It is -1 until SetInfo runs, and SwitchItemBg ignores calls
    /// while it is -1.
    /// </summary>
    public int  _itemId = -1 ; // 保存当前itemID 


    void OnDestroy()
    {
        StopCoroutine("UpdateTimeDate");
    }
    
    public void SetInfo(RES_SprintRewardListData info, int itemRank, int itemId)
    {
        _breathAni.enabled = false ; 

        _curData = info;
        rewardIndex = itemRank;

        _requestTime = DateTime.Now;

        _itemId = itemId;

        refreshView();

        StartCoroutine(UpdateTimeDate());
    }

    /// <summary>
    /// Acts only when id equals this row's _itemId. refrshState always passes its own id.
    /// </summary>
    public void SwitchItemBg(int id , bool isSelet)
    {
        if (_itemId == -1) return;
        if (id == _itemId)
        {
            SwitchItemBgByName(isSelet);

        }

        
    }

    private void SwitchItemBgByName(bool isSelet)
    {
        // Skipped when either reference is null. Otherwise the main background and every extra
        // background get the selected or normal sprite name.
        if (_itembg != null &&_itembgList != null)
        {
            _itembg.spriteName = isSelet ? "itembg_bag_1" : "itembg_bag_0";

            int totalB2 = _itembgList.Count;
            for (int loopCount = 0; loopCount < totalB2; loopCount++)
            {
                _itembgList[loopCount].spriteName = isSelet ? "itembg_1" : "itembg_0";
            }
        }
    }
    private void refreshView()
    {
        targetNum.text = rewardIndex.ToString();
        levelNum.text = string.Format(Localization.Get("lb_spritReward_passlevel"), _curData.levelid);

        // At most three rewards are shown, at indices 0 to 2. Entries beyond that are skipped, so
        // icon and iconnum need min(count, 3) elements.
        for (int i = 0; i < _curData.lst.Count; i++)
        {
            if (i > 2)
            {
                continue;
            }

            iconnum[i].text = _curData.lst[i].rewardnum.ToString();
            icon[i].spriteName = ItemUtils.GetSpriteNameByRewardType((CommonRewardType)_curData.lst[i].rewardtype);
        }

        refrshState();
    }

    /// <summary>
    /// 刷新状态， 3 解锁剩余时间，1 可领取，其他 已完成
    /// </summary>
    private void refrshState()
    {
        // 客户端计算时间
        DateTime timeNow = DateTime.Now;
        // The time elapsed since SetInfo stamped _requestTime.
        TimeSpan d = timeNow.Subtract(_requestTime);

        if (_curData.rewardState == 3) // 3  时间在进行中
        {
            // Example: leftSeconds 100 with 40 seconds elapsed leaves 60, so the row stays in the
            // countdown layout and shows 00:01:00.
            if (_curData.leftSeconds - d.TotalSeconds > 0)
            {
                if (_curState != 1)
                {
                    _curState = 1 ;
                    timeEndObj.SetActive(false);
                    hasFinishObj.SetActive(false);
                    canFinishObj.SetActive(false);
                    barObj.SetActive(true);
                    _timeIcon.SetActive(true);
                }


                // Example: lastLevel 15 and levelid 20 give 14/20 and a barSize of 0.7.
                int barLastLevelID = LPCommon.instance.lastLevel - 1; // 假设我的最后等级是14级，说明已经完成14级
                uiscrollbar.barSize = 1f * barLastLevelID / _curData.levelid;

                bartext.text = string.Format("{0}/{1}", barLastLevelID.ToString(), _curData.levelid);
                

                // 24小时的剩余时间的计算方法
                int seconds = _curData.leftSeconds - (int)d.TotalSeconds;

                remain_seconds.text = parseTimeSeconds(seconds);
            }
            else
            {
                // The countdown has run out while the entry is still in state 3, so only the
                // time-expired object is shown.
                if (_curState != 2)
                {
                    _curState = 2 ;
                    timeEndObj.SetActive(true);
                    hasFinishObj.SetActive(false);
                    canFinishObj.SetActive(false);
                    barObj.SetActive(false);
                    _timeIcon.SetActive(false);
                }


            }
        }
        else if (_curData.rewardState == 1) // 1 可领取
        {
            // 开始播放动画

            if (_curState != 3)
            {
                // The breathing animator is enabled only on entry to this layout. The claimed
                // layout disables it again.
                _curState = 3 ;

                timeEndObj.SetActive(false);
                hasFinishObj.SetActive(false);
                canFinishObj.SetActive(true);
                barObj.SetActive(false);
                _timeIcon.SetActive(false);
                _breathAni.enabled = true ;
            }

        }
        else
        {
            // 已完成

            if (_curState != 4)
            {
                _breathAni.enabled = false;

                _curState = 4;

                timeEndObj.SetActive(false);
                hasFinishObj.SetActive(true);
                canFinishObj.SetActive(false);
                barObj.SetActive(false);
                _timeIcon.SetActive(false);
            }


        }

        // 动态切换framebutton 的背景图 
        if (canFinishObj.activeSelf)
        {
            // This runs every tick. The selected background and the claim animators follow
            // canFinishObj, so they are on only in the claimable layout.
            SwitchItemBg(_itemId,true);
            GetRewardPlayAni(true);
        }
        else
        {
            SwitchItemBg(_itemId, false);
            GetRewardPlayAni(false);
        }
    }

    // 控制播放领取奖励动画
    private void GetRewardPlayAni(bool isplay)
    {

        // A null list is skipped. Otherwise every animator is enabled or disabled together.
        if (_animList != null)
        {
            int total = _animList.Count;
            for (int loopCount = 0; loopCount < total; loopCount++)
            {
                _animList[loopCount].enabled = isplay;
            }
        }
    }

    private void Update()
    {

    }

    /// <summary>
    /// Refreshes the row once a second with no exit. It ends when the coroutine stops with its
    /// object.
    /// </summary>
    private IEnumerator UpdateTimeDate()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            refrshState();
        }
    }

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

    public void RequestData()
    {
        // Does nothing while another request is still awaiting a response.
        if (NetworkController.isWaitingForResponse) return;
            REQ_GetSprintReward _msg = new REQ_GetSprintReward();
            _msg.userNo = LPCommon.instance.user._number;
            _msg.rewardId = _curData.rewardId;

            // Stores the localized level text in shared LPCommon state before the claim is sent.
            LPCommon.instance.targetRewardStageNum = string.Format(Localization.Get("lb_spritReward_passlevel"), _curData.levelid);

            NetworkController.instance.HttpAsyncCall(_msg, true, false, -1, "rest/");
        
    }
}
