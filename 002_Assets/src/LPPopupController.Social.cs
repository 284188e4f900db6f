/*
 * Handles server responses for daily sign-in, nickname and icon changes, VIP gifts, friends,
 * leaderboards, first-payment and one-yuan offers, and mailbox bulk collection. Each handler takes
 * one decoded response. It first checks the error code, and on failure shows localized feedback
 * and returns early. On success it updates shared state on LPCommon (static fields and the
 * LPCommon.instance singleton) and forwards the message to the matching popup through
 * PopupManager, usually only when that popup is already shown. The three mailbox handlers also
 * schedule follow-up feedback and a mail-list refresh by method name through MonoBehaviour.Invoke,
 * so the delays they compute decide the order the user sees.
 */
using UnityEngine;
using RENVIVIA;



public partial class LPPopupController : MonoBehaviour
{
    /// <summary>
    /// Applies a sign-in repair result. Any nonzero nErrCode counts as failure. Only the coin, ruby
    /// and no-repair codes produce feedback; any other code returns silently, and SignInPopup is
    /// not updated.
    /// </summary>
    public void OnReceiveRepairSign(RES_RepairSign msg)
    {
        if (msg.nErrCode != 0)
        {
            switch ((LINEPOP2_ERROR_CODE)msg.nErrCode)
            {
                case LINEPOP2_ERROR_CODE.ERR_NOT_ENOUGH_COIN:
                    LPCommonShowItems.instance.SetInfo(Localization.Get("lobby_shortage_of_coin"));
                    break;

                case LINEPOP2_ERROR_CODE.ERR_NOT_ENOUGH_RUBY:
                    // Yes opens the ruby shop through LobbyUIControl and No does nothing. The last
                    // two arguments are localization keys for the button labels.
                    LPCommonDialog.ShowYesNo(Localization.Get("lobby_shortage_of_ruby"), () =>
                    {
                        LobbyUIControl.instance.OnRubyShopButtonClicked();
                    }, null, "msg_btn_yes", "msg_btn_no");
                    break;

                case LINEPOP2_ERROR_CODE.ERR_SIGN_NO_NEED_REPAIR:
                    LPCommonDialog.ShowOkay(Localization.Get("lb_sign_no_repair"), null);
                    break;

                default:
                    break;
            }
            return;
        }

        // A success that arrives after SignInPopup was closed is dropped, because nothing else
        // stores the repair result.
        if (PopupManager.instance.IsPopupShown<SignInPopup>())
        {
            PopupManager.instance.GetPopup<SignInPopup>().SetRepairSignInfo(msg);
        }
    }
    /// <summary>
    /// No error check here. ShowPopup opens SignInPopup and returns its instance, which SetInfo
    /// then fills, so this response always brings the popup up.
    /// </summary>
    public void OnReceiveSignInfo(RES_SignInfo msg)
    {
        PopupManager.instance.ShowPopup<SignInPopup>().SetInfo(msg);
    }
    /// <summary>
    /// Applies a sign-in result to SignInPopup. GetPopup is called without checking IsPopupShown,
    /// so this assumes the popup instance is available.
    /// </summary>
    public void OnReceiveSign(RES_Sign msg)
    {
        if (msg.nErrCode != 0)
        {
            LINEPOP2_ERROR_CODE e = (LINEPOP2_ERROR_CODE)msg.nErrCode;
            switch (e)
            {
                // An already-signed reply still reaches ReceiveSignShow after the notice, so the
                // popup shows the same state as on success. Every other error code returns without
                // touching the popup.
                case LINEPOP2_ERROR_CODE.ERR_ALREADY_SIGN:
                    LPCommonShowItems.instance.SetInfo(Localization.Get("lb_sigin_error"));

                    PopupManager.instance.GetPopup<SignInPopup>().ReceiveSignShow(msg);
                    break;
            }
            return;
        }
        PopupManager.instance.GetPopup<SignInPopup>().ReceiveSignShow(msg);
    }

    /// <summary>
    /// Forwards the rename-count info only while SettingPopup is open; a reply that comes after it
    /// closes is discarded.
    /// </summary>
    public void OnReceoveUserNameTimes(RES_GetModifyNickInfo msg)
    {
        if (PopupManager.instance.IsPopupShown<SettingPopup>())
        {
            PopupManager.instance.GetPopup<SettingPopup>().SetInfoNameTimes(msg);
        }
    }

    /// <summary>
    /// Applies a nickname change. On any nonzero error, listed or not, the open SettingPopup is
    /// told to restore the previous name, so the text field never keeps a name the server rejected.
    /// </summary>
    public void OnReceiveModifyUserName(RES_ModifyUserName msg)
    {
        Logger.Log("msg state" + msg.error);
        if (msg.error != 0)
        {
            switch ((LINEPOP2_ERROR_CODE)msg.error)
            {
                case LINEPOP2_ERROR_CODE.ERR_ALREADY_MODIFY_NICK:
                    LPCommonDialog.ShowOkay(Localization.Get("lb_00035 "), null);
                    break;
                case LINEPOP2_ERROR_CODE.ERR_ILLEGAL_CHARACTER:
                    LPCommonShowItems.instance.SetInfo(Localization.Get("lb_00034"));
                    break;
                // Same ruby-shortage prompt as the sign repair path: Yes jumps to the ruby shop.
                case LINEPOP2_ERROR_CODE.ERR_NOT_ENOUGH_RUBY:
                    LPCommonDialog.ShowYesNo(Localization.Get("lobby_shortage_of_ruby"), () =>
                    {
                        LobbyUIControl.instance.OnRubyShopButtonClicked();
                    }, null, "msg_btn_yes", "msg_btn_no");
                    break;
            }
            if (PopupManager.instance.IsPopupShown<SettingPopup>())
            {
                PopupManager.instance.GetPopup<SettingPopup>().ReturnOldName();
            }
            return;
        }

        // The new name is written to LPCommon.Nick before the popup check, so the shared nickname
        // is updated even when SettingPopup has already closed.
        LPCommon.Nick = msg.name;

        if (PopupManager.instance.IsPopupShown<SettingPopup>())
        {
            PopupManager.instance.GetPopup<SettingPopup>().OnReceiveChangeName();
        }
    }

    public void OnReceiveGetModifyUserImage(RES_ModifyUserImage msg)
    {
        // No error check. userSpriteUrl is read as a decimal integer head ID, and int.Parse throws
        // on non-numeric text before the popup is refreshed.
        LPCommon.HeadID = int.Parse(msg.userSpriteUrl);

        if (PopupManager.instance.IsPopupShown<SettingPopup>())
        {
            PopupManager.instance.GetPopup<SettingPopup>().OnReceiveChangeIcon();
        }
    }

    /// <summary>
    /// Opens VipPopup unconditionally and fills it with the gift info.
    /// </summary>
    public void OnReceiveVipGiftInfo(RES_VipGiftInfo msg)
    {
        PopupManager.instance.ShowPopup<VipPopup>().SetInfo(msg);
    }

    /// <summary>
    /// Claims the VIP daily award. Only the already-claimed and expired codes give feedback; other
    /// codes return silently.
    /// </summary>
    public void OnReceiveGetEveryDayAward(RES_GetEveryDayAward msg)
    {
        Logger.Log("msg state" + msg.error);
        if (msg.error != 0)
        {
            switch ((LINEPOP2_ERROR_CODE)msg.error)
            {
                case LINEPOP2_ERROR_CODE.ERR_ALREADY_GET_EVERY_DAY_AWARD:
                    LPCommonShowItems.instance.SetInfo(Localization.Get("lb_00028"));
                    break;
                case LINEPOP2_ERROR_CODE.ERR_VIP_GIFT_EXPIRE:
                    LPCommonDialog.ShowOkay(Localization.Get("lb_00029"), null);
                    break;
            }
            return;
        }
        // On success VipPopup is fetched without checking that it is shown, so this handler relies
        // on the claim having been started from that popup.
        PopupManager.instance.GetPopup<VipPopup>().ReceiceEveryDay();
    }

    /// <summary>
    /// Handles a request for a heart from a friend. On success, both the partner list and the
    /// friend-info panel are updated, each only if it is visible.
    /// </summary>
    void OnReceiveAskForHeartMsg(RES_AskForHeart msg)
    {
        if (msg.error != 0)
        {
            switch ((LINEPOP2_ERROR_CODE)msg.error)
            {
                case LINEPOP2_ERROR_CODE.ERR_NOT_FRIEND:
                    // The not-friend case closes PartnerPopup only after the user taps OK, because
                    // the close runs in the dialog callback.
                    LPCommonDialog.ShowOkay(Localization.Get("lb_00009"), ()=> {
                        PopupManager.instance.HidePopup<PartnerPopup>(false,false);
                    });
                    break;
                case LINEPOP2_ERROR_CODE.ERR_ASK_FOR_HEART_UPPER_LIMIT:
                    LPCommonShowItems.instance.SetInfo(Localization.Get("lb_00010"));
                    break;
                case LINEPOP2_ERROR_CODE.ERR_ALREADY_ASK_FOR_HEART:
                    LPCommonShowItems.instance.SetInfo(Localization.Get("lb_00011"));
                    break;
            }
            return;
        }

        if (PopupManager.instance.IsPopupShown<PartnerPopup>())
        {
            PopupManager.instance.GetPopup<PartnerPopup>().OnRecieveAskForHeartMsg(msg);
        }
        if (LPCommonFriendInfo.instance.IsShow())
        {
            LPCommonFriendInfo.instance.OnReceiveInivateMsg(msg);
        }
    }

    /// <summary>
    /// Bulk friend request. Its error-to-message mapping matches OnReceiveAddFriendMsg, so a change
    /// to one should be copied to the other.
    /// </summary>
    void OnReceiveAddAllFriend(RES_SendAddAllFriend msg)
    {
        if (msg.nErrCode != 0)
        {
            LINEPOP2_ERROR_CODE e = (LINEPOP2_ERROR_CODE)msg.nErrCode;
            switch (e)
            {
                case LINEPOP2_ERROR_CODE.ERR_ALREADY_FRIEND:
                    LPCommonShowItems.instance.SetInfo(Localization.Get("lb_00002"));
                    break;

                case LINEPOP2_ERROR_CODE.ERR_ALREADY_SEND_ADD_FRIEND:
                    LPCommonShowItems.instance.SetInfo(Localization.Get("lb_00001"));
                    break;
                case LINEPOP2_ERROR_CODE.ERR_FRIEND_UPLIMIT:
                    LPCommonShowItems.instance.SetInfo(Localization.Get("lb_friend_over"));
                    break;
                case LINEPOP2_ERROR_CODE.ERR_NOT_PASS_LEVEL_1:
                    LPCommonShowItems.instance.SetInfo(Localization.Get("lb_err_not_pass_friend_1"));
                    break;
            }
            return;
        }
        if (PopupManager.instance.IsPopupShown<PartnerRecoPopup>())
        {
            PopupManager.instance.GetPopup<PartnerRecoPopup>().OnReceiveSendAddAllFriend(msg);
        }
    }

    /// <summary>
    /// Single friend request. The result is forwarded to both the add and recommendation popups,
    /// because either may be open when the request was sent.
    /// </summary>
    void OnReceiveAddFriendMsg(RES_SendAddFriend msg)
    {
        if (msg.error != 0)
        {
            switch ((LINEPOP2_ERROR_CODE)msg.error)
            {
                case LINEPOP2_ERROR_CODE.ERR_ALREADY_FRIEND:
                    LPCommonShowItems.instance.SetInfo(Localization.Get("lb_00002"));
                    break;
                case LINEPOP2_ERROR_CODE.ERR_ALREADY_SEND_ADD_FRIEND:
                    LPCommonShowItems.instance.SetInfo(Localization.Get("lb_00001"));
                    break;
                case LINEPOP2_ERROR_CODE.ERR_FRIEND_UPLIMIT:
                    LPCommonShowItems.instance.SetInfo(Localization.Get("lb_friend_over"));
                    break;
                case LINEPOP2_ERROR_CODE.ERR_NOT_PASS_LEVEL_1:
                    LPCommonShowItems.instance.SetInfo(Localization.Get("lb_err_not_pass_friend_1"));
                    break;
            }
            return;
        }
        if (PopupManager.instance.IsPopupShown<PartnerAddPopup>())
        {
            PopupManager.instance.GetPopup<PartnerAddPopup>().OnReceiveSendAddFriend(msg);
        }
        if (PopupManager.instance.IsPopupShown<PartnerRecoPopup>())
        {
            PopupManager.instance.GetPopup<PartnerRecoPopup>().OnReceiveSendAddFriend(msg);
        }
    }
    /// <summary>
    /// Initial leaderboard page. The rank-button flag is checked first and cleared after use, so a
    /// reply caused by pressing the lobby button opens the rank popup and never reaches the
    /// rankType dispatch below.
    /// </summary>
    void OnReceiveLeaderBaordLevelRank(RES_GetInitRankList msg)
    {
        if (LobbyUIControl.instance.isPressRankBtn)
        {
            LobbyUIControl.instance.ShowRankPopupByBtn(msg);
            LobbyUIControl.instance.isPressRankBtn = false;
            return;
        }
        // rankType selects the list: 1 level, 2 gold medal, 3 master, 4 coin consumption. For
        // example, rankType 2 calls OnReceiveGetGoldMedalRankList. Any other value, or a closed
        // LeaderboardPopup, drops the message.
        if (msg.rankType == 1)
        {
            if (PopupManager.instance.IsPopupShown<LeaderboardPopup>())
            {
                PopupManager.instance.GetPopup<LeaderboardPopup>().OnReceiveGetLevelRankList(msg);
            }
        }
        else if (msg.rankType == 2)
        {
            if (PopupManager.instance.IsPopupShown<LeaderboardPopup>())
            {
                PopupManager.instance.GetPopup<LeaderboardPopup>().OnReceiveGetGoldMedalRankList(msg);
            }
        }
        else if (msg.rankType == 3)
        {
            if (PopupManager.instance.IsPopupShown<LeaderboardPopup>())
            {
                PopupManager.instance.GetPopup<LeaderboardPopup>().OnReceiveGetMasterRankList(msg);
            }
        }
        else if (msg.rankType == 4)
        {
            if (PopupManager.instance.IsPopupShown<LeaderboardPopup>())
            {
                PopupManager.instance.GetPopup<LeaderboardPopup>().OnReceiveGetConsumeCoinRankList(msg);
            }
        }
    }

    /// <summary>
    /// Later leaderboard pages, loaded as the list scrolls. Uses the same rankType numbering as
    /// OnReceiveLeaderBaordLevelRank but the scroll-specific popup methods.
    /// </summary>
    void OnReceiveGetRankList(RES_GetRankList msg)
    {
        if (msg.rankType == 1)
        {
            if (PopupManager.instance.IsPopupShown<LeaderboardPopup>())
            {
                PopupManager.instance.GetPopup<LeaderboardPopup>().OnReceiveGetLevelRankScroll(msg);
            }
        }
        else if (msg.rankType == 2)
        {
            if (PopupManager.instance.IsPopupShown<LeaderboardPopup>())
            {
                PopupManager.instance.GetPopup<LeaderboardPopup>().OnReceiveGetGoldMedalScroll(msg);
            }
        }
        else if (msg.rankType == 3)
        {
            if (PopupManager.instance.IsPopupShown<LeaderboardPopup>())
            {
                PopupManager.instance.GetPopup<LeaderboardPopup>().OnReceiveGetMasterScroll(msg);
            }
        }
        else if (msg.rankType == 4)
        {
            if (PopupManager.instance.IsPopupShown<LeaderboardPopup>())
            {
                PopupManager.instance.GetPopup<LeaderboardPopup>().OnReceiveGetConsumeScroll(msg);
            }
        }
    }

    void OnReceiveGetLevelRankList(RES_GetLevelRankList msg)
    {
    }

    void OnReceiveGetGoldMedalRankList(RES_GetGoldMedalRankList msg)
    {
    }


    void OnReceiveGetMasterRankList(RES_GetMasterRankList msg)
    {
    }


    void OnReceiveGetConsumeCoinRankList(RES_GetConsumeCoinRankList msg)
    {
    }

    /// <summary>
    /// Forwards recommended friends only while PartnerRecoPopup is shown.
    /// </summary>
    void OnReceivereCommendFriends(RES_RecommendFriends msg)
    {
        if (PopupManager.instance.IsPopupShown<PartnerRecoPopup>())
        {
            PopupManager.instance.GetPopup<PartnerRecoPopup>().OnReceivereCommendFriends(msg);
        }
    }

    /// <summary>
    /// Forwards the friend list only while PartnerPopup is shown.
    /// </summary>
    void OnReceiveGetFriendList(RES_GetFriendList msg)
    {
        if (PopupManager.instance.IsPopupShown<PartnerPopup>())
        {
            PopupManager.instance.GetPopup<PartnerPopup>().OnReceiveGetFriendList(msg);
        }
    }

    /// <summary>
    /// Updates the pending friend-request count. The list is forwarded only to an open
    /// PartnerPopup, but the count below is always recorded.
    /// </summary>
    void OnReceiveFriendRequestList(RES_FriendRequestList msg)
    {
        if (PopupManager.instance.IsPopupShown<PartnerPopup>())
        {
            PopupManager.instance.GetPopup<PartnerPopup>().OnReceiveFriendRequestList(msg);
        }

        // The list length is the shared request count that OnReceiveAddFriend later reads. The
        // lobby badge and PartnerPopup count are refreshed even when the popup is closed, because
        // UpdateCount goes through GetPopup without a shown check.
        LPCommon.instance.friendReqCount = msg.lst.Count;
        int friendReqCount = LPCommon.instance.friendReqCount;
        _lobbyUIControl.SetFriendCount(friendReqCount);
        PopupManager.instance.GetPopup<PartnerPopup>().UpdateCount(friendReqCount);
    }

    /// <summary>
    /// Handles a friend operation chosen by operateType. Value 4 is removal; 0 through 3 each map
    /// to a message key.
    /// </summary>
    void OnReceiveAddFriend(RES_V220_AddFriend msg)
    {
        if (msg.error != 0)
        {
            switch ((LINEPOP2_ERROR_CODE)msg.error)
            {
                case LINEPOP2_ERROR_CODE.ERR_USER_NOT_FOUND:
                    LPCommonShowItems.instance.SetInfo(Localization.Get("lb_wanjiabuchunzai"));
                    break;
                case LINEPOP2_ERROR_CODE.ERR_ALREADY_FRIEND:
                    LPCommonShowItems.instance.SetInfo(Localization.Get("lb_00002"));
                    break;
                case LINEPOP2_ERROR_CODE.ERR_ALREADY_SEND_ADD_FRIEND:
                    LPCommonShowItems.instance.SetInfo(Localization.Get("lb_00001"));
                    break;
                case LINEPOP2_ERROR_CODE.ERR_FRIEND_UPLIMIT:
                    LPCommonShowItems.instance.SetInfo(Localization.Get("lb_friend_over"));
                    break;
            }

            // Runs for every nonzero error, including codes without a message, and resets
            // PartnerPopup's toggles through OnToggle(false, true, true).
            PopupManager.instance.GetPopup<PartnerPopup>().OnToggle(false, true, true);

            return;
        }

        string text = string.Empty;
        // This method does not change the count. The badge is refreshed with whatever
        // OnReceiveFriendRequestList last stored.
        int friendReqCount = LPCommon.instance.friendReqCount;

        // Removal returns early after showing its notice, so it skips the badge refresh and the
        // OnReceiveAddFriend and UpdateCount calls made for types 0 through 3.
        if (msg.operateType == 4)
        {
            text = "lb_remove_complete";
            if (PopupManager.instance.IsPopupShown<PartnerPopup>())
            {
                PopupManager.instance.GetPopup<PartnerPopup>().DeleteFriend(msg);
            }
            if (LPCommonFriendInfo.instance.IsShow())
            {
                LPCommonFriendInfo.instance.OnReceiveDeleteMsg();
            }

            LPCommonShowItems.instance.SetInfo(Localization.Get(text));
            return;
        }
        else if (msg.operateType == 0)
        {
            text = "lb_00005";
        }
        else if (msg.operateType == 1)
        {
            text = "lb_00007";
        }
        else if (msg.operateType == 2)
        {
            text = "lb_00006";
        }
        else if (msg.operateType == 3)
        {
            text = "lb_00008";
        }

        // For types 0 to 3 the notice, lobby badge, PartnerPopup entry and popup count are updated
        // in this order. PartnerPopup is fetched without a shown check.
        LPCommonShowItems.instance.SetInfo(Localization.Get(text));
        _lobbyUIControl.SetFriendCount(friendReqCount);
        PopupManager.instance.GetPopup<PartnerPopup>().OnReceiveAddFriend(msg);
        PopupManager.instance.GetPopup<PartnerPopup>().UpdateCount(friendReqCount);
    }

    /// <summary>
    /// Forwards a search result only to an open PartnerAddPopup. A user-not-found reply shows a
    /// notice; other error codes are silent.
    /// </summary>
    void OnReceiveSearchFriend(RES_SearchFriend msg)
    {
        if (msg.error != 0)
        {
            LINEPOP2_ERROR_CODE e = (LINEPOP2_ERROR_CODE)msg.error;
            switch (e)
            {
                case LINEPOP2_ERROR_CODE.ERR_USER_NOT_FOUND:
                    LPCommonShowItems.instance.SetInfo(Localization.Get("lb_wanjiabuchunzai"));
                    break;
            }
            return;
        }
        if (PopupManager.instance.IsPopupShown<PartnerAddPopup>())
        {
            PopupManager.instance.GetPopup<PartnerAddPopup>().OnReceiveSearchFriend(msg);
        }
    }

    /// <summary>
    /// Sends the first-payment reward info request for the current user number through
    /// NetworkController.HttpAsyncCall. It does not wait for the reply.
    /// </summary>
    public void RequestFirstChangeInfo()
    {
        REQ_FirstPaymentRewardInfo msg = new REQ_FirstPaymentRewardInfo();
        msg.userNo = LPCommon.instance.user._number;
        NetworkController.instance.HttpAsyncCall(msg);
    }

    /// <summary>
    /// Claims the first-payment reward. Errors other than already-claimed fall back to the generic
    /// request-failed dialog.
    /// </summary>
    void OnReceiveGetFirstChargeReward(RES_GetFirstPaymentReward msg)
    {
        if (msg.error != 0)
        {

            LINEPOP2_ERROR_CODE e = (LINEPOP2_ERROR_CODE)msg.error;

            switch (e)
            {
                case LINEPOP2_ERROR_CODE.ERR_ALREADY_GET_FIRST_PAYMENT_REWARD:
                    Logger.Log("ERR_ALREADY_GET_FIRST_PAYMENT_REWARD ");
                    LPCommonDialog.ShowOkay(Localization.Get("lb_first_charge_is_receive"), null);
                    break;

                default:
                    LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"), null);
                    break;

            }
            return;
        }

        // On success the received flag is set, GiftPopup is closed and an open RubyShopPopup
        // switches its first-payment state, keeping all three in step.
        LPCommon.instance.firstChargeRewardReceived = true;
        PopupManager.instance.HidePopup<GiftPopup>(false,false);

        if (PopupManager.instance.IsPopupShown<RubyShopPopup>())
        {
            PopupManager.instance.GetPopup<RubyShopPopup>().changeFirstState(true, true);
        }
    }

    /// <summary>
    /// Decides whether to show the first-payment GiftPopup. While _isFirstRechargeSelfPop is false,
    /// a reply saying the reward was already received only sets that flag and returns. That first
    /// reply therefore leaves firstChargeRewardReceived and firstChargeRewardCanGet unchanged.
    /// </summary>
    void OnReceiveFirstChargeInfo(RES_FirstPaymentRewardInfo msg)
    {
        if(!LPCommon._isFirstRechargeSelfPop&&msg.isGet)
        {
            LPCommon._isFirstRechargeSelfPop = true;
            return;
        }

        LPCommon.instance.firstChargeRewardReceived = msg.isGet;
        LPCommon.instance.firstChargeRewardCanGet = msg.canGet;

        // The scene is compared as the enum name string. In the Stage scene the popup opens
        // whatever isGet says.
        if (LPCommon._curScene == SceneMgr.Scene_Type.Stage.ToString())
        {
            GiftPopup popup = PopupManager.instance.ShowPopup<GiftPopup>();
            popup.SetInfo(msg);
            popup.PopupType = popuptype.GIFT;
        }
        else
        {
            // Outside Stage, the popup opens only once NewLobbyControl exists and reports
            // isAllReady. The instance check uses Unity's object truth test, so a destroyed lobby
            // also counts as absent.
            if (NewLobbyControl.instance && NewLobbyControl.instance.isAllReady)
            {
                // The popup opens whenever the reward is not yet received. If it was received, it
                // opens only while firstChargeRewardView is set, and that flag is cleared so it
                // shows once.
                if (!msg.isGet)
                {
                    GiftPopup popup = PopupManager.instance.ShowPopup<GiftPopup>();
                    popup.SetInfo(msg);
                    popup.PopupType = popuptype.GIFT;
                }
                else if (LPCommon.instance.firstChargeRewardView)
                {
                    GiftPopup popup = PopupManager.instance.ShowPopup<GiftPopup>();
                    popup.SetInfo(msg);
                    popup.PopupType = popuptype.GIFT;
                    LPCommon.instance.firstChargeRewardView = false;
                }
            }
        }
    }

    /// <summary>
    /// Stores the one-yuan purchase state first, so the shop and lobby refreshes below see it on
    /// every path.
    /// </summary>
    void OnReceiveOneYuanBuyInfo(RES_OneYuanBuyInfo msg)
    {

        LPCommon.instance.OneYuanReceive = msg.isReceive;

        // The first reply after isLoginOneYuanRES is cleared only sets that flag, without showing
        // anything. Later replies refresh an open OneYuanBuyInfoPopup or fill and open it.
        if (!LPCommon.isLoginOneYuanRES)
        {
            LPCommon.isLoginOneYuanRES = true;
        }else if (PopupManager.instance.IsPopupShown<OneYuanBuyInfoPopup>())
        {
            PopupManager.instance.GetPopup<OneYuanBuyInfoPopup>().SetInfo(msg);
        }
        else
        {
            // The popup is fetched, filled with SetInfo, and then opened with its own ShowPopup,
            // so the data is in place before it appears.
            OneYuanBuyInfoPopup popup = PopupManager.instance.GetPopup<OneYuanBuyInfoPopup>();
            popup.SetInfo(msg);
            popup.ShowPopup();
        }

        // Runs on all three paths above, including the silent first reply, so an open ShopPopup
        // and the lobby button always follow OneYuanReceive.
        if (PopupManager.instance.IsPopupShown<ShopPopup>())
        {
            PopupManager.instance.GetPopup<ShopPopup>().ChangeOneYuanGift();
        }

        if (NewLobbyControl.instance)
        {
            NewLobbyControl.instance.CheckOneYuanBtnVisible();
        }
    }

    /// <summary>
    /// Only errors are handled. A success reply does nothing in this method.
    /// </summary>
    void OnReceiveBeginnerReward(RES_GetNoviceReward msg)
    {
        if (msg.error != 0)
        {

            LINEPOP2_ERROR_CODE e = (LINEPOP2_ERROR_CODE)msg.error;

            switch (e)
            {
                case LINEPOP2_ERROR_CODE.ERR_ALREADY_GET_NOVICE_REWARD:
                    LPCommonShowItems.instance.SetInfo(Localization.Get("lb_beginner_reward_receive"));
                    break;

                default:
                    LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"), null);
                    break;
            }
            return;
        }
    }

    /// <summary>
    /// Collects all heart mail at once. The three mailbox handlers share this error mapping:
    /// ERR_FAILED stays silent and any unlisted code shows the generic request-failed dialog.
    /// </summary>
    void OnLPReceiveHeartInMailAllBox(RES_V1_ReceivePresentInMailAllHeartBox msg)
    {
        if (msg.nErrCode != 0)
        {

            LINEPOP2_ERROR_CODE e = (LINEPOP2_ERROR_CODE)msg.nErrCode;
            switch (e)
            {
                case LINEPOP2_ERROR_CODE.ERR_INVALID_MAIL_ID:
                    LPCommonDialog.ShowOkay(Localization.Get("lobby_exceed_max_item"), null);
                    break;
                case LINEPOP2_ERROR_CODE.ERR_INVALID_MAIL_TYPE:
                    LPCommonDialog.ShowOkay(Localization.Get("lobby_exceed_max_item"), null);
                    break;
                case LINEPOP2_ERROR_CODE.ERR_LINE_SYNC_CALL_FAILED:
                    LPCommonDialog.ShowOkay(Localization.Get("ERR_LINE_SYNC_CALL_FAILED"), null);
                    break;
                case LINEPOP2_ERROR_CODE.ERR_EXCEED_MAX_HEARTCOUNT:
                    LPCommonShowItems.instance.SetInfo(Localization.Get("lb_error_max_heart"));
                    break;
                case LINEPOP2_ERROR_CODE.ERR_IS_ALREADY_REWARDED:
                    LPCommonShowItems.instance.SetInfo(Localization.Get("lb_already_rewarded"));
                    break;
                case LINEPOP2_ERROR_CODE.ERR_ALREADY_TIMEBASE_HEART_APPLIED:
                    LPCommonShowItems.instance.SetInfo(Localization.Get("lb_heart_item_using"));
                    break;
                case LINEPOP2_ERROR_CODE.ERR_ALREADY_MOVE_BUFF_APPLIED:
                    LPCommonShowItems.instance.SetInfo(Localization.Get("lb_movebuff_using"));
                    break;
                case LINEPOP2_ERROR_CODE.ERR_INFINITE_HEART_EVENT_ACTIVE:
                    LPCommonShowItems.instance.SetInfo(Localization.Get("lobby_hearts_unlimit_error"));
                    break;
                case LINEPOP2_ERROR_CODE.ERR_FAILED:
                    break;
                case LINEPOP2_ERROR_CODE.ERR_GET_HEART_UPPER_LIMIT:
                    LPCommonShowItems.instance.SetInfo(Localization.Get("lb_00014"));
                    break;
                case LINEPOP2_ERROR_CODE.ERR_ALREADY_ASK_FOR_HEART:
                    LPCommonShowItems.instance.SetInfo(Localization.Get("lb_00011"));
                    break;
                case LINEPOP2_ERROR_CODE.ERR_ASK_FOR_HEART_UPPER_LIMIT:
                    LPCommonShowItems.instance.SetInfo(Localization.Get("lb_00010"));
                    break;
                default:
                    LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"), null);
                    break;
            }
            return;
        }

        MessagePopup popup = PopupManager.instance.GetPopup<MessagePopup>();
        // The animation and refresh run only when MessagePopup is active and _isNormal is 1, the
        // value this handler pairs with. The friend box uses 0 and the present box uses 2.
        if (popup.isActiveAndEnabled && popup._isNormal == 1)
        {
            int count = msg.listMailRewardData.Count;
            popup.AutoCollectFriendGifts(count);
            // Timing grows by 0.1 s per item. With 3 items the bubble appears at 0.3 + 0.2 + 0.5 =
            // 1.0 s and the mail list reloads 0.6 s later, at 1.6 s. Invoke finds the methods by
            // name, so renaming them stops these calls without a compile error.
            Invoke("ShowGetNextMailListBubble", 0.3f + 0.1f * (count - 1) + 0.5f);
            Invoke("RequestMailList", 0.3f + 0.1f * (count - 1) + 0.5f + 0.6f);
        }

        // Every reward entry is reported through GrowthyMailSend, whether or not the popup was
        // animated.
        for (int i = 0; i < msg.listMailRewardData.Count; ++i)
        {
            MailRewardData mailData = (MailRewardData)msg.listMailRewardData[i];
            GrowthyMailSend((MailType)mailData.nMailType, mailData.nRewardType, mailData.nRewardAmount, mailData.strFriendMid);
        }
    }

    void OnLPReceiveFriInMailAllBox(RES_V1_ReceivePresentInMailAllFriendBox msg)
    {
        if (msg.nErrCode != 0)
        {

            LINEPOP2_ERROR_CODE e = (LINEPOP2_ERROR_CODE)msg.nErrCode;
            switch (e)
            {
                case LINEPOP2_ERROR_CODE.ERR_INVALID_MAIL_ID:
                    LPCommonDialog.ShowOkay(Localization.Get("lobby_exceed_max_item"), null);
                    break;
                case LINEPOP2_ERROR_CODE.ERR_INVALID_MAIL_TYPE:
                    LPCommonDialog.ShowOkay(Localization.Get("lobby_exceed_max_item"), null);
                    break;
                case LINEPOP2_ERROR_CODE.ERR_LINE_SYNC_CALL_FAILED:
                    LPCommonDialog.ShowOkay(Localization.Get("ERR_LINE_SYNC_CALL_FAILED"), null);
                    break;
                case LINEPOP2_ERROR_CODE.ERR_EXCEED_MAX_HEARTCOUNT:
                    LPCommonShowItems.instance.SetInfo(Localization.Get("lb_error_max_heart"));
                    break;
                case LINEPOP2_ERROR_CODE.ERR_IS_ALREADY_REWARDED:
                    LPCommonShowItems.instance.SetInfo(Localization.Get("lb_already_rewarded"));
                    break;
                case LINEPOP2_ERROR_CODE.ERR_ALREADY_TIMEBASE_HEART_APPLIED:
                    LPCommonShowItems.instance.SetInfo(Localization.Get("lb_heart_item_using"));
                    break;
                case LINEPOP2_ERROR_CODE.ERR_ALREADY_MOVE_BUFF_APPLIED:
                    LPCommonShowItems.instance.SetInfo(Localization.Get("lb_movebuff_using"));
                    break;
                case LINEPOP2_ERROR_CODE.ERR_INFINITE_HEART_EVENT_ACTIVE:
                    LPCommonShowItems.instance.SetInfo(Localization.Get("lobby_hearts_unlimit_error"));
                    break;
                case LINEPOP2_ERROR_CODE.ERR_FAILED:
                    break;
                case LINEPOP2_ERROR_CODE.ERR_GET_HEART_UPPER_LIMIT:
                    LPCommonShowItems.instance.SetInfo(Localization.Get("lb_00014"));
                    break;
                case LINEPOP2_ERROR_CODE.ERR_ALREADY_ASK_FOR_HEART:
                    LPCommonShowItems.instance.SetInfo(Localization.Get("lb_00011"));
                    break;
                case LINEPOP2_ERROR_CODE.ERR_ASK_FOR_HEART_UPPER_LIMIT:
                    LPCommonShowItems.instance.SetInfo(Localization.Get("lb_00010"));
                    break;
                default:
                    LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"), null);
                    break;
            }
            return;
        }

        MessagePopup popup = PopupManager.instance.GetPopup<MessagePopup>();
        // Runs only when MessagePopup's _isNormal is 0.
        if (popup.isActiveAndEnabled && popup._isNormal == 0)
        {
            int count = msg.listMailRewardData.Count;
            popup.AutoCollectFriendGifts(count);
            // Here each extra item adds 0.6 s, not 0.1 s. With 3 items the bubble appears at 0.3 +
            // 1.2 + 0.5 = 2.0 s and the reload starts at 2.6 s.
            Invoke("ShowGetNextMailListBubble", 0.3f + 0.6f * (count - 1) + 0.5f);
            Invoke("RequestMailList", 0.3f + 0.6f * (count - 1) + 0.5f + 0.6f);
        }

        for (int i = 0; i < msg.listMailRewardData.Count; ++i)
        {
            MailRewardData mailData = (MailRewardData)msg.listMailRewardData[i];
            GrowthyMailSend((MailType)mailData.nMailType, mailData.nRewardType, mailData.nRewardAmount, mailData.strFriendMid);
        }
    }

    /// <summary>
    /// Collects all present mail. Unlike the heart and friend handlers, the item count comes from
    /// the popup's own AutoCollectGifts, not from the response list.
    /// </summary>
    void OnLPReceivePresentInMailAllBox(RES_V1_ReceivePresentInMailAllBox msg)
    {
        Logger.Log("OnReceivePresentInMailAllBox -- error : " + msg.nErrCode);

        if (msg.nErrCode != 0)
        {

            LINEPOP2_ERROR_CODE e = (LINEPOP2_ERROR_CODE)msg.nErrCode;
            switch (e)
            {
                case LINEPOP2_ERROR_CODE.ERR_INVALID_MAIL_ID:
                    LPCommonDialog.ShowOkay(Localization.Get("lobby_exceed_max_item"), null);
                    break;
                case LINEPOP2_ERROR_CODE.ERR_INVALID_MAIL_TYPE:
                    LPCommonDialog.ShowOkay(Localization.Get("lobby_exceed_max_item"), null);
                    break;
                case LINEPOP2_ERROR_CODE.ERR_LINE_SYNC_CALL_FAILED:
                    LPCommonDialog.ShowOkay(Localization.Get("ERR_LINE_SYNC_CALL_FAILED"), null);
                    break;
                case LINEPOP2_ERROR_CODE.ERR_EXCEED_MAX_HEARTCOUNT:
                    LPCommonShowItems.instance.SetInfo(Localization.Get("lb_error_max_heart"));
                    break;
                case LINEPOP2_ERROR_CODE.ERR_IS_ALREADY_REWARDED:
                    LPCommonShowItems.instance.SetInfo(Localization.Get("lb_already_rewarded"));
                    break;
                case LINEPOP2_ERROR_CODE.ERR_ALREADY_TIMEBASE_HEART_APPLIED:
                    LPCommonShowItems.instance.SetInfo(Localization.Get("lb_heart_item_using"));
                    break;
                case LINEPOP2_ERROR_CODE.ERR_ALREADY_MOVE_BUFF_APPLIED:
                    LPCommonShowItems.instance.SetInfo(Localization.Get("lb_movebuff_using"));
                    break;
                case LINEPOP2_ERROR_CODE.ERR_INFINITE_HEART_EVENT_ACTIVE:
                    LPCommonShowItems.instance.SetInfo(Localization.Get("lobby_hearts_unlimit_error"));
                    break;
                case LINEPOP2_ERROR_CODE.ERR_FAILED:
                    break;
                case LINEPOP2_ERROR_CODE.ERR_GET_HEART_UPPER_LIMIT:
                    LPCommonShowItems.instance.SetInfo(Localization.Get("lb_00014"));
                    break;
                case LINEPOP2_ERROR_CODE.ERR_ALREADY_ASK_FOR_HEART:
                    LPCommonShowItems.instance.SetInfo(Localization.Get("lb_00011"));
                    break;
                case LINEPOP2_ERROR_CODE.ERR_ASK_FOR_HEART_UPPER_LIMIT:
                    LPCommonShowItems.instance.SetInfo(Localization.Get("lb_00010"));
                    break;
                default:
                    LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"), null);
                    break;
            }
            return;
        }

        MessagePopup popup = PopupManager.instance.GetPopup<MessagePopup>();
        if (popup.isActiveAndEnabled && popup._isNormal == 2)
        {
            int count = popup.AutoCollectGifts();

            float delay;
            // From 3 items up, the bag-notice delay uses count minus 2. Both 2 and 3 items give
            // 0.1 s, so the notice appears at 0.3 + 0.1 + 0.4 = 0.8 s; 1 item gives 0.7 s.
            if (count > 2)
            {
                delay = (count - 2) * 0.1f;
            }
            else
            {
                delay = (count - 1) * 0.1f;
            }

            Invoke("ShowGetItemInBag", 0.3f + (delay) + 0.4f);

            // With 3 items the bubble appears at 0.3 + 0.2 + 0.5 = 1.0 s and the reload at 0.3 +
            // 0.2 + 0.1 + 0.6 = 1.2 s. The bag notice therefore comes first, then the bubble, then
            // the reload.
            Invoke("ShowGetNextMailListBubble", 0.3f + (count - 1) * 0.1f + 0.5f);
            Invoke("RequestMailList", 0.3f + (count - 1) * 0.1f + 0.1f + 0.6f);
        }

        for (int i = 0; i < msg.listMailRewardData.Count; ++i)
        {
            MailRewardData mailData = (MailRewardData)msg.listMailRewardData[i];
            GrowthyMailSend((MailType)mailData.nMailType, mailData.nRewardType, mailData.nRewardAmount, mailData.strFriendMid);
        }
    }

    /// <summary>
    /// Invoked by name from OnLPReceivePresentInMailAllBox to show the into-bag notice after the
    /// collect animation.
    /// </summary>
    void ShowGetItemInBag()
    {
        LPCommonShowItems.instance.SetInfo(Localization.Get("lb_into_bag"));
    }

    /// <summary>
    /// Invoked by name from each mailbox handler to say the mail list will reload.
    /// </summary>
    void ShowGetNextMailListBubble()
    {  
        LPCommonShowItems.instance.SetInfo(Localization.Get("lb_mail_auto_request"));
    }

    /// <summary>
    /// Invoked by name last in each sequence. It reinitializes MessagePopup with true, which
    /// reloads the mail list after the collected items are gone.
    /// </summary>
    void RequestMailList()
    {
        MessagePopup popup = PopupManager.instance.GetPopup<MessagePopup>();
        popup.InitPopup(true);
    }

    /// <summary>
    /// Only logs the version bounds from the reply and takes no other action.
    /// </summary>
    void OnReceviveCheckVersion(RES_CheckVersion msg)
    {
        Logger.Log(" msg.osType  = " + msg.osType 
            + " msg.minVersion " + msg.minVersion 
            + "msg.maxVersion = "+ msg.maxVersion);
    }

	/// <summary>
	/// Passes the review-version reply straight to IOSApplyVersion.ApplyVersionRES.
	/// </summary>
	void OnReceviveGetReviewVersionUrl(RES_GetReviewVersionUrl msg)
	{
		IOSApplyVersion.ApplyVersionRES (msg);
	}
}
