/*
 * Leaderboard popup with four ranking tabs (level, gold medal, master, coin consumption), each
 * with its own container and background object. Each tab handler first checks the network, which
 * closes the popup when offline. It then ignores a repeat click through _buttonType, clears the
 * other containers' stage, shows its own container and background, and asks that container for
 * data. Server responses go to the matching container: "List" messages carry the initial page plus
 * the top-three entries stored in rank3List, and "Scroll" messages carry later pages. Clear, which
 * also runs on close, resets every container and sets _buttonType to 0 so the next tab click
 * requests fresh data.
 */
using System.Collections.Generic;
using UnityEngine;
using com.galrobex.utils;


public class LeaderboardPopup : LPCommonPopup
{

    #region ui

    [SerializeField]
    private LevelRankContainer _levelRankContainer;

    [SerializeField]
    private GoldMedalRankContainer _goldMedalRankContainer;

    [SerializeField]
    private MasterRankContainer _masterRankContainer;

    [SerializeField]
    private ConsumeCoinRankContainer _consumeCoinRankContainer;

    [SerializeField]
    private GameObject _backGroundLevel;

    [SerializeField]
    private GameObject _backGroundGold;

    [SerializeField]
    private GameObject _backGroundMaster;

    [SerializeField]
    private GameObject _backGroundConsume;

    [SerializeField]
    private Transform _bg;

    /// <summary>
    /// 关卡排行标签
    /// </summary>
    public Transform title;
    /// <summary>
    /// 标签的label
    /// </summary>
    public UILabel _titleLabel;

    #endregion

    /// <summary>
    /// Top-three entries from the most recent initial list response, read by index 0–2 by the
    /// podium buttons.
    /// </summary>
    private List<RankData> rank3List;
    /// <summary>
    /// Open tab: 0 none, 1 level, 2 gold medal, 3 master, 4 coin consumption. It blocks repeat
    /// clicks and is passed to the help popup.
    /// </summary>
    private int _buttonType;

    public override void OnDestroy()
    {

        base.OnDestroy();

        _levelRankContainer = null;
        _goldMedalRankContainer = null;
        _masterRankContainer = null;
        _consumeCoinRankContainer = null;
        _backGroundLevel = null;
        _backGroundGold = null;
        _backGroundMaster = null;
        _backGroundConsume = null;
        _titleLabel = null;
    }


    /// <summary>
    /// Every container is initialised with this popup's panel before any tab can be opened.
    /// </summary>
    public override void Awake()
    {
        base.Awake();

        rank3List = new List<RankData>();

        _levelRankContainer.Init(panel);
        _goldMedalRankContainer.Init(panel);
        _masterRankContainer.Init(panel);
        _consumeCoinRankContainer.Init(panel);

        // The background scales evenly with the manual root height against 1136, so a height of
        // 1334 gives about 1.174 on x and y.
        float scale = UITools.GetNGUIRootManualHeight() / 1136f;
        _bg.localScale = new Vector3(scale, scale, 1);
    }

    /// <summary>
    /// On iPhone X layouts the title transform is adjusted through UITools.
    /// </summary>
    private void Start()
    {
        if (UITools.isIphoneX)
        {
            UITools.RestrictForIphoneXTop(title);
        }
    }


    #region popup common

    /// <summary>
    /// Returns at once if the popup is already closing. Otherwise Clear runs before the base close,
    /// so every container is reset first.
    /// </summary>
    public override void OnClosePopupButtonClicked()
    {

        if (close)
            return;

        Clear();

        base.OnClosePopupButtonClicked();
    }

    #endregion

    #region Interface

    public void OnServerBtnClick()
    {
        if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
        {
            return;
        }
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        OnToggle(true, true, true);
    }

    public void OnPartnerBtnClick()
    {
        if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
        {
            return;
        }
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        OnToggle(false, true, true);
    }

    public void OnToggle()
    {
        OnToggle(true, false, true);
    }

    public void OnToggle(bool isServer, bool req, bool clearPanel)
    {
    }

    /// <summary>
    /// Setting _buttonType back to 0 means any tab button reacts on the next open instead of being
    /// treated as a repeat. All four backgrounds are hidden and _closed is set to null.
    /// </summary>
    public void Clear()
    {
        _levelRankContainer.Clear();
        _goldMedalRankContainer.Clear();
        _masterRankContainer.Clear();
        _consumeCoinRankContainer.Clear();
        _closed = null;
        _backGroundLevel.SetActive(false);
        _backGroundGold.SetActive(false);
        _backGroundMaster.SetActive(false);
        _backGroundConsume.SetActive(false);
        _buttonType = 0;
    }

    /// <summary>
    /// Passes Clear to SetDelegate, then opens the level tab, which also requests its data.
    /// </summary>
    public void InitPopup()
    {
        SetDelegate(Clear, false);
        OnButtonClickLevelRank();
    }

    /// <summary>
    /// Makes the same level-tab switch as OnButtonClickLevelRank but sends no request. Instead it
    /// feeds the given response straight to the level container. Offline, it closes the popup. If
    /// the level tab is already open, the message is dropped.
    /// </summary>
    public void InitPopup(RES_GetInitRankList msg)
    {
        SetDelegate(Clear, false);
        if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
        {
            OnClosePopupButtonClicked();
            return;
        }

        if (_buttonType == 1)
        {
            return;
        }

        _titleLabel.text = Localization.Get("lb_level");
        _goldMedalRankContainer.ClearCurrentStage();
        _masterRankContainer.ClearCurrentStage();
        _consumeCoinRankContainer.ClearCurrentStage();
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        _levelRankContainer.gameObject.SetActive(true);
        _goldMedalRankContainer.gameObject.SetActive(false);
        _masterRankContainer.gameObject.SetActive(false);
        _consumeCoinRankContainer.gameObject.SetActive(false);
        _backGroundLevel.SetActive(true);
        _backGroundGold.SetActive(false);
        _backGroundMaster.SetActive(false);
        _backGroundConsume.SetActive(false);
        _buttonType = 1;

        OnReceiveGetLevelRankList(msg);
    }

    /// <summary>
    /// Offline closes the whole popup rather than just refusing the tab. ReqData is called only
    /// after the level container has been activated and the other containers' stages cleared.
    /// </summary>
    public void OnButtonClickLevelRank()
    {
        if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
        {
            OnClosePopupButtonClicked();
            return;
        }

        if (_buttonType == 1)
        {
            return;
        }

        _titleLabel.text = Localization.Get("lb_level");
        _goldMedalRankContainer.ClearCurrentStage();
        _masterRankContainer.ClearCurrentStage();
        _consumeCoinRankContainer.ClearCurrentStage();
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        _levelRankContainer.gameObject.SetActive(true);
        _goldMedalRankContainer.gameObject.SetActive(false);
        _masterRankContainer.gameObject.SetActive(false);
        _consumeCoinRankContainer.gameObject.SetActive(false);
        _levelRankContainer.ReqData();
        _backGroundLevel.SetActive(true);
        _backGroundGold.SetActive(false);
        _backGroundMaster.SetActive(false);
        _backGroundConsume.SetActive(false);
        _buttonType = 1;
    }

    /// <summary>
    /// Same steps as the level tab, for the gold medal container, with value 2 and its own title
    /// key.
    /// </summary>
    public void OnButtonClickGoldMedalRank()
    {
        if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
        {
            OnClosePopupButtonClicked();
            return;
        }

        if (_buttonType == 2)
        {
            return;
        }

        _titleLabel.text = Localization.Get("lb_jinpai");
        _levelRankContainer.ClearCurrentStage();
        _masterRankContainer.ClearCurrentStage();
        _consumeCoinRankContainer.ClearCurrentStage();
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        _levelRankContainer.gameObject.SetActive(false);
        _goldMedalRankContainer.gameObject.SetActive(true);
        _masterRankContainer.gameObject.SetActive(false);
        _consumeCoinRankContainer.gameObject.SetActive(false);
        _goldMedalRankContainer.ReqData();
        _backGroundLevel.SetActive(false);
        _backGroundGold.SetActive(true);
        _backGroundMaster.SetActive(false);
        _backGroundConsume.SetActive(false);
        _buttonType = 2;
    }

    /// <summary>
    /// Same steps as the level tab, for the master container, with value 3.
    /// </summary>
    public void OnButtonClickMasterRank()
    {
        if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
        {
            OnClosePopupButtonClicked();
            return;
        }

        if (_buttonType == 3)
        {
            return;
        }

        _titleLabel.text = Localization.Get("lb_guanjun");
        _goldMedalRankContainer.ClearCurrentStage();
        _levelRankContainer.ClearCurrentStage();
        _consumeCoinRankContainer.ClearCurrentStage();
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        _levelRankContainer.gameObject.SetActive(false);
        _goldMedalRankContainer.gameObject.SetActive(false);
        _masterRankContainer.gameObject.SetActive(true);
        _consumeCoinRankContainer.gameObject.SetActive(false);
        _masterRankContainer.ReqData();
        _backGroundLevel.SetActive(false);
        _backGroundGold.SetActive(false);
        _backGroundMaster.SetActive(true);
        _backGroundConsume.SetActive(false);
        _buttonType = 3;
    }

    /// <summary>
    /// Same steps as the level tab, for the coin consumption container, with value 4.
    /// </summary>
    public void OnButtonClickConsumeCoinRank()
    {
        if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
        {
            OnClosePopupButtonClicked();
            return;
        }

        if (_buttonType == 4)
        {
            return;
        }

        _titleLabel.text = Localization.Get("lb_caifu");
        _goldMedalRankContainer.ClearCurrentStage();
        _masterRankContainer.ClearCurrentStage();
        _levelRankContainer.ClearCurrentStage();
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        _levelRankContainer.gameObject.SetActive(false);
        _goldMedalRankContainer.gameObject.SetActive(false);
        _masterRankContainer.gameObject.SetActive(false);
        _consumeCoinRankContainer.gameObject.SetActive(true);
        _consumeCoinRankContainer.ReqData();
        _backGroundLevel.SetActive(false);
        _backGroundGold.SetActive(false);
        _backGroundMaster.SetActive(false);
        _backGroundConsume.SetActive(true);
        _buttonType = 4;
    }

    #endregion

    #region MessageReceive

    /// <summary>
    /// Scroll messages carry later pages and go to the container through SetItemsData.
    /// </summary>
    public void OnReceiveGetLevelRankScroll(RES_GetRankList msg)
    {
        _levelRankContainer.SetItemsData(msg);
    }

    /// <summary>
    /// Clear empties the list object kept from the previous response, then rank3List points at this
    /// response's firstList before the container receives the message.
    /// </summary>
    public void OnReceiveGetLevelRankList(RES_GetInitRankList msg)
    {
        rank3List.Clear();
        rank3List = msg.firstList;
        _levelRankContainer.OnReceiveServerRankList(msg);
    }

    public void OnReceiveGetGoldMedalRankList(RES_GetInitRankList msg)
    {
        rank3List.Clear();
        rank3List = msg.firstList;
        _goldMedalRankContainer.OnReceiveServerRankList(msg);
    }

    public void OnReceiveGetGoldMedalScroll(RES_GetRankList msg)
    {
        _goldMedalRankContainer.SetItemsData(msg);
    }

    public void OnReceiveGetMasterScroll(RES_GetRankList msg)
    {
        _masterRankContainer.SetItemsData(msg);
    }

    public void OnReceiveGetMasterRankList(RES_GetInitRankList msg)
    {
        rank3List.Clear();
        rank3List = msg.firstList;
        _masterRankContainer.OnReceiveServerRankList(msg);
    }

    public void OnReceiveGetConsumeScroll(RES_GetRankList msg)
    {
        _consumeCoinRankContainer.SetItemsData(msg);
    }

    public void OnReceiveGetConsumeCoinRankList(RES_GetInitRankList msg)
    {
        rank3List.Clear();
        rank3List = msg.firstList;
        _consumeCoinRankContainer.OnReceiveServerRankList(msg);
    }

    /// <summary>
    /// The help popup receives the current _buttonType, which is 0 if no tab is open.
    /// </summary>
    public void OnClickHelpButton()
    {

        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

        PopupManager.instance.ShowPopup<RankHelpInfoPopup>().SetInfo(_buttonType);

    }

    #endregion

    /// <summary>
    /// The sound plays before the network check, so it also plays when offline. A null userId in a
    /// podium slot means nothing is shown. Expects rank3List to hold at least one entry.
    /// </summary>
    public void OnFirstPlayerBtnClick()
    {
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
        {
            return;
        }
        if (rank3List[0].userId == null)
        {
            return;
        }
        LPCommonFriendInfo.OnInfoShow(rank3List[0].headUrl, rank3List[0].userName, rank3List[0].userNum);
    }

    /// <summary>
    /// Same as the first-place button, for index 1, so rank3List needs at least two entries.
    /// </summary>
    public void OnSecondPlayerBtnClick()
    {
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
        {
            return;
        }
        if (rank3List[1].userId == null)
        {
            return;
        }
        LPCommonFriendInfo.OnInfoShow(rank3List[1].headUrl, rank3List[1].userName, rank3List[1].userNum);
    }

    /// <summary>
    /// Same as the first-place button, for index 2, so rank3List needs at least three entries.
    /// </summary>
    public void OnThirdPlayerBtnClick()
    {
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
        {
            return;
        }
        if (rank3List[2].userId == null)
        {
            return;
        }
        LPCommonFriendInfo.OnInfoShow(rank3List[2].headUrl, rank3List[2].userName, rank3List[2].userNum);
    }
}
