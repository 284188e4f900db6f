/*
 * Handles server responses for treasure boxes, heart purchases, maintenance notices, normal and
 * daily level starts, in-game item purchases, event status, and level, mail and reward listings.
 * Most handlers first map a non-success code to a localized dialog or info message and return
 * before touching any state. On success they update shared state on LPCommon.instance and pass the
 * message to a popup, the lobby UI or the stage. OnMaintanenceWarning stores a maintenance window
 * that the two level-start handlers read and then reset to zero. StartLevel and StartEveryDayLevel
 * fill the shared startGameInfo, then either load the Stage scene or fade and restart the stage in
 * place.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public partial class LPPopupController : MonoBehaviour {

	/// <summary>
	/// Result of opening several treasure boxes in one request. On success, the number of rewards
	/// returned is used as the number of boxes opened, both for the popup's remaining count and for
	/// the opened tally, and the friend coin balance is replaced by the server's value.
	/// </summary>
	private void OnOneKeyTreasureBoxOpen (RES_OneKeyTreasureBoxOpen msg)
	{
		Logger.Log("OnOneKeyTreasureBoxOpen");

		// The error cases differ only in the message shown, except two. After Okay on the
		// invalid-event case, FriendPointPopup is closed. The ruby shortage case offers a jump to
		// the ruby shop.
		if (msg.nErrCode != (int)LINEPOP2_ERROR_CODE.ERR_SUCCESS) {
			switch ((LINEPOP2_ERROR_CODE)msg.nErrCode) {
			case LINEPOP2_ERROR_CODE.ERR_INVALID_EVENT_KEY:
				LPCommonDialog.ShowOkay (Localization.Get ("lb_event_invalid"), () => {
					PopupManager.instance.HidePopup<FriendPointPopup> ();
				});
				break;
			case LINEPOP2_ERROR_CODE.ERR_NOT_ENOUGH_COIN:
				LPCommonShowItems.instance.SetInfo (Localization.Get ("lobby_shortage_of_coin"));
				break;
			case LINEPOP2_ERROR_CODE.ERR_EXCEED_MAX_HEARTCOUNT:
				LPCommonShowItems.instance.SetInfo (Localization.Get ("lb_error_max_heart"));
				break;
			case LINEPOP2_ERROR_CODE.ERR_NOT_ENOUGH_RUBY:
				LPCommonDialog.ShowYesNo (Localization.Get ("lobby_shortage_of_ruby"), () => {
					LobbyUIControl.instance.OnRubyShopButtonClicked ();
				});
				break;
			case LINEPOP2_ERROR_CODE.ERR_OPEN_TREASURE_BOX_LIMIT:
				LPCommonShowItems.instance.SetInfo (Localization.Get ("lb_open_use_rest_0"));
				break;
			default:
				LPCommonDialog.ShowOkay (Localization.Get ("lobby_request_fail"));
				break;
			}
			return;
		}
		// With five rewards, 5 is passed here and also added to _openTreasureBoxCountAlready
		// below.
		PopupManager.instance.GetPopup<FriendPointPopup> ().ResetRestCount (msg.rewardList.Count);

		List<Reward> _rewards = msg.rewardList;
		Dictionary<CommonRewardType, int> _rewardsTypeDic = new Dictionary<CommonRewardType, int> ();

		LPCommon.instance._openTreasureBoxCountAlready += msg.rewardList.Count;

		LPCommon.instance.friendCoin = msg.nFriendsCoin;

		// Totals the reward amounts per reward type, with each amount cast to int. For example,
		// two rewards of the same type worth 100 and 50 become one entry of 150.
		for (int i = 0; i < _rewards.Count; i++) {
			if (_rewardsTypeDic.ContainsKey (_rewards [i].rewardType)) {
				_rewardsTypeDic [_rewards [i].rewardType] += (int)_rewards [i].rewardAmount;
			} else {
				_rewardsTypeDic.Add (_rewards [i].rewardType, (int)_rewards [i].rewardAmount);
			}
		}
	}

	/// <summary>
	/// Result of opening a single treasure box. Error handling matches the multi-open handler. On
	/// success the opened tally grows by exactly one, and showing the reward and coin is left to
	/// FriendPointPopup.SetRewardAndCoin, which receives the whole message.
	/// </summary>
	private void OnTreasureBoxOpen (RES_V120_TreasureBoxOpen msg)
	{
		Logger.Log("OnTreasureBoxOpen");

		if (msg.nErrCode != (int)LINEPOP2_ERROR_CODE.ERR_SUCCESS) {
			switch ((LINEPOP2_ERROR_CODE)msg.nErrCode) {
			case LINEPOP2_ERROR_CODE.ERR_INVALID_EVENT_KEY:
				LPCommonDialog.ShowOkay (Localization.Get ("lb_event_invalid"), () => {
					PopupManager.instance.HidePopup<FriendPointPopup> ();
				});
				break;
			case LINEPOP2_ERROR_CODE.ERR_NOT_ENOUGH_COIN:
				LPCommonShowItems.instance.SetInfo (Localization.Get ("lobby_shortage_of_coin"));
				break;
			case LINEPOP2_ERROR_CODE.ERR_EXCEED_MAX_HEARTCOUNT:
				LPCommonShowItems.instance.SetInfo (Localization.Get ("lb_error_max_heart"));
				break;
			case LINEPOP2_ERROR_CODE.ERR_NOT_ENOUGH_RUBY:
				LPCommonDialog.ShowYesNo (Localization.Get ("lobby_shortage_of_ruby"), () => {
					LobbyUIControl.instance.OnRubyShopButtonClicked ();
				});
				break;
			case LINEPOP2_ERROR_CODE.ERR_OPEN_TREASURE_BOX_LIMIT:
				LPCommonShowItems.instance.SetInfo (Localization.Get ("lb_open_use_rest_0"));
				break;
			default:
				LPCommonDialog.ShowOkay (Localization.Get ("lobby_request_fail"));
				break;
			}
			return;
		}

		// The single open passes -1 here, whereas the multi-open handler passes the reward count.
		PopupManager.instance.GetPopup<FriendPointPopup> ().ResetRestCount (-1);

		LPCommon.instance._openTreasureBoxCountAlready += 1;

		// Friend Coin get ...
		int friendCoinCnt = -300;
		PopupManager.instance.GetPopup<FriendPointPopup> ().SetRewardAndCoin (msg);

		LPCommon.instance.friendCoin = LPCommon.instance.friendCoin;
	}

	/// <summary>
	/// Needs no error check of its own: the whole message goes to the lobby UI, which shows the
	/// friend point popup from it.
	/// </summary>
	private void OnTreasureBoxOpenEnableInfo (RES_V120_TreasureBoxOpenEnableInfo msg)
	{
		Logger.Log("OnTreasureBoxOpenEnableInfo");

		_lobbyUIControl.ShowFriendPointPopup (msg);
	}

	/// <summary>
	/// Result of buying heart goods. ERR_EXCEED_MAX_HEARTCOUNT and ERR_FREEHEART_IS_ALREADY_FULL
	/// both show the same charging-condition dialog. Only the heart shortage case joins two
	/// localized lines with a newline.
	/// </summary>
	private void OnBuyHeart (RES_V130_BuyHeartGoods msg)
	{
		if (msg.resultCode != (int)LINEPOP2_ERROR_CODE.ERR_SUCCESS) {
			switch ((LINEPOP2_ERROR_CODE)msg.resultCode) {
			case LINEPOP2_ERROR_CODE.ERR_NOT_ENOUGH_HEART:
				LPCommonShowItems.instance.SetInfo (Localization.Get ("lobby_not_enough_heart") + "\n" + Localization.Get ("lobby_heartshop_desc"));
				break;
			case LINEPOP2_ERROR_CODE.ERR_EXCEED_MAX_HEARTCOUNT:
				LPCommonDialog.ShowOkay (Localization.Get ("lobby_hearts_charging_condition"));
				break;
			case LINEPOP2_ERROR_CODE.ERR_NOT_ENOUGH_RUBY:
				LPCommonDialog.ShowYesNo (Localization.Get ("lobby_shortage_of_ruby"), () => {
					LobbyUIControl.instance.OnRubyShopButtonClicked ();
				});
				break;
			case LINEPOP2_ERROR_CODE.ERR_FREEHEART_IS_ALREADY_FULL:
				LPCommonDialog.ShowOkay (Localization.Get ("lobby_hearts_charging_condition"));
				break;
			case LINEPOP2_ERROR_CODE.ERR_ALREADY_TIMEBASE_HEART_APPLIED:
				LPCommonShowItems.instance.SetInfo(Localization.Get ("lb_heart_item_using"));
				break;
			case LINEPOP2_ERROR_CODE.ERR_INVALID_EVENT_KEY:
				LPCommonDialog.ShowOkay (Localization.Get ("lb_event_invalid"));
				break;
			default:
				LPCommonDialog.ShowOkay (Localization.Get ("lobby_request_fail"));
				break;
			}
			return;
		}

		Logger.Log("RES_V130_BuyHeartGoods msg.purchasedHeartGoodsId = " + msg.purchasedHeartGoodsId);

		// ゲームプレイモード切り替えチュートリアルで使用
		if (msg.purchasedHeartGoodsId == 1000)
		{
			// The shop is switched to its heart view only while ShopPopup is already shown;
			// otherwise goods id 1000 is handled like any other.
			if (PopupManager.instance.IsPopupShown<ShopPopup>() == true)
			{
				PopupManager.instance.GetPopup<ShopPopup>().ChangeViewState(ShopPopup.SHOP_MODE.HEART);
			}
		}

		// This must be read before LPCommon.instance.ruby is overwritten below, or the difference
		// would be zero. For example, 100 cached and 70 from the server gives -30.
		int rubyCnt = msg.currentRuby - LPCommon.instance.ruby;

		// A goods id missing from _dictHeartData is only logged. In that branch the local ruby and
		// heart values keep their old state.
		if (LPCommon.instance._dictHeartData.ContainsKey (msg.purchasedHeartGoodsId)) {
			HeartGoodsData heartGoodsData = LPCommon.instance._dictHeartData [msg.purchasedHeartGoodsId];
			bool showAnim = false;
			int plusHeart = heartGoodsData.value;

			// The collect animation plays only when time-based hearts are off and the new total
			// stays at five or fewer. Three hearts plus two gives 5 and plays; four plus two gives
			// 6 and does not. It starts from the popup's show callback and flies from Vector3.zero
			// to the lobby heart icon.
			if (!LPCommon.instance.isTimeBaseHeartEnabled && (LPCommon.instance.heartCount + plusHeart <= 5)) {
				showAnim = true;
				PopupManager.instance.ShowPopup<HeartCollectCartoonPopup>(() => {
					PopupManager.instance.GetPopup<HeartCollectCartoonPopup>().PlayWithCount(plusHeart,Vector3.zero,LobbyUIControl.instance._heartIcon.transform.position);
				});
			}

			// Ruby is set to the server's absolute balance rather than reduced locally by a price.
			LPCommon.instance.ruby = msg.currentRuby;

			// 加入 time base heart 的判斷
			LPCommon.instance.SetHeart(false, heartGoodsData.heartType == (int)NUser.HEART_TYPE.TIME_BASE, msg.heartCount, msg.heartExpireTime, () => 
				{
				// The lobby heart display is refreshed from SetHeart's callback, after the
				// server's heart count and expire time have been handed over. The time-based flag
				// passed to SetHeart comes from the goods' heartType.
				_lobbyUIControl.UpdateHeart();
			});

			// Time-based goods format their message with the goods value. Other goods show the
			// generic fill-up message.
			if (heartGoodsData.heartType == (int)NUser.HEART_TYPE.TIME_BASE)
			{
				string des = string.Format(Localization.Get("lb_heart_timebase_equipped"),heartGoodsData.value);
				LPCommonShowItems.instance.SetInfo(des);
			}
			else
			{
				LPCommonShowItems.instance.SetInfo (Localization.Get ("lobby_fill_up_heart"));
			}

		} else {
			Logger.Log ("LPCommon.instance._dictHeartData.Key not exist!!!");
		}
	}

	/// <summary>
	/// Only caches the maintenance window in milliseconds. Both level-start handlers act on it and
	/// then reset both fields to zero.
	/// </summary>
	private void OnMaintanenceWarning (RES_MaintanenceWarning msg)
	{
		Logger.Log("RES_MaintanenceWarning");

		LPCommon.instance.maintanenceStart = msg.beginMills;
		LPCommon.instance.maintanenceEnd = msg.endMills;
	}

	/// <summary>
	/// Result of starting a daily level. The error code is compared with 0 directly rather than
	/// with ERR_SUCCESS.
	/// </summary>
	private void OnEveryDayLevelStart (RES_DailyLevelLevelStart msg)
	{
		if (msg.nErrCode != 0) {
			Logger.Log("RES_DailyLevelLevelStart msg.resultCode = " + msg.nErrCode);
			switch ((LINEPOP2_ERROR_CODE)msg.nErrCode) {
			case LINEPOP2_ERROR_CODE.ERR_DAILY_LEVEL_TIME_OVER:
				LPCommonDialog.ShowOkay(Localization.Get("lb_everyday_notopen_time"));
				break;
			case LINEPOP2_ERROR_CODE.ERR_NOT_ENOUGH_COIN:
				LPCommonShowItems.instance.SetInfo(Localization.Get("lobby_shortage_of_coin"));
				break;
			case LINEPOP2_ERROR_CODE.ERR_NOT_ENOUGH_RUBY:
				LPCommonDialog.ShowYesNo(Localization.Get("lobby_shortage_of_ruby"), () => {
					LobbyUIControl.instance.OnRubyShopButtonClicked();
				});
				break;
			case LINEPOP2_ERROR_CODE.ERR_DAILY_LEVEL_IS_MAX_TIME:
				LPCommonShowItems.instance.SetInfo(Localization.Get("lb_everyday_Max_times"));
				break;
			case LINEPOP2_ERROR_CODE.ERR_DAILY_LEVEL_LEVEL_INVALID:
				LPCommonDialog.ShowOkay(Localization.Get("lb_everyday_failure"));
				break;
			default:
				LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"));
				break;
			}
			return;
		}

		Logger.Log("RES_DailyLevelLevelStart has no error.");

		// The start is converted from milliseconds after 1970-01-01, shifted by TimeUtils.gzHour
		// hours, and compared as a short date string with local today and with the date saved in
		// PlayerPrefs. If maintenance falls today and no warning was saved for that date, a yes/no
		// dialog shows the hour and minute, and the level starts only on yes. Otherwise it starts
		// at once.
		if (LPCommon.instance.maintanenceStart > 0) {
			
			DateTime maintanenceDt = new DateTime (1970, 1, 1,0,0,0,0).AddHours(TimeUtils.gzHour).AddMilliseconds (LPCommon.instance.maintanenceStart);
			string saveDate = PlayerPrefs.GetString ("maintanenceStart");
			string nowDate = TimeManager.instance.GetLocalDateTime ().ToShortDateString();
			string maintanenceStartDate = maintanenceDt.ToShortDateString();

			if (nowDate == maintanenceStartDate && saveDate != maintanenceStartDate) {
				LPCommonDialog.ShowYesNo (string.Format (Localization.Get ("lobby_maintanence"),maintanenceDt.Hour,maintanenceDt.Minute), () => {
					StartEveryDayLevel (msg);
				});

				// The date is saved as soon as the dialog is shown, not when the player answers. A
				// second level start that day skips the warning even if the first was declined.
				PlayerPrefs.SetString ("maintanenceStart", maintanenceStartDate);
			} else {
				StartEveryDayLevel (msg);
			}

		} else {
			StartEveryDayLevel (msg);
		}

		// Reset after every successful response, so a fresh RES_MaintanenceWarning is needed
		// before any later start warns again. StartEveryDayLevel reads neither field, so resetting
		// them before the dialog's yes callback runs does not affect it.
		LPCommon.instance.maintanenceStart = 0;
		LPCommon.instance.maintanenceEnd = 0;
	}

	/// <summary>
	/// Prepares a daily level for play from the server response. The turn count is set to 0 rather
	/// than taken from the message, and the local inventory dictionary is rebuilt from
	/// ItemDataManage before the stage starts.
	/// </summary>
	private void StartEveryDayLevel(RES_DailyLevelLevelStart msg)
	{
		LPCommon.instance.playingLevel = msg.levelId;
		if (LPCommon.instance._everyDayReward != null) {
		}

		foreach (var item in msg.equippedItemIdList) {
		}

		Logger.Log("Growthy has set.");

		LPCommon.instance.nTxId = msg.txId;

		LPCommon.instance._dicInventory = ItemDataManage.instance.GetDicItemConversionUSERITEM();

		// The copy is edited and written back at the end, which keeps the changes whether
		// StartGameInfo is a struct or a class.
		LPCommon.StartGameInfo startGameInfo = LPCommon.instance.startGameInfo;
		startGameInfo.mapID = msg.levelId;
		startGameInfo.turn = 0;
		startGameInfo._lstEquipItems = msg.equippedItemIdList;
		startGameInfo.nTxId = msg.txId;
		startGameInfo.showActivity = msg.showActivity == 1;
		// The local time is divided by 1000 and truncated to int. For example, 5,000,999 becomes
		// 5000.
		startGameInfo.levelStartTime = (int)(TimeManager.instance.getLocalTime() / 1000);
		startGameInfo.itemLimit = msg.itemLimit;
		// Cleared so item use recorded in an earlier play does not carry into this one.
		startGameInfo.itemUseLog.Clear();
		LPCommon.instance.startGameInfo = startGameInfo;

		// Only when levelTimes equals 3 is a random free equipment type granted. Every other value
		// sets NONE.
		if (msg.levelTimes == 3) {
			LPCommon.instance.freeEquipmentType = LPCommon.instance.GetRandomItems ();
		} else {
			LPCommon.instance.freeEquipmentType = CommonRewardType.NONE;
		}

		// Outside the Stage scene, the scene is loaded. Inside it, FadeInOut is given 1.6 and 0.2,
		// and its callback resets the root and restarts the stage UI, but only if a StageControl
		// instance exists.
		if (LPCommon._curScene != "Stage") {
			Logger.Log ("LPCommon._curScene != Stage");

			LPCommon.ChangeScene ("Stage");

		} else {
			Logger.Log ("LPCommon._curScene == Stage");

			StartCoroutine (LPCommon.FadeInOut (1600f / 1000f, 200f / 1000f, () => {

				ResetRoot (false);

				if (StageControl.instance) {
					Logger.Log("OnLevelStart _ 1");
					StageControl.instance.OnActivated ();

					StageControl.instance.StartGameUI ();
				}
			}));
		}
	}
	/// <summary>
	/// Result of starting a normal or event level. With no hearts left, the heart shop opens only
	/// when the network is reachable; otherwise a plain dialog is shown.
	/// </summary>
	private void OnLevelStart (RES_V180_LevelStart msg)
	{
		Logger.Log ("RES_V180_LevelStart Start");

		if (msg.resultCode != 0) {
			Logger.Log ("RES_V180_LevelStart msg.resultCode = " + msg.resultCode);
			switch ((LINEPOP2_ERROR_CODE)msg.resultCode) {
			case LINEPOP2_ERROR_CODE.ERR_NOT_ENOUGH_HEART:
				if (NetworkProxy.isNetWorkReachable () == true) {
					_lobbyUIControl.OnHeartShopButtonClicked ();
				} else {

					LPCommonDialog.ShowOkay (Localization.Get ("lobby_not_enough_heart"));	
				}

				break;
			case LINEPOP2_ERROR_CODE.ERR_IS_ALREADY_EXPIRED_EVENT:
				LPCommonDialog.ShowOkay (Localization.Get ("lb_event_already_expired"));
				break;
			case LINEPOP2_ERROR_CODE.ERR_NOT_ENOUGH_ITEM:
				LPCommonDialog.ShowOkay (Localization.Get ("ERR_NOT_ENOUGH_ITEM"));
				break;
			default:
				LPCommonDialog.ShowOkay (Localization.Get ("lobby_request_fail"));
				break;
			}
			return;
		}

		Logger.Log ("RES_V180_LevelStart has no error.");

		// The inventory and item counts are refreshed before the maintenance gate, so
		// LevelStartPopup and the stage show the new counts even while the start waits on the
		// dialog.
		LPCommon.instance._dicInventory = ItemDataManage.instance.GetDicItemConversionUSERITEM();

		if( PopupManager.instance.IsPopupShown<LevelStartPopup>() == true )
		{
			PopupManager.instance.GetPopup<LevelStartPopup>().SetInventory(true);
		}

		if (StageControl.instance) {
			StageControl.instance._stage.UpdateItemCount();
		}

		// Uses the same once-per-date maintenance gate as OnEveryDayLevelStart, with StartLevel as
		// the continuation.
		if (LPCommon.instance.maintanenceStart > 0) {

			DateTime maintanenceDt = new DateTime (1970, 1, 1,0,0,0,0).AddHours(TimeUtils.gzHour).AddMilliseconds (LPCommon.instance.maintanenceStart);
			string saveDate = PlayerPrefs.GetString ("maintanenceStart");
			string nowDate = TimeManager.instance.GetLocalDateTime ().ToShortDateString();
			string maintanenceStartDate = maintanenceDt.ToShortDateString();

			if (nowDate == maintanenceStartDate && saveDate != maintanenceStartDate) {
				LPCommonDialog.ShowYesNo (string.Format (Localization.Get ("lobby_maintanence"),maintanenceDt.Hour,maintanenceDt.Minute), () => {
					StartLevel (msg);
				});

				PlayerPrefs.SetString ("maintanenceStart", maintanenceStartDate);
			} else {
				StartLevel (msg);
			}

		} else {
			StartLevel (msg);
		}

		LPCommon.instance.maintanenceStart = 0;
		LPCommon.instance.maintanenceEnd = 0;

		Logger.Log ("RES_V180_LevelStart Done");
	}

	/// <summary>
	/// Like StartEveryDayLevel, but the turn count, golden time bonus and free equipment type come
	/// from the server.
	/// </summary>
	private void StartLevel(RES_V180_LevelStart msg)
	{
		LPCommon.instance.playingLevel = msg.levelId;
		// playingStage is looked up from HorizontalStageController only when it is still -1 and
		// the level's mode is Normal. A stage index that is already set is kept.
		if( LPCommon.instance.playingStage == -1 &&
            LPCommon.instance.GetGameModeByLevel(LPCommon.instance.playingLevel) == GameMode.Normal)
		{
			LPCommon.instance.playingStage = HorizontalStageController.instance.GetStageIndex( LPCommon.instance.playingLevel );
		}

		Logger.Log ("Growthy has set.");

		LPCommon.instance.nTxId = msg.txId;

		LPCommon.instance._dicInventory = ItemDataManage.instance.GetDicItemConversionUSERITEM();

		LPCommon.StartGameInfo startGameInfo = LPCommon.instance.startGameInfo;
		startGameInfo.mapID = msg.levelId;
		startGameInfo.turn = (int)msg.turnCount;
		startGameInfo._lstEquipItems = msg.equippedItemIdList;
		startGameInfo.nTxId = msg.txId;
		startGameInfo.showActivity = msg.showActivity == 1;
		startGameInfo.levelStartTime = (int)(TimeManager.instance.getLocalTime() / 1000);
		startGameInfo.itemLimit = msg.itemLimit;
		startGameInfo.itemUseLog.Clear();
		Logger.Log ("RES_V180_LevelStart nTxId = " + msg.txId);

		LPCommon.instance.startGameInfo = startGameInfo;

		// The golden time bonus and the free equipment type are taken straight from the response,
		// unlike the daily path, which picks the equipment locally.
		LPCommon.instance.goldenTimeBonus = msg.goldenTimeBonus;

		LPCommon.instance.freeEquipmentType = msg.itemTypeId;

		if (LPCommon._curScene != "Stage") {
			Logger.Log ("LPCommon._curScene != Stage");

			LPCommon.ChangeScene ("Stage");

		} else {
			Logger.Log ("LPCommon._curScene == Stage");

			StartCoroutine (LPCommon.FadeInOut (1600f / 1000f, 200f / 1000f, () => {

				ResetRoot (false);

				if (StageControl.instance) {
					Logger.Log("OnLevelStart _ 1");
					StageControl.instance.OnActivated ();

					StageControl.instance.StartGameUI ();
				}
			}));
		}
	}

	/// <summary>
	/// Sets StageControl's _isCharged flag when a stage exists. The message content is not read.
	/// </summary>
	private void OnPlayChargeHeartAndItem(RES_V1_PlayChargeHeartAndItem msg)
	{
		Logger.Log("RES_V1_PlayChargeHeartAndItem");

		if (StageControl.instance && StageControl.instance._isCharged == false) {
			StageControl.instance._isCharged = true;
		}
	}

	/// <summary>
	/// Routes a purchase result by item type. Booster types go to the lobby UI, and fail-move and
	/// continue types go to the current stage. Any other type is not routed, but item counts are
	/// still refreshed whenever a stage exists.
	/// </summary>
	private void OnBuyGameGoodsInGame (RES_V130_BuyGameItemGoods msg)
	{
		Logger.Log ("OnBuyGameGoodsInGame msg.nItemType = " + msg.nItemType + " msg.nErrCode = " + msg.nErrCode);

		switch (msg.nItemType) {
		case CommonRewardType.IT_LEVEL_SKIP:
		case CommonRewardType.CRT_ADDMOVE_THREE:
		case CommonRewardType.CRT_RAINBOW_BALL:
		case CommonRewardType.CRT_MIX_BALL:
		case CommonRewardType.CRT_ADDMOVE_FIVE:
		case CommonRewardType.CRT_HAMMER:
		case CommonRewardType.CRT_MAGICSTICK:
		case CommonRewardType.CRT_REFRESH:
		case CommonRewardType.CRT_MAGIC_HAND:
		case CommonRewardType.CRT_BOMB_TRIGGER:
			_lobbyUIControl.CompleteBuyItem (msg);
			break;
		case CommonRewardType.IT_FAILMOVE:
		case CommonRewardType.IT_FAILBOMB:
		case CommonRewardType.IT_FAILMOVE_BOMB:
		case CommonRewardType.IT_FAILMOVE_PKG_01:
		case CommonRewardType.IT_FAILMOVE_PKG_02:
		case CommonRewardType.IT_FAILMOVE_PKG_03:
		case CommonRewardType.IT_FAILMOVE_PKG_04:
		case CommonRewardType.IT_FAILMOVE_PKG_05:
		case CommonRewardType.IT_FAILMOVE_PKG_06:
		case CommonRewardType.IT_FAILMOVE_PKG_07:
		case CommonRewardType.IT_FAILMOVE_PKG_08:
		case CommonRewardType.IT_FAILMOVE_PKG_09:
			StageControl.instance._stage.CompleteBuyItem (msg);
			break;
		}

		if (StageControl.instance && StageControl.instance._stage) {
			StageControl.instance._stage.UpdateItemCount ();
		}
	}

	/// <summary>
	/// Applies event status in this order: the collaboration flag, the goods events on LPCommon,
	/// the lobby event display, and the in-game UI only when GameUIControl exists.
	/// </summary>
	private void OnEventStatus (RES_V160_EventStatus msg)
	{
		LPCommon.instance.isCollaborationEnabled = msg.isEnableLinePOPCollaboEvent;

		LPCommon.instance.UpdateGoodsEvent (msg);

		_lobbyUIControl.SetLobbyEvent (msg);

		if (GameUIControl.instance != null)
			GameUIControl.instance.UpdateEvent ();
	}

	/// <summary>
	/// Uses the same type grouping as OnBuyGameGoodsInGame. Booster types open the lobby purchase
	/// popup, and fail-move types open the stage continue popup. Other types are ignored.
	/// </summary>
	private void OnGameGoodsListByItemType (RES_V130_GetGameGoodsListByItemType msg)
	{
		switch (msg.itemType) {
		case CommonRewardType.CRT_ADDMOVE_THREE:
		case CommonRewardType.CRT_RAINBOW_BALL:
		case CommonRewardType.CRT_MIX_BALL:
		case CommonRewardType.CRT_ADDMOVE_FIVE:
		case CommonRewardType.CRT_HAMMER:
		case CommonRewardType.CRT_MAGICSTICK:
		case CommonRewardType.CRT_REFRESH:
		case CommonRewardType.CRT_MAGIC_HAND:
		case CommonRewardType.CRT_BOMB_TRIGGER:
			_lobbyUIControl.ShowPurchaseItemPopup (msg);
			break;
		case CommonRewardType.IT_FAILMOVE:
		case CommonRewardType.IT_FAILBOMB:
		case CommonRewardType.IT_FAILMOVE_BOMB:
		case CommonRewardType.IT_FAILMOVE_PKG_01:
		case CommonRewardType.IT_FAILMOVE_PKG_02:
		case CommonRewardType.IT_FAILMOVE_PKG_03:
		case CommonRewardType.IT_FAILMOVE_PKG_04:
		case CommonRewardType.IT_FAILMOVE_PKG_05:
		case CommonRewardType.IT_FAILMOVE_PKG_06:
		case CommonRewardType.IT_FAILMOVE_PKG_07:
		case CommonRewardType.IT_FAILMOVE_PKG_08:
		case CommonRewardType.IT_FAILMOVE_PKG_09:
			StageControl.instance._stage.ShowContinuePopup (msg);
			break;
		}
	}



	/// <summary>
	/// Any non-success code shows the generic failure dialog. Otherwise the whole message goes to
	/// the lobby level-main popup.
	/// </summary>
	private void OnPlayLevelMain (RES_PlayLevelMain msg)
	{
		Logger.Log ("OnPlayLevelMain");

		if (msg.nErrCode != (int)LINEPOP2_ERROR_CODE.ERR_SUCCESS) {
			LPCommonDialog.ShowOkay (Localization.Get ("lobby_request_fail"));
			return;
		}

		_lobbyUIControl.ShowLevelMainPopup (msg);
	}

	/// <summary>
	/// On success the popup is shown first, and then the cost reward and the can-play flag are
	/// cached on LPCommon for later daily level handling.
	/// </summary>
	private void OnPlayEveryDayLevelMain(RES_PlayDailyLevelLevelMain msg)
	{
		if (msg.nErrCode != (int)LINEPOP2_ERROR_CODE.ERR_SUCCESS) {
			LPCommonDialog.ShowOkay (Localization.Get ("lobby_request_fail"));
			return;
		}

		_lobbyUIControl.ShowEveryDayLevelMainPopup (msg);

		LPCommon.instance._everyDayReward = msg.costReward;
		LPCommon.instance._everyDayCanEnable = msg.canDailyLevel;
	}

	/// <summary>
	/// Has no error check; the message goes straight to the bonus level popup.
	/// </summary>
	private void OnPlayBonusLevelMain (RES_V120_PlayBonusLevelMain msg)
	{
		Logger.Log ("OnPlayBonusLevelMain");

		_lobbyUIControl.ShowBonusLevelMainPopup (msg);
	}

	/// <summary>
	/// An expired event gets its own dialog; every other failure gets the generic one. On success
	/// each user item is logged by key, type and remaining count before the event level popup
	/// opens.
	/// </summary>
	private void OnPlayEventLevelMain (RES_V140_EventPlayLevelMain msg)
	{
		Logger.Log ("OnPlayEventLevelMain");

		if (msg.nErrCode != (int)LINEPOP2_ERROR_CODE.ERR_SUCCESS)
		{
            LINEPOP2_ERROR_CODE err = (LINEPOP2_ERROR_CODE)msg.nErrCode;
			switch (err) {
			case LINEPOP2_ERROR_CODE.ERR_IS_ALREADY_EXPIRED_EVENT:
				LPCommonDialog.ShowOkay (Localization.Get ("lb_event_already_expired"));
				break;
			default:
				LPCommonDialog.ShowOkay (Localization.Get ("lobby_request_fail"));
				break;
			}
			return;
		}

        foreach (var item in msg.lstUserItem)
        {
            Logger.Log("nItemType = " + item.Value.nItemType + " count = " + item.Value.nRemainCount + " key = " + item.Key);
        }

		_lobbyUIControl.ShowEventLevelMainPopup (msg);
	}

	/// <summary>
	/// Has no error check; the whole message goes to the bonus level reward popup.
	/// </summary>
	private void OnPlayBonusLevelReward (RES_V120_PlayBonusLevelReward msg)
	{
		Logger.Log ("OnPlayBonusLevelReward");

		_lobbyUIControl.ShowBonusLevelRewardPopup (msg);
	}

	/// <summary>
	/// Only reports failure; a successful response takes no further action.
	/// </summary>
	private void OnEventInfoList (RES_NoticeInfoList msg)
	{
		Logger.Log ("OnEventInfoList");

		if (msg.nErrCode != (int)LINEPOP2_ERROR_CODE.ERR_SUCCESS) {
			LPCommonDialog.ShowOkay (Localization.Get ("lobby_request_fail"));
			return;
		}
	}

	/// <summary>
	/// Counts the unread entries in normalMessageList before handing the whole message to
	/// MessagePopup.OnMailList.
	/// </summary>
	private void OnMailList (RES_V220_MessageList msg) 
	{
		Logger.Log("OnMailList");

		if( msg.resultCode != (int)LINEPOP2_ERROR_CODE.ERR_SUCCESS ) 
		{
			LPCommonDialog.ShowOkay (Localization.Get ("lobby_request_fail"));
			return;
		}
		int messageCount = 0;

		foreach (var item in msg.normalMessageList) 
		{
			if (item.isRead == false) {
				messageCount++;
			}
		}

		PopupManager.instance.GetPopup<MessagePopup>().OnMailList(msg);
	}

	/// <summary>
	/// Passes the sprint reward list to the SpritReward popup without checking an error code.
	/// </summary>
	private void OnSpritRewardList(RES_SprintRewardList msg)
	{
		Logger.Log("OnSpritRewardList");

		PopupManager.instance.GetPopup<SpritReward>().onReward(msg);
	}

	/// <summary>
	/// On success, any pending target reward stage is cleared to an empty string, the level reward
	/// sound plays, and the claimed item goes to the SpritReward popup.
	/// </summary>
	private void OnSpritRewardItem(RES_GetSprintReward msg)
	{
		Logger.Log("OnSpritRewardItem");

		if (msg.errorcode != (int)LINEPOP2_ERROR_CODE.ERR_SUCCESS) {
			LPCommonDialog.ShowOkay (Localization.Get ("lobby_request_fail"));
			return;
		}

		if (LPCommon.instance.targetRewardStageNum.Length > 0) {
			LPCommon.instance.targetRewardStageNum = "";
		}

		Speaker.instance.Play (SoundTags.U_PARK_LEVELREWARD);
		PopupManager.instance.GetPopup<SpritReward> ().onRewardItem (msg);
	}
}
