/*
 * Handles lobby-side server responses for the popup controller: each On* method takes one RES_
 * message, writes its results into shared singletons such as LPCommon.instance and
 * ItemDataManage.instance, and opens or refreshes popups through PopupManager.instance. Outgoing
 * requests are built here as REQ_ objects and sent with NetworkController.instance.HttpAsyncCall.
 * Several handlers form a start-up chain: a verified login sends REQ_SyncLoginData, an empty
 * notice list leads to RequestDailyEvent, and the daily-popup, login-event and game-data handlers
 * pass control on by calling or handing over LPCommon.instance.CheckNextPopupOnStart. The
 * level-result handlers share one pattern: show the result popup, set the lobby-return flags on
 * LPCommon, and call EndProcessStep last.
 */
using System;
using UnityEngine;

public partial class LPPopupController : MonoBehaviour {

	// protocol
	#region PROTOCOL_PROCESS
	//Shop
	void OnShopItemsListShow(RES_ShopItemsList msg)
	{
		// The show type is stored before stype is checked, so it is recorded even when stype is
		// not 1. Every branch below reads it back from LPCommon rather than from msg.
		LPCommon.instance.itemCategory = msg.showType;

		// Only stype 1 fills a list. Any other value clears the gold list and ignores
		// msg.shopItemList.
		if (msg.stype == 1)
		{
			// Custom items are copied in full with no category filter, and no popup is opened for
			// this show type.
			if (LPCommon.instance.itemCategory == SHOP_CATEGORY_ITEM_SHOW_TYPE.SHOP_CATEGORY_CUSTOM_ITEM)
			{
				LPCommon.instance._shopListItems.Clear();
				for (int i = 0; i < msg.shopItemList.Count; i++)
				{
					ShopItemData shopItem = msg.shopItemList[i];
					LPCommon.instance._shopListItems.Add(shopItem);
				}
			}
			else if (LPCommon.instance.itemCategory == SHOP_CATEGORY_ITEM_SHOW_TYPE.SHOP_CATEGORY_SHOP_GOLD)
			{
				LPCommon.instance._shopListItems.Clear();
				for (int i = 0; i < msg.shopItemList.Count; i++)
				{
					ShopItemData shopItem = msg.shopItemList[i];
					LPCommon.instance._shopListItems.Add(shopItem);
				}

				// The gold shop reads _shopListItems, so ShowItemListView must run after the list
				// is rebuilt above.
				ShopPopup popup = PopupManager.instance.GetPopup<ShopPopup>();
				popup.ShowItemListView();
			}

			else if (LPCommon.instance.itemCategory == SHOP_CATEGORY_ITEM_SHOW_TYPE.SHOP_CATEGORY_LEVELSTART_ITEM)
			{
				// Only entries whose category is the level-start category are kept, even in a
				// response requested for this show type.
				LPCommon.instance._levelStartItems.Clear();
				for (int i = 0; i < msg.shopItemList.Count; i++)
				{
					ShopItemData shopItem = msg.shopItemList[i];
					if (shopItem.category == SHOP_CATEGORY_TYPE.SHOP_CATEGORY_LEVELSTART_ITEM)
					{
						LPCommon.instance._levelStartItems.Add(shopItem);
					}
				}
				
				// The buy popup is opened after _levelStartItems is rebuilt, so it sees the new
				// list.
				LevelStartPopup popup = PopupManager.instance.GetPopup<LevelStartPopup>();
				popup.ShowLevelStartItemBuyPopup();						
			}
			else if (LPCommon.instance.itemCategory == SHOP_CATEGORY_ITEM_SHOW_TYPE.SHOP_CATEGORY_ITEM)
			{
				// This show type rebuilds the in-game list and then derives _dictItemState from
				// it, without opening a popup.
				LPCommon.instance._ingameListItems.Clear();
				for (int i = 0; i < msg.shopItemList.Count; i++)
				{
					ShopItemData shopItem = msg.shopItemList[i];
					if (shopItem.category == SHOP_CATEGORY_TYPE.SHOP_CATEGORY_INGAME_ITEM)
					{
						LPCommon.instance._ingameListItems.Add(shopItem);
					}
				}

				// The state map is rebuilt from scratch. Items not on sale get no entry at all
				// rather than a disabled one.
				LPCommon.instance._dictItemState.Clear();

				// The local time is divided by 1000 and cast to int before it is compared with the
				// item windows. For example, 5000 becomes 5.
				System.Int64 t = TimeManager.instance.getLocalTime() / 1000;
				int nowTimeStamp = (int)t;
				for (int i = 0; i < LPCommon.instance._ingameListItems.Count; i++)
				{
					bool isEvent = false;
					ShopItemData item = LPCommon.instance._ingameListItems[i];

					// Both bounds are exclusive. An item with startTime 100 and endTime 200 counts
					// as on sale only for timestamps 101 to 199.
					if (nowTimeStamp > item.startTime && nowTimeStamp < item.endTime)
						isEvent = true;
					
					if (isEvent)
					{
						// A buyLimitCount of 0 or -1 skips the limit check. Otherwise the
						// remaining count decides: a limit of 3 with 3 bought gives 0, so the item
						// is not enabled; with 1 bought it gives 2, so the item stays enabled.
						if (item.buyLimitCount != 0 && item.buyLimitCount != -1){
                        int i_result = (item.buyLimitCount - item.hasBuyCount);
                        if (i_result <= 0)
                            isEvent = false;
						}
					}

					if (isEvent)
					{
						// Dictionary.Add throws ArgumentException if two enabled in-game items
						// share the same rewardTypeId.
						LPCommon.instance._dictItemState.Add((int)item.rewardTypeId, (int)SHOP_ITEMSTATE.ENABLE);
					}
				}
			}
			else if(LPCommon.instance.itemCategory == SHOP_CATEGORY_ITEM_SHOW_TYPE.SHOP_CATEGORY_SHOP_ITEM)
			{				
				// This show type rebuilds the in-game list and then picks the entry whose
				// rewardTypeId equals LPCommon.instance.itemType, so itemType must be set before
				// this response arrives.
				LPCommon.instance._ingameListItems.Clear();
				for (int i = 0; i < msg.shopItemList.Count; i++)
				{
					ShopItemData shopItem = msg.shopItemList[i];
					if (shopItem.category == SHOP_CATEGORY_TYPE.SHOP_CATEGORY_INGAME_ITEM)
					{
						LPCommon.instance._ingameListItems.Add(shopItem);
					}
				}
				
				// If no in-game item matches, selected_item stays null and is still passed to
				// InitPopup.
				ShopItemData selected_item = null;
				for (int i = 0; i < LPCommon.instance._ingameListItems.Count; i++)
				{
					ShopItemData shopItem = LPCommon.instance._ingameListItems[i];
					if ((int)shopItem.rewardTypeId == LPCommon.instance.itemType)
					{
						selected_item = shopItem;
						break;
					}
				}

				// The buy popup is set up only when it is not already shown. A later response
				// while it is open still rebuilds the list but leaves the open popup untouched.
				if (!PopupManager.instance.IsPopupShown<ShopItemBuyPopup>())
				{
					StageControl.instance.PlayGame(false);
					LobbyUIControl.instance._topUI.SetHighLight(true, false);

					// Setup runs in this order: FuckInit, then InitPopup, then SetDelegate, and
					// only then ShowPopup. The anchor change runs in the callback given to
					// ShowPopup.
					ShopItemBuyPopup popup = PopupManager.instance.GetPopup<ShopItemBuyPopup>();
					popup.FuckInit();
					popup.InitPopup(selected_item);
					popup.SetDelegate(popup.DestroyItem);

					popup.ShowPopup(()=>{
						popup.BlueCloseButtonChangeAnchor();
					});
				}
			}
		}
		else
		{
			// Only the gold list is cleared here. _shopListItems, _levelStartItems and
			// _ingameListItems keep their previous contents.
			LPCommon.instance._shopListGoldItems.Clear();
		}
	}

	/// <summary>
	/// Reloads inventory from rewardDic and pushes it to each view that may be live. The inventory
	/// popup is updated only if shown, the lobby panel only if present, and the stage counter only
	/// if a stage exists.
	/// </summary>
	void OnRefreshInven(RES_RefreshInven msg) 
	{
		ItemDataManage.instance.InitInventoryData(msg.rewardDic);

		if (PopupManager.instance.IsPopupShown<InventoryPopup>())
		{	
			InventoryPopup popup = PopupManager.instance.GetPopup<InventoryPopup>();
			popup.UpdateAllData();
		}

		if (_lobbyUIControl) {
			_lobbyUIControl.UpdateLevelMainInventory ();
		}		
		
		// _dicInventory is rebuilt after InitInventoryData so the conversion reads the new data,
		// and UpdateItemCount runs after it so the stage sees the new counts.
		LPCommon.instance._dicInventory = ItemDataManage.instance.GetDicItemConversionUSERITEM();
		if (StageControl.instance) {
			StageControl.instance._stage.UpdateItemCount();
		}
	}

	/// <summary>
	/// A non-zero nErrCode shows a message picked by code and returns. Codes not listed return
	/// silently. On success, only usedRewardId 2 triggers an animation.
	/// </summary>
	void OnUpdateUserInventoryItem(RES_UseInven msg)
	{
		if( msg.nErrCode != 0 )
		{
			switch( (LINEPOP2_ERROR_CODE)msg.nErrCode )
			{
				case LINEPOP2_ERROR_CODE.ERR_NOT_ENOUGH_ITEM:
					// Pressing OK on this dialog sends REQ_UserInven through RequestUserInven so
					// the inventory can be reloaded from the server.
					LPCommonDialog.ShowOkay(Localization.Get("ERR_NOT_ENOUGH_ITEM"), RequestUserInven);
					break;
				case LINEPOP2_ERROR_CODE.ERR_INVALID_MAIL_TYPE:
					LPCommonDialog.ShowOkay(Localization.Get("lobby_exceed_max_item"));
					break;
				case LINEPOP2_ERROR_CODE.ERR_LINE_SYNC_CALL_FAILED:
					LPCommonDialog.ShowOkay(Localization.Get("ERR_LINE_SYNC_CALL_FAILED"));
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
			}

			return;
		}

		if (msg.usedRewardId == 2)
		{
			// The animation starts in the ShowPopup callback and plays a count of 1 from
			// Vector3.zero to the lobby heart icon's world position.
			PopupManager.instance.ShowPopup<HeartCollectCartoonPopup>(()=>{
				PopupManager.instance.GetPopup<HeartCollectCartoonPopup>().PlayWithCount(1, Vector3.zero, LobbyUIControl.instance._heartIcon.transform.position);
			});
		}
	}
	void RequestUserInven()
	{
		REQ_UserInven req = new REQ_UserInven ();
		NetworkController.instance.HttpAsyncCall (req, true, false);
	}
	/// <summary>
	/// Reloads inventory like OnRefreshInven, but it does not rebuild _dicInventory and does not
	/// touch the stage item count.
	/// </summary>
	void OnUpdateUserInventory(RES_UserInven msg) 
	{
		ItemDataManage.instance.InitInventoryData(msg.rewardDic);

		if (PopupManager.instance.IsPopupShown<InventoryPopup>())
		{	
			InventoryPopup popup = PopupManager.instance.GetPopup<InventoryPopup>();
			popup.UpdateAllData();
		}

		if (_lobbyUIControl) {
			_lobbyUIControl.UpdateLevelMainInventory ();
		}
	}

	void OnGetPromotionList(RES_GetPromotionList msg)
	{
		Logger.Log ("OnGetPromotionList");
		// A missing key closes the invite event. A present key opens or closes it by isEventOpen,
		// and its details are passed on only when it is open.
		if (msg.lstPromotion.ContainsKey("EVT_INVITEDFRIENDS")){
			Logger.Log ("OnGetPromotionList >> EVT_INVITEDFRIENDS");
			bool isOpen = msg.lstPromotion["EVT_INVITEDFRIENDS"].isEventOpen;
			SetInviteEventOpen(isOpen);
			
			if (isOpen)
				SetInviteEventInfo(msg.lstPromotion["EVT_INVITEDFRIENDS"]);
		}
		else {
			SetInviteEventOpen(false);
		}

		if (msg.lstPromotion.ContainsKey("EVT_INVITEDFRIENDSREWARD")){
			Logger.Log ("OnGetPromotionList >> EVT_INVITEDFRIENDSREWARD");
		
			// Only the first entry of evtAchiveReward is read, so this key needs at least one
			// reward. The amount is cast to int.
			int reward = (int)msg.lstPromotion["EVT_INVITEDFRIENDSREWARD"].evtAchiveReward[0].nRewardAmount;
			SetInviteReward(reward);
		}
		
	}
	
	void OnGetCoinBalance(RES_GetCoinBalance msg)
	{
		_lobbyUIControl.ShowPurchaseInfoPopup(msg);
	}
	
	void OnAchivementList(RES_GetAchivementList msg)
	{
	}
	
	/// <summary>
	/// The localized template receives the item name as argument 0 and the amount as argument 1.
	/// CheckNextPopupOnStart is handed to the popup so the start-up chain continues from it.
	/// </summary>
	void ShowLoginEventPopup(CommonRewardType rewardType, uint amount)
	{
		Logger.Log ("ShowLoginEventPopup : rewardType = " + rewardType + " amount = " + amount);
		string  itemName = ItemUtils.GetItemName(rewardType);
		string messageS = string.Format(Localization.Get("lb_login_event"), itemName, amount.ToString());
		LoginEventPopup popup = PopupManager.instance.ShowPopup<LoginEventPopup>(null);
		popup.InitPopup(messageS, LPCommon.instance.CheckNextPopupOnStart, LOGIN_EVT.EVT_LOGIN);
	}
	
	/// <summary>
	/// Same as ShowLoginEventPopup, but it uses the daily-reward template and tags the popup
	/// EVT_ATTEND.
	/// </summary>
	void ShowAttendanceEventPopup(CommonRewardType rewardType, uint amount)
	{
		Logger.Log ("ShowAttendanceEventPopup : rewardType = " + rewardType + " amount = " + amount);
		string  itemName = ItemUtils.GetItemName(rewardType);
		string messageS = string.Format(Localization.Get("lb_popup_daily_reward"), itemName, amount.ToString());
		LoginEventPopup popup = PopupManager.instance.ShowPopup<LoginEventPopup>(null);
		popup.InitPopup(messageS, LPCommon.instance.CheckNextPopupOnStart, LOGIN_EVT.EVT_ATTEND);
	}
	
 	void OnRequestStoreReview(RES_RequestStoreReview msg)
 	{		
 		// Nothing is shown now. The review popup is stored as PopupManager.nextPopup, replacing
 		// any action already stored there, and the closure keeps msg for InitPopup.
 		PopupManager.instance.nextPopup = ()=>{
 			ReviewPopup popup = PopupManager.instance.ShowPopup<ReviewPopup>(null);
 			popup.InitPopup(msg);		
 		};
 	}
 	
 	void OnStoreReviewFinishReward(RES_StoreReviewFinishReward msg)
 	{		
 		Logger.Log("OnStoreReviewFinishReward resultCode = " + msg.resultCode);
		if (msg.resultCode != 0)
		{
			Logger.Log("OnStoreReviewFinishReward Error = " + msg.resultCode);			
			// The switch has only a default, so every non-zero resultCode shows the same generic
			// failure dialog.
			switch((LINEPOP2_ERROR_CODE)msg.resultCode)
			{				
			default:
				LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"));
				break;
			}
			return;
		}
		
		// The reward popup is shown only when both rewardType and amount are non-zero.
		if (msg.rewardType != 0 && msg.amount != 0){
	 		ReviewPopup popup = PopupManager.instance.ShowPopup<ReviewPopup>(null);	
	 		popup.ShowRewardPopup((int)msg.rewardType, (int)msg.amount);
 		}
 	}
 	
	void OnDailyEventPopup(RES_DailyPopType msg)
	{
		Logger.Log ("OnDailyEventPopup list count = " + msg.lstPopupType.Count);
		// The last daily popup type is stored in PlayerPrefs under "DailyPopup" as the enum member
		// name and parsed back to its int. It is -1 when nothing is stored. Enum.Parse throws if
		// the stored text is not a PopupType name.
		string popupStr = PlayerPrefs.GetString ("DailyPopup", string.Empty);
		int popupEnum = -1;

		if (popupStr != string.Empty)
		{
			popupEnum = (int)(PopupType)Enum.Parse(typeof(PopupType), popupStr);
		}

		Logger.Log ("popupEnum = " + popupEnum);
		
		// An empty list skips straight to the next start-up popup.
		if (msg.lstPopupType.Count == 0)
		{
			LPCommon.instance.CheckNextPopupOnStart();
			return;
		}

		// Each iteration either returns or handles the type and records it, so several types can
		// be requested in one response. Because popupEnum is not updated in the loop, a stored
		// PT_RANKING and a list of PT_PRESENT then PT_RANKING handles PT_PRESENT first and then
		// stops at PT_RANKING.
		foreach (int popType in msg.lstPopupType)
		{
			if (popupEnum == popType)
			{ 
				LPCommon.instance.CheckNextPopupOnStart();
				return;
			}

			// When lineLogin is false, any type other than invite is recorded as shown without a
			// request, so it is skipped until a different type is recorded.
			if (LPCommon.instance.lineLogin == false && popType != (int)PopupType.PT_INVITE)
			{
				PlayerPrefs.SetString ("DailyPopup", ((PopupType)popType).ToString());
				LPCommon.instance.CheckNextPopupOnStart();
				return;
			}

			Logger.Log ("(PopupType)popType = " + (PopupType)popType);
			switch ((PopupType)popType)
			{
				case PopupType.PT_RANKING:
					REQ_FriendRanking reqRank = new REQ_FriendRanking();
					reqRank.nUserNo = LPCommon.instance.user._number;
					reqRank.rankingOffset = 0;
					reqRank.nRankingType = (int)RANKING_TYPE.RANKING_TYPE_CURRENT_STAGE;
					// Ranking and the two friend requests do not call CheckNextPopupOnStart here.
					// When a friend list is empty, the chain continues at once instead.
					NetworkController.instance.HttpAsyncCall (reqRank, true, false);
					break;
				case PopupType.PT_PRESENT:
					if (LPCommon.instance._lstGameFriends.Count > 0)
					{						
						REQ_GetSentPresentFriends reqPresent = new REQ_GetSentPresentFriends();
						reqPresent.nUserNo = LPCommon.instance.user._number;
						reqPresent.nMailType = (int)MailType.MT_GAMEITEM;
						NetworkController.instance.HttpAsyncCall (reqPresent, true, false);
					}
					else
					{
						LPCommon.instance.CheckNextPopupOnStart();
					}
					break;
				case PopupType.PT_INVITE:
					if (LPCommon.instance._lstInviteFriends.Count > 0)
					{
						REQ_GetInvitedFriends reqInvite = new REQ_GetInvitedFriends();
						reqInvite.nUserNo = LPCommon.instance.user._number;
						NetworkController.instance.HttpAsyncCall (reqInvite, true, false);
					}
					else
					{
						LPCommon.instance.CheckNextPopupOnStart();
					}
					break;
				case PopupType.PT_GAMEOVEN:
					// The oven request is not sent now. It is stored in
					// LPCommon.instance.ovenEvent, and the chain moves on immediately.
					LPCommon.instance.ovenEvent = ()=>{
						REQ_V120_TreasureBoxOpenEnableInfo req1 = new REQ_V120_TreasureBoxOpenEnableInfo();
						req1.userNo = LPCommon.instance.user._number;
						NetworkController.instance.HttpAsyncCall (req1, true, false);
					};
					LPCommon.instance.CheckNextPopupOnStart();
					break;
			}

			// The type is recorded after the switch, so types with no case are also saved, and
			// with several entries the last one handled is what stays stored.
			PlayerPrefs.SetString ("DailyPopup", ((PopupType)popType).ToString());
		}
	}
	
	void OnNoticePopup (RES_NoticeList msg)
	{
		// With no notices, the daily popup request is sent directly, so the start-up chain
		// continues.
		if (msg.noticeList.Count > 0)
		{
			_lobbyUIControl.ShowNoticePopup(msg);
		}
		else
		{
			RequestDailyEvent();
		}
	}
	
	void OnGameDataSync (RES_GameDataSync msg)
	{
		Logger.Log ("OnGameDataSync");
		// The array index is the numeric value of constValue._key. Only the first three names are
		// stored; keys 3 to 5 are ignored, and a key of 6 or more throws IndexOutOfRangeException.
		string[] constKey = { "default_oven_price", 
							  "open_treasure_box_count", 
							  "open_treasure_box_count_already", 
							  "key_minimon_gatcha_default_coin_price", 
							  "key_minimon_gatcha_default_ruby_price", 
							  "key_registered_user_count" };
		
		foreach (GameConstValue constValue in msg.constValues)
		{
			if (constKey[(int)constValue._key] == "default_oven_price")
				LPCommon.instance._defaultOvenPrice = Convert.ToInt32(constValue.value);

			if (constKey[(int)constValue._key] == "open_treasure_box_count")
				LPCommon.instance._openTreasureBoxCount = Convert.ToInt32(constValue.value);

			if (constKey[(int)constValue._key] == "open_treasure_box_count_already")
				LPCommon.instance._openTreasureBoxCountAlready = Convert.ToInt32(constValue.value);
		}

		LPCommon.instance.friendCoin = LPCommon.instance.friendCoin;
		// Goods and hearts are initialised before CheckNextPopupOnStart so the next popup sees the
		// synced values.
		LPCommon.instance.InitGoodsData(msg);
		LPCommon.instance.InitHeartsData(msg);
		LPCommon.instance.CheckNextPopupOnStart();
	}

	void OnStageOpen(RES_StageOpen msg)
	{
		if (msg.nErrCode != 0)
		{		
			Logger.Log("OnStageOpen Error = " + msg.nErrCode);			
			// A coin shortage shows an info line. A ruby shortage asks yes or no, and yes opens
			// the ruby shop through ChapterPopup. Any other code shows the generic failure.
			switch((LINEPOP2_ERROR_CODE)msg.nErrCode)
			{
				case LINEPOP2_ERROR_CODE.ERR_NOT_ENOUGH_COIN:
					LPCommonShowItems.instance.SetInfo(Localization.Get("lobby_shortage_of_coin"));
					break;
				case LINEPOP2_ERROR_CODE.ERR_NOT_ENOUGH_RUBY:
					LPCommonDialog.ShowYesNo(Localization.Get("lobby_shortage_of_ruby"), ()=>{
						PopupManager.instance.GetPopup<ChapterPopup>().ShowRubyShop();
					}, null, "msg_btn_yes", "msg_btn_no", 0);
					break;
				default:
					LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"));
					break;
			}
			return;
		}

		if (msg.nOpenMoneyType == (int)ENTER_ITEM.RUBY)
		{
			string prodID = "RB";
			int price = LPCommon.instance.ruby;
			
			// Stage data is looked up at nUnlockStage - 1, so unlocking stage 3 reads
			// GetStageData(2). The cost is negated, so 50 becomes -50, and lstLevel must hold at
			// least one level.
			HorizontalStageData stageData = HorizontalStageController.instance.GetStageData(msg.nUnlockStage - 1);
			int value = -1 * stageData.rubyCost;
			int level = stageData.lstLevel[0].level + 1;
		}
		else if (msg.nOpenMoneyType == (int)ENTER_ITEM.COIN)
		{
		}

		// The stage is opened only when the player confirms the dialog, not when the response
		// arrives.
		LPCommonDialog.ShowOkay(Localization.Get("lobby_open_stage"), ()=>{
			HorizontalStageController.instance.OpenStage(msg.nUnlockStage);
		});
	}

	/// <summary>
	/// Only logs its arguments and the user number. serverId defaults to "1".
	/// </summary>
	public void TelbeRoAOSSetRoleInfo(int nCurLevel, string sendtype, string serverId = "1")
	{
		Debug.Log("TelbeRoAOSSetRoleInfo 111 nCurLevel " + nCurLevel + " serverId = " + serverId + " sendtype  " + sendtype + "LPCommon.instance.user._number.ToString(); " + LPCommon.instance.user._number.ToString());
	}

	void OnUserStageLobbyInfo(RES_UserStageLobbyInfo_v244 msg)
	{
		LPCommon.instance._dicLevelPlayInfo = msg.friendsLevelPlayInfo;

		FuncOpenHelper.instance.SetAdditionalFuncList(msg.functionList);

		// NewLobbyControl is informed only if its instance exists, while the shared LPCommon
		// fields above and below are always set.
		if (NewLobbyControl.instance)
			NewLobbyControl.instance.OnUserStageLobbyInfo(msg);

		if (LPCommon._firstConnect)
		{
			LPCommon._firstConnect = false;
	  	}

		LPCommon.instance.frendDic = msg.friendsLevelList;

		LobbyUIControl.instance._topUI.SetDepth(3);

		// CDN Folder
		LPCDNUpdateTips.SetInfo(msg);

		// The download target is the last unlocked stage plus 4, so a value of 10 passes 14.
		LPSimpleDownload.instance.StartDownload(msg.nLastUnlockStage + 4);
	}
	
	void OnEventStageInfo(RES_V170_EventStageInfo msg)
	{
 	}
	
	void OnEventStageLobbyInfo(RES_V170_EventStageLobbyInfo msg) 
	{
	}
	
	void OnEventStageJoin(RES_V170_EventStageJoin msg)
	{
	}

	void OnLevelClearRewardList(RES_LevelClearRewardList msg)
	{
		Logger.Log("RES_LevelClearRewardList Count = " + msg.levelClearRewardMap.Count);
		// The whole reward map reference is replaced, not merged.
		LPCommon.instance._dicLevelRewardInfo = msg.levelClearRewardMap;
	}

	void OnStageOpenEnableInfo(RES_StageOpenEnableInfo msg)
	{
	}

	void OnStageOpenPriceInfo(RES_StageOpenPriceInfo msg)
	{
		NewLobbyControl.instance.OnStageOpenPriceInfo(msg);
	}

	public void RequestDailyEvent()
	{
		// Starts the daily popup step of the start-up chain, and its response is handled by
		// OnDailyEventPopup.
		REQ_DailyPopType req = new REQ_DailyPopType();
		req.nUserNo = LPCommon.instance.user._number;
		NetworkController.instance.HttpAsyncCall (req, true, false);
	}

	void OnSendPresentMail(RES_SendPresentMail msg)
	{		
		if (msg.nErrCode != 0)
		{		
			Logger.Log("OnSendPresentMail Error = " + msg.nErrCode);
			// The two already-present codes and the two coin-limit codes fall through to the
			// success path, so friendCoin is still updated. A heart overflow shows info and
			// returns, and any other code shows the generic failure and returns.
			switch((LINEPOP2_ERROR_CODE)msg.nErrCode)
			{
				case LINEPOP2_ERROR_CODE.ERR_IS_ALREADY_ITEM_PRESENT:
					break;
				case LINEPOP2_ERROR_CODE.ERR_IS_ALREADY_HEART_PRESENT:
					break;
				case LINEPOP2_ERROR_CODE.ERR_EXCEED_MAX_HEARTCOUNT:
					LPCommonShowItems.instance.SetInfo(Localization.Get("lb_error_max_heart"));
					return;
				case LINEPOP2_ERROR_CODE.ERR_EXCEED_MAX_COIN:
					break;
				case LINEPOP2_ERROR_CODE.ERR_EXCEED_DAILY_GAIN_COIN:
					break;
				default:
					LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"));
					return;
			}
		}

		Logger.Log("OnSendPresentMail type = " + (MailType)msg.nMailType + " nFriendIndex = " + msg.nFriendIndex );
		Logger.Log("nRewardFriendsCoin = " + msg.nRewardFriendsCoin);
		// friendCoin is overwritten with the server total nFriendsCoin cast to int, not increased
		// by nRewardFriendsCoin.
		LPCommon.instance.friendCoin = (int)msg.nFriendsCoin;

		switch ((MailType)msg.nMailType)
		{
			case MailType.MT_HEART_REQ:
				break;
			case MailType.MT_HEART:
				break;
			case MailType.MT_GAMEITEM:
				break;			
		}
	}
	
	void OnGetSentPresentFriends(RES_GetSentPresentFriends msg)
	{
		switch ((MailType)msg.nMailType)
		{
			case MailType.MT_HEART_REQ:
				break;
			case MailType.MT_GAMEITEM:
				break;			
		}
	}
	
	void OnFriendRanking(RES_FriendRanking msg)
	{
	}
	
	void OnGetInvitedFriends(RES_GetInvitedFriends msg)
	{
	}
	
	void SetInviteEventInfo(COMMON_PROMOTION_MASTER info)
	{
	}

	void SetWakeUpFriendEventInfo(RES_V170_WakeUpFriendsEventInfo info)
	{
	}
	
	void SetWakeUpFriendEventOpen(bool bOpen)
	{
	}
	
	void SetInviteEventOpen(bool bOpen)
	{
	}

	void SetInviteReward(int reward)
	{
	}
	
	void OnInviteFriend(RES_InviteFriend msg)
	{
	}

	void OnUserVerify(RES_V120_UserVerify msg)
	{
		if( msg.nErrCode != 0 )
		{
			Logger.Log ("RES_V120_UserVerify msg.nErrCode = " + msg.nErrCode);

			// Codes -1 and 20044 mean a login failure and 10005 means a client version that is too
			// low, and both send the player back to login. Other non-zero codes fall through to
			// the user-number check.
			if (msg.nErrCode == -1 || msg.nErrCode == 20044)
			{
				LPCommonDialog.ShowOkay(Localization.Get("cm_error_login_fail"), () => LPCommon.instance.GotoLogin());
				return;
			}
			else if (msg.nErrCode == 10005)
			{
				LPCommonDialog.ShowOkay(Localization.Get("error_version_too_low"), () => LPCommon.instance.GotoLogin());
				return;
			}
		}

		// A user number of 0 is treated as a failed login even when nErrCode is 0.
		if (msg.nUserNo == 0)
		{
			LPCommonDialog.ShowOkay(Localization.Get("cm_error_login_fail"), () => LPCommon.instance.GotoLogin());
			return;
		}

		if (msg.isNewUser)
		{
		}

		LPCommon.instance.isNewCreate = msg.isNewUser;
		
		Logger.Log ("RES_V120_UserVerify - msg.nUserNo : " + msg.nUserNo + " mid = " + msg.strMid);

		LPCommon.HasModify = msg.hasModify;

		// Friend info is cleared on each successful verify so data from an earlier session is not
		// reused.
		LPCommon.instance._dicFriendsInfo.Clear();

		NewbieDotController.Send("scene", "stamp", "loginsuccess", string.Empty);

		// 로그인 성공하면 로그인 클라이언트 버전 저장.
		NetworkProxy.instance.storage.setLoginClientVersion(NetworkController.instance._clientVersion);
		
		OnAgreeUserAgreement(); // 동의화면 스킵
	}
	
	void ShowUserAgreementPopup()
	{
		// GameObject.Find returns null if this path is missing, and reading .transform then throws
		// NullReferenceException.
		Transform anchor = GameObject.Find("UI_Popup/Camera_UI/UIControl/Anchor").transform;
		UserAgreementPopup popup = LPUtilities.InstPrefab<UserAgreementPopup>(anchor, "Prefabs/Popup/UserAgreementPopup");

		popup.ShowPopup();
		// Agreeing sends REQ_SyncLoginData through OnAgreeUserAgreement. Disagreeing quits the
		// application.
		popup.Init(new System.Action(this.OnAgreeUserAgreement), new System.Action(OnDisagreeUserAgreement));
	}

	void OnAgreeUserAgreement()
	{
		REQ_SyncLoginData req = new REQ_SyncLoginData();
		NetworkController.instance.HttpAsyncCall (req, true, false);
	}
	
	void OnDisagreeUserAgreement()
	{
		// exit app	
		Application.Quit();
	}

	public void OpenSignInPanel()
	{
		// Without network reachability, the player sees an offline dialog and no request is sent.
		if (	NetworkProxy.isNetWorkReachable() == false )
		{
			LPCommonDialog.ShowOkay(Localization.Get("offline_need_network"));
			return;
		}
		
		REQ_SignInfo req = new REQ_SignInfo();
		req.userNo = LPCommon.instance.user._number;
		NetworkController.instance.HttpAsyncCall (req, true, false);
	}

	void OnPlayLevelResult(RES_V200_PlayLevelResult msg)
	{	
		// The result popup is shown first. The lobby-return flags are set next, and EndProcessStep
		// runs last. Unlike the other result handlers, this one sets no LevelResultPopup delegate.
		GameUIControl.instance.ShowNormalLevelResultPopup (msg);
		LPCommon.instance.hasCameBackLobby = true;
		LPCommon.instance.isCompleteEvent = false;
		
		if( msg.isComplete == true )
		{
			if(LPCommon.instance.lastLevel == (long)msg.levelId)
			{
				string heartCount = (LPCommon.instance.heartCount + 1).ToString();
			}
		}

		double clearTurn = 0;
		string useItem = string.Empty;
		if (StageControl.instance)
		{
			useItem = StageControl.instance.GetUseItemForString();
			clearTurn = StageControl.instance.GetUseTime();
			Logger.Log ("clearTurn = " + clearTurn);
		}

		bool isLastLevel = false;
		if(LPCommon.instance.lastLevel == msg.levelId)
		{
			isLastLevel = true;
		}

		LPCommon.instance.EndProcessStep();
	}

	void OnPlayBonusLevelResult (RES_V200_BonusLevelResult msg)
	{
		Logger.Log("RES_V200_BonusLevelResult" + msg.lstFriendLevelScoreRanking.Count + ":" + msg.lstServerLevelScoreRanking.Count);
		GameUIControl.instance.ShowBonusLevelResultPopup (msg);
		LPCommon.instance.hasCameBackLobby = true;
		LPCommon.instance.isCompleteEvent = false;

		if (msg.isComplete)
		{
			string heartCount = (LPCommon.instance.heartCount + 1).ToString();
			LPCommon.instance.isSelectedLevelCompleted = true;
			// Both branches set the same GotoLevelLobby delegate. Completion additionally marks
			// the selected level as completed.
			PopupManager.instance.GetPopup<LevelResultPopup>().SetDelegate(()=> GotoLevelLobby(), true);
		}
		else
		{
			PopupManager.instance.GetPopup<LevelResultPopup>().SetDelegate(()=> GotoLevelLobby(), true);
		}        

		double clearTurn = 0;
		string useItem = string.Empty;
		if (StageControl.instance)
		{
			useItem = StageControl.instance.GetUseItemForString();
			clearTurn = StageControl.instance.GetUseTime();
			Logger.Log ("clearTurn = " + clearTurn);
		}

		bool isLastLevel = false;
		if(LPCommon.instance.lastLevel == msg.levelId)
		{
			isLastLevel = true;
		}

		if(msg.isComplete == true && LPCommon.instance.curStageBonusLevelReward != null)
		{
			int friendCoin = LPCommon.instance.friendCoin + (int) LPCommon.instance.curStageBonusLevelReward.rewardAmount;
			// Bonus level ids start at 10001, so 10001 gives "b1" and 10005 gives "b5".
			string stageLevel = "b" + ( ( msg.levelId - 10001 ) +1 ).ToString();
		}

		LPCommon.instance.EndProcessStep();
	}

	void OnPlayEventLevelResult (RES_V200_EventLevelResult msg)
	{		
		GameUIControl.instance.ShowEventLevelResultPopup (msg);
		LPCommon.instance.hasCameBackLobby = true;
		// The completed-level flag is cleared here, and isCompleteEvent is set to true only when
		// the event level was completed.
		LPCommon.instance.isSelectedLevelCompleted = false;

		Logger.Log ("RES_V200_EventLevelResult isComplete - " + msg.isComplete);

		if (msg.isComplete)
		{
			string heartCount = (LPCommon.instance.heartCount + 1).ToString();
			LPCommon.instance.isCompleteEvent = true;
			PopupManager.instance.GetPopup<LevelResultPopup>().SetDelegate(()=> GotoLevelLobby(), true);
		}
		else
		{
			PopupManager.instance.GetPopup<LevelResultPopup>().SetDelegate(()=> GotoLevelLobby(), true);
		}

		Logger.Log ("msg.nPlayLevel = " + msg.levelId);
		double clearTurn = 0;
		string useItem = string.Empty;
		if (StageControl.instance)
		{
			useItem = StageControl.instance.GetUseItemForString();
			clearTurn = StageControl.instance.GetUseTime();
			Logger.Log ("clearTurn = " + clearTurn);
		}

		bool isLastLevel = false;
		if(LPCommon.instance.lastLevel == msg.levelId)
		{
			isLastLevel = true;
		}

		if(msg.clearRewardType != 0)
		{
			int rewardType = (int)msg.clearRewardType;
		}

		LPCommon.instance.EndProcessStep();
	}
	
	void OnPlayEveryDayLevelResult (RES_PlayDailyLevelLevelResult msg)
	{
		if (msg.resultCode != 0)
		{
			Logger.Log ("RES_DailyLevelLevelStart msg.resultCode = " + msg.resultCode);
			// Each daily-level error shows its own message and returns before any result popup or
			// flag change.
			switch ((LINEPOP2_ERROR_CODE)msg.resultCode)
			{
				case LINEPOP2_ERROR_CODE.ERR_DAILY_LEVEL_TIME_OVER:
						LPCommonDialog.ShowOkay(Localization.Get("lb_everyday_notopen_time"));
					break;
				case LINEPOP2_ERROR_CODE.ERR_NOT_ENOUGH_COIN:
					LPCommonShowItems.instance.SetInfo(Localization.Get("lobby_shortage_of_coin"));
					break;
				case LINEPOP2_ERROR_CODE.ERR_NOT_ENOUGH_RUBY:
					LPCommonDialog.ShowOkay(Localization.Get("lobby_shortage_of_ruby"), ()=>{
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
		// The collect pack is initialised before the result popup is shown.
		GameUIControl.instance.background.GetCollectPack().Initialize();
		GameUIControl.instance.ShowEveryDayLevelResultPopup (msg);

		
		if (msg.isComplete)
		{
			LPCommon.instance.isSelectedLevelCompleted = true;
			PopupManager.instance.GetPopup<LevelResultPopup>().SetDelegate(()=> GotoLevelLobby(), true);
		}
		else
		{
			PopupManager.instance.GetPopup<LevelResultPopup>().SetDelegate(()=> GotoLevelLobby(), true);
		}
		
		LPCommon.instance.hasCameBackLobby = true;
		LPCommon.instance.isCompleteEvent = false;

		double clearTurn = 0;
		string useItem = string.Empty;
		if (StageControl.instance)
		{
			useItem = StageControl.instance.GetUseItemForString();
			clearTurn = StageControl.instance.GetUseTime();
			Logger.Log ("clearTurn = " + clearTurn);
		}
		
		bool isLastLevel = false;
		if(LPCommon.instance.lastLevel == msg.levelId)
		{
			isLastLevel = true;
		}

		LPCommon.instance.EndProcessStep();
	}

	void OnRubyShopList (RES_GetRubyGoodsList msg)
	{		
		// The whole ruby goods list is passed to the lobby UI for display.
		_lobbyUIControl.ShowRubyShopPopup(msg);
	}
	#endregion
}
