/*
 * Runs the lobby screen: it turns server replies and shared game state into which lobby buttons,
 * badges and views are shown, and starts the server requests behind each button tap.
 * NewLobbyActivate starts the _OnActivate coroutine, which loads stage data and sends the lobby
 * request. It then waits on readiness flags that the reply handlers set, builds the stage list and
 * sets isAllReady. After that the daily refresh and popup checks may run. Taps usually play a
 * sound, stop if the offline check fails, and then send one HTTP request. Bear-park mode is
 * switched through static LPCommon flags that activation and CheckEventShown read back.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using RENVIVIA;

using Random = UnityEngine.Random;

public class NewLobbyControl : LPDailyRefresh
{
    /// <summary>
    /// Set in the inspector and exposed read-only through flyweights; _OnActivate waits until its
    /// started flag is true, and OnDestroy clears it.
    /// </summary>
    [SerializeField]
    private Flyweights _flyweights;

    /// <summary>
    /// Members get implicit values from 0 upward in the order declared, so inserting or reordering
    /// a member shifts the value of every member after it.
    /// </summary>
    public enum indexer
    {
        HorizontalGate,
        HorizontalBonus,
        HorizontalLevel,
        HorizontalDeco,
        HorizontalBG,
        HorizontalPhoto,
        HorizontalAni,
        HorizontalSprite,
        HorizontalRoad,
        HorizontalBalloon,
        HorizontalMedalEffect,
        HorizontalArrow,
        HorizontalReward,
        SideMapLevelPoint,
        SideMapPhoto,
        HorizontalStageAllGoldEff,
        HorizontalPhotoPanel,
        HorizontalPhotoInfo,
        HorizontalMap,
        HorizontalLevelBeer,

        HorizontalEffect,
        HorizontalLevelNum,
        InviteButton
    }

    public Flyweights flyweights
    {
        get
        {
            return _flyweights;
        }
    }

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so other classes reach the lobby through it only
    /// while this component exists.
    /// </summary>
    public static NewLobbyControl instance { get; private set; }

    private const int LEVEL_PARK = 45;
    private int startY = -30;
    public HorizontalStageController _stageController;
    public BeerParkController _beerParkController;
    public OpenBonusLevel _openBonusLevel;
    public GameObject _beerObj;
    [SerializeField]
    private GameObject _beerStar;
    [SerializeField]
    private GameObject _beerLock;
    [SerializeField]
    private GameObject _beerLockBg;
    [SerializeField]
    private GameObject _beerUnLockAnim;
    public GameObject turntableBtn;
    public ChapterList chapterList;
    public GameObject _signBtn;
    public GameObject _monthCardBtn;
    public GameObject _monthCardBtn_countbg;
    public bool _isShowMonthAnimation = false;
    public LPFunctionIcon[] functionIcons;

    /// <summary>
    /// Flies the sign-in icon from the lobby button into the left-bottom panel. It does nothing
    /// when isShow is true or the icon is already flying, so repeated calls do not restart the
    /// flight. onResult is not invoked here.
    /// </summary>
    public void IsShowSignBtnFly(bool isShow, Action onResult)
    {
        if (isShow != true)
        {
            LPMainHudFly checkfly = _signBtn.transform.Find("shignIcon").GetComponent<LPMainHudFly>();
            if (checkfly != null && checkfly.isFlying != true)
            {
                // The lobby button is shown with only its icon visible, and the panel's own button
                // is hidden until the flight lands. During the move the icon is the only visible
                // sign-in button.
                _signBtn.SetActive(true);
                NewLeftBottomPanel.instance.SetSignBtnShow(false);
                _signBtn.transform.Find("ribbon01").gameObject.SetActive(false);
                _signBtn.transform.Find("bg").gameObject.SetActive(false);
                _signBtn.transform.Find("Bottom").gameObject.SetActive(false);
                _signBtn.transform.Find("CountBg").gameObject.SetActive(false);
                _signBtn.transform.Find("shignIcon").gameObject.SetActive(true);
                // The completion callback swaps the two buttons back, so the panel's button
                // appears where the icon stops and the lobby copy disappears.
                _signBtn.transform.Find("shignIcon").GetComponent<LPMainHudFly>().PlayAnim(NewLeftBottomPanel.instance.GetCloseBtnPostion(), 1f, () =>
                {
                    NewLeftBottomPanel.instance.SetSignBtnShow(true);
                    _signBtn.SetActive(false);
                });
            }
        }
    }

    /// <summary>
    /// Same hand-off as IsShowSignBtnFly, but for the month-card icon into the bottom panel with a
    /// 1.4F argument instead of 1f. updateMonthCardBtn calls it once the reward has been claimed.
    /// </summary>
    public void IsShowMonthCardBtnFly(bool isShow, Action onResult)
    {
        if (isShow != true)
        {
            LPMainHudFly checkfly = _monthCardBtn.transform.Find("monthCardIcon").GetComponent<LPMainHudFly>();
            if (checkfly != null && checkfly.isFlying != true)
            {
                _monthCardBtn.SetActive(true);
                NewLobbyBottomPanel.instance.SetMonthCardBtnShow(false);
                _monthCardBtn.transform.Find("ribbon01").gameObject.SetActive(false);
                _monthCardBtn.transform.Find("bg").gameObject.SetActive(false);
                _monthCardBtn.transform.Find("Bottom").gameObject.SetActive(false);
                _monthCardBtn.transform.Find("CountBg").gameObject.SetActive(false);
                _monthCardBtn.transform.Find("monthCardIcon").gameObject.SetActive(true);
                _monthCardBtn.transform.Find("monthCardIcon").GetComponent<LPMainHudFly>().PlayAnim(NewLobbyBottomPanel.instance.GetCloseBtnPostion(), 1.4F, () =>
                {
                    NewLobbyBottomPanel.instance.SetMonthCardBtnShow(true);
                    _monthCardBtn.SetActive(false);
                }
              );
            }
        }
    }
    /// <summary>
    /// Puts the lobby sign-in button back in its full state: decorations on, icon moved to its
    /// local origin and hidden, so a later IsShowSignBtnFly starts from the centre.
    /// </summary>
    public void SetSignTips(bool isShow)
    {
        _signBtn.SetActive(isShow);
        _signBtn.transform.Find("CountBg").gameObject.SetActive(isShow);
        _signBtn.transform.Find("ribbon01").gameObject.SetActive(true);
        _signBtn.transform.Find("bg").gameObject.SetActive(true);
        _signBtn.transform.Find("Bottom").gameObject.SetActive(true);
        _signBtn.transform.Find("shignIcon").transform.localPosition = Vector3.zero;
        _signBtn.transform.Find("shignIcon").gameObject.SetActive(false);

        // The panel's button is the inverse of the lobby one, so exactly one of the two shows
        // after this call.
        NewLeftBottomPanel.instance.SetSignBtnShow(!isShow);
        if (isShow)
        {
            // The request is stored as a callback rather than sent here, so whoever reads
            // LPCommon.instance.SignInEvent decides when the sign-in panel opens.
            LPCommon.instance.SignInEvent = () =>
            {
                REQ_SignInfo req = new REQ_SignInfo();
                req.userNo = LPCommon.instance.user._number;
                NetworkController.instance.HttpAsyncCall(req, true);

                NewLobbyBottomPanel.instance.Hide(true);
                NewLeftBottomPanel.instance.Hide(true);
            };
            // When a pending "show now" flag is set, the callback runs at once and all three flags
            // are consumed. The event is nulled, the flag cleared and hasShowSign set, so it will
            // not fire again from here.
            if (LPCommon.isSignInShownow)
            {
                LPCommon.instance.SignInEvent();
                LPCommon.instance.SignInEvent = null;
                LPCommon.isSignInShownow = false;
                LPCommon.instance.hasShowSign = true;
            }
        }
    }
    public void SetTurntableTips(bool isShow)
    {
        turntableBtn.transform.Find("CountBg").gameObject.SetActive(isShow);
    }

    public void setEveryDayObjEnable(bool enabled, bool useAnim = false)
    {
        _everyDayBtn.SetActive(enabled);
    }

    public void SetEveryDayTips(bool isShow)
    {
        _everyDayBtn.transform.Find("CountBg").gameObject.SetActive(isShow);
    }

    /// <summary>
    /// Three states. Disabled shows the lock and freezes the beer animator at speed 0. Enabled with
    /// useAnim starts locked and hands off to PlayBeerUnlockAnim. Enabled without it unlocks
    /// immediately and runs the animator at speed 1.
    /// </summary>
    public void setBeerObjEnable(bool enabled, bool useAnim = false)
    {
        if (enabled)
        {
            if (useAnim)
            {
                _beerUnLockAnim.SetActive(false);
                _beerLockBg.SetActive(true);
                _beerLock.SetActive(true);
                _beerObj.GetComponent<Animator>().speed = 0;
                _beerObj.GetComponent<Animator>().enabled = false;
                // Started by string name, so StopCoroutine("PlayBeerUnlockAnim") can stop it.
                StartCoroutine("PlayBeerUnlockAnim");
            }
            else
            {
                _beerUnLockAnim.SetActive(false);
                _beerLockBg.SetActive(false);
                _beerLock.SetActive(false);
                _beerObj.GetComponent<Animator>().speed = 1;
                _beerObj.GetComponent<Animator>().enabled = true;
            }
        }
        else
        {
            _beerUnLockAnim.SetActive(false);
            _beerLockBg.SetActive(true);
            _beerLock.SetActive(true);
            _beerObj.GetComponent<Animator>().speed = 0;
            _beerObj.GetComponent<Animator>().enabled = false;
        }
    }

    /// <summary>
    /// Timeline: at 1.5 s the lock is hidden and the unlock effect shown; at 2.5 s the effect and
    /// background are hidden and the animator restarts at speed 1. This ends in the same state as
    /// setBeerObjEnable(true, false).
    /// </summary>
    IEnumerator PlayBeerUnlockAnim()
    {
        yield return new WaitForSeconds(1.5f);
        _beerLock.SetActive(false);
        _beerUnLockAnim.SetActive(true);
        yield return new WaitForSeconds(1f);
        _beerUnLockAnim.SetActive(false);
        _beerLockBg.SetActive(false);
        _beerLock.SetActive(false);
        _beerObj.GetComponent<Animator>().speed = 1;
        _beerObj.GetComponent<Animator>().enabled = true;
    }

    public GameObject _oneYuanButton;
    public TimeBaseItem _buffUI;

    public GameObject _eventRoot;
    public GameObject _anchor;
    public GameObject WelcomeStampBtn;

    /// <summary>
    /// The event timing and readiness fields below are public and also written from outside this
    /// class. Initialize resets every readiness flag to false.
    /// </summary>
    public DateTime eventStartTime;
    public double eventTotalTime;
    private double _eventRemainTime;

    public bool isEventLobbyShown;
    public bool isEventStageOngoing;
    public bool isEventShown;

    public bool isLobbyInfoReady;
    public bool isEventDataSyncReady;
    public bool isEventInfoReady;
    public bool isEventLobbyInfoReady;
    public bool isChapterPriceInfoReady;

    public bool isAllReady;

    public double eventRemainTime
    {
        get
        {
            return _eventRemainTime;
        }
        set
        {
            _eventRemainTime = value;
        }
    }

    private bool _blockInput = false;

    private int _blockFrame = 0;

    private UIRoot _uiRoot;

    [SerializeField]
    private UILabel _spritRewardCount;
    [SerializeField]
    private GameObject _spritRewardContainer;
    [SerializeField]
    private GameObject _spritRewardBtn;
    [SerializeField]
    private GameObject _brownCountBg;
    [SerializeField]
    private UILabel _brownCount;
    public GameObject _everyDayBtn;

    private DateTime _lastServerTime;

    /// <summary>
    /// Forwards to the UIRoot found in Awake; if none was found, _uiRoot is null and any use of
    /// this property throws.
    /// </summary>
    public int manualHeight { get { return _uiRoot.manualHeight; } set { _uiRoot.manualHeight = value; } }
			
	void Update () {
    }

    private void refreshBtn()
    {
    }

    public void SetAchievementCount(int count)
    {
        NewLobbyBottomPanel.instance.SetAchievementCount(count);
    }

    /// <summary>
    /// Any count of zero or below, negative included, hides the badge rather than showing the
    /// number.
    /// </summary>
    public void SetBrownPlayCount(int count){
        if (count > 0)
        {
            _brownCountBg.SetActive(true);
            _brownCount.text = count.ToString();

        }
        else
        {
            _brownCountBg.SetActive(false);
        }
    }

    public int spriteRewardLeftSeconds
    {
        get;
        private set;
    }

    /// <summary>
    /// The reward badge is updated first and independently of the timer, so a zero count hides the
    /// badge even while the button stays visible.
    /// </summary>
    public void SetSprintRewardData(int seconds, int count)
    {
        setRewardCount(count);
        spriteRewardLeftSeconds = seconds;

        if (seconds > 0)
        {
            // Positive time alone is not enough: the button also needs the SPRIT_REWARD function
            // to be shown.
            _spritRewardBtn.SetActive(FuncOpenHelper.instance.IsFuncShown(FunctionType.SPRIT_REWARD));
        }
        else
        {
            // Negative seconds are clamped to 0, so spriteRewardLeftSeconds never goes below zero.
            spriteRewardLeftSeconds = 0;
            _spritRewardBtn.SetActive(false);
            this.refreshBtn();
        }
    }

    public void setRewardCount(int count)
    {
        if (count > 0)
        {
            this._spritRewardContainer.SetActive(true);
            this._spritRewardCount.text = count.ToString();
            
        }
        else
        {
            this._spritRewardContainer.SetActive(false);
        }
    }

    private IEnumerator _updateRewardTime(double total)
    {
        while (spriteRewardLeftSeconds > 0)
        {
            TimeSpan span = DateTime.Now.Subtract(_lastServerTime);
            int leftSeconds = spriteRewardLeftSeconds - span.Seconds;
            if (leftSeconds > 0)
            {
            }
            else
            {
                _spritRewardBtn.SetActive(false);
                this.refreshBtn();
            }
            yield return new WaitForSeconds(1f);
        }
        yield return null;
    }

    /// <summary>
    /// OnEnable, OnDisable and OnApplicationPause pair StartDailyRefresh with StopDailyRefresh. The
    /// daily refresh therefore runs only while the lobby is enabled and the app is in the
    /// foreground.
    /// </summary>
    private void OnEnable()
    {
        ShoworCloseWelcomeStamp();
        StartDailyRefresh();
    }

    private void OnDisable()
    {
        StopDailyRefresh();
    }

    void Awake()
    {
        // instance is assigned before the UIRoot lookup, so the singleton exists even when that
        // lookup fails and returns early.
        instance = this;
		_uiRoot = NGUITools.FindInParents<UIRoot>(gameObject);
		if (_uiRoot == null)
		{
			Logger.LogWarning("UICameraResizer - can't find UIRoot Component.");
			return;
		}
		// Skipped when no UIRoot is found, because the manualHeight setter writes through _uiRoot.
		manualHeight = UITools.GetNGUIRootManualHeight();
    }
    
    void Start()
    {
        // Only on iPhone X layouts: the event root is kept clear of the top edge and the chapter
        // list clear of the bottom edge.
        if (UITools.isIphoneX)
        {
            UITools.RestrictForIphoneXTop(_eventRoot.transform);
            UITools.RestrictForIphoneXBottom(chapterList.transform);
        }
    }
    
    /// <summary>
    /// Call before NewLobbyActivate. It stops a running activation by name, which works only
    /// because NewLobbyActivate starts it by the same string. It clears every readiness flag, so
    /// the next activation waits for fresh server replies.
    /// </summary>
    public void Initialize()
    {
        StopCoroutine("_OnActivate");

        isEventLobbyShown = false;
        isEventStageOngoing = false;
        isEventShown = false;
        isLobbyInfoReady = false;
        isEventDataSyncReady = false;
        isEventInfoReady = false;
        isEventLobbyInfoReady = false;
        isChapterPriceInfoReady = false;
        isAllReady = false;
        _buffUI.remainTime = 0;
    }

    public void AddEventStageButton(bool isOpen)
    {
        Logger.Log("ShowEventStageButton");
    }

    public void AddWakeupButton()
    {
        Logger.Log("ShowWakeupButton");
        isEventStageOngoing = true;
    }

    public void OnFriendPointButtonClicked()
    {
        LobbyUIControl.instance.OnFriendPointButtonClicked();
    }

    public void OnRubyShopClicked()
    {
        LobbyUIControl.instance.OnHeartShopButtonClicked();
    }

    public void NewLobbyActivate()
    {
        StartCoroutine("_OnActivate");
    }

    /// <summary>
    /// Each wait below ends only when its flags become true. elapsedTime counts frame time until it
    /// passes 90 and is then pinned at -1, but the timer never breaks a loop.
    /// </summary>
    IEnumerator _OnActivate()
    {
        Logger.Log("_OnActivate");
        LoadStageData();
        InitLobby();

        Logger.Log("_OnActivate -- 0");

        float elapsedTime = 0f;

        // Gate one: the flyweights have started and LPCommon is not waiting for a charge event.
        // Only then is the lobby info request sent.
        while (!flyweights.started || LPCommon.instance.waitingForChargeEvent)
        {
            if (elapsedTime >= 0f)
                elapsedTime += Time.deltaTime;
            if (elapsedTime > 90f)
                elapsedTime = -1f;
            yield return null;
        }

        Logger.Log("_OnActivate -- 1");

        RequestStageLobbyInfo();

        elapsedTime = 0f;

        // Gate two: OnUserStageLobbyInfo sets isLobbyInfoReady and OnStageOpenPriceInfo sets
        // isChapterPriceInfoReady. The two replies may arrive in either order.
        while (!isLobbyInfoReady || !isChapterPriceInfoReady)
        {
            if (elapsedTime >= 0f)
                elapsedTime += Time.deltaTime;
            if (elapsedTime > 90f)
                elapsedTime = -1f;
            yield return null;
        }

        elapsedTime = 0f;
        Logger.Log("_OnActivate -- 2");

        // Gate three: this class only resets isEventDataSyncReady to false, so code outside it
        // must set it true for activation to continue.
        while (!isEventDataSyncReady)
        {
            if (elapsedTime >= 0f)
                elapsedTime += Time.deltaTime;
            if (elapsedTime > 90f)
                elapsedTime = -1f;
            yield return null;
        }

        Logger.Log("_OnActivate -- 3");

        isEventShown = false;

        Logger.Log("_OnActivate -- 7");
        _stageController.InitStageList();
        NewbieDotController.Send("scene", "show", "lobby", "stagelist");

        // A true _advanceProcessState means the player left from the bear park. The park is shown
        // again instead of the stage list, and the stage list built just above stays hidden.
        if (LPCommon._advanceProcessState)
        {
            _beerParkController.gotoNextLevel = LPCommon.instance.gotoNextLevel;
            _stageController.gameObject.SetActive(false);
            _beerParkController.gameObject.SetActive(true);
            BeerParkController.instance.returnFromStage();
        }
        else
        {
            LPCommon.instance.isSelectedLevelCompleted = false;
        }

        // Two empty frames pass before the UI state, buttons and popups are set, after the views
        // switched above.
        yield return null;
        yield return null;

        bool hideUnseen = false;    // first time check here
        CheckEventShown(hideUnseen);

        CheckButtons();
        // From here OnDailyRefresh is allowed to act.
        isAllReady = true;

        if (LPCommon.instance.hasCameBackLobby)
        {
            LPCommon.instance.CheckNextPopupOnLobby();
        }

        LPCommon.instance.hasCameBackLobby = false;

        if (LPCommon.instance.isProcessStepCompleted == false)
        {
            LPCommon.instance.SendCountedProcessStep();
        }

        // Only one of these runs per activation, in priority order. The Outside_7 tutorial step
        // comes first, then the beginner reward from level 3 on, then the function-open popup. For
        // example, at curLevel 2 with a new function, the third branch runs.
        if (TutorialManager.instance.checkstep(TutorialManager.TutorialStep.Outside_7))
        {
            TutorialManager.instance.NextStep(TutorialManager.TutorialStep.Outside_7, false);
        }
        else if (LPCommon.instance.curLevel >= 3 && LPCommon.instance.HasBeginnerReward())
        {
            LPCommon.instance.CheckBeginnerReward();
        }
        else
        {
            if (FuncOpenHelper.instance.HasNewFunc())
                FuncOpenHelper.instance.ShowFuncOpenPopup();
        }

        if (NetworkProxy.isNetWorkReachable())
        {
            requestShopPackages();
        }

        // A pending start-game entry whose map is in EveryDay mode reopens the daily-level popup
        // after returning to the lobby, but only when the network is reachable.
        if (LPCommon.instance.startGameInfo != null)
        {
            GameMode mode = LPCommon.instance.GetGameModeByLevel(LPCommon.instance.startGameInfo.mapID);
            if (mode == GameMode.EveryDay)
            {
                if (NetworkProxy.isNetWorkReachable())
                {
                    OnEveryDayLevelClick();
                }
            }
        }
    }

    public void requestShopPackages()
    {
        REQ_ShopPackages req = new REQ_ShopPackages();
        req.userNo = LPCommon.instance.user._number;
        NetworkController.instance.HttpAsyncCall(req, true);
    }

    public void CheckValidChapter()
    {
    }

    public void InitLobby()
    {
        Logger.Log("InitLobby");
        Speaker.instance.PlayMusic(SoundTags.LobbyMusic);
    }

    public void CheckButtons()
    {
        CheckOneYuanBtnVisible();
    }

    public void CheckFirstChargeBtnVisible()
    {
    }

    /// <summary>
    /// The one-yuan button shows only when its function is shown and the reward has not been
    /// received; otherwise it is hidden.
    /// </summary>
    public void CheckOneYuanBtnVisible()
    {
        if (FuncOpenHelper.instance.IsFuncShown(FunctionType.ONEYUANGIFT))
        {
            _oneYuanButton.gameObject.SetActive(!LPCommon.instance.OneYuanReceive);
        }
        else
        {
            _oneYuanButton.gameObject.SetActive(false);
        }
        this.refreshBtn();
    }

    /// <summary>
    /// The UI state follows the park flag: TopUI while the advance panel is shown, TopNBottom
    /// otherwise. hideUnseen is not read.
    /// </summary>
    public void CheckEventShown(bool hideUnseen)
    {
        if (LPCommon._advancePanelIsShow)
        {
            LobbyUIControl.instance.uiState = UIState.TopUI;
        }
        else
        {

            LobbyUIControl.instance.uiState = UIState.TopNBottom;
        }

        _anchor.transform.localPosition = new Vector3(0, 0, 0);

        _stageController.ShowAllGoldEffect(true);
    }

    void OnDestroy()
    {
        _stageController = null;
        _anchor = null;
        _openBonusLevel = null;
        _buffUI = null;
        _flyweights = null;
        instance = null;
    }
    
    public HorizontalStageData GetStageData(int stageIndex)
    {
        return _stageController.GetStageData(stageIndex);
    }

    public void RequestStageLobbyInfo()
    {
        NewbieDotController.Send("scene", "stamp", "requestlobbyinfo" , string.Empty);
        REQ_UserStageLobbyInfo_v244 req = new REQ_UserStageLobbyInfo_v244();
        NetworkController.instance.HttpAsyncCall(req, true);
    }

    /// <summary>
    /// Hands the reply to the stage controller before setting the flag, so the data is in place by
    /// the time _OnActivate passes its second wait.
    /// </summary>
    public void OnUserStageLobbyInfo(RES_UserStageLobbyInfo_v244 msg)
    {
        Logger.Log("OnUserStageLobbyInfo");
        _stageController.SetUserStageLobbyInfo(msg);
        isLobbyInfoReady = true;
    }

    public void OnStageOpenPriceInfo(RES_StageOpenPriceInfo msg)
    {
        Logger.Log("OnStageOpenPriceInfo");
        _stageController.SetStageOpenPriceInfo(msg);
        // The top UI is set one depth above the stage panel so it draws over the stage list.
        LobbyUIControl.instance._bgCurtain.color = new Color(0f, 0f, 0f, 0.7f);
        LobbyUIControl.instance._topUI.SetDepth(_stageController._panel.depth + 1);
        isChapterPriceInfoReady = true;
    }

    public void LoadStageData()
    {
        Logger.Log("LoadStageData");
        _stageController.Read();
    }
    
    public void ShowOpenBonusLevel(List<HorizontalButton> buttons, System.Action next)
    {
        _openBonusLevel.ShowOpenBonusLevel(buttons, next);
    }

    public void OnGiftBoxInfoOnLobby(RES_V180_GiftBoxInfoOnLobby msg)
    {
    }

    public void OnHeartSubscriptionSaleInfoOnLobby(RES_V180_HeartSubscriptionSaleInfoOnLobby msg)
    {
    }

    public void OnJamesButtonClick()
    {
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

        REQ_V180_GiftBoxInfo req = new REQ_V180_GiftBoxInfo();
        NetworkController.instance.HttpAsyncCall(req, true);
    }

    public void OnBrownButtonClick()
    {
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

        REQ_V180_HeartSubscriptionSaleInfo req = new REQ_V180_HeartSubscriptionSaleInfo();
        NetworkController.instance.HttpAsyncCall(req, true);
    }

    public void OnGiftBoxInfo(RES_V180_GiftBoxInfo msg)
    {
    }

    public void OnHeartSubscriptionSaleInfo(RES_V180_HeartSubscriptionSaleInfo msg)
    {
    }

    public void OnFirstChargeClick()
    {
        NewbieDotController.Send("scene", "touch", "lobby", "firstcharge");

        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

        // Stops here when the offline check returns true, so no request goes out. The sound above
        // has already played. The same pattern guards the handlers below.
        if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
            return;

        // The flag is set before the request, so it is already true when the reply is handled.
        LPCommon.instance.firstChargeRewardView = true;
        LPPopupController.instance.RequestFirstChangeInfo();
    }

    public void OnOneYuanButtonClick()
    {
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

        if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
            return; 

        REQ_OneYuanBuyInfo req = new REQ_OneYuanBuyInfo();
        req.userNo = LPCommon.instance.user._number;
        NetworkController.instance.HttpAsyncCall(req, true);
    }

    public void OnVipGiftBtnClick()
    {
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

        if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
            return;

        

        REQ_VipGiftInfo req = new REQ_VipGiftInfo();
        req.userNo = LPCommon.instance.user._number;
        NetworkController.instance.HttpAsyncCall(req, true);
    }

    public void OnActivityClick()
    {
        NewbieDotController.Send("scene", "touch", "lobby", "activity");
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        
        TutorialManager.instance.NextStep(TutorialManager.TutorialStep.Outside_16, false);

        if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
            return;

        REQ_V236_ActivityInfo req = new REQ_V236_ActivityInfo();
        req.nUserNo = LPCommon.instance.user._number;
        NetworkController.instance.HttpAsyncCall(req, true);
    }

    public void OnSpritRewardButtonClick()
    {
        NewbieDotController.Send("scene", "touch", "lobby", "spritreward");

        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

        if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
            return;

        // The popup is set up and shown only if it is not already showing, so a second tap does
        // not re-initialise an open popup.
        SpritReward popup = PopupManager.instance.GetPopup<SpritReward>();
        if (!PopupManager.instance.IsPopupShown(popup))
        {
            popup.SetDelegate(popup.DestroyItem);
            popup.InitPopup();
            PopupManager.instance.ShowPopup(popup);
        }
    }

    public void OnEveryDayLevelClick()
    {
        NewbieDotController.Send("scene", "touch", "lobby", "dailylevel");

        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

        if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
            return;

        // Content is hidden before showing and revealed in the show callback, so the popup opens
        // empty and fills after the show completes.
        EveryDayLevelPopup popup = PopupManager.instance.GetPopup<EveryDayLevelPopup>();
        popup.InitREQ();
        popup.HideEveryDayContent();
        PopupManager.instance.ShowPopup(popup, () => {
            popup.ShowEveryDayContent();
        }, 0.1f , false, false);

        
        ChangeEveryDayButton(false);
    }
    public void ChangeEveryDayButton(bool isShow)
    {
    }

    public void OnTurntableActivityClick()
    {
        NewbieDotController.Send("scene", "touch", "lobby", "turntable");

        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

        if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
            return; 

        // A version-check request is sent before the turntable popup data is set up.
        TetsVision();

        PopupManager.instance.GetPopup<TurntableActivityPopup>().InitPopupData();
    }

    void TetsVision()
    {
        REQ_CheckVersion req = new REQ_CheckVersion();
        req.osType = 1;
        NetworkController.instance.HttpAsyncCall(req, true);
    }

    /// <summary>
    /// Toggles between the stage list and the bear park, using whether the stage controller is
    /// active to pick the direction.
    /// </summary>
    public void OnBearParkButtonClick()
    {
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        // The brown play-count badge is refreshed on every tap, in both directions and even when
        // the entry is refused.
        SetBrownPlayCount(LPCommon.instance.brownPlayCount);
        if (_stageController.gameObject.activeSelf == true)
        {
            NewbieDotController.Send("scene", "touch", "lobby", "bearpark");
            // The lock check comes before the offline check, so a locked park shows its unlock
            // popup even while offline.
            if (!FuncOpenHelper.instance.IsFuncOpened(FunctionType.BEAR_PARK))
            {
                PopupManager.instance.ShowPopup<FuncOpenLevelPopup>().InitPopup(FuncOpenHelper.instance.GetFunc(FunctionType.BEAR_PARK), null);
                return;
            }

            if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
                return;

            _everyDayBtn.SetActive(false);
            chapterList.gameObject.SetActive(false);
            _stageController.gameObject.SetActive(false);
            _beerParkController.gameObject.SetActive(true);
            LobbyUIControl.instance._bottomPanel.gameObject.SetActive(false);
            LobbyUIControl.instance._leftBottomPanel.gameObject.SetActive(false);
            instance._eventRoot.gameObject.SetActive(false);
            _beerParkController.show();
            // These static flags are what _OnActivate and CheckEventShown read, so a later lobby
            // activation reopens the park.
            LPCommon._advanceProcessState = true;
            LPCommon._advancePanelIsShow = true;
            LobbyUIControl.instance.uiState = UIState.TopUI;
        }
        else
        {
            NewbieDotController.Send("scene", "touch", "bearpark", "exit");
            _everyDayBtn.SetActive(true);
            chapterList.gameObject.SetActive(true);
            _stageController.gameObject.SetActive(true);

            // Leaving rebuilds the stage list and its position before the park hides, and restores
            // lobby music and the TopNBottom state.
            _stageController.InitStageList();
            _stageController.UpdatePosition();
            _beerParkController.SetScrollPosition();
            _beerParkController.gameObject.SetActive(false);
            _beerParkController.animator.gameObject.SetActive(false);
            LPCommon._advanceProcessState = false;
            LPCommon._advancePanelIsShow = false;
            LobbyUIControl.instance._bottomPanel.gameObject.SetActive(true);
            LobbyUIControl.instance._leftBottomPanel.gameObject.SetActive(true);
            instance._eventRoot.gameObject.SetActive(true);
            Speaker.instance.PlayMusic(SoundTags.LobbyMusic);

            LobbyUIControl.instance.uiState = UIState.TopNBottom;
        }
    }

    /// <summary>
    /// Cross-fades two panels over 0.6 s. next runs at 0.3 s and next1 at 0.8 s, then the final
    /// active states are set. Both alphas are reset to 1 so the next fade starts fully opaque. Both
    /// objects need a UIPanel component.
    /// </summary>
    IEnumerator changeStageEffect(GameObject hideObj, GameObject showObj, System.Action next, System.Action next1)
    {
        // Both objects are activated first, because a tween on an inactive object would not be
        // seen.
        if (!hideObj.gameObject.activeSelf)
        {
            hideObj.gameObject.SetActive(true);
        }

        if (!showObj.gameObject.activeSelf)
        {
            showObj.gameObject.SetActive(true);
        }

        TweenAlpha ta = TweenAlpha.Begin(hideObj, 0.6f, 0.1f);
        ta.from = 1;
        ta = TweenAlpha.Begin(showObj, 0.6f, 1f);
        ta.from = 0.1f;

        yield return new WaitForSeconds(0.3f);

        if (next != null)
            next();

        yield return new WaitForSeconds(0.5f);

        if (next1 != null)
            next1();

        hideObj.SetActive(false);
        showObj.SetActive(true);
        hideObj.GetComponent<UIPanel>().alpha = 1f;
        showObj.GetComponent<UIPanel>().alpha = 1f;
        yield return null;
    }

    public void OnMonthlyClick()
    {
    }

    public void ChangeSceneCheckOpenPanel()
    {
    }

    /// <summary>
    /// Sends the same request and hides the same panels as the SignInEvent stored in SetSignTips,
    /// but behind the tap sound and the offline check.
    /// </summary>
    public void OpenSignInPanel()
    {
        NewbieDotController.Send("scene", "touch", "lobby", "sginin");

        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

        if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
            return;

        REQ_SignInfo req = new REQ_SignInfo();
        req.userNo = LPCommon.instance.user._number;
        NetworkController.instance.HttpAsyncCall(req, true);

        NewLobbyBottomPanel.instance.Hide(true);
        NewLeftBottomPanel.instance.Hide(true);
    }

    /// <summary>
    /// Hides the stamp button once welcomeShow is set. Otherwise it shows the button only when the
    /// function is shown, and when it is not shown the button's current state is left unchanged.
    /// </summary>
    public void ShoworCloseWelcomeStamp()
    {
        if (WelcomeStampBtn != null)
        {
            if (LPCommon.instance.welcomeShow)
            {
                WelcomeStampBtn.SetActive(false);
            }
            else
            {
                if (FuncOpenHelper.instance.IsFuncShown(FunctionType.WELCOME_STAMP))
                     WelcomeStampBtn.SetActive(true);
            }
            this.refreshBtn();
        }
        else
        {
            Logger.Log("bug btn  is null");
        }

    }
    public void ShowEveryRewards()
    {
        NewbieDotController.Send("scene", "touch", "lobby", "welcomestamp");
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

        if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
            return;

        // FirstOpenWelcome is set before the request, so it is already true when the stamp reply
        // arrives.
        LPCommon.FirstOpenWelcome = true;
        REQ_V170_NewbieStamp req = new REQ_V170_NewbieStamp();
        req.userNo = LPCommon.instance.user._number;
        NetworkController.instance.HttpAsyncCall(req, true);
    }

    public void showMonthCardUI() {
        NewbieDotController.Send("scene", "touch", "lobby", "monthcard");

        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

        if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
            return;
        ShopPopup.Show(1);
    }

    //월정액 버튼 상태정보 갱신하기 .
    public void updateMonthCardBtn() {
        // Nothing changes until shop packages have arrived from requestShopPackages.
        if (LobbyUIControl.instance.res_ShopPackages == null)
            return;

        if (!LobbyUIControl.instance.res_ShopPackages.isPayment)
        { // 월정액을 구매하지 않음.

            this._monthCardBtn.gameObject.SetActive(FuncOpenHelper.instance.IsFuncShown(FunctionType.MONTH_CARD));
            _monthCardBtn_countbg.gameObject.SetActive(false);
            NewLobbyBottomPanel.instance.SetMonthCardBtnShow(false);
        }
        else
        { // 월정액을 구매함.
            if (LobbyUIControl.instance.res_ShopPackages.isGetToday)
            { // 보상을 받음.
                // _isShowMonthAnimation is set only by the unclaimed branch below. A claim made
                // after that state flies the icon into the bottom panel once, while other cases
                // switch the buttons directly.
                if (_monthCardBtn.gameObject.activeSelf && _isShowMonthAnimation)
                {
                    IsShowMonthCardBtnFly(false, null);
                    _isShowMonthAnimation = false;
                }
                else
                {
                    _monthCardBtn.gameObject.SetActive(false);
                    NewLobbyBottomPanel.instance.SetMonthCardBtnShow(true);
                    _monthCardBtn_countbg.gameObject.SetActive(false);
                }
                
            }
            else
            { // 보상을 받지 않음.
                _monthCardBtn.gameObject.SetActive(true);
                _isShowMonthAnimation = true;
                NewLobbyBottomPanel.instance.SetMonthCardBtnShow(false);
                _monthCardBtn_countbg.gameObject.SetActive(true);


                _monthCardBtn.transform.Find("ribbon01").gameObject.SetActive(true);
                _monthCardBtn.transform.Find("bg").gameObject.SetActive(true);
                _monthCardBtn.transform.Find("Bottom").gameObject.SetActive(true);
                _monthCardBtn.transform.Find("CountBg").gameObject.SetActive(true);

                // Any running iTween on the icon is stopped and its position reset, so a flight
                // cut off part way does not leave the icon off-centre.
                GameObject fly = _monthCardBtn.transform.Find("monthCardIcon").gameObject;
                iTween.Stop(fly);
                fly.transform.localPosition = Vector3.zero;
                fly.SetActive(false);

            }
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            StopDailyRefresh();
        }
        else
        {
            StartDailyRefresh();
        }
    }

    /// <summary>
    /// Acts only after activation has finished. It syncs assets, and it re-requests shop packages
    /// only while a month-card button is visible in the lobby or the bottom panel and the network
    /// is reachable.
    /// </summary>
    public override void OnDailyRefresh()
    {
        if (isAllReady)
        {
            LPCommon.instance.RequestAssetSync();
            if (_monthCardBtn.activeInHierarchy || NewLobbyBottomPanel.instance.GetMonthCardBtnShow())
            {
                if (NetworkProxy.isNetWorkReachable())
                {
                    requestShopPackages();
                }
            }
        }
    }
}
