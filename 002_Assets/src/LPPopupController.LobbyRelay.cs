/*
 * Routes each server response in a lobby relay batch to its handler by message ID, then runs a
 * one-time cash data setup once the batch is done. The dispatcher casts each message to the type
 * its ID expects and calls a handler. Most handlers are defined elsewhere in the partial class.
 * Those defined here refresh popups that are open, store values in static or singleton state such
 * as LPCommon, LobbyUIControl and TimeManager, or show toasts and dialogs. They branch on a result
 * or error code. Several only act when their popup is already showing, so a response that arrives
 * while the popup is closed is dropped.
 */
using RENVIVIA;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class LPPopupController : MonoBehaviour
{
	/// <summary>
	/// Takes a whole batch and handles the messages one at a time in array order, so a later
	/// message in the same batch sees any state that earlier handlers changed. An empty array skips
	/// the loop but still reaches the CashManager check at the end.
	/// </summary>
	private void OnLobbyRelay(IMessage[] messages) {
		// Cleared once per batch before any handler runs, so whatever the flag holds after this
		// method returns was set while this batch was handled, or it stays false.
		LPCommon.instance.isTutorialError = false;
		foreach (IMessage message in messages) {

			// Logs every message by name before dispatch, including IDs that no case below
			// handles, so unhandled traffic still shows up in the log.
			Logger.Log("OnLobbyRelay msg name = " + message.GetName());

			// The switch has no default branch, so an ID that matches no case is ignored without
			// any error. When the runtime type does not match the cast target, the as cast yields
			// null and the handler receives null instead of an exception being thrown here.
			switch (message.GetID()) {
				// Coupon and purchase responses come first. Each case casts to the response class
				// that pairs with its ID constant.
				case RES_V1_COUPON_ENABLE.ID:
					OnCouponEnable(message as RES_V1_CouponEnable);
					break;

				case RES_USE_COUPON.ID:
					OnCouponResult(message as RES_UseCoupon);
					break;

				case RES_V140_PURCHASE_RESULT.ID:
					OnPurchaseResult(message as RES_V140_PurchaseResult);
					break;

				case RES_PURCHASE_RESERVE.ID:
					OnPurchaseReserve(message as RES_PurchaseReserve);
					break;

				case RES_USE_GAMEITEM.ID:
					OnUseGameItem(message as RES_UseGameInven);
					break;


				case RES_NOTICE_INFOLIST.ID:
					OnEventInfoList(message as RES_NoticeInfoList);
					break;

				case RES_V1_RECEIVE_PRESENT_IN_MAILBOX.ID:
					OnReceivePresentInMailBox(message as RES_V1_ReceivePresentInMailBox);
					break;
				// The cast target does not always match the ID constant's name. Here RES_MESSAGES
				// is read as RES_V220_MessageList, so when an ID constant changes, its cast type
				// has to change with it.
				case RES_MESSAGES.ID:
					OnMailList(message as RES_V220_MessageList);
					break;

				// Main, bonus and event levels each have their own play-main response type and,
				// further down, a matching result type. Each kind of level goes to its own
				// handler.
				case RES_PLAY_LEVEL_MAIN.ID:
					OnPlayLevelMain(message as RES_PlayLevelMain);
					break;

				case RES_V120_PLAY_BONUS_LEVEL_MAIN.ID:
					OnPlayBonusLevelMain(message as RES_V120_PlayBonusLevelMain);
					break;
				case RES_V140_EVENT_PLAY_LEVEL_MAIN.ID:
					OnPlayEventLevelMain(message as RES_V140_EventPlayLevelMain);
					break;
				case RES_V120_PLAY_BONUS_LEVEL_REWARD.ID:
					OnPlayBonusLevelReward(message as RES_V120_PlayBonusLevelReward);
					break;
				case RES_V130_GET_GAME_GOODS_LIST_BY_ITEM_TYPE.ID:
					OnGameGoodsListByItemType(message as RES_V130_GetGameGoodsListByItemType);
					break;
				case RES_V130_BUY_GAMEITEM_GOODS.ID:
					OnBuyGameGoodsInGame(message as RES_V130_BuyGameItemGoods);
					break;

				case RES_V160_EVENT_STATUS.ID:
					OnEventStatus(message as RES_V160_EventStatus);
					break;

				case RES_MAINTANENCE_WARNING.ID:
					OnMaintanenceWarning(message as RES_MaintanenceWarning);
					break;

				case RES_V180_LEVEL_START.ID:
					OnLevelStart(message as RES_V180_LevelStart);
					break;

				case RES_V1_PLAY_CHARGE_HEART_AND_ITEM.ID:
					OnPlayChargeHeartAndItem(message as RES_V1_PlayChargeHeartAndItem);
					break;

				case RES_V120_TREASUREBOX_OPEN_ENABLE_INFO.ID:
					OnTreasureBoxOpenEnableInfo(message as RES_V120_TreasureBoxOpenEnableInfo);
					break;

				case RES_V120_TREASUREBOX_OPEN.ID:
					OnTreasureBoxOpen(message as RES_V120_TreasureBoxOpen);
					break;
				case RES_ONEKEY_TREASUREBOX_OPEN.ID:
					OnOneKeyTreasureBoxOpen(message as RES_OneKeyTreasureBoxOpen);
					break;
				case RES_GET_RUBY_GOODS_LIST.ID:
					OnRubyShopList(message as RES_GetRubyGoodsList);
					break;

				// Level results for the three kinds of level go to three separate handlers.
				case RES_V200_PLAY_LEVEL_RESULT.ID:
					OnPlayLevelResult(message as RES_V200_PlayLevelResult);
					break;

				case RES_V200_BONUS_LEVEL_RESULT.ID:
					OnPlayBonusLevelResult(message as RES_V200_BonusLevelResult);
					break;
				case RES_V200_EVENT_LEVEL_RESULT.ID:
					OnPlayEventLevelResult(message as RES_V200_EventLevelResult);
					break;

				case RES_V120_USER_VERIFY.ID:
					OnUserVerify(message as RES_V120_UserVerify);

					break;
				case RES_GET_SENT_PRESENT_FRIENDS.ID:
					OnGetSentPresentFriends(message as RES_GetSentPresentFriends);
					break;
				case RES_SEND_PRESENT_MAIL.ID:
					OnSendPresentMail(message as RES_SendPresentMail);
					break;
				case RES_INVITE_FRIEND.ID:
					OnInviteFriend(message as RES_InviteFriend);
					break;
				case RES_GET_INVITED_FRIENDS.ID:
					OnGetInvitedFriends(message as RES_GetInvitedFriends);
					break;
				case RES_GET_PROMOTION_LIST.ID:
					OnGetPromotionList(message as RES_GetPromotionList);
					break;
				case RES_FRIEND_RANKING.ID:
					OnFriendRanking(message as RES_FriendRanking);
					break;

				case RES_USER_STAGE_LOBBY_INFO.ID:
					OnUserStageLobbyInfo(message as RES_UserStageLobbyInfo_v244);
					break;
				case RES_V170_EVENTSTAGE_INFO.ID:
					OnEventStageInfo(message as RES_V170_EventStageInfo);
					break;
				case RES_V170_EVENTSTAGE_LOBBY_INFO.ID:
					OnEventStageLobbyInfo(message as RES_V170_EventStageLobbyInfo);
					break;
				case RES_V170_EVENT_STAGE_JOIN.ID:
					OnEventStageJoin(message as RES_V170_EventStageJoin);
					break;
				case RES_STAGE_OPEN_ENABLE_INFO.ID:
					OnStageOpenEnableInfo(message as RES_StageOpenEnableInfo);
					break;
				case RES_STAGE_OPEN_PRICE_INFO.ID:
					OnStageOpenPriceInfo(message as RES_StageOpenPriceInfo);
					break;
				case RES_STAGE_OPEN.ID:
					OnStageOpen(message as RES_StageOpen);
					break;
				case RES_MSG_NOTICE_LIST.ID:
					OnNoticePopup(message as RES_NoticeList);
					break;
				case RES_GAME_DATA_SYNC.ID:
					OnGameDataSync(message as RES_GameDataSync);
					break;

				case RES_GAME_EVENT_RESULT.ID:
					OnDailyEventPopup(message as RES_DailyPopType);
					break;

				case RES_GET_ACHIVEMENT_LIST.ID:
					OnAchivementList(message as RES_GetAchivementList);
					break;
				case RES_REQUEST_REVIEW.ID:
					OnRequestStoreReview(message as RES_RequestStoreReview);
					break;
				case RES_REVIEW_FINISH_REWARD.ID:
					OnStoreReviewFinishReward(message as RES_StoreReviewFinishReward);
					break;
				case RES_GET_COIN_BALANCE.ID:
					OnGetCoinBalance(message as RES_GetCoinBalance);
					break;
				case RES_USER_INVEN.ID:
					OnUpdateUserInventory(message as RES_UserInven);
					break;
				case RES_USE_INVEN.ID:
					OnUpdateUserInventoryItem(message as RES_UseInven);
					break;
				case RES_REFRESH_INVEN.ID:
					OnRefreshInven(message as RES_RefreshInven);
					break;
				// This ID is matched as a bare literal rather than a named constant. Messages
				// carrying it are cast to RES_V190_HeartGoodsList for the heart shop handler.
				case 224930746:
					OnHeartShopPopup(message as RES_V190_HeartGoodsList);
					break;
				// The three refresh-effect IDs share one handler. They pass the uncast message
				// plus 1, 2 or 3, so the handler can tell apart the green, yellow and purple
				// variants named by these case constants.
				case RES_ADD_REFRESH_EFF_GREEN.ID:
					OnAddRefreshEff(message, 1);
					break;
				case RES_ADD_REFRESH_EFF_YELLOW.ID:
					OnAddRefreshEff(message, 2);
					break;
				case RES_ADD_REFRESH_EFF_PURPLE.ID:
					OnAddRefreshEff(message, 3);
					break;
				case RES_REFRESH_HEART.ID:
					OnRefreshHeart(message as RES_RefreshHeart);
					break;
				case RES_ADD_REFRESH_BUFF.ID:
					OnRefreshMoveBuff(message as RES_RefreshMoveBuff);
					break;
				case RES_SHOPITEMS_LIST.ID:
					OnShopItemsListShow(message as RES_ShopItemsList);
					break;
				case RES_SHOPITEMS_BUY.ID:
					OnBuyShopItem(message as RES_ShopItemsBuy);
					break;
				case RES_SHARE_RANKING_REWARD.ID:
					OnShareRankingReward(message as RES_ShareRankingReward);
					break;
				case RES_GAME_ASSET_SYNC.ID:
					OnGameAssetSync(message as RES_V190_AssetSync);
					break;

				// Generic server errors go through the same dispatch as normal responses, in their
				// position within the batch.
				case RES_ERROR.ID:
					OnError(message as RES_Error);
					break;

				case RES_LOGIN_STAMP_EVENT_V180.ID:
					OnLoginStampEvent(message as RES_LoginStampStatus);
					break;
				case RES_HEART_CONSUME_ACHIEVEMENT.ID:
					OnHeartConsumeAchievement(message as RES_HeartconsumeAchievement);
					break;

				case RES_V130_BUY_HEART_GOODS.ID:
					OnBuyHeart(message as RES_V130_BuyHeartGoods);
					break;

				case RES_LINE_FRIENDS_RELATIONREWARD.ID:
					OnLineFriendsRelationReward(message as RES_LineFriendsRelationReward);
					break;
				case RES_OPEN_LINE_SPONSOR_POPUP.ID:
					OnRubyPromotionPopup(message as RES_RubyPromotionPopup);
					break;

				case RES_LEVEL_CLEAR_REWARD_LIST.ID:
					OnLevelClearRewardList(message as RES_LevelClearRewardList);
					break;
				case RES_V1_70_EVENTSTAGE_REWARD.ID:
					OnEventStageReward(message as RES_V170_EventStageRewardNotify);
					break;
				case RES_LEVEL_CLEAR_REWARD.ID:
					OnLevelClearReward(message as RES_LevelClearReward);
					break;

				case RES_MAX_CHAPTER.ID:
					OnMaxChapter(message as RES_MaxChapter);
					break;
				case RES_V170_WAKE_UP_FRIENDS_EVENT_INFO.ID:
					OnWakeUpFriendsEventInfo(message as RES_V170_WakeUpFriendsEventInfo);
					break;
				case RES_V170_SEND_WAKE_UP_MSG_TO_FRIEND.ID:
					OnSendWakeUpMsgToFriend(message as RES_V170_SendWakeUpMsgToFriend);
					break;
				case RES_V170_NEWBIE_STAMP.ID:
					OnNewbieLoginStamp(message as RES_V170_NewbieStamp);
					break;
				case RES_V1_70_NEWBIE_STAMP_BONUS.ID:
					OnNewbieGetMsg(message as RES_V170_NewbieStampBonus);
					break;
				case RES_V170_NOTIFY_WAKE_UP_REWARD.ID:
					OnNotifyWakeUpReward(message as RES_V170_NotifyWakeUpReward);
					break;


				case RES_V170_EVENT_DATA_SYNC.ID:
					OnEventDataSync(message as RES_V170_EventDataSync);
					break;
				case RES_V180_GIFT_BOX_INFO_ON_LOBBY.ID:
					OnGiftBoxInfoOnLobby(message as RES_V180_GiftBoxInfoOnLobby);
					break;
				case RES_V180_GIFT_BOX_INFO.ID:
					OnGiftBoxInfo(message as RES_V180_GiftBoxInfo);
					break;
				case RES_V180_ALREADY_GIFT_RECV_FRIENDS.ID:
					OnAlreadyGiftRecvFriends(message as RES_V180_AlreadyGiftRecvFriends);
					break;
				case RES_V180_BUY_GIFT_BOX.ID:
					OnBuyGiftBox(message as RES_V180_BuyGiftBox);
					break;
				case RES_V180_HEART_SUBSCRIPTION_SALE_INFO_ON_LOBBY.ID:
					OnHeartSubscriptionSaleInfoOnLobby(message as RES_V180_HeartSubscriptionSaleInfoOnLobby);
					break;
				case RES_V180_HEART_SUBSCRIPTION_SALE_INFO.ID:
					OnHeartSubscriptionSaleInfo(message as RES_V180_HeartSubscriptionSaleInfo);
					break;
				case RES_V180_BUY_HEART_SUBSCRIPTION.ID:
					OnBuyHeartSubscription(message as RES_V180_BuyHeartSubscription);
					break;
				case RES_V180_HEART_EXCHANGE_USING_SUBSCRIPTION.ID:
					OnHeartExchangeUsingSubscription(message as RES_V180_HeartExchangeUsingSubscription);
					break;
				case RES_TIME_SYNC.ID:
					OnTimeSync(message as RES_TimeSync);
					break;
				case RES_CHECK_TURNTABLE.ID:
					OnCheckTurntable(message as RES_CheckTurnTable);
					break;
				case RES_V200_WEEKLY_MISSION_STATUS.ID:
					OnWeeklyMissionStatus(message as RES_V200_WeeklyMissionStatus);
					break;
				case RES_V200_GIVEUP.ID:
					OnGiveup(message as RES_V200_GiveUp);
					break;
                case RES_V200_WEEKLY_MISSION_REWARD_NOTIFY.ID:
                    OnWeeklyMissionRewardNotify(message as RES_V200_WeeklyMissionRewardNotify);
                    break;

#region Newbie
                // Novice and first-payment reward responses. The info and claim messages for each
                // reward go to separate handlers.
                case RES_GET_NOVICE_REWARD_INFO.ID:
                    OnNoviceReward(message as RES_NoviceRewardInfo);
                    break;
                case RES_GET_NOVICE_REWARD.ID:
                    OnReceiveBeginnerReward(message as RES_GetNoviceReward);
                    break;
                case RES_FIRST_PAYMENT_REWARD_INFO.ID:
                    OnReceiveFirstChargeInfo(message as RES_FirstPaymentRewardInfo);
                    break;
                case RES_GET_FIRST_PAYMENT_REWARD.ID:
                    OnReceiveGetFirstChargeReward(message as RES_GetFirstPaymentReward);
                    break;
                #endregion

                #region  FriendSystem
                // Friend-system responses: heart requests, friend lists, friend requests, search
                // and recommendations, all routed to handlers elsewhere in the class.
                case RES_ASK_FOR_HEART.ID:
                    OnReceiveAskForHeartMsg(message as RES_AskForHeart);
                    break;
                case RES_GET_FRIEND_LIST.ID:
                    OnReceiveGetFriendList(message as RES_GetFriendList);
                    break;
                case RES_FRIEND_REQUEST_LIST.ID:
                    OnReceiveFriendRequestList(message as RES_FriendRequestList);
                    break;
                case RES_ADD_FRIEND.ID:
                    OnReceiveAddFriend(message as RES_V220_AddFriend);
                    break;
                case RES_SEARCH_FRIEND.ID:
                    OnReceiveSearchFriend(message as RES_SearchFriend);
                    break;
                case RES_SEND_ADD_FRIEND.ID:
                    OnReceiveAddFriendMsg(message as RES_SendAddFriend);
                    break;
                case RES_SEND_ADD_ALL_FRIEND.ID:
                    OnReceiveAddAllFriend(message as RES_SendAddAllFriend);
                    break;
                case RES_RECOMMEND_FRIENDS.ID:
                    OnReceivereCommendFriends(message as RES_RecommendFriends);
                    break;
				case RES_GET_LEVEL_RANK_LIST.ID:
                    OnReceiveGetLevelRankList(message as RES_GetLevelRankList);
                    break;
				case RES_GET_RANK_LIST.ID:
					OnReceiveGetRankList(message as RES_GetRankList);
					break;
				case RES_GET_INIT_RANK_LIST.ID:
					OnReceiveLeaderBaordLevelRank(message as RES_GetInitRankList);
					break;
				// The V236 order response is not passed to a handler. Only its goodsId is copied
				// into the static SMSBillingUtil.fixedGoodsId.
				case RES_CREATE_ORDER_V236.ID:
					SMSBillingUtil.fixedGoodsId = (message as RES_Create_Order_V236).goodsId;
                    break;
                // This ID is cast to the same RES_Create_Order_V236 type as the case above, and
                // the whole message is passed to SMSBillingUtil.ServerToClientSendOrderID.
                case RES_CREATE_ORDER.ID:
					SMSBillingUtil.ServerToClientSendOrderID(message as RES_Create_Order_V236);
                    break;
                #endregion

                #region UserInfo
                case RES_MODIFY_USER_NAME.ID:
                    OnReceiveModifyUserName(message as RES_ModifyUserName);
                    break;
                case RES_GET_MODIFY_NICK_INFO.ID:
                    OnReceoveUserNameTimes(message as RES_GetModifyNickInfo);
                    break;
                case RES_VIP_GIFT_INFO.ID:
                    OnReceiveVipGiftInfo(message as RES_VipGiftInfo);
                    break;
                case RES_GET_EVERY_DAY_AWARD.ID:
                    OnReceiveGetEveryDayAward(message as RES_GetEveryDayAward);
                    break;
                case RES_MODIFY_USER_IMAGE.ID:
                    OnReceiveGetModifyUserImage(message as RES_ModifyUserImage);
                    break;
                #endregion

                #region Sign
                case RES_SIGN_INFO.ID:
                    OnReceiveSignInfo(message as RES_SignInfo);
                    break;
                case RES_REPAIR_SIGN.ID:
                    OnReceiveRepairSign(message as RES_RepairSign);
                    break;
                case RES_SIGN.ID:
                    OnReceiveSign(message as RES_Sign);
                    break;
                #endregion

                #region Advice
                case RES_ADVICE.ID:
                    OnReceiveBugResult(message as RES_Advice);
                    break;
                case RES_ACTIVITY_STATUS.ID:
                    OnReceiveBugStateResult(message as RES_ActivityStatus);
                    break;
                #endregion

                #region EveryReward
                case RES_EVERYREWARD.ID:
                    OnReceiveEveryReward(message as RES_EveryReward);
                    break;
                #endregion

                #region ReceiveNotice
                case RES_NOTICE.ID:
                    OnReceiveNotice(message as RES_Notice);
                    break;
                #endregion

                #region ServerTime
                case RES_SERVERTIME.ID:
                    OnReceiveServerTime(message as RES_ServerTime);
                    break;
                #endregion

				#region NoviceGuide
				case RES_NOVICEGUIDE.ID:
					OnReceiveNoviceGuide(message as RES_NoviceGuide);
					break;
				#endregion
				#region Activity
                case RES_ACTIVITYINFO.ID:
                    OnReceiveActivityInfo(message as RES_V220_ActivityInfo);
                    break;
                case RES_V236_ACTIVITYINFO.ID:
                    OnReceiveV236ActivityInfo(message as RES_V236_ActivityInfo);
                    break;
                case RES_RECEIVE_ACTIVITY.ID:
                    OnReceiveReceiveActivity(message as RES_ReceiveActivity);
                    break;
                case RES_REFRESH_ACTIVITY_TIPS_DATE.ID:
                    OnReceiveRefreshActivityTipsDate(message as RES_RefreshActivityTipsDate);
                    break;
                case RES_READ_ACTIVITY.ID:
                    OnReceiveReadActivity(message as RES_ReadActivity);
                    break;
                #endregion

                #region Support
                case RES_SUPPORT.ID:
                    OnReceiveSupport(message as RES_Support);
                    break;
                #endregion

                #region Backup
                case RES_OFFLINEDATASYNC.ID:
                    OnReceiveOfflineDataSync(message as RES_OfflineDataSync);
                    break;
                #endregion

				// Order query results go straight to SMSBillingUtil, not to a handler in this
				// class. The braces only give the case its own scope.
				case RES_QUERY_ORDER.ID:
				{
					SMSBillingUtil.ServerToClientOrder(message as RES_Query_Order);
					break;
				}

                #region Share
                case RES_SHARE.ID:
                    // OnReceiveShare is an iterator, so it must be started as a coroutine. Calling
                    // it directly would create the enumerator without running any of its body, and
                    // no reward toasts would appear.
                    StartCoroutine(OnReceiveShare(message as RES_Share));
                    break;
                #endregion

                #region Mail
                // The three mailbox "receive all" variants (presents, friend mail, hearts) each
                // cast to their own response type and handler.
                case RES_PRESENT_RECEIVE.ID:
                    OnLPReceivePresentInMailAllBox(message as RES_V1_ReceivePresentInMailAllBox);
                    break;
                case RES_FRI_RECEIVE.ID:
                    OnLPReceiveFriInMailAllBox(message as RES_V1_ReceivePresentInMailAllFriendBox);
                    break;
                case RES_HEART_RECEIVE.ID:
                    OnLPReceiveHeartInMailAllBox(message as RES_V1_ReceivePresentInMailAllHeartBox);
                    break;
                #endregion

                #region Archivement
                case RES_ACHIEVEMENT.ID:
                    OnLPReceiveAchievementList(message as RES_AchievementList);
                    break;
                #endregion

                #region TurnTable system
                // The turntable region also routes the version check, review URL and version
                // status responses, which are placed next to the turntable cases.
                case RES_GET_TURNTABLE_INFO.ID:
                    OnReceiveTurnTableInfo(message as RES_GetTurnTableInfo);
                    break;
                case RES_CHECK_VERSION.ID:
					OnReceviveCheckVersion(message as RES_CheckVersion);
                    break;
                case RES_GET_REVIEW_VERSION_URL.ID:
					OnReceviveGetReviewVersionUrl(message as RES_GetReviewVersionUrl);
					break;
				case RES_GET_VERSION_STATUS.ID:
                    OnReceiveVersionStatus(message as RES_GetVersionStatus);
                    break;
				case RES_ACCEPT_TURN_TABLE_TASK_REWARD.ID:
					OnReceiveAcceptTurnTableTaskReward(message as RES_AcceptTurnTableTaskReward);
                    break;

				case RES_EXECUTE_TURN_TABLE.ID:
					OnReceiveExecuteTurnTable((message as RES_ExecuteTurnTable));
					break;
				case RES_GET_ACCEPTED_MATERIAL_REWARDS.ID:
					OnReceiveGetAcceptedMaterialRewards((message as RES_GetAcceptedMaterialRewards));
					break;
				case RES_ACCEPT_MATERIAL_REWARD.ID:
					OnReceiveAcceptMaterialReward((message as RES_AcceptMaterialReward));
					break;
				case RES_GET_TURN_TABLE_NOTICE.ID:
					OnReceviveGetTurnTableNotice((message as RES_GetTurnTableNotice));
					break;
				case RES_GET_TURN_TABLE_MATERIAL_REWARD_RECORDS.ID:
					OnReceviveGetTurnTableMaterialRewardRecords((message as RES_GetTurnTableMaterialRewardRecords));
					break;
				case RES_SHARE_TURN_TABLE_ACTIVITY.ID:
					OnReceiveShareTurnTableActivity((message as RES_ShareTurnTableActivity));
					break;

				#endregion

				#region Achievement
				case RES_GET_ACHIEVEMENT_REWARD.ID:
                    OnReceiveGetAchievementReward(message as RES_GetAchievementReward);
                    break;
                #endregion

                #region tips
                case RES_TIPS.ID:
                    OnReceiveTips(message as RES_Tips);
                    break;
                #endregion

                #region Advance
                // Advance-level flow: list, play-main, result and reward responses, each with its
                // own handler.
                case RES_ADVANCE_LEVEL_LIST.ID:
                    OnReceiveAdvance(message as RES_AdvanceLevelList);
                    break;
                case RES_PLAY_ADVANCE_LEVEL_MAIN.ID:
                    OnPlayAdvanceLevelMain(message as RES_PlayAdvanceLevelMain);
                    break;
                case RES_PLAY_ADVANCE_LEVEL_RESULT.ID:
                    OnPlayAdvancenLevelResult(message as RES_PlayAdvanceLevelResult);
                    break;
                case RES_GET_ADVANCE_REWARD.ID:
                    OnGetAdvanceRewardResult(message as RES_GetAdvanceReward);
                    break;
                #endregion

                #region Task
                // Daily task list and single-task claim responses.
                case RES_GET_DAY_TASK_LIST.ID:
                    OnGetDayTaskListResult(message as RES_DayTaskList);
                    break;
                case RES_GET_DAY_TASK.ID:
                    OnGetDayTaskResult(message as RES_GetDayTask);
                    break;
                #endregion

                #region version
                case RES_GET_CONNECTED_URL_V236.ID:
                    OnGetConnectUrlResult(message as RES_GetConnectedUrl_V236);
                    break;
                #endregion

                #region partner_popup
                case RES_GIVEHEART.ID:
                    OnGiveHeartResult(message as RES_GiveHeart);
                    break;
                case RES_SHOW_USER_INFO.ID:
                    OnShowUserInfoResult(message as RES_ShowUserInfo);
                    break;
                #endregion

                // The gold-medal, master and coin-consumption rank lists each have their own
                // response type and handler.
                case RES_GET_GOLD_MEDAL_RANK_LIST.ID:
                    OnReceiveGetGoldMedalRankList(message as RES_GetGoldMedalRankList);
                    break;

                case RES_GET_MASTER_RANK_LIST.ID:
                    OnReceiveGetMasterRankList(message as RES_GetMasterRankList);
                    break;

                case RES_GET_CONSUME_COIN_RANK_LIST.ID:
                    OnReceiveGetConsumeCoinRankList(message as RES_GetConsumeCoinRankList);
                    break;

                case RES_SHOP_PACKAGES.ID:
                    OnReceiveShopPackages(message as RES_ShopPackages);
                    break;

                case RES_SPRINT_REWARD_LIST.ID:
                    OnSpritRewardList(message as RES_SprintRewardList);
                    break;

                case RES_GET_SPRINT_REWARD.ID:
                    OnSpritRewardItem(message as RES_GetSprintReward);
                    break;

                case RES_TEST_PAYMENT.ID:
                    OnReceiveTestPayment(message as RES_TestPayment);
                    break;
                case RES_FUNC_OPEN_INFO.ID:
                    OnFunctionOpen(message as RES_FunctionOpen);
                    break;
                case RES_GET_MAP_REWARD_INFO.ID:
                    OnGetMapRewardInfo(message as RES_GetMapRewardInfo);
                    break;
                case RES_RECEIVE_MAP_REWARD_MEDAL_REWARD.ID:
                    OnReceiveMapRewardMedalReward(message as RES_ReceiveMapRewardMedalReward);
                    break;
                case RES_GET_STAGE_OPEN_FRIEND_HELP_TIMES.ID:
                    OnGetStageOpenFriendHelpTimes(message as RES_GetStageOpenFriendHelpTimes);
                    break;
                case RES_GET_STAGE_OPEN_FRIEND_HELP_LIST.ID:
                    OnGetStageOpenFriendHelpList(message as RES_GetStageOpenFriendHelpList);
                    break;
                case RES_STAGE_OPEN_REQ_FRIEND_HELP.ID:
                    OnReceiveStageOpenReqFriendHelp(message as RES_StageOpenReqFriendHelp);
                    break;
                case RES_ITEM_SYNC.ID:
                    // Item sync is handed straight to LPCommon.instance instead of a handler in
                    // this class.
                    LPCommon.instance.OnItemSync(message as RES_ItemSync);
                    break;
                case RES_GET_MAP_REWARD_RECEIVE_STATUS.ID:
                    OnReceiveMapRewardReceiveStatus(message as RES_MapRewardReceiveStatus);
                    break;
                case RES_OPEN_DAILY_LEVEL_V244.ID:
                    OnReceiveOpenDailyLevel_V244(message as RES_V244_OpenDailyLevel);
                    break;
                case RES_GET_DAILY_LEVEL_RANK_LIST.ID:
                    OnReceiveDailyLevelRankList(message as RES_GetDailyLevelRankList);
                    break;
                case RES_GET_DAILY_LEVEL_KING_RANK_LIST.ID:
                    OnReceiveGetDailyLevelKingRankList(message as RES_GetDailyLevelKingRankList);
                    break;
                // Daily-level play flow: play-main, start and result responses. These are separate
                // from the daily-level rank-list and open responses handled in this file.
                case RES_PLAY_DAILY_LEVEL_MAIN.ID:
                    OnPlayEveryDayLevelMain(message as RES_PlayDailyLevelLevelMain);
                    break;
                case RES_DAILY_LEVEL_START.ID:
                    OnEveryDayLevelStart(message as RES_DailyLevelLevelStart);
                    break;
                case RES_PLAY_DAILY_LEVEL_RESULT.ID:
                    OnPlayEveryDayLevelResult(message as RES_PlayDailyLevelLevelResult);
                    break;
                case RES_SYNC_LOGIN_DATA.ID:
                    OnSyncLoginData(message as RES_SyncLoginData);
                    break;
                case RES_REGION_USER_INFO_LIST.ID:
                    OnReceiveRegionUserInfoList(message as RES_RegionUserInfoList);
                    break;
                case RES_DAILY_LEVEL_REWARD_RECEIVE.ID:
                    OnReceiveDailyRewardReceive(message as RES_DailyLevelRewardReceive);
                    break;

                // Friend invitation open, receive and thank responses are handled in this file.
                // Their error codes map to the same four localized messages.
                case RES_FRIEND_INVITE_OPEN.ID:
                    OnReceiveFriendInvitationOpen(message as RES_FriendInvitationOpen);
                    break;
                case RES_FRIEND_INVITE_RECEIVE.ID:
                    OnReceiveFriendInvitationReceive(message as RES_FriendInvitationReceive);
                    break;
                case RES_THANK_FRIEND_INVITE.ID:
                    OnReceiveThankFriendInvitation(message as RES_ThankFriendInvitation);
                    break;
				case RES_GET_PLATFORM_INFO.ID:
					OnReceivePlatformInfo(message as RES_GetPlatformInfo);
					break;
				case RES_ONE_YUAN_BUY_INFO.ID:
					OnReceiveOneYuanBuyInfo(message as RES_OneYuanBuyInfo);
					break;
            }
        }

        // Runs after every batch is processed, whether or not any case matched. Inited is set
        // before GetTodayCashData is called, so any later batch skips this block whatever the call
        // does.
        if (!CashManager.Instance.Inited)
        {
            CashManager.Instance.Inited = true;
            CashManager.Instance.GetTodayCashData();
        }
    }

    /// <summary>
    /// Four specific error codes each show a different localized toast: 30330 maps to
    /// lb_invete_msg_1 and so on up to 30333 for lb_invete_msg_4. Any other code, including 0, is
    /// treated as success.
    /// </summary>
    public void OnReceiveThankFriendInvitation(RES_ThankFriendInvitation msg)
    {
        if (msg.nErrCode == 30330)
        {
            LPCommonShowItems.instance.SetInfo(Localization.Get("lb_invete_msg_1"));
        }
        else if (msg.nErrCode == 30331)
        {
            LPCommonShowItems.instance.SetInfo(Localization.Get("lb_invete_msg_2"));
        }
        else if (msg.nErrCode == 30332)
        {
            LPCommonShowItems.instance.SetInfo(Localization.Get("lb_invete_msg_3"));
        }
        else if (msg.nErrCode == 30333)
        {
            LPCommonShowItems.instance.SetInfo(Localization.Get("lb_invete_msg_4"));
        }
        else
        {
            // On success, hides that section of InviteFriendpopup and closes the
            // GanEnYaoQingpopup. No toast is shown on this path.
            PopupManager.instance.GetPopup<InviteFriendpopup>().HideGanEn();
            PopupManager.instance.GetPopup<GanEnYaoQingpopup>().OnClosePopupButtonClicked();
        }
    }

    /// <summary>
    /// Uses the same code-to-message mapping as OnReceiveThankFriendInvitation. For example, 30331
    /// shows lb_invete_msg_2. Any code outside 30330–30333 counts as success.
    /// </summary>
    public void OnReceiveFriendInvitationReceive(RES_FriendInvitationReceive msg)
    {
        if (msg.nErrCode == 30330)
        {
            LPCommonShowItems.instance.SetInfo(Localization.Get("lb_invete_msg_1"));
        }
        else if (msg.nErrCode == 30331)
        {
            LPCommonShowItems.instance.SetInfo(Localization.Get("lb_invete_msg_2"));
        }
        else if (msg.nErrCode == 30332)
        {
            LPCommonShowItems.instance.SetInfo(Localization.Get("lb_invete_msg_3"));
        }
        else if (msg.nErrCode == 30333)
        {
            LPCommonShowItems.instance.SetInfo(Localization.Get("lb_invete_msg_4"));
        }
        else
        {
            // On success only ReceiveComplete is called on InviteFriendpopup. No popup is closed
            // here.
            PopupManager.instance.GetPopup<InviteFriendpopup>().ReceiveComplete();

        }

    }

    /// <summary>
    /// Fills the invitation popup from the response before showing it, so the popup's first visible
    /// frame already has the server data. The close callback passed to ShowPopup is empty.
    /// </summary>
    public void OnReceiveFriendInvitationOpen(RES_FriendInvitationOpen msg)
    {
        InviteFriendpopup popup = PopupManager.instance.GetPopup<InviteFriendpopup>();
        popup.setInfo(msg);

        PopupManager.instance.ShowPopup(popup, () =>
        {

        });
    }

    /// <summary>
    /// A code of 0 tells RefreshEffPopup to apply the reward. Any non-zero code closes that popup
    /// without showing a message.
    /// </summary>
    public void OnReceiveDailyRewardReceive(RES_DailyLevelRewardReceive msg)
    {
        if (msg.nErrCode == 0)
        {
            PopupManager.instance.GetPopup<RefreshEffPopup>().OnReceiveReward();
        }
        else
        {
            PopupManager.instance.GetPopup<RefreshEffPopup>().CloseMyPopup();
        }
    }

    /// <summary>
    /// Messages with this ID reach this handler and are consumed with no effect.
    /// </summary>
    public void OnReceiveRegionUserInfoList(RES_RegionUserInfoList msg)
    {

    }


    /// <summary>
    /// The response is used only while EveryDayLevelPopup is showing. It is not stored anywhere, so
    /// if it arrives while the popup is closed, the data is lost.
    /// </summary>
    public void OnReceiveOpenDailyLevel_V244(RES_V244_OpenDailyLevel msg)
    {
        if (PopupManager.instance.IsPopupShown<EveryDayLevelPopup>() == true)
        {
            PopupManager.instance.GetPopup<EveryDayLevelPopup>().SetInfo(msg);
        }
    }

    /// <summary>
    /// Logs the numeric message ID, then forwards the list to the popup's today-ranking method, but
    /// only if the popup is currently showing.
    /// </summary>
    public void OnReceiveDailyLevelRankList(RES_GetDailyLevelRankList msg)
    {
        Logger.Log("OnReceiveDailyLevelRankList" + msg.GetID().ToString());
        if (PopupManager.instance.IsPopupShown<EveryDayLevelPopup>() == true)
        {
            PopupManager.instance.GetPopup<EveryDayLevelPopup>().OnReceiveKingTodayRankList(msg);
        }
    }
    /// <summary>
    /// Same guard as the other daily-level handlers. The list goes to the popup's yesterday-ranking
    /// method and is dropped when the popup is closed.
    /// </summary>
    public void OnReceiveGetDailyLevelKingRankList(RES_GetDailyLevelKingRankList msg)
    {
        Logger.Log("OnReceiveGetDailyLevelKingRankList" + msg.GetID().ToString());
        if (PopupManager.instance.IsPopupShown<EveryDayLevelPopup>() == true)
        {
            PopupManager.instance.GetPopup<EveryDayLevelPopup>().OnReceiveKingYestodayRankList(msg);
        }

    }

    /// <summary>
    /// Passes only the order number and goods ID from the test-payment response to
    /// SMSBillingUtil.TestPaymentHander.
    /// </summary>
    public void OnReceiveTestPayment(RES_TestPayment msg)
    {
        SMSBillingUtil.TestPaymentHander(msg.orderNo, msg.goodsID);
    }
    /// <summary>
    /// The whole block depends on LobbyUIControl.instance existing. If it is null, the response is
    /// neither cached nor shown.
    /// </summary>
    public void OnReceiveShopPackages(RES_ShopPackages msg)
    {
        if (LobbyUIControl.instance != null)
        {
            // Cached before the popup check, so the latest package data is kept on LobbyUIControl
            // whether or not the shop is open.
            LobbyUIControl.instance.res_ShopPackages = msg;

            // An open ShopPopup gets its gift view rebuilt from the message. Otherwise only the
            // month-card button on the lobby is refreshed, which requires NewLobbyControl.instance
            // to exist.
            if (PopupManager.instance.IsPopupShown<ShopPopup>())
            {
                PopupManager.instance.GetPopup<ShopPopup>().SetGiftView(msg);
            }
			else
			{
				NewLobbyControl.instance.updateMonthCardBtn();
			}
                
        }


    }

    /// <summary>
    /// Any non-zero error ends the method at the return below, so the success notifications never
    /// run for a failed give. Error codes other than the two listed produce no message at all.
    /// </summary>
    public void OnGiveHeartResult(RES_GiveHeart msg)
    {
        if (msg.error != 0)
        {
            switch ((LINEPOP2_ERROR_CODE)msg.error)
            {
                case LINEPOP2_ERROR_CODE.ERR_ALREADY_GIVE_HEART:
                    LPCommonShowItems.instance.SetInfo(Localization.Get("lb_err_aleady_give_heart"));
                    break;
                case LINEPOP2_ERROR_CODE.ERR_NOT_FRIEND:
                    // For ERR_NOT_FRIEND the partner popup stays open until the player confirms
                    // the dialog. The callback then hides it.
                    LPCommonDialog.ShowOkay(Localization.Get("lb_00009"), () =>
                    {
                        // Close PartnerPopup
                        PopupManager.instance.HidePopup<PartnerPopup>(false, false);
                    });
                    break;
            }

            return;
        }

        // On success both receivers can be notified: PartnerPopup if it is showing, and the shared
        // friend-info panel if it is visible. Neither check excludes the other.
        if (PopupManager.instance.IsPopupShown<PartnerPopup>())
            PopupManager.instance.GetPopup<PartnerPopup>().OnRecieveSendHeartMsg(msg);

        if (LPCommonFriendInfo.instance.IsShow())
        {
            LPCommonFriendInfo.instance.OnReceiveSendMsg(msg);
        }
    }

    /// <summary>
    /// resultcode is an int, so the enum value is converted before comparison. Only ERR_FAILED
    /// counts as failure. Any other value fills the friend-info panel.
    /// </summary>
    public void OnShowUserInfoResult(RES_ShowUserInfo msg)
    {
        if (msg.resultcode == System.Convert.ToInt32(LINEPOP2_ERROR_CODE.ERR_FAILED))
        {
            LPCommonDialog.ShowOkay(Localization.Get("lb_err_user_delete"), null);
            // Returning here keeps LPCommonFriendInfo from being filled with the data of a failed
            // lookup.
            return;
        }

        LPCommonFriendInfo.instance.SetInfo(msg);
    }

    private void OnGetConnectUrlResult(RES_GetConnectedUrl_V236 msg)
    {
        // The connected-URL response is handed to the Intro singleton to start a download. This
        // handler has no error branch.
        Intro.instance.startDownLoad(msg);
    }

    public IEnumerator OnReceiveShare(RES_Share msg) {

		// The toast text depends on whether InviteFriendpopup is active. Share success uses
		// lp_share_successe normally and lb_fenxiang_successe while that popup is active.
		string noteID = "lp_share_successe";
		if (PopupManager.instance.GetPopup<InviteFriendpopup>().gameObject.activeSelf == true)
		{
			noteID = "lb_fenxiang_successe";
		}

        // A count of zero or less means the share had no rewards, so one plain success toast is
        // shown and the coroutine ends.
        if (msg.lstCount <= 0)
        {
			LPCommonShowItems.instance.SetInfo(Localization.Get(noteID));
        }
        else
        {
            // Shows one toast per reward entry, waiting half a second after each. With three
            // entries, the toasts appear at about 0 s, 0.5 s and 1.0 s, and the coroutine finishes
            // about 1.5 s after it starts.
            for (int i = 0; i < msg.packsDatalst.Count; i++)
            {
				// The localized template gets the item name as argument 0 and the amount as
				// argument 1. For example, an entry with amount 5 puts 5 into the {1} slot.
				string msg2 = string.Format(Localization.Get("lp_share_reward"),
                    ItemUtils.GetItemName(msg.packsDatalst[i].rewardType), msg.packsDatalst[i].rewardAmount);

				// The invite-popup check is repeated on every iteration. If that popup opens or
				// closes partway through, later toasts switch templates.
				if (PopupManager.instance.GetPopup<InviteFriendpopup>().gameObject.activeSelf == true)
				{
					msg2 = string.Format(Localization.Get("lp_fenxiang_reward"),
						ItemUtils.GetItemName(msg.packsDatalst[i].rewardType), msg.packsDatalst[i].rewardAmount);
				}

                CommonRewardType rewardType = msg.packsDatalst[i].rewardType;
                LPCommonShowItems.instance.SetInfo(msg2);

                yield return new WaitForSeconds(.5f);
            }
        }
    }

    /// <summary>
    /// Notice messages arrive here and are consumed with no effect.
    /// </summary>
    public void OnReceiveNotice(RES_Notice msg) {
    }

    public void OnReceiveSupport(RES_Support msg) {
        // Replaces each literal backslash-n pair in the server text with a real newline. For
        // example, the text a\nb (with a literal backslash) becomes two lines, a and b, in the
        // dialog.
        string msg2 = msg.MaintenanceContent.ToString().Replace("\\n", "\n");

        LPCommonDialog.ShowOkay(msg2, null);
    }

    /// <summary>
    /// A code of 0 shows a success toast. ERR_CANNOT_FIND_USER does nothing. ERR_FAILED wipes the
    /// local offline save and asks the player what to do. Any other code is ignored.
    /// </summary>
    public void OnReceiveOfflineDataSync(RES_OfflineDataSync msg)
    {
        if (msg.nErrorCode == 0)
        {
            LPCommonShowItems.instance.SetInfo(Localization.Get("lb_offlinedata_sync_success"));
        }
        else
        {
            switch ((LINEPOP2_ERROR_CODE)msg.nErrorCode)
            {
                case LINEPOP2_ERROR_CODE.ERR_CANNOT_FIND_USER:

                    break;
                case LINEPOP2_ERROR_CODE.ERR_FAILED:
                    StorageUser storageUser = new StorageUser();
                    // Without a stored offline user name there is no file to clear, so the handler
                    // returns before touching storage or showing the dialog.
                    if (LPCommon.UserName_OffLine == null ||
                        string.IsNullOrEmpty(LPCommon.UserName_OffLine))
                    {
                        return;
                    }
                    // The local file for this offline user is cleared and the isClearData flag is
                    // set before the dialog appears. Both happen whether the player then chooses
                    // to log in again or to quit.
                    storageUser.ClearFileContent(LPCommon.UserName_OffLine);
                    LPCommon.isClearData = true;

                    // Yes sends the player back to login through LPCommon. No quits the
                    // application.
                    LPCommonDialog.ShowYesNo(Localization.Get("lp_err_offlinedata"),
                        () => {
                            LPCommon.instance.GotoLogin();
                        },
                        () => {
                            Application.Quit();
                        }, "msg_btn_yes", "msg_btn_no");
                    break;
            }
        }
    }

    /// <summary>
    /// Messages with this ID reach this handler and are consumed with no effect.
    /// </summary>
    void OnReceiveRefreshActivityTipsDate(RES_RefreshActivityTipsDate msg)
    {

    }

    /// <summary>
    /// The first activity-info response is only stored and no popup appears. Every later response
    /// replaces the stored value and also opens ActivityPopup with the new data.
    /// </summary>
    public void OnReceiveV236ActivityInfo(RES_V236_ActivityInfo msg)
    {
        if (LPCommon._activityInfoV236 == null)
        {
            LPCommon._activityInfoV236 = msg;
        }
        else
        {
            LPCommon._activityInfoV236 = msg;

            // The popup is opened with the same ShowPopup arguments used for GiftPopup in this
            // file. ignoreEscape is set to false on the result of SetInfo after the popup is
            // filled.
            PopupManager.instance.ShowPopup<ActivityPopup>(null, 0f, false, false).SetInfo(msg).ignoreEscape = false;
        }
    }

    /// <summary>
    /// A code of 0 lets ActivityPopup apply the reward. Code 30314 shows lb_activity_Finish. Every
    /// other non-zero code shows lb_activity_UnFinish.
    /// </summary>
    public void OnReceiveReceiveActivity(RES_ReceiveActivity msg)
    {
        if (msg.iErrorCode != 0) {
            if (msg.iErrorCode != 30314) {
				LPCommonShowItems.instance.SetInfo(Localization.Get("lb_activity_UnFinish"));
            } else {
				LPCommonShowItems.instance.SetInfo(Localization.Get("lb_activity_Finish"));
			}

        } else {
			// GetPopup is used without checking whether ActivityPopup is showing, so the reward is
			// passed to the popup instance in either case.
			PopupManager.instance.GetPopup<ActivityPopup>().OnReceiveReward();
        }
    }

    /// <summary>
    /// Activity info with this ID is consumed with no effect. The V236 variant above is the one
    /// that is stored and shown.
    /// </summary>
    public void OnReceiveActivityInfo(RES_V220_ActivityInfo msg)
    {
    }

    /// <summary>
    /// Forwarded to ActivityPopup without checking whether it is shown, in the same way as reward
    /// results.
    /// </summary>
    public void OnReceiveReadActivity(RES_ReadActivity msg)
    {
		PopupManager.instance.GetPopup<ActivityPopup>().OnReceiveReadActivity(msg);
    }

    /// <summary>
    /// Only logs that the message arrived. Nothing from it is read.
    /// </summary>
    public void OnReceiveNoviceGuide(RES_NoviceGuide msg)
    {
		Logger.Log("On Receive Novice Guide");
    }

    /// <summary>
    /// Both server-time messages restart TimeManager's running clock. This one reads serverTime,
    /// while OnTimeSync reads serverTimeStamp.
    /// </summary>
    public void OnReceiveServerTime(RES_ServerTime msg)
    {
        TimeManager.instance.StartTimeRunning(msg.serverTime);
    }

    /// <summary>
    /// Time sync uses the same restart call as OnReceiveServerTime. Whichever of the two messages
    /// arrives last sets the clock.
    /// </summary>
    private void OnTimeSync(RES_TimeSync msg)
    {
        TimeManager.instance.StartTimeRunning(msg.serverTimeStamp);
    }

    /// <summary>
    /// Nothing is shown yet. A closure that captures this message is stored in
    /// beginnerEveryRewardEvent and replaces any earlier one, so only the most recent reward is
    /// shown when something invokes it.
    /// </summary>
    public void OnReceiveEveryReward(RES_EveryReward msg)
    {
        Logger.Log("OnReceiveEveryReward beginnerEveryRewardEvent");
        LPCommon.instance.beginnerEveryRewardEvent = () =>
        {
            // When the closure runs, GiftPopup is shown first, then filled with the captured
            // message, and then its type is set to EVERYREWARDS.
            GiftPopup popup = PopupManager.instance.ShowPopup<GiftPopup>(null, 0, false, false);
            popup.SetInfo(msg);
            popup.PopupType = popuptype.EVERYREWARDS;
        };
    }

    /// <summary>
    /// Copies the two feature switches from the status response into static fields on LPCommon.
    /// Each response overwrites both values.
    /// </summary>
    public void OnReceiveBugStateResult(RES_ActivityStatus msg)
    {
        LPCommon.BugOpen = msg.bugState;
        LPCommon.CDKeyOpen = msg.CDKeyState;
    }

    /// <summary>
    /// Passes the advice result to BugPopup through GetPopup, without checking whether that popup
    /// is showing.
    /// </summary>
    public void OnReceiveBugResult(RES_Advice msg)
    {
        PopupManager.instance.GetPopup<BugPopup>().OnReceiveBug(msg);
    }
}
