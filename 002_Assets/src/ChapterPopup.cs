/*
 * Lets the player unlock a locked chapter with rubies, coins, friend help or keys. InitPopup must
 * run first: it stores the stage data that every button handler reads, fills the cost labels and
 * button states, takes pooled decoration objects under _anchor and loads the chapter intro
 * texture. RemoveAll, which OnDestroy also runs, returns those objects to the pool and unloads the
 * texture. Each handler checks that map data is downloaded, that no network reply is pending and
 * that the player's level reaches the chapter start level. It then confirms and sends an unlock
 * request, starts a purchase, or asks the server for the friend help list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ChapterPopup : LPCommonPopup
{
    /// <summary>
    /// Set by InitPopup. Every button handler dereferences it without a null check, so a handler
    /// only works after InitPopup has run with non-null data.
    /// </summary>
    HorizontalStageData         _stageData;

    [SerializeField] UILabel    _ruby;          int     _rubyCost;
    [SerializeField] UILabel    _coin;          int     _coinCost;
    [SerializeField] UILabel    _help;          int     _helpCost;
                                                /// <summary>
                                                /// _helpCount has no label of its own; it shares
                                                /// _help with _helpCost.
                                                /// </summary>
                                                int     _helpCount;
    [SerializeField] UILabel    _keys;          int     _keysCost;
    [SerializeField] UILabel    _keysTotal;


    [SerializeField] Transform      _anchor;
    [SerializeField] UITexture      _chapterImage;

    [SerializeField] UIButton       _rubyButton;
    [SerializeField] UIButton       _coinButton;
    [SerializeField] UIButton       _helpButton;
    [SerializeField] UIButton       _keysButton;

    [SerializeField] GameObject     _rubyObjects;
    [SerializeField] GameObject     _coinObjects;
    [SerializeField] GameObject     _helpObjects;
    [SerializeField] GameObject     _keysObjects;

    [SerializeField] GameObject     _balloon;


    public int rubyCost
    {
        get
        {
            return _rubyCost;
        }
        set
        {
            _rubyCost = value;
            _ruby.text = value.ToString();
        }
    }

    public int coinCost
    {
        get
        {
            return _coinCost;
        }
        set
        {
            _coinCost = value;
            _coin.text = value.ToString();
        }
    }

    public int helpCost
    {
        get
        {
            return _helpCost;
        }
        set
        {
            _helpCost = value;
            // Both help setters write the same "(count/cost)" text, so count 2 and cost 5 show
            // "(2/5)" whichever of the two was set last.
            _help.text = "("+_helpCount + "/" + _helpCost+")";
        }
    }

    public int helpCount
    {
        get
        {
            return _helpCount;
        }
        set
        {
            _helpCount = value;
            _help.text = "("+_helpCount + "/" + _helpCost + ")";
        }
    }

    public int keysCost
    {
        get
        {
            return _keysCost;
        }
        set
        {
            _keysCost = value;
            _keys.text = value.ToString();
        }
    }
 

    /***********************
     * For Horizontal
     * *********************/
    private List<GameObject> _lstObject = new List<GameObject>();
    /// <summary>
    /// Download path of the intro texture that is loaded now. An empty value tells RemoveAll there
    /// is nothing to unload.
    /// </summary>
    private string _path = string.Empty;
    /// <summary>
    /// Once this is true, InitPopup takes no more balloon objects. Nothing in this class sets it
    /// back to false.
    /// </summary>
    private bool _isLoadHorizontalBalloon = false;


	/// <summary>
	/// Raises the destroy event.  
	/// </summary>
    public override void OnDestroy()
    {
        // Runs before the references are cleared, because RemoveAll needs _lstObject and
        // _chapterImage.
        RemoveAll ();

        _lstObject = null;
        _stageData = null;
        _ruby = null;
        _coin = null;
        _help = null;
        _keys = null;
        _anchor = null;
        _rubyButton = null;
        _coinButton = null;
        _helpButton = null;
        _keysButton = null;
        _rubyObjects = null;
        _coinObjects = null;
        _helpObjects = null;
        _keysObjects = null;
        _balloon = null;
        _chapterImage = null;

        base.OnDestroy ();
    }

    public void RemoveAll()
    {
        // Pooled objects are released only while the lobby controller and its pool still exist.
        // The list is cleared either way, so a later call has nothing left to release.
        if (_lstObject != null)
        {
            if (NewLobbyControl.instance && NewLobbyControl.instance.flyweights)
            {
                foreach (GameObject obj in _lstObject)
                {
                    if (obj)
                    {
                        NewLobbyControl.instance.flyweights.Release(obj);
                    }
                }
            }
            _lstObject.Clear();
        }

        if (_path != string.Empty)
        {
            // The widget drops the texture before the asset is unloaded. _path is then reset, so a
            // second call skips this block.
            _chapterImage.mainTexture = null;
            LPDownload.instance.Unload(LPDownload.eResourceType.CHAPTER, _path);
            _path = string.Empty;
        }
    }

    public void InitPopup(HorizontalStageData stageData, Action next)
    {
        // The close callback is registered before the null check. With null stageData the popup
        // keeps the callback but shows its previous content unchanged.
        SetDelegate(next, false);

        if (stageData == null)
        {
            return;
        }
        _stageData = stageData;
        // Goes through the isLocked setter, which also enables the payment buttons and shows or
        // hides their groups.
        isLocked = _stageData.isLocked;

        // 캐릭터 및 switch tag 오픈 조건까지 달성한 상태
        if (_isLocked && _stageData.startLevel <= LPCommon.instance.lastLevel)
        {
            _balloon.SetActive(true);
        }
        else
        {
            _balloon.SetActive(false);   
        }
        

        rubyCost = _stageData.rubyCost;
        coinCost = _stageData.coinCost;
        helpCost = _stageData.helpCost;
        keysCost = _stageData.keysCost;

        USER_ITEM bagItem = LPCommon.instance.GetBagItem(CommonRewardType.CRT_MAP_KEY);
        // Shows how many map keys the player owns, after the localized "own" prefix.
        _keysTotal.text = "(" + Localization.Get("lobby_own") + bagItem.nRemainCount + ")";

        // Each intro entry takes an object from the lobby pool, initialises it under _anchor and
        // adds it to _lstObject so RemoveAll can return it. If the pool gives null, that entry is
        // skipped.
        foreach (DecoData data in _stageData.lstIntroDeco)
        {
            GameObject obj = (GameObject)NewLobbyControl.instance.flyweights.Acquire(3);
            if (obj == null)
                continue;

            HorizontalDeco script = obj.GetComponent<HorizontalDeco>();
            script.Init(data, _anchor);
            _lstObject.Add(obj);
        }

        foreach (AniData data in _stageData.lstIntroAni)
        {
            GameObject obj = (GameObject)NewLobbyControl.instance.flyweights.Acquire(6);
            if (obj == null)
                continue;

            HorizontalAni script = obj.GetComponent<HorizontalAni>();
            script.Init(data, _anchor);
            _lstObject.Add(obj);
        }

        foreach (SpriteData data in _stageData.lstIntroSprite)
        {
            GameObject obj = (GameObject)NewLobbyControl.instance.flyweights.Acquire(7);
            if (obj == null)
                continue;

            HorizontalSprite script = obj.GetComponent<HorizontalSprite>();
            script.Init(data, _anchor);
            _lstObject.Add(obj);
        }

        foreach (BalloonData data in _stageData.lstIntroBalloon)
        {
            // Only the first balloon that gets a pooled object is kept; after that the flag ends
            // the loop.
            if (_isLoadHorizontalBalloon)
                break;

            GameObject obj = (GameObject)NewLobbyControl.instance.flyweights.Acquire(9);
            if (obj == null)
                continue;

            HorizontalBalloon script = obj.GetComponent<HorizontalBalloon>();
            script.Init(data, _anchor);
            script.isSpriteShown = false;
            _lstObject.Add(obj);
            _isLoadHorizontalBalloon = true;
        }

        // When the load succeeds, _path records the texture so it can be unloaded later. When it
        // fails, a dialog sends the player to login once dismissed, and the image and path are
        // cleared.
        if (_stageData.intro != string.Empty)
        {
            Texture2D tex = LPDownload.instance.Load(LPDownload.eResourceType.CHAPTER, _stageData.intro) as Texture2D;
            if (tex != null)
            {
                _chapterImage.mainTexture = tex;
                _chapterImage.MakePixelPerfect();
                _path = _stageData.intro;
            }
            else
            {
                Debug.Log("InitPopup error");
                LPCommonDialog.ShowOkay(Localization.Get("lb_invalid_file"), () =>
                {
                    LPCommon.instance.GotoLogin();
                });
                _chapterImage.mainTexture = null;
                _path = string.Empty;
            }
        }
        else
        {
            _chapterImage.mainTexture = null;
            _path = string.Empty;
        }


        // Stores this stage in the shared LPCommon instance as the chapter being unlocked; this is
        // skipped when stageData is null.
        LPCommon.instance.curUnlockingStageData = stageData;
    }
    

    /// <summary>
    /// 잠금버튼  ok
    /// </summary>
    public void OnOkay()
    {
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_CLOSE);
        OnClosePopupButtonClicked();
    }

    /// <summary>
    /// 코인으로 챕터 잠금해제
    /// </summary>
    public void OnButtonClickedCoin()
    {
        // After the warning the click is dropped; the player has to press again once the download
        // is done.
        if (!LPSimpleDownload.instance.IsPriprityAllLoaded(_stageData.index + 1)) //해당챕터와 다음챕터 다운되어 있는지 확인.
        {
            LPCommonDialog.ShowOkay(Localization.Get("lb_next_stage_map_not_downloaded"), null);
            LPSimpleDownload.instance.StartDownload(_stageData.index + 4); //모두 다운되어 있지 않으면 4단계까지 다운로드.
            return;
        }
            

        // A click while another request is waiting for a reply is ignored without any message.
        if (NetworkController.isWaitingForResponse)
        {
            return;
        }
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        string text = string.Format(Localization.Get("lb_use_coin_to_open_chapter"), _stageData.coinCost);


        // The player's level must reach the chapter start level. For example, startLevel 60 with
        // lastLevel 59 shows the cannot-open notice.
        if (_stageData.startLevel > LPCommon.instance.lastLevel)
        {
            LPCommonShowItems.instance.SetInfo(Localization.Get("lb_cant_open_chapter"));
            return;
        }

        // Offline path: after the player confirms, the coin balance is checked against coinCost.
        // If it is enough, a coin unlock request is sent straight away.
        if (!NetworkProxy.isNetWorkReachable())
        {
            LPCommonDialog.ShowYesNo(text,
                () =>
                {
                    if (LPCommon.instance.friendCoin < _stageData.coinCost)
                    {
                        LPCommonShowItems.instance.SetInfo(Localization.Get("lobby_shortage_of_coin"));
                        return;
                    }
                    RequestUnlockChapterByCoin();
                },
                null,
                "msg_btn_yes",
                "msg_btn_no");
            return;
        }

        //인앱 챕터언락
        PurchaseInfo.Reset(
            PurchaseType.Coin,
            PayType.Coin,
            _stageData.rubyCost,
            _stageData.coinCost,
            false,
            string.Empty,
            null,
            RequestUnlockChapterByRuby,
            this);

        // Online path: the purchase runs through PurchaseManager from the shared
        // PurchaseInfo.Current filled in just above, not through a direct unlock request.
        Singleton<PurchaseManager>.Instance.Purchase(PurchaseInfo.Current);
    }

    /// <summary>
    /// 루비로 챕터 잠금해제
    /// </summary>
    public void OnButtonClickedRuby()
    {
        // This event is logged before any check, so it is sent even when the click is then
        // rejected.
        NewbieDotController.Send("popup", "touch", GetName(), "ruby");

        if (!LPSimpleDownload.instance.IsPriprityAllLoaded(_stageData.index + 1)) //해당챕터와 다음챕터 다운되어 있는지 확인.
        {
            LPCommonDialog.ShowOkay(Localization.Get("lb_next_stage_map_not_downloaded"), null);
            LPSimpleDownload.instance.StartDownload(_stageData.index + 4); //모두 다운되어 있지 않으면 4단계까지 다운로드.
            return;
        }

        if (NetworkController.isWaitingForResponse)
        {
            return;
        }

        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

        if (_stageData.startLevel > LPCommon.instance.lastLevel)
        {
            LPCommonShowItems.instance.SetInfo(Localization.Get("lb_cant_open_chapter"));
            return;
        }

        string text = string.Format(Localization.Get("lb_use_rubi_to_open_chapter"), _stageData.rubyCost);
        // Only after the player confirms is the ruby purchase handed to PurchaseManager, with the
        // chapter purchase type.
        LPCommonDialog.ShowYesNo(text, () =>
        {
            PurchaseInfo.Reset(
                PurchaseType.Chapter,
                PayType.Diamond,
                _stageData.rubyCost,
                string.Empty,
                null,
                this);

            Singleton<PurchaseManager>.Instance.Purchase(PurchaseInfo.Current);
        },
        null,
        "msg_btn_yes",
        "msg_btn_no");
    }


    /// <summary>
    /// 쉐어로 챕터를 언락하기 위한 버튼 클릭
    /// </summary>
    public void OnButtonClickedHelp()
    {      
        // During the tutorial this button only moves the tutorial on to Outside_18 and skips every
        // other check.
        if (TutorialManager.instance.isOnGoing)
        {
            TutorialManager.instance.NextStep(TutorialManager.TutorialStep.Outside_18, true);
            return;
        }

        NewbieDotController.Send("popup", "touch", GetName(), "askhelp");

        if (!LPSimpleDownload.instance.IsPriprityAllLoaded(_stageData.index+1)) //해당챕터와 다음챕터 다운되어 있는지 확인.
        {
            LPCommonDialog.ShowOkay(Localization.Get("lb_next_stage_map_not_downloaded"), null);
            LPSimpleDownload.instance.StartDownload(_stageData.index + 4); //모두 다운되어 있지 않으면 4단계까지 다운로드.
            return;
        }

        // Unlike the coin button, help has no offline path: without network it only shows a
        // notice.
        if (!NetworkProxy.isNetWorkReachable())
        {
            LPCommonDialog.ShowOkay(Localization.Get("offline_need_network"), null);
            return;
        }

        if (NetworkController.isWaitingForResponse)
        {
            return;
        }

        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

        if (_stageData.startLevel > LPCommon.instance.lastLevel)
        {
            LPCommonShowItems.instance.SetInfo(Localization.Get("lb_cant_open_chapter"));
            return;
        }

        // The popup closes before either outcome below.
        OnOkay();
        // With enough help already, for example helpCount 5 and helpCost 5, the chapter is
        // unlocked by friend help. With 3 of 5, the server is asked for the friend help list
        // instead.
        if (helpCount >= helpCost)
        {
            RequestUnlockChapterByFriend();
            return;
        }

        REQ_GetStageOpenFriendHelpList RequestMessage = new REQ_GetStageOpenFriendHelpList();
        RequestMessage.nUserNo = LPCommon.instance.user._number;
        NetworkController.instance.HttpAsyncCall(RequestMessage);
    }

    /// <summary>
    /// 열쇠로 챕터 언락하기 위한 버튼 클릭
    /// </summary>
    public void OnButtonClickedKeys()
    {
        // Same tutorial shortcut as the help button.
        if (TutorialManager.instance.isOnGoing)
        {
            TutorialManager.instance.NextStep(TutorialManager.TutorialStep.Outside_18, true);
            return;
        }

        NewbieDotController.Send("popup", "touch", GetName(), "key");

        if (!LPSimpleDownload.instance.IsPriprityAllLoaded(_stageData.index + 1)) //해당챕터와 다음챕터 다운되어 있는지 확인.
        {
            LPCommonDialog.ShowOkay(Localization.Get("lb_next_stage_map_not_downloaded"), null);
            LPSimpleDownload.instance.StartDownload(_stageData.index + 4); //모두 다운되어 있지 않으면 4단계까지 다운로드.
            return;
        }

        if (NetworkController.isWaitingForResponse)
        {
            return;
        }

        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

        if (_stageData.startLevel > LPCommon.instance.lastLevel)
        {
            LPCommonShowItems.instance.SetInfo(Localization.Get("lb_cant_open_chapter"));
            return;
        }

        USER_ITEM bagItem = LPCommon.instance.GetBagItem(CommonRewardType.CRT_MAP_KEY);

        // The keys owned must cover keysCost. The shortage message shows both numbers, for example
        // cost 3 with 2 owned.
        if (bagItem.nRemainCount < _stageData.keysCost)
        {
            LPCommonDialog.ShowOkay(string.Format(Localization.Get("lb_no_enough_keys_to_open_chapter"), _stageData.keysCost, bagItem.nRemainCount), null);
            return;
        }

        string text = string.Format(Localization.Get("lb_use_keys_to_open_chapter"), _stageData.keysCost, bagItem.nRemainCount);
        LPCommonDialog.ShowYesNo(text, () =>
        {
            RequestUnlockChapterByKeys();
        },
        null,
        "msg_btn_yes",
        "msg_btn_no");
    }

    /// <summary>
    /// 루비로 챕터 언락 요청
    /// </summary>
    public void RequestUnlockChapterByRuby()
    {
        // Each unlock request sends a pay type, a cost and the chapter number index + 1. The cast
        // to ushort wraps costs above 65535, so 70000 becomes 4464.
        HorizontalStageController.instance.RequestUnlockChapter((int)PAY_TYPE.PT_RUBY, (ushort)_stageData.rubyCost, (ushort)(_stageData.index + 1));
    }

    /// <summary>
    /// 코인으로 챕터 언락 요청
    /// </summary>
    public void RequestUnlockChapterByCoin()
    {
        HorizontalStageController.instance.RequestUnlockChapter((int)PAY_TYPE.PT_GOLD, (ushort)_stageData.coinCost, (ushort)(_stageData.index + 1));
    }

    /// <summary>
    /// 쉐어로 챕터를 언락요청
    /// </summary>
    public void RequestUnlockChapterByFriend()
    {
        // The cost sent here is helpCost, the number of helps required.
        HorizontalStageController.instance.RequestUnlockChapter((int)PAY_TYPE.PT_FRIEND, (ushort)_stageData.helpCost, (ushort)(_stageData.index + 1));
    }

    /// <summary>
    /// 열쇠로 챕터를 언락요청
    /// </summary>
    public void RequestUnlockChapterByKeys()
    {
        HorizontalStageController.instance.RequestUnlockChapter((int)PAY_TYPE.PT_GOLD, (ushort)_stageData.keysCost, (ushort)(_stageData.index + 1));
    }

    /// <summary>
    /// 루비샵 열기
    /// </summary>
    public void ShowRubyShop()
    {
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

        // If the ruby shop is already shown, nothing happens. Otherwise the goods list is
        // requested asynchronously and nothing is opened here directly.
        if (PopupManager.instance.IsPopupShown<RubyShopPopup>())
        {
            return;
        }
        REQ_GetRubyGoodsList RequestMessage = new REQ_GetRubyGoodsList();
        RequestMessage.userNo = LPCommon.instance.user._number;
        NetworkController.instance.HttpAsyncCall(RequestMessage);
    }

    /// <summary>
    /// 현재 시도 횟수를 업데이트합니다.
    /// </summary>
    /// <param name="helpTimes"></param>
    public void UpdateHelpTimes(int helpTimes)
    {
        // Goes through the property so the "(count/cost)" label is refreshed.
        helpCount = helpTimes;
    }
    
    private bool _isLocked;
    public bool isLocked
    {
        get
        {
            return _isLocked;
        }
        set
        {
            // The ruby, help and keys buttons and their groups follow the lock state. The coin
            // button and its group stay off whatever the value is.
            _isLocked = value;
            _rubyButton.isEnabled = _isLocked;
            _coinButton.isEnabled = false;
            _helpButton.isEnabled = _isLocked;
            _keysButton.isEnabled = _isLocked;

            _rubyObjects.SetActive(_isLocked);
            _coinObjects.SetActive(false);
            _helpObjects.SetActive(_isLocked);
            _keysObjects.SetActive(_isLocked);
        }
    }

    System.Action _okay;
    static Action qo;
}
