/*
 * Server responses are turned into lobby state and on-screen feedback. Most handlers share one
 * shape: a nonzero result or error code shows a dialog or toast and returns early. Otherwise
 * values are copied into the shared LPCommon singleton and passed to LobbyUIControl,
 * NewLobbyControl or a popup. The two lobby controllers are null-checked because a response can
 * arrive while that screen is not loaded, but LPCommon is used without a check. Purchases that
 * change several counters end with RequestAssetSync instead of adjusting each counter here.
 */
using RENVIVIA;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The responses of OnLobbyRelay that feed the lobby counters, the shop, the events,
/// the turntable, the gift box and the heart subscription.
/// </summary>
public partial class LPPopupController : MonoBehaviour
{
	#region Asset
	void OnHeartShopPopup(RES_V190_HeartGoodsList msg)
	{
		_lobbyUIControl.ShowHeartShopPopup(msg);
	}

	// type 1 : RES_NewAddInven, 2 : RES_RefreshRuby, 3 : RES_RefreshFriendCoin
	void OnAddRefreshEff(IMessage msg, int type)
	{
		if (LPRefreshController.instance != null)
		{
			LPRefreshController.instance.AddRefreshInfo(msg, type);
		}
	}

	void OnRefreshHeart(RES_RefreshHeart msg)
	{
		// The heart state is stored before SetHeart runs, because SetHeart receives no values of
		// its own.
		LPCommon.instance.SetHeart(msg.isInfiniteHeartEnabled, msg.isTimeBaseHeartEnabled, msg.heart, msg.heartRemainSecs);

		if (LobbyUIControl.instance != null)
		{
			LobbyUIControl.instance.SetHeart();
		}
	}

	void OnRefreshMoveBuff(RES_RefreshMoveBuff msg)
	{
		// The same remaining time goes to LPCommon and, if the new lobby is loaded, to its buff
		// widget, so the two stay in step.
		LPCommon.instance.buffRemainTime = msg.moveBuffRemainMills;

		if (NewLobbyControl.instance != null)
		{
			NewLobbyControl.instance._buffUI.remainTime = msg.moveBuffRemainMills;
		}
	}

	/// <summary>
	/// Every LPCommon counter is written first, then each loaded lobby controller is refreshed.
	/// Activity count, achievement count, sprint reward data and the turntable and every-day tips
	/// are only pushed to the UI and are not kept in LPCommon.
	/// </summary>
	void OnGameAssetSync(RES_V190_AssetSync msg)
	{
		Logger.Log("OnGameAssetSync heart = " + msg.heart + " mailCount = " + msg.mailCount);

		LPCommon.instance.SetHeart(msg.isInfiniteHeartEnabled, msg.isTimeBaseHeartEnabled, msg.heart, msg.heartRemainSecs);
		LPCommon.instance.buffRemainTime = msg.moveBuffRemainMills;
		LPCommon.instance.mailCount = msg.mailCount;
		LPCommon.instance.friendReqCount = msg.friendReqCount;
		LPCommon.instance.dayTaskCount = msg.dayTaskCount;
		LPCommon.instance.isCanSign = msg.canSign;
		LPCommon.instance.brownPlayCount = msg.brownPlayCount;
		LPCommon.instance.bShowInviteButton = msg.bShowInviteButton;

		if (LobbyUIControl.instance != null)
		{
			LobbyUIControl.instance.SetHeart();
			LobbyUIControl.instance.SetMailCount(msg.mailCount);
			LobbyUIControl.instance.SetFriendCount(msg.friendReqCount);
			LobbyUIControl.instance.SetActivityCount(msg.activityCount);
			LobbyUIControl.instance.SetTaskCount(msg.dayTaskCount);
		}

		if (NewLobbyControl.instance != null)
		{
			NewLobbyControl.instance._buffUI.remainTime = msg.moveBuffRemainMills;
			NewLobbyControl.instance.SetAchievementCount(msg.achievementCount);
			NewLobbyControl.instance.SetBrownPlayCount(msg.brownPlayCount);
			NewLobbyControl.instance.SetSprintRewardData(msg.sprintRewardLastTime, msg.sprintRewardCount);
			NewLobbyControl.instance.SetSignTips(msg.canSign);
			NewLobbyControl.instance.SetTurntableTips(msg.canTurnLottery);
			NewLobbyControl.instance.SetEveryDayTips(msg.canEveryDay);
		}
	}

	/// <summary>
	/// Example: maxChapter 5 stores 5. maxChapter 0 with a lobby map of 12 stages stores 11, one
	/// less than the stage count. The cast to int happens only after the positive check.
	/// </summary>
	void OnMaxChapter(RES_MaxChapter msg)
	{
		// 0: no server has told the open chapters yet (offline from the first start): every chapter of the lobby map
		LPCommon.instance.maxOpenChapter = msg.maxChapter > 0 ? (int)msg.maxChapter : HorizontalStageController.instance.GetStageCount() - 1;
	}

	/// <summary>
	/// Only the error code is logged; the player sees the common failure text, not the code.
	/// </summary>
	void OnError(RES_Error msg)
	{
		Logger.LogError("OnError nErrorCode = " + msg.nErrorCode);
		LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"), null);
	}
	#endregion

	#region Shop
	/// <summary>
	/// Failure codes are cast to the error enum. Ruby shortage gets a yes/no dialog whose yes opens
	/// the ruby shop, coin shortage gets only a toast, and any other code gets the generic failure
	/// dialog.
	/// </summary>
	void OnBuyShopItem(RES_ShopItemsBuy msg)
	{
		if (msg.resultCode != 0)
		{
			switch ((LINEPOP2_ERROR_CODE)msg.resultCode)
			{
				case LINEPOP2_ERROR_CODE.ERR_NOT_ENOUGH_RUBY:
					LPCommonDialog.ShowYesNo(Localization.Get("lobby_shortage_of_ruby"), () => {
						LobbyUIControl.instance.OnRubyShopButtonClicked();
					});
					break;
				case LINEPOP2_ERROR_CODE.ERR_NOT_ENOUGH_COIN:
					LPCommonShowItems.instance.SetInfo(Localization.Get("lobby_shortage_of_coin"));
					break;
				default:
					LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"), null);
					break;
			}
			return;
		}

		// A successful result reaches ShopItemBuyPopup only while that popup is shown; otherwise
		// it is dropped with no feedback.
		if (PopupManager.instance.IsPopupShown<ShopItemBuyPopup>())
		{
			PopupManager.instance.GetPopup<ShopItemBuyPopup>().OnReceiveBuyItemResult(msg);
		}
	}

	void OnRubyPromotionPopup(RES_RubyPromotionPopup msg)
	{
		// NONE means there is no promotion, so nothing opens.
		if ((PromotionPopupType)msg.promotionPopupType == PromotionPopupType.NONE)
		{
			return;
		}

		_lobbyUIControl.ShowRubySalePopup(msg);
	}
	#endregion

	#region Event
	/// <summary>
	/// Nothing is shown now. A closure that captures this message is stored in LPCommon.attendEvent
	/// and opens LoginStampPopup when it is run later. A second response replaces the stored
	/// closure. Closing the popup continues with CheckNextPopupOnStart.
	/// </summary>
	void OnLoginStampEvent(RES_LoginStampStatus msg)
	{
		LPCommon.instance.attendEvent = () =>
		{
			LoginStampPopup popup = PopupManager.instance.ShowPopup<LoginStampPopup>();
			popup.InitPopup(msg);
			popup.SetDelegate(LPCommon.instance.CheckNextPopupOnStart);
		};
	}

	/// <summary>
	/// A failure is only logged. Success shows a tip with a fixed title and uses no data from the
	/// message.
	/// </summary>
	void OnHeartConsumeAchievement(RES_HeartconsumeAchievement msg)
	{
		if (msg.resultCode != 0)
		{
			Logger.Log("OnHeartConsumeAchievement resultCode = " + msg.resultCode);
			return;
		}

		LPAchievementTip.ShowAchievementTip(Localization.Get("lb_mail_achievement_title"));
	}

	void OnLineFriendsRelationReward(RES_LineFriendsRelationReward msg)
	{
		if (msg.nErrCode != 0)
		{
			LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"), null);
			return;
		}

		// The localized template receives the item name for rewardType and the amount, in that
		// order.
		LPCommonShowItems.instance.SetInfo(string.Format(Localization.Get("lb_msg_accept_admin_reward"),
															ItemUtils.GetItemName(msg.rewardType),
															msg.amount));
	}

	void OnShareRankingReward(RES_ShareRankingReward msg)
	{
		// nErrCode 1 : share count limit, 3 : trophy friend count limit -- shared, no reward
		Logger.Log("OnShareRankingReward nErrCode = " + msg.nErrCode + " shareMsgType = " + msg.shareMsgType);
		if (msg.nErrCode == 0)
		{
			// The friend coin total is overwritten with the server value only on success. The
			// share message below is shown whatever the code.
			LPCommon.instance.friendCoin = (int)msg.nFriendsCoin;
		}

		LPCommonShowItems.instance.SetInfo(Localization.Get("lp_share_successe"));
	}

	void OnEventStageReward(RES_V170_EventStageRewardNotify msg)
	{
		// CheckNextPopupOnStart is passed as the close callback, so the start-up popup chain
		// continues after this popup.
		_lobbyUIControl.ShowEventRewardPopup(msg, LPCommon.instance.CheckNextPopupOnStart);
	}

	/// <summary>
	/// Only the readiness flag is set. The event statuses are not stored here; only their count is
	/// logged.
	/// </summary>
	void OnEventDataSync(RES_V170_EventDataSync msg)
	{
		Logger.Log("OnEventDataSync eventStatus count = " + msg.eventStatus.Count);

		if (NewLobbyControl.instance != null)
		{
			NewLobbyControl.instance.isEventDataSyncReady = true;
		}
	}

	/// <summary>
	/// The flag is true only when the reward list has entries, so a successful response with an
	/// empty list clears an earlier true value.
	/// </summary>
	void OnLevelClearReward(RES_LevelClearReward msg)
	{
		if (msg.nErrCode != 0)
		{
			Logger.Log("OnLevelClearReward nErrCode = " + msg.nErrCode);
			return;
		}

		// HorizontalStage shows "lb_result_got_gifts" when the lobby arrives at the next gate
		LPCommon.instance.isLevelGiftsReceived = msg.rewardList.Count > 0;
	}
	#endregion

	#region WakeUp / Newbie
	void OnWakeUpFriendsEventInfo(RES_V170_WakeUpFriendsEventInfo msg)
	{
		// The event's open state and info are set before the new lobby adds its button.
		SetWakeUpFriendEventOpen(true);
		SetWakeUpFriendEventInfo(msg);

		if (NewLobbyControl.instance != null)
		{
			NewLobbyControl.instance.AddWakeupButton();
		}
	}

	void OnSendWakeUpMsgToFriend(RES_V170_SendWakeUpMsgToFriend msg)
	{
		if (msg.resultCode != 0)
		{
			LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"), null);
			return;
		}

		// On success the achievement info is updated even when there is no reward. The reward
		// toast appears only when hasReward is set, with the event name, item name and amount as
		// the three template arguments.
		_lobbyUIControl.UpdateEventAchiveInfo(msg);

		if (msg.hasReward)
		{
			LPCommonShowItems.instance.SetInfo(string.Format(Localization.Get("lb_msg_event_reward"),
															Localization.Get("lb_event_wakeup"),
															ItemUtils.GetItemName(msg.reward.type),
															msg.reward.amount));
		}
	}

	void OnNotifyWakeUpReward(RES_V170_NotifyWakeUpReward msg)
	{
		_lobbyUIControl.ShowWelcomeGiftPopup(msg);
	}

	void OnNewbieLoginStamp(RES_V170_NewbieStamp msg)
	{
		// welcomeShow is stored before ShoworCloseWelcomeStamp runs, which receives no arguments.
		LPCommon.instance.welcomeShow = msg.hasShow;

		if (NewLobbyControl.instance != null)
		{
			NewLobbyControl.instance.ShoworCloseWelcomeStamp();
		}

		// FirstOpenWelcome opens the popup directly even when hasShow is true. Otherwise the popup
		// opens through the lobby UI only when hasShow is false.
		if (LPCommon.FirstOpenWelcome)
		{
			// opened from the lobby button
			PopupManager.instance.ShowPopup<WelcomeStampPopup>().InitPopup(msg);
		}
		else if (!msg.hasShow)
		{
			_lobbyUIControl.ShowWelcomeStampPopup(msg);
		}
	}

	void OnNewbieGetMsg(RES_V170_NewbieStampBonus msg)
	{
		// A false isReward is reported as already rewarded.
		if (!msg.isReward)
		{
			LPCommonShowItems.instance.SetInfo(Localization.Get("lb_already_rewarded"));
			return;
		}

		// The reward contents of this message are not used. One toast is shown for each entry of
		// the open WelcomeStampPopup's todayRewardDatalst, so two entries give two toasts.
		WelcomeStampPopup popup = PopupManager.instance.GetPopup<WelcomeStampPopup>();
		for (int i = 0; i < popup.todayRewardDatalst.Count; i++)
		{
			Reward reward = popup.todayRewardDatalst[i];
			LPCommonShowItems.instance.SetInfo(string.Format(Localization.Get("lb_msg_accept_admin_reward"),
															ItemUtils.GetItemName(reward.rewardType),
															reward.rewardAmount));
		}
	}

	void OnNoviceReward(RES_NoviceRewardInfo msg)
	{
		// The message is kept in noviceVaule even when no popup opens. The gift popup opens only
		// when the reward is not yet taken and the reward list has entries.
		noviceVaule = msg;

		if (msg.isGet || msg.rewardInfo.Count == 0)
		{
			return;
		}

		GiftPopup popup = PopupManager.instance.ShowPopup<GiftPopup>(null, 0, false, false);
		popup.SetInfo(msg);
		popup.PopupType = popuptype.NEW;
	}
	#endregion

	#region GiftBox / HeartSubscription
	void OnGiftBoxInfoOnLobby(RES_V180_GiftBoxInfoOnLobby msg)
	{
		if (NewLobbyControl.instance != null)
		{
			NewLobbyControl.instance.OnGiftBoxInfoOnLobby(msg);
		}
	}

	/// <summary>
	/// A failure here shows the invalid-event text rather than the generic failure text, as do the
	/// heart subscription info and turntable info handlers.
	/// </summary>
	void OnGiftBoxInfo(RES_V180_GiftBoxInfo msg)
	{
		if (msg.resultCode != 0)
		{
			LPCommonDialog.ShowOkay(Localization.Get("lb_event_invalid"), null);
			return;
		}

		if (NewLobbyControl.instance != null)
		{
			NewLobbyControl.instance.OnGiftBoxInfo(msg);
		}
	}

	void OnAlreadyGiftRecvFriends(RES_V180_AlreadyGiftRecvFriends msg)
	{
		if (msg.resultCode != 0)
		{
			LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"), null);
			return;
		}

		// Success only logs how many friends already received a gift; nothing on screen changes.
		Logger.Log("OnAlreadyGiftRecvFriends count = " + msg.alreadyRecvFriendsMid.Count);
	}

	/// <summary>
	/// Only ruby shortage gets its own dialog here. On success the ruby total is taken from the
	/// response, JamesGiftPopup is closed and a toast confirms the gift.
	/// </summary>
	void OnBuyGiftBox(RES_V180_BuyGiftBox msg)
	{
		if (msg.resultCode != 0)
		{
			switch ((LINEPOP2_ERROR_CODE)msg.resultCode)
			{
				case LINEPOP2_ERROR_CODE.ERR_NOT_ENOUGH_RUBY:
					LPCommonDialog.ShowYesNo(Localization.Get("lobby_shortage_of_ruby"), () => {
						LobbyUIControl.instance.OnRubyShopButtonClicked();
					});
					break;
				default:
					LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"), null);
					break;
			}
			return;
		}

		LPCommon.instance.ruby = msg.currentRuby;
		PopupManager.instance.HidePopup<JamesGiftPopup>();
		LPCommonShowItems.instance.SetInfo(Localization.Get("lb_james_arrive_my_gift"));
	}

	void OnHeartSubscriptionSaleInfoOnLobby(RES_V180_HeartSubscriptionSaleInfoOnLobby msg)
	{
		if (NewLobbyControl.instance != null)
		{
			NewLobbyControl.instance.OnHeartSubscriptionSaleInfoOnLobby(msg);
		}
	}

	void OnHeartSubscriptionSaleInfo(RES_V180_HeartSubscriptionSaleInfo msg)
	{
		if (msg.resultCode != 0)
		{
			LPCommonDialog.ShowOkay(Localization.Get("lb_event_invalid"), null);
			return;
		}

		if (NewLobbyControl.instance != null)
		{
			NewLobbyControl.instance.OnHeartSubscriptionSaleInfo(msg);
		}
	}

	void OnBuyHeartSubscription(RES_V180_BuyHeartSubscription msg)
	{
		if (msg.resultCode != 0)
		{
			switch ((LINEPOP2_ERROR_CODE)msg.resultCode)
			{
				case LINEPOP2_ERROR_CODE.ERR_NOT_ENOUGH_RUBY:
					LPCommonDialog.ShowYesNo(Localization.Get("lobby_shortage_of_ruby"), () => {
						LobbyUIControl.instance.OnRubyShopButtonClicked();
					});
					break;
				default:
					LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"), null);
					break;
			}
			return;
		}

		// The ruby total comes from the response, and a full asset sync is requested so the other
		// counters come from the server rather than being changed here.
		LPCommon.instance.ruby = msg.currentRuby;
		LPCommon.instance.RequestAssetSync();
	}

	void OnHeartExchangeUsingSubscription(RES_V180_HeartExchangeUsingSubscription msg)
	{
		// A maximum heart count is reported as a toast, not as a failure dialog. Success also
		// requests an asset sync instead of changing the heart count here.
		if (msg.resultCode != 0)
		{
			switch ((LINEPOP2_ERROR_CODE)msg.resultCode)
			{
				case LINEPOP2_ERROR_CODE.ERR_EXCEED_MAX_HEARTCOUNT:
					LPCommonShowItems.instance.SetInfo(Localization.Get("lb_error_max_heart"));
					break;
				default:
					LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"), null);
					break;
			}
			return;
		}

		LPCommonShowItems.instance.SetInfo(Localization.Get("lobby_fill_up_heart"));
		LPCommon.instance.RequestAssetSync();
	}
	#endregion

	#region Achievement / Tips / Version
	void OnLPReceiveAchievementList(RES_AchievementList msg)
	{
		_lobbyUIControl.ShowAchievementPopup(msg);
	}

	void OnReceiveGetAchievementReward(RES_GetAchievementReward msg)
	{
		if (msg.nErrorCode != 0)
		{
			LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"), null);
			return;
		}

		// One toast is shown for each reward pack, then the achievement popup's item view is
		// updated if that popup is still shown.
		for (int i = 0; i < msg.packsDatalst.Count; i++)
		{
			LPCommonShowItems.instance.SetInfo(string.Format(Localization.Get("lb_msg_accept_admin_reward"),
															ItemUtils.GetItemName(msg.packsDatalst[i].rewardType),
															msg.packsDatalst[i].rewardAmount));
		}

		if (PopupManager.instance.IsPopupShown<AchievementPopup>())
		{
			PopupManager.instance.GetPopup<AchievementPopup>().updateItemView(msg.data);
		}
	}

	void OnReceiveTips(RES_Tips msg)
	{
		// The server text marks line breaks as a backslash followed by n; each such pair is
		// replaced with a real newline before display.
		string content = msg.content.Replace("\\n", "\n");

		Logger.Log("OnReceiveTips tipType = " + msg.tipType);
		LPCommonDialog.ShowOkay(content, null);
	}

	void OnReceiveVersionStatus(RES_GetVersionStatus msg)
	{
		Logger.Log("OnReceiveVersionStatus versionStatus = " + msg.versionStatus);

		// Status 0 accepts the version and continues login with RequestUserVerify_new. Any other
		// value shows a dialog whose OK opens the update URL when one is given and then returns to
		// login either way.
		if (msg.versionStatus == 0)
		{
			RequestUserVerify_new();
			return;
		}

		LPCommonDialog.ShowOkay(Localization.Get("error_version_too_low"), () => {
			if (!string.IsNullOrEmpty(msg.versionUpdateUrl))
			{
				Application.OpenURL(msg.versionUpdateUrl);
			}
			LPCommon.instance.GotoLogin();
		});
	}
	#endregion

	#region TurnTable
	void OnReceiveTurnTableInfo(RES_GetTurnTableInfo msg)
	{
		if (msg.nErrCode != 0)
		{
			LPCommonDialog.ShowOkay(Localization.Get("lb_event_invalid"), null);
			return;
		}

		// If the turntable popup is already open it is refreshed in place; otherwise the lobby
		// opens it with this data instead of opening a second one.
		if (PopupManager.instance.IsPopupShown<TurntableActivityPopup>())
		{
			PopupManager.instance.GetPopup<TurntableActivityPopup>().SetInfo(msg);
		}
		else
		{
			_lobbyUIControl.ShowTurntableActivityPopup(msg);
		}
	}

	void OnReceiveAcceptTurnTableTaskReward(RES_AcceptTurnTableTaskReward msg)
	{
		if (msg.nErrCode != 0)
		{
			LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"), null);
			return;
		}

		// Expects the turntable popup that sent the request to still be available from
		// PopupManager.
		PopupManager.instance.GetPopup<TurntableActivityPopup>().UpdateTaskItemData(msg);
	}

	void OnReceiveExecuteTurnTable(RES_ExecuteTurnTable msg)
	{
		if (msg.nErrCode != 0)
		{
			// TurntableActivityPopup turned the escape off when it sent the request
			NetworkController.instance.isEnableInGameEscape = true;
			LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"), null);
			return;
		}

		PopupManager.instance.GetPopup<TurntableActivityPopup>().UpdateTurnTableData(msg);
	}

	void OnReceiveGetAcceptedMaterialRewards(RES_GetAcceptedMaterialRewards msg)
	{
		if (msg.nErrCode != 0)
		{
			LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"), null);
			return;
		}

		_lobbyUIControl.ShowIntegralExchangePopup(msg);
	}

	void OnReceiveAcceptMaterialReward(RES_AcceptMaterialReward msg)
	{
		// Any nonzero code gets the same lb_err_turn_inte_lack toast, not the generic failure
		// dialog.
		if (msg.nErrCode != 0)
		{
			LPCommonShowItems.instance.SetInfo(Localization.Get("lb_err_turn_inte_lack"));
			return;
		}

		PopupManager.instance.GetPopup<IntegralExchangePopup>().UpdateItemData(msg);
	}

	void OnReceviveGetTurnTableNotice(RES_GetTurnTableNotice msg)
	{
		if (msg.nErrCode != 0)
		{
			LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"), null);
			return;
		}

		_lobbyUIControl.ShowTurntableIntroducedPopup(msg);
	}

	void OnReceviveGetTurnTableMaterialRewardRecords(RES_GetTurnTableMaterialRewardRecords msg)
	{
		if (msg.nErrCode != 0)
		{
			LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"), null);
			return;
		}

		// The records go to UpdateTurntableRecodePopup, which updates a popup, while the notice
		// handler above opens one.
		_lobbyUIControl.UpdateTurntableRecodePopup(msg);
	}

	void OnReceiveShareTurnTableActivity(RES_ShareTurnTableActivity msg)
	{
		if (msg.nErrCode != 0)
		{
			LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"), null);
			return;
		}

		// Success updates the share task item in the open turntable popup.
		PopupManager.instance.GetPopup<TurntableActivityPopup>().UpdateShareSucceAfterTaskItem(msg);
	}
	#endregion
}
