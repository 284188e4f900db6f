/*
 * Runs the daily-level popup. REQOpenDailyLevel asks the server for the activity state, and
 * SetInfo takes the reply. SetInfo fills the today and yesterday king rankings, the collect-reward
 * strip, the countdown label and a progress bar that the UpdateWeeklyPbr coroutine animates.
 * Update counts the remaining seconds down each frame, and OnApplicationPause subtracts the time
 * spent in the background. _bHideTips and _iTipsIndex are shared with EveryDayLevelReward items,
 * which close their open tip when the flag is set. The toggle handlers swap the two rank views and
 * move the _yeqian tab marker.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EveryDayLevelPopup : LPCommonPopup
{
    /// <summary>
    /// Bounds of the progress bar range. SetInfo resets them to 0 and 99999 on every reply, so the
    /// bar shows collect_sum out of 99999.
    /// </summary>
    private int collectRewardMax = 99999;
    [SerializeField] private UILabel _activityTimeLable;
    public EveryDayRewardPanel _everyDayRewardPanel;
    [SerializeField] RankTodayKing _rankTodayKing;
    [SerializeField] RankYesterdayKing _rankYesterdayKing;
    [SerializeField] GameObject _rankContainer;
    [SerializeField] GameObject _rewardContainer;
    [SerializeField] UIPanel _maskPanel;
    [SerializeField] UIToggle _rankKingToday;
    [SerializeField] UIToggle _rankKingYesday;
    [SerializeField] private UIPanel _progressContainerPanel;
    /// <summary>
    /// Index of the reward item whose tip is open, or -1 when none is open.
    /// EveryDayLevelReward.onGiftPressed writes it and EveryDayLevelReward.Update compares against
    /// it.
    /// </summary>
    public int _iTipsIndex = -1;
    public UISprite _tangguo;
    [SerializeField] private UISlider _progressBar;
    public UILabel _progressLabel;
    public UISprite _progressBG;
    public RES_V244_OpenDailyLevel _data;
    /// <summary>
    /// Seconds left in the activity, loaded from msg.lastTime and counted down by InitTime and
    /// OnApplicationPause. Zero or less means the activity is not open, which blocks
    /// OnGoPlayLevelClick.
    /// </summary>
    private float time = 0;
    /// <summary>
    /// Becomes true once the today tab has been opened. After that, each SetInfo call made while
    /// the popup is active also re-requests both rankings.
    /// </summary>
    private bool _isUpdateRankKing = false;
    private int collectRewardMin = 0;
    private int collectLock = 0;
    /// <summary>
    /// Target value between 0 and 1 that UpdateWeeklyPbr moves the bar towards.
    /// </summary>
    private float _progressValue = 0;
    public UIDragPanelWithPaging _RankTodayKing;
    public UIDragPanelWithPaging _RankYesterdayKing;
    public UIDraggablePanel2 _WeeklyDragPanel;
    /// <summary>
    /// Set to ask EveryDayLevelReward items to hide their tip. An item clears it again when it
    /// closes its tip, and onGiftPressed clears it too.
    /// </summary>
    public bool _bHideTips = false;
    public GameObject _yeqian;
    public GameObject _yeqianTodayLabel;
    public GameObject _yeqianYesterdayLabel;
    public GameObject _TodayReward;

    #region UNITY_CALLBACK
    public override void Awake()
    {
        base.Awake();
        // Both rank views are given the popup's panel here. The rank container stays hidden until
        // ShowEveryDayContent.
        _rankTodayKing.Init(panel);
        _rankYesterdayKing.Init(panel);
        _rankContainer.SetActive(false);
    }

    // Use this for initialization
    void Start()
    {

    }

    public override void OnDestroy()
    {
        // The rank views are cleared before their references are dropped, so their contents are
        // released while still reachable.
        _rankTodayKing.Clear();
        _rankYesterdayKing.Clear();
        _rankTodayKing = null;
        _rankYesterdayKing = null;
        _everyDayRewardPanel = null;
        _activityTimeLable = null;
        _rewardContainer = null;
        _maskPanel = null;
        base.OnDestroy();
    }

    /// <summary>
    /// Runs every frame from Update. Once time reaches zero, the label switches to the localized
    /// notice and counting stops. Otherwise deltaTime is subtracted and the remainder is shown
    /// through SecondToHour.
    /// </summary>
    void InitTime()
    {
        if (time <= 0.0f)
            _activityTimeLable.text = Localization.Get("lb_everyday_activitips");
        else
        {
            time -= Time.deltaTime;                    
            _activityTimeLable.text = LPCommon.instance.SecondToHour(time);
        }
    }
    private void Update()
    {
        InitTime();

        // A drag on the weekly list or either ranking list hides an open reward tip. The check is
        // skipped while the flag is already set.
        if (_bHideTips == false)
        {
            if (_WeeklyDragPanel.isDragging || _RankTodayKing.isDragging ||
                _RankYesterdayKing.isDragging)
            {
                _bHideTips = true;
            }
        }
    }

    #endregion

    public void InitREQ()
    {
        REQOpenDailyLevel();
    }

    public void REQOpenDailyLevel()
    {
        REQ_V244_OpenDailyLevel Request = new REQ_V244_OpenDailyLevel();
        Request.nUserNo = LPCommon.instance.user._number;
        NetworkController.instance.HttpAsyncCall(Request, true);
    }

    public void HideEveryDayContent()
    {
        _rankContainer.SetActive(false);
        _rewardContainer.SetActive(false);
        _TodayReward.SetActive(false);
    }

    public void ShowEveryDayContent()
    {
        _rankContainer.SetActive(true);
        _rewardContainer.SetActive(true);
        _TodayReward.SetActive(true);

        // Showing the content also selects the today ranking, which sets _isUpdateRankKing.
        Invoke("onClickToday", 0.0f);
        this.SetDelegate(null);
    }

    public void SetInfo(RES_V244_OpenDailyLevel msg)
    {
        // A reward that is pending but not yet received brings up RefreshEffPopup before this
        // popup is filled.
        if (msg.isHaveReceiveReward && !msg.rewardReceiveInfo.isReceive)
        {
            PopupManager.instance.ShowPopup<RefreshEffPopup>().SetInfo(msg);
        }

        _data = msg;

        // With min 0 and max 99999, the first branch below is taken. For example, collect_sum 5000
        // gives 5000 / 99999 ≈ 0.05 and the label "5000/99999".
        collectRewardMin = 0;
        collectRewardMax = 99999;
        collectLock = 0;

        // Rankings are re-requested only while the popup is active and after the today tab has
        // been opened once.
        if (isActiveAndEnabled && _isUpdateRankKing)
        {
            _rankTodayKing.ReqData();
            _rankYesterdayKing.ReqData();            
        }

        _rankTodayKing.SetData(msg);

        // The tab marker returns to the today position (x -140), matching the today ranking filled
        // by SetData.
        _yeqian.transform.localPosition = new UnityEngine.Vector3(-140f, -1f, 0f);

        _yeqianTodayLabel.gameObject.SetActive(true);
        _yeqianYesterdayLabel.gameObject.SetActive(false);

        _everyDayRewardPanel.SetData(msg, this.panel);

        // Builds the player's own row for the yesterday ranking from the reply and the local
        // profile. When headUrl is null or empty, the numeric HeadID string is used as the avatar
        // value.
        DailyLevelKingRank a2 = new DailyLevelKingRank();
        a2.name = LPCommon.Nick;
        a2.rank = msg.myKingRank;
        a2.userNum = LPCommon.instance.user._number;
        a2.userMid = LPCommon.instance.user._profile._mid;
        a2.kingTimes = msg.myKingCount;
        
        if (string.IsNullOrEmpty(LPCommon.headUrl))
        {
            a2.avatarUrl = LPCommon.HeadID.ToString();
        }
        else
        {
            a2.avatarUrl = LPCommon.headUrl;
        }

        _rankYesterdayKing.SetMyData(a2);

        time = msg.lastTime;
        _activityTimeLable.text = LPCommon.instance.SecondToHour(time);

        // The lobby tip stays on while attempts remain. For example, 2 of 3 used gives true and 3
        // of 3 gives false.
        NewLobbyControl.instance.SetEveryDayTips(msg.myLevelTimes < msg.maxLevelTimes);

        // The progress panel is drawn one depth above the popup's panel.
        _progressContainerPanel.depth = panel.depth + 1;

        _progressBar.foregroundWidget = _progressBG;

        this._progressLabel.text = msg.myCollectRewardReceiveStatus.collect_sum + "/" + collectRewardMax;
        // The candy icon sits 5 units left of the centred label's left edge. For example, a label
        // 80 wide puts it at x -45.
        _tangguo.transform.localPosition = new Vector3(-this._progressLabel.width / 2 -5, 3, 0);
        // The bar restarts at zero so the coroutine animates from empty to the new value. The bar
        // is hidden when that value is zero or below.
        this._progressBar.value = 0;

        if (collectRewardMax > collectRewardMin)
        {            
            _progressValue = ((float)(msg.myCollectRewardReceiveStatus.collect_sum - collectRewardMin)) 
                / ((float)collectRewardMax - (float)collectRewardMin);
        }
        else
        {
            _progressValue = 1;
        }

        _progressBar.gameObject.SetActive(_progressValue > 0f);

        // Stopping the coroutine by name before restarting keeps a single animation running. No
        // animation starts while the popup is inactive, so the bar then stays at zero.
        StopCoroutine("UpdateWeeklyPbr");
        if (isActiveAndEnabled)
            StartCoroutine("UpdateWeeklyPbr", Time.deltaTime);
    }

    public void OnReceiveKingTodayRankList(RES_GetDailyLevelRankList msg)
    {
        _rankTodayKing.OnReceiveServerRankList(msg);
    }

    public void OnReceiveKingYestodayRankList(RES_GetDailyLevelKingRankList msg)
    {
        _rankYesterdayKing.OnReceiveServerRankList(msg);
    }

    public void Clear()
    {
        _rankTodayKing.Clear();
        _rankYesterdayKing.Clear();
    }

    public void onCloseBtnClick()
    {
        // The close button clears any delegate first. OnGoPlayLevelClick instead sets one and
        // calls OnCloseClick directly.
        this.ClearDelegate();
        this.OnCloseClick();
    }

    public void OnCloseClick()
    {
        OnClosePopupButtonClicked();

        // Closing also signals reward tips to hide, clears both rank stages and the reward strip,
        // re-enables the lobby's everyday button and stops the bar animation.
        _bHideTips = true;
        _rankTodayKing.ClearCurrentStage();
        _rankYesterdayKing.ClearCurrentStage();
        _everyDayRewardPanel.Clear();

        if (NewLobbyControl.instance != null)
        {
            NewLobbyControl.instance.ChangeEveryDayButton(true);
        }

        StopCoroutine("UpdateWeeklyPbr");
    }

    public void OnBackgroundClick()
    {
        // With a reward tip open, a background tap only hides the tip. Otherwise it closes the
        // popup.
        if (_everyDayRewardPanel.GetTipsActive())
        {
            _bHideTips = true;
        }
        else
        {
            OnCloseClick();
        }
    }

    /// <summary>
    /// Unlike OnChangeTodayToggle, this runs even when today is already shown, so it always
    /// re-requests the ranking.
    /// </summary>
    public void onClickToday()
    {
        Clear();
        _rankTodayKing.gameObject.SetActive(true);
        _rankTodayKing.ReqData();
        _isUpdateRankKing = true;

        _yeqian.transform.localPosition = new UnityEngine.Vector3(-140f, -1f, 0f);

        _yeqianTodayLabel.gameObject.SetActive(true);
        _yeqianYesterdayLabel.gameObject.SetActive(false);

        _rankYesterdayKing.gameObject.SetActive(false);
        _rankYesterdayKing.ClearCurrentStage();
    }

    public void OnChangeTodayToggle()
    {
        // Acts only when the today view is not already active, so reselecting the same tab sends
        // no request.
        if(_rankTodayKing.gameObject.activeSelf!=true)
        {
            Clear();
            _rankYesterdayKing.gameObject.SetActive(false);
            _rankTodayKing.gameObject.SetActive(true);
            _rankTodayKing.ReqData();
            _isUpdateRankKing = true;

            _yeqian.transform.localPosition = new UnityEngine.Vector3(-140f, -1f, 0f);

            _yeqianTodayLabel.gameObject.SetActive(true);
            _yeqianYesterdayLabel.gameObject.SetActive(false);
        }
    }

    public void OnChangeYesterdayToggle()
    {
        // Mirrors OnChangeTodayToggle for yesterday, with the marker at x 139. It does not set
        // _isUpdateRankKing.
        if (_rankYesterdayKing.gameObject.activeSelf != true)
        {
            Clear();
            _rankTodayKing.gameObject.SetActive(false);
            _rankYesterdayKing.gameObject.SetActive(true);
            _rankYesterdayKing.ReqData();

            _yeqian.transform.localPosition = new UnityEngine.Vector3(139f, -1f, 0f);

            _yeqianTodayLabel.gameObject.SetActive(false);
            _yeqianYesterdayLabel.gameObject.SetActive(true);
        }
    }

    public void OnGoPlayLevelClick()
    {
        NewbieDotController.Send("popup", "touch", GetName(), "play");

        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        _bHideTips = true;

        // Checks run in order: network, then remaining activity time, then player level against
        // the function's openLevel.
        if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
        {
            return;
        }

        if (time <= 0.0)
        {                        
            LPCommonDialog.ShowOkay(Localization.Get("lb_everyday_notopen_time"));            
            return;
        }

        FunctionBean openFunc = FuncOpenHelper.instance.GetFunc(FunctionType.EVERYDAY);
        // For example, openLevel 20 with curLevel 19 shows the limit message formatted with 20. At
        // 20 or above, the play request is stored as the delegate and the popup closes.
        if (LPCommon.instance.curLevel >= openFunc.openLevel)
        {
            SetDelegate(() =>
            {
                LPPopupController.instance.RequestPlayEveryDayLevel();
            });
            OnCloseClick();
        }
        else
        {
            string mstrTemp = string.Format(Localization.Get("lb_everyday_limtlevel"), openFunc.openLevel);
            LPCommonDialog.ShowOkay(mstrTemp);
        }
        
    }

    #region BUY_EVERYDAY_TIMES

    public void BuyEveryDayChallengeTimes(Reward reward)
    {
        string s;

        string strTemp = string.Format(Localization.Get("lb_everyday_agin"),
        ItemUtils.GetItemName(reward.rewardType), reward.rewardAmount);

        // Ruby prices ask for confirmation first and offer the ruby shop on shortage. Friend-coin
        // prices buy at once with no shortage action. Any other reward type does nothing.
        switch (reward.rewardType)
        {
            case CommonRewardType.CRT_RUBY:
                s = strTemp;
                LPCommonDialog.ShowYesNo(s, () =>
                {
                    PurchaseInfo.Reset(PurchaseType.EveryDayTimes, PayType.Diamond, (int)reward.rewardAmount,
                        Localization.Get("lobby_shortage_of_ruby"), () =>
                        {
                            LobbyUIControl.instance.OnRubyShopButtonClicked();
                        },
                        PopupManager.instance.GetPopup<LevelStartPopup>());
                    PurchaseManager.Instance.Purchase(PurchaseInfo.Current);
                });
                break;

            case CommonRewardType.CRT_FRIEND_COIN:
                PurchaseInfo.Reset(PurchaseType.EveryDayTimes, PayType.Coin, (int)reward.rewardAmount,
                    Localization.Get("lobby_shortage_of_coin"), null, PopupManager.instance.GetPopup<LevelStartPopup>());
                PurchaseManager.Instance.Purchase(PurchaseInfo.Current);
                break;
        }
    }
    #endregion

    public void OnTipsClick()
    {
        PopupManager.instance.ShowPopup<EveryDayLevelHelpPopup>();
        _bHideTips = true;
    }

    public void OnDayRewardClick()
    {
        PopupManager.instance.ShowPopup<EveryDayRewardInfoPopup>().SetInfo(_data);
        _bHideTips = true;
    }

    private DateTime timeOnPause;
    void OnApplicationPause(bool pauseStatus)
    {
        // Pauses while the popup is inactive are ignored, so their elapsed time is never
        // subtracted.
        if (gameObject.activeInHierarchy == false)
        {
            return;
        }

        if (pauseStatus == true)//离开
        {
            timeOnPause = DateTime.UtcNow;
        }
        else if (timeOnPause != DateTime.MinValue)
        {                        
            // Reached only after a pause has moved timeOnPause away from its DateTime.MinValue
            // default. Convert.ToInt32 rounds to whole seconds, so 90.6 s away removes 91.
            TimeSpan diff = DateTime.UtcNow - timeOnPause;
            time -= Convert.ToInt32(diff.TotalSeconds);                                                
        }
    }

    public override void OnDailyRefresh()
    {
        // A day change sends a fresh open-daily-level request.
        InitREQ();
    }

    /// <summary>
    /// Waits 0.5 s, then adds speed each frame until the target is reached. Speed is the
    /// Time.deltaTime captured when SetInfo started the coroutine. For example, speed 0.016 and
    /// target 0.05 give 0.016, 0.032, 0.048, then 0.05 after clamping. A target at or below the
    /// current value ends the loop at once.
    /// </summary>
    private IEnumerator UpdateWeeklyPbr(float speed)
    {
        yield return new WaitForSeconds(0.5f);

        float v = this._progressBar.value;
        while (v < this._progressValue)
        {
            v += speed;
            if (v > _progressValue)
            {
                v = this._progressValue;
            }
            this._progressBar.value = v;

            yield return 0;
        }
    }
}
