/*
 * Serves game requests either by building local responses from LocalStorage or by sending them to
 * the server through NetworkController. Offline handlers named "Offline" plus a request name, and
 * online handlers named "Online" plus a response name, are found by reflection. Offline handlers
 * compute results from stored assets, inventory and stage data, and write local logs that are
 * later uploaded by an offline-data sync request. Online handlers copy server values into storage.
 * Heart regeneration, time-based heart and move-buff timers are kept as tick-count deadlines,
 * mirrored to storage as Unix millisecond timestamps, and are recovered lazily on first read.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System;
using System.Net.Sockets;

using RENVIVIA;
using System.Net.NetworkInformation;
using System.Net;

public class NetworkProxy : MonoBehaviour {
	/// <summary>
	/// Seconds needed to regenerate one heart (30 minutes), used by processHeartRecovery and as the
	/// default regeneration timer.
	/// </summary>
	private const int c_heartRecoveryTime = 1800;
	private const int c_onehourRecoveryTime = 3600;

	private const long maxPing = 30000;

	/// <summary>
	/// Static network-state flags. setGrowthyOffline copies the reachability flag into
	/// lastNetWorkReachable, and Update reads the other flags to decide whether a stage result must
	/// be re-requested.
	/// </summary>
	private static bool lastNetWorkReachable;
	private static bool _isWeakNetWork;
	private static bool _isReconnect;
	private static bool isNeedSendREQMessage;

	public static NetworkProxy instance;
	private LocalStorage _storage;
	/// <summary>
	/// Set when a request is handled locally, and cleared when one goes online; while set, Update
	/// runs heart regeneration every frame.
	/// </summary>
	private bool _needLocalUpdate;

	/// <summary>
	/// Despite its name, this is the delay and interval in seconds of the periodic SaveStorage call
	/// scheduled by the storage getter.
	/// </summary>
	const float reconnectTime = 5;

	/// <summary>
	/// Callbacks waiting for the offline-data sync in flight; created on demand, and set back to
	/// null once the sync response has run them all.
	/// </summary>
	private List<IMessageSyncCallback> syncCallback = null;
	private bool _isSynchronising = false;

	private List<long> pings = new List<long>();

	/// <summary>
	/// Local login bundle: inventory, friend coins, ruby, a time sync stamped with the local Unix
	/// time in milliseconds, and an empty login result.
	/// </summary>
	public RENVIVIA.IMessage[] OfflineREQ_SyncLoginData(REQ_SyncLoginData req) {
		RES_TimeSync time = new RES_TimeSync();
		time.serverTimeStamp = getUnixTimeStamp();
		
		return new IMessage[] { GenRES_UserInven(), 
									GetFriendCoin(), GetRuby(), 
									time,
									new RES_SyncLoginData() };
	}

	/// <summary>
	/// In time-based mode the server's remaining seconds drive the time-based heart timer;
	/// otherwise they drive regeneration, and the time-based timer is zeroed.
	/// </summary>
	public void OnlineRES_RefreshHeart(RES_RefreshHeart res) {
		storage.setAsset(CommonRewardType.CRT_HEART, res.heart);
		this.isTimeBaseHeartEnabled = res.isTimeBaseHeartEnabled;

		if(res.isTimeBaseHeartEnabled) {
			heartInfiniteTime = (int) res.heartRemainSecs;
		} else {
			heartInfiniteTime = 0;
			heartRemainSecs =   (int) res.heartRemainSecs;
		}
	}

	public void OnlineRES_RefreshMoveBuff(RES_RefreshMoveBuff res) {	
		moveBuffRemainTime=(int)res.moveBuffRemainMills;
	}


	public RENVIVIA.IMessage[] OfflineREQ_UserInven(REQ_UserInven req) {
	    return new IMessage[] { GenRES_UserInven() };
	}

	/// <summary>
	/// Converts every stored inventory entry into a Reward keyed by its reward type, using the
	/// remaining count as the amount.
	/// </summary>
	private  RES_UserInven GenRES_UserInven() {
	RES_UserInven res = new RES_UserInven();

	Dictionary<CommonRewardType, USER_ITEM> userItemMap = storage.getUserItemMap();
	foreach(var pair in userItemMap) {
		Reward reward = new Reward();
		reward.rewardType = pair.Value.nItemType;
		reward.rewardAmount = pair.Value.nRemainCount;
		
		res.rewardDic.Add(pair.Key, reward);
	}

	return res;
}

public void OnlineRES_UserInven(RES_UserInven res)
{
	foreach (var pair in res.rewardDic) {
		storage.saveInventoryItem(pair.Value.rewardType, (int)pair.Value.rewardAmount);
	}
}

public void OnlineRES_RefreshInven(RES_RefreshInven res)
{
	foreach (var pair in res.rewardDic) {
		storage.saveInventoryItem(pair.Value.rewardType, (int)pair.Value.rewardAmount);
	}
}

/// <summary>
/// Fails with an error code when the item count is below the requested number. Otherwise it
/// consumes the items and returns the result, an inventory refresh with the count lowered by the
/// amount used, and for special items an extra heart or move-buff refresh. Example: 3 items, using
/// 1, reports 2 left.
/// </summary>
public RENVIVIA.IMessage[] OfflineREQ_UseInven(REQ_UseInven req) {
	RES_UseInven res=new RES_UseInven();

	int currentCount = storage.getInvenItemCount(req.rewardID);

	if(currentCount<req.num) {
		res.nErrCode=20021;	// RES_ERR_ITEM_NOT_ENOUGH
		return new RES_UseInven[]{res};
	}

	processUseItem(req.rewardID, req.num);

	RES_RefreshInven refreshInven = new RES_RefreshInven();
	Reward item = new Reward();
	item.rewardType = req.rewardID;
	item.rewardAmount = (uint)(currentCount-req.num);
	refreshInven.rewardDic.Add(item.rewardType, item);

	// The one- and two-hour time-based heart items restart the time-based heart timer at 3600 or
	// 7200 seconds, while the move-buff items set the buff in milliseconds (3600*1000 or
	// 7200*1000).
	if (req.rewardID == CommonRewardType.CRT_TIMEBASE_FREEHEART_1HOUR) {
		RES_RefreshHeart refreshHeart = new RES_RefreshHeart();
		refreshHeart.heart = (short)LPCommon.instance.heartCount;
		refreshHeart.heartRemainSecs = c_onehourRecoveryTime;
		refreshHeart.isInfiniteHeartEnabled = false;
		refreshHeart.isTimeBaseHeartEnabled = true;

		heartInfiniteTime = c_onehourRecoveryTime;

		return new IMessage[] { res, refreshInven, refreshHeart };
	}
	else if(req.rewardID == CommonRewardType.CRT_TIMEBASE_FREEHEART_2HOUR) {
		RES_RefreshHeart refreshHeart = new RES_RefreshHeart();
		refreshHeart.heart = (short)LPCommon.instance.heartCount;
		refreshHeart.heartRemainSecs = 7200;
		refreshHeart.isInfiniteHeartEnabled = false;
		refreshHeart.isTimeBaseHeartEnabled = true;

		heartInfiniteTime = 7200;
		return new IMessage[] { res, refreshInven, refreshHeart };
	}
	else if(req.rewardID == CommonRewardType.CRT_MOVE_BUFF_FREE_1HOUR) {
		RES_RefreshMoveBuff refreshMoveBuff = new RES_RefreshMoveBuff();
		refreshMoveBuff.moveBuffRemainMills = 3600 * 1000;

		moveBuffRemainTime=3600*1000;
		return new IMessage[] { res, refreshInven, refreshMoveBuff };
	}
	else if(req.rewardID == CommonRewardType.CRT_MOVE_BUFF_FREE_2HOUR) {
		RES_RefreshMoveBuff refreshMoveBuff = new RES_RefreshMoveBuff();
		refreshMoveBuff.moveBuffRemainMills = 7200 * 1000;

		moveBuffRemainTime=7200*1000;
		return new IMessage[] { res, refreshInven, refreshMoveBuff };
	}
	else if(req.rewardID == CommonRewardType.CRT_HEART) {
		RES_RefreshHeart refreshHeart = new RES_RefreshHeart();
		refreshHeart.heart = (short)(LPCommon.instance.heartCount+1);
		refreshHeart.heartRemainSecs = LPCommon.instance.remainingForHeart;
		refreshHeart.isInfiniteHeartEnabled = LPCommon.instance.isInfiniteHeartEnabled;
		refreshHeart.isTimeBaseHeartEnabled = LPCommon.instance.isTimeBaseHeartEnabled;

		LocalBaseLog log = appendAsset(CommonRewardType.CRT_HEART, 1);
		if(log != null) {
			storage.saveUserLog(log);
		}
		return new IMessage[] { res, refreshInven, refreshHeart };
	}
	return new IMessage[] { res, refreshInven};
}


/// <summary>
/// Only answers with stored CDN, share-pool and script versions when the client version stored at
/// the last login equals the running client version; otherwise it returns errCode -1.
/// </summary>
public RENVIVIA.IMessage[] OfflineREQ_GetConnectedUrl_V236(REQ_GetConnectedUrl_V236 req) {
	RES_GetConnectedUrl_V236 res = new RES_GetConnectedUrl_V236();

	string loginClientVersion = storage.getLoginClientVersion();
	if ( loginClientVersion != NetworkController.instance._clientVersion) {
		res.errCode = -1;
	} else {
	    res.url = storage.getCDNVersion();
	    res.sharePoorUrl = storage.getSharePoolUrl();
	    res.luaVersion = storage.getLuaScriptsVersion();
	}

	return new RES_GetConnectedUrl_V236[]{res};
}

/// <summary>
/// Starts from a failed result and only succeeds when a last user id is stored and that user's
/// verify data loads. The login log is written whenever a last user id exists, even if the verify
/// data is missing.
/// </summary>
public RENVIVIA.IMessage[] OfflineREQ_V120_UserVerify(REQ_V120_UserVerify req) {
	RES_V120_UserVerify res = new RES_V120_UserVerify();
	res.nErrCode = -1;	// 로그인 실패
	res.nUserNo = 0;

	//로그인 유저가 있는지 검사
	long recentUserId = storage.getLastUserId();
	if (recentUserId != 0) {
		storage.LoadUserConfig(recentUserId);
		bool existUser = storage.loadUserVerfity(res);
		if (existUser) {
			res.nErrCode = 0;
			res.nUserNo = recentUserId;
			res.nLastUnlockStage = (short)storage.getLastUnlockStage();

			LPCommon.instance.SetUserProfile(res);
		}

		//해당 유저 로그인 로그 수집
		LocalLoginLog log = new LocalLoginLog();
		log.strMid = req.strMid;
		log.strAppId = req.strAppId;
		log.strDevice = req.strDevice;
		log.strOs = req.strOs;
		log.strMac = req.strMac;
		log.time = TimeManager.instance.getLocalTime();
		storage.saveUserLog(log);
	}

	return new RES_V120_UserVerify[]{res};
}

/// <summary>
/// Receives the callback itself because it may defer it. When local data still needs syncing, the
/// heart is regenerated first and a forced sync is started; the callback then runs when the sync
/// response arrives, so the early return must skip callback.Exec here.
/// </summary>
public void OnlineRES_V120_UserVerify(RES_V120_UserVerify res, IMessageSyncCallback callback) {
	if (res.nErrCode == 0 && res.nUserNo != 0) {
		LPCommon.instance.SetUserProfile(res);
		storage.saveLastUserId(res.nUserNo);
		storage.LoadUserConfig(res.nUserNo);
		storage.saveUserVerify(res);

		if(storage.needSynchronize()) {
			processHeartRecovery();
			SynchronizeData(callback, true);
			return;
		}
		else {
			// No pending local changes, so the dirty state is cleared instead of syncing.
			storage._userFile.clearDirtyFlag();
			LPCommon.isClearData = false;
		}

	} else {
		// A failed login only logs the error code, user number, mid and name; the callback still
		// runs below.
		Debug.LogError(string.Format("登录失败！errCode:{0} userNo:{1} mid:{2} name:{3}", res.nErrCode, res.nUserNo, res.strMid, res.name));
	}

	callback.Exec();
}

public void OnlineRES_MaxChapter(RES_MaxChapter res) {
	storage.saveMaxChapter(res);
}

/// <summary>
/// Applies the server's move-buff milliseconds and heart timers the same way as
/// OnlineRES_RefreshHeart, then persists the rest of the asset data.
/// </summary>
public void OnlineRES_V190_AssetSync(RES_V190_AssetSync res) {
    // 시간제 하트 사용자의 경우 서버에서 잘못된 하트잔여 시간값을 사용자에게 보내주고 
    // 또 이를 로컬 TimeRemain값으로 사용자가 잘못 사용하여 
    // 하트 회복시점이 밀리거나 부풀어 오르는 버그를 수정
    moveBuffRemainTime=(int)res.moveBuffRemainMills;
    isTimeBaseHeartEnabled = res.isTimeBaseHeartEnabled;

    if(res.isTimeBaseHeartEnabled) {
        heartInfiniteTime = (int) res.heartRemainSecs;
    } else {
        heartInfiniteTime = 0;
        heartRemainSecs =   (int) res.heartRemainSecs;
    }
	storage.saveAssetInfo(res);
}

public void OnlineRES_RefreshFriendCoin(RES_RefreshFriendCoin res) {
	storage.setAsset(CommonRewardType.CRT_FRIEND_COIN, res.friendCoin);
}

public void OnlineRES_RefreshRuby(RES_RefreshRuby res) {
	storage.setAsset(CommonRewardType.CRT_RUBY, res.ruby);
}

public void OnlineRES_V1_ReceivePresentInMailBox(RES_V1_ReceivePresentInMailBox res) {
	storage.saveMailBoxAssetInfo(res);
}

public void OnlineRES_UserStageLobbyInfo_v244(RES_UserStageLobbyInfo_v244 res) {
	storage.saveStageLobbyInfo(res);
}
public void OnlineRES_LevelClearRewardList(RES_LevelClearRewardList res) {
	storage.saveLevelClearRewardList(res);
}
public void OnlineRES_StageOpenPriceInfo(RES_StageOpenPriceInfo res) {
	storage.saveStageOpenPriceInfo(res);
}
public void OnlineRES_ItemSync(RES_ItemSync res) {
	storage.saveItemSync(res);
}

public RENVIVIA.IMessage[] OfflineREQ_V190_AssetSync(REQ_V190_AssetSync req) {
	return new RES_V190_AssetSync[]{getAssetSync()};
}

public RENVIVIA.IMessage[] OfflineREQ_NoviceGuide(REQ_NoviceGuide req) {
	RES_NoviceGuide res = new RES_NoviceGuide();
	res.error = 0; // SUCCCESS
	return new RES_NoviceGuide[]{res};
}
public RENVIVIA.IMessage[] OfflineREQ_V236_ActivityInfo(REQ_V236_ActivityInfo req) {
	RES_V220_ActivityInfo res = new RES_V220_ActivityInfo();
	res.lstCount = 0;	// 진행중인 정보가 없음
	return new RES_V220_ActivityInfo[]{res};
}

public RENVIVIA.IMessage[] OfflineREQ_OfflineDataSync(REQ_OfflineDataSync req) {
	RES_OfflineDataSync res = new RES_OfflineDataSync();
	res.nErrorCode = 0;
	return new RES_OfflineDataSync[]{res};
}


/// <summary>
/// Assembles the full lobby response from stored max chapter, assets, stage lobby info, level
/// rewards and stage open prices, plus fixed placeholder event, coupon, payment and activity
/// messages.
/// </summary>
public RENVIVIA.IMessage[] OfflineREQ_UserStageLobbyInfo_v244(REQ_UserStageLobbyInfo_v244 req) {
	List<IMessage> messageLs = new List<IMessage> ();

	RES_MaxChapter resMaxChapter = new RES_MaxChapter();
	this.storage.loadMaxChapter(resMaxChapter);
	messageLs.Add(resMaxChapter);

	messageLs.Add (getAssetSync());
	RES_UserStageLobbyInfo_v244 message = new RES_UserStageLobbyInfo_v244();
	storage.loadUserStageLobbyInfo(message);
	
	messageLs.Add (message);
	messageLs.Add (getEventStatus ());
	RES_LevelClearRewardList resLevelReward = new RES_LevelClearRewardList();
	storage.loadLevelClearRewardList(resLevelReward);
	messageLs.Add (resLevelReward);

	RES_StageOpenPriceInfo resStageOpenPrice = new RES_StageOpenPriceInfo();
	storage.loadStageOpenPriceInfo(resStageOpenPrice);
	messageLs.Add (resStageOpenPrice);

	RES_V1_CouponEnable resCouponEnable = new RES_V1_CouponEnable ();
	resCouponEnable.isCouponEnable = false;
	messageLs.Add (resCouponEnable);

	RES_V170_EventDataSync resEventData = new RES_V170_EventDataSync ();
	messageLs.Add (resEventData);

	RES_FirstPaymentRewardInfo resFirstPayment = new RES_FirstPaymentRewardInfo ();
	messageLs.Add (resFirstPayment);

	RES_ActivityStatus resActivityStatus = new RES_ActivityStatus ();
	resActivityStatus.bugState = false;
	resActivityStatus.CDKeyState = false;
	messageLs.Add (resActivityStatus);


	// The newbie stamp message is added only when the login was not an offline login.
	if (LPCommon.IsOfflineLogin == false) { //Offline mode doesn't use event
		RES_V170_NewbieStamp resWelcome = new RES_V170_NewbieStamp();
		resWelcome.hasShow = LPCommon.instance.welcomeShow;
		resWelcome.firstLogin = LPCommon.FirstOpenWelcome;
		messageLs.Add (resWelcome);
	}

		
	return messageLs.ToArray ();
}

public RENVIVIA.IMessage[] OfflineREQ_V170_EventStageInfo(REQ_V170_EventStageInfo req) {
	RES_V170_EventStageInfo res = new RES_V170_EventStageInfo();

	res.eventStageSeq = 0;
	res.isJoined = false;
	res.hasDivision = false;
	res.beginDateTime = 0;
	res.endDateTime = 0;


	return new IMessage[]{res};
}

public RENVIVIA.IMessage[] OfflineREQ_V170_EventStageLobbyInfo(REQ_V170_EventStageLobbyInfo req) {
	RES_V170_EventStageLobbyInfo res = new RES_V170_EventStageLobbyInfo();

	res.remainTimeMills = 0;
	res.myRanking = 0;
	res.myPoint = 0;
	res.hasDivision = false;
	res.myDivisionId = 0;

	return new IMessage[]{res};
}

public RENVIVIA.IMessage[] OfflineREQ_NoticeList(REQ_NoticeList req) {
	RES_NoticeList res = new RES_NoticeList();
	return new IMessage[]{res};
}

public RENVIVIA.IMessage[] OfflineREQ_DailyPopType(REQ_DailyPopType req) {
	RES_DailyPopType res = new RES_DailyPopType();
	return new IMessage[]{res};
}

public void OnlineRES_GameDataSync(RES_GameDataSync res) {
	storage.saveGameDataSync(res);
}

public RENVIVIA.IMessage[] OfflineREQ_GameDataSync(REQ_GameDataSync req) {
	
	RES_GameDataSync res = new RES_GameDataSync();
	storage.loadGameDataSync(res);

	return new RES_GameDataSync[]{res};
}

/// <summary>
/// Server time offline is the local Unix time in milliseconds from getUnixTimeStamp.
/// </summary>
public RENVIVIA.IMessage[] OfflineREQ_ServerTime(REQ_ServerTime req) {

	RES_ServerTime res = new RES_ServerTime();
	res.serverTime = getUnixTimeStamp();
	return new RES_ServerTime[]{res};
}


/// <summary>
/// The server's remaining seconds restart the local heart regeneration timer before the play data
/// is stored.
/// </summary>
public void OnlineRES_PlayLevelMain(RES_PlayLevelMain res) {
	heartRemainSecs = (int)res.nRemainSec;

	storage.savePlayLevelMain(res);
}


/// <summary>
/// Reports the current local heart count and regeneration seconds; the seconds are cast to ushort
/// for the message.
/// </summary>
public RENVIVIA.IMessage[] OfflineREQ_PlayLevelMain(REQ_PlayLevelMain req) {
	List<IMessage> messageLs = new List<IMessage> ();

	messageLs.Add (getEventStatus ());

	RES_PlayLevelMain result = new RES_PlayLevelMain ();
	result.nErrCode = 0;
	result.nPlayLevel = req.nPlayLevel;
	result.nRemainSec = (ushort)this.heartRemainSecs;
	result.nHeart = (ushort)storage.getAsset (CommonRewardType.CRT_HEART);
	messageLs.Add(result);

	return messageLs.ToArray ();
}
public RENVIVIA.IMessage[] OfflineREQ_V200_WeeklyMissionStatus(REQ_V200_WeeklyMissionStatus req) {
	RES_V200_WeeklyMissionStatus res = new RES_V200_WeeklyMissionStatus ();
	res.endTimeMills = 0;
	res.rewardTypeId = CommonRewardType.NONE;
	res.rewardAmount = 0;
	return new IMessage [] { res };
}

/// <summary>
/// Checks run in order, and the first failure returns only the result: no hearts in regular mode
/// (20019), then any equipped item with zero count (20021), then an unknown stage (-1). Only a full
/// pass also appends the event status.
/// </summary>
public RENVIVIA.IMessage[] OfflineREQ_V180_LevelStart(REQ_V180_LevelStart req) {
	List<IMessage> messageLs = new List<IMessage> ();

	RES_V180_LevelStart result = new RES_V180_LevelStart ();
	// 1. 하트 체크
	if (!this.isTimeBaseHeartEnabled && this.storage.getAsset (CommonRewardType.CRT_HEART) <= 0) {
		// 시간제 하트 확인
		int heartItemCount = this.storage.getItemCount (CommonRewardType.CRT_HEART);
		if (heartItemCount <= 0) {
			result.resultCode = 20019;
			messageLs.Add (result);
			return messageLs.ToArray ();
		}
	}

	// 2. 보유한 아이템 체크
	bool isHasAllItem = true;
	foreach (CommonRewardType item in req.equippedItemIdList) {
		if (this.storage.getItemCount (item) <= 0) {
			isHasAllItem = false;
			break;
		}
	}
	if (isHasAllItem == false) {
		result.resultCode = 20021;
		messageLs.Add (result);
		return messageLs.ToArray ();
	}

	// 4. 응답 생성
	Dictionary<string, object> stageSeq = LPCommon.instance.GetStage ((int)req.levelId - 1);
	if (stageSeq == null) {
		result.resultCode = -1;
		messageLs.Add (result);
		return messageLs.ToArray ();
	}


	result.resultCode = 0;
	result.txId = 0;
	result.levelId = req.levelId;
	result.turnCount = Convert.ToUInt32 (stageSeq ["turn"]);
	result.failCount = 0;
	result.goldenTimeBonus = 0;
	result.itemTypeId = CommonRewardType.NONE;
	result.equippedItemIdList = new List<CommonRewardType> (req.equippedItemIdList.ToArray ());
	messageLs.Add (result);

	// 5. 이벤트 처리

	if (result.resultCode == 0) {
		messageLs.Add (getEventStatus ());
	}

	return messageLs.ToArray ();
}
/// <summary>
/// Consumes one heart (unless time-based hearts are active) and one of each bought item, then
/// reports assets, one inventory refresh per bought item with its new count, and the result with
/// the remaining hearts.
/// </summary>
public RENVIVIA.IMessage[] OfflineREQ_V1_PlayChargeHeartAndItem(REQ_V1_PlayChargeHeartAndItem req) {
	// 1. 하트 체크
	processEnterStage (req.buyGameItemCodeList, req.nPlayLevel);
	List<IMessage> messageLs = new List<IMessage> ();
	messageLs.Add (getAssetSync ());

	foreach (CommonRewardType rewardType in req.buyGameItemCodeList) {
		RES_RefreshInven refreshInven = new RES_RefreshInven();
		Reward reward = new Reward();
		reward.rewardType = rewardType;
		reward.rewardAmount = (uint)storage.getItemCount(rewardType);
		refreshInven.rewardDic.Add(reward.rewardType, reward);
		messageLs.Add (refreshInven);
	}

	RES_V1_PlayChargeHeartAndItem res = new RES_V1_PlayChargeHeartAndItem ();
	res.nPlayLevel = req.nPlayLevel;
	res.nHeart = (short)storage.getAsset (CommonRewardType.CRT_HEART);
	messageLs.Add (res);

	return messageLs.ToArray ();
}
public RENVIVIA.IMessage[] OfflineREQ_V130_GetGameGoodsListByItemType(REQ_V130_GetGameGoodsListByItemType req) {
	RES_V130_GetGameGoodsListByItemType res = new RES_V130_GetGameGoodsListByItemType ();
	res.itemType = req.itemType;
	res.discountEventId = string.Empty;
	res.bonusEventId = string.Empty;
	return new IMessage[] { res };
}

public RENVIVIA.IMessage[] OfflineREQ_RubyPromotionPopup(REQ_RubyPromotionPopup req) {
	RES_RubyPromotionPopup res = new RES_RubyPromotionPopup ();
	res.promotionPopupType = 0;
	res.expireDate = 0;
	return new IMessage[] { res };
}

/// <summary>
/// The inventory refresh is returned even on failure, then carrying the unchanged count.
/// </summary>
public RENVIVIA.IMessage[] OfflineREQ_UseGameInven(REQ_UseGameInven req) {
	RES_UseGameInven res = new RES_UseGameInven ();
	if (storage.getItemCount (req.rewardID) < req.num) {
		res.nErrCode = 20021;
	} else {
		processUseItem (req.rewardID, req.num);
		res.nErrCode = 0;
		res.usedRewardId = req.rewardID;
	}

	RES_RefreshInven refreshInven = new RES_RefreshInven();
	Reward item = new Reward();
	item.rewardType = req.rewardID;
	item.rewardAmount = (uint)storage.getItemCount (req.rewardID);
	refreshInven.rewardDic.Add(item.rewardType, item);


	return new IMessage[] { res, refreshInven };

}
public void OnlineRES_UseGameInven(RES_UseGameInven res) {
	storage.saveUseGameItem(res);
}
public RENVIVIA.IMessage[] OfflineREQ_V130_BuyGameItemGoods(REQ_V130_BuyGameItemGoods req) {
	RES_V130_BuyGameItemGoods res = new RES_V130_BuyGameItemGoods ();
	res.nErrCode = -1;

	return new IMessage[] { res };
}

public void OnlineRES_V130_BuyGameItemGoods(RES_V130_BuyGameItemGoods res) {
	storage.saveBuyGameItemGoods(res);
}

/// <summary>
/// Giving up is recorded as a stage finish with medal 0 and score -1; changeStage clamps the score
/// to 0 and stores nothing, but the level log is still saved.
/// </summary>
public RENVIVIA.IMessage[] OfflineREQ_V200_GiveUp(REQ_V200_GiveUp req) {
	processFinishStage((int)req.levelNo, 0, -1, req.inGameStat);

	RES_V200_GiveUp res = new RES_V200_GiveUp ();
	res.resultCode = 0;

	return new RES_V200_GiveUp[]{ res };
}

/// <summary>
/// Records the result locally, echoes the request fields with result code 0, and appends an asset
/// sync so hearts reclaimed by processFinishStage are reported.
/// </summary>
public RENVIVIA.IMessage[] OfflineREQ_V200_PlayLevelResult(REQ_V200_PlayLevelResult req) {
	List<IMessage> messageLs = new List<IMessage> ();

	processFinishStage((int)req.levelId, req.medal, (int)req.score, req.inGameStat);

	RES_V200_PlayLevelResult res = new RES_V200_PlayLevelResult ();
	res.resultCode = 0;
	res.levelId = req.levelId;
	res.isComplete = req.isComplete;
	res.score = req.score;
	res.medal = req.medal;
	res.isItemConsumeOnLevelStart = req.isItemConsumeOnLevelStart;
	messageLs.Add (res);
	messageLs.Add (getAssetSync ());

	return messageLs.ToArray ();
}

public void OnlineRES_V200_PlayLevelResult(RES_V200_PlayLevelResult res) {
	storage.savePlayLevelResult(res);
}
public RENVIVIA.IMessage[] OfflineREQ_V220_MessageList(REQ_V220_MessageList req) {
	RES_V220_MessageList res = new RES_V220_MessageList();
	res.resultCode = 0;
	return new IMessage[] { res };
}

public RENVIVIA.IMessage[] OfflineREQ_GetStageOpenFriendHelpTimes(REQ_GetStageOpenFriendHelpTimes req) {
	IMessage[] message = new IMessage[1];

	RES_GetStageOpenFriendHelpTimes resStageOpenFriendHelpTimes = new RES_GetStageOpenFriendHelpTimes();
	resStageOpenFriendHelpTimes.nUnlockStage = req.nUnlockStage;
	message[0] = resStageOpenFriendHelpTimes;

	return message;
}

/// <summary>
/// Validates in order: a price list must exist for the stage, the stage must be exactly one past
/// the last unlocked one, a price must exist for the chosen money type, and the user must hold
/// enough ruby (type 1) or friend coins (type 2). Example: last unlocked 4 accepts only a request
/// for stage 5.
/// </summary>
public RENVIVIA.IMessage[] OfflineREQ_StageOpen(REQ_StageOpen req) {
	List<IMessage> messageLs = new List<IMessage> ();
	
	RES_StageOpen result = new RES_StageOpen();
	result.nOpenMoneyType = req.nOpenMoneyType; 
	result.nUnlockStage = req.nUnlockStage;

	int consumeValue = -1;

	STAGE_OPEN_PRICEINFO_LIST stageOpenPrice = storage.getStageOpenPrice ((ushort)(req.nUnlockStage - 1));
	if (stageOpenPrice == null) {
		result.nErrCode = -1;
	} else if (req.nUnlockStage != storage.getLastUnlockStage () + 1) { //먼저푼 스테이지 보다, 내가보낸 스테이지가 크면 에러
		result.nErrCode = -1;
	} else {
		foreach (STAGE_OPEN_PRICEINFO priceInfo in stageOpenPrice.stageOpenPrice) {
			if (priceInfo.nMoneyType == req.nOpenMoneyType) {
				consumeValue = priceInfo.nPrice;
				break;
			}
		}

		if (consumeValue < 0) {
			result.nErrCode = -1;
		} else {
			int userRuby = this.storage.getAsset (CommonRewardType.CRT_RUBY);
			int userCoin = this.storage.getAsset (CommonRewardType.CRT_FRIEND_COIN);
			if (req.nOpenMoneyType == 1 && userRuby < consumeValue) {
				result.nErrCode = 20018;
			} 
			else if (req.nOpenMoneyType == 2 && userCoin < consumeValue) {
				result.nErrCode = 20020;
			}
		}
	}

	// Reached only if no check above set an error code, so nErrCode still reads 0. The next level
	// is one past the first level of the last unlocked stage, read before processUnlockStage
	// raises that stage.
	if (result.nErrCode == 0) {
		HorizontalStageData lastStageData = HorizontalStageController.instance.GetStageData (this.storage.getLastUnlockStage () - 1);
		int nextLevel = lastStageData.lstLevel [0].level + 1;
		CommonRewardType commonRewardType = (req.nOpenMoneyType == 1) ? CommonRewardType.CRT_RUBY : CommonRewardType.CRT_FRIEND_COIN;
		// The money type is passed on as an unlock requirement type, and processUnlockStage
		// deducts only for its KEY and RUBY cases.
		processUnlockStage ((ChapterUnlockRequirementType)result.nOpenMoneyType, consumeValue, nextLevel);

		messageLs.Add (getAssetSync ());
	}

	messageLs.Add (result);
	return messageLs.ToArray ();
}

public void OnlineRES_StageOpen(RES_StageOpen res) {
	storage.saveStageOpen(res);
}
public void OnlineRES_MapRewardReceiveStatus(RES_MapRewardReceiveStatus res) {
	storage.saveBonusLevelRewardMap(res.rewardMap);
	storage.saveBonusLevelRewardStatusMap(res.receiveStatusMap);
}



public RENVIVIA.IMessage[] OfflineREQ_UserLogout(REQ_UserLogout req) {
	List<IMessage> messageLs = new List<IMessage> ();


	return messageLs.ToArray ();
}

/// <summary>
/// In time-based mode the reported remaining seconds come from the time-based heart timer,
/// otherwise from the regeneration timer. Reading isTimeBaseHeartEnabled can switch that mode off
/// once its timer has run out.
/// </summary>
private RES_V190_AssetSync getAssetSync() {
	RES_V190_AssetSync res = new RES_V190_AssetSync();
	res.heart = storage.getAsset(CommonRewardType.CRT_HEART);
	res.mailCount = 0;

	if(isTimeBaseHeartEnabled) {
		res.heartRemainSecs = heartInfiniteTime;
	} else {
		res.heartRemainSecs = heartRemainSecs;
	}
	
	res.isInfiniteHeartEnabled = false;
	res.isTimeBaseHeartEnabled = this.isTimeBaseHeartEnabled;
	res.moveBuffRemainMills = moveBuffRemainTime;
	res.friendReqCount = 0;
	res.activityCount = 0;
	return res;
}

private RES_RefreshFriendCoin GetFriendCoin() {
	RES_RefreshFriendCoin res = new RES_RefreshFriendCoin();
	res.friendCoin = this.storage.getAsset(CommonRewardType.CRT_FRIEND_COIN);
	return res;
}

private RES_RefreshRuby GetRuby() {
	RES_RefreshRuby res = new RES_RefreshRuby();
	res.ruby = this.storage.getAsset(CommonRewardType.CRT_RUBY);
	return res;
}

private RES_RefreshHeart GetHeart() {
	RES_RefreshHeart res = new RES_RefreshHeart();
	res.heart = (short)this.storage.getAsset(CommonRewardType.CRT_HEART);
	res.heartRemainSecs = this.heartRemainSecs;
	res.isInfiniteHeartEnabled = LPCommon.instance.isInfiniteHeartEnabled;
	res.isTimeBaseHeartEnabled = this.isTimeBaseHeartEnabled;
	return res;
}

private RES_V160_EventStatus getEventStatus() {
	RES_V160_EventStatus res = new RES_V160_EventStatus();
	res.isEnableCashBackEvent = false;
	res.isEnableItemDiscountEvent = false;
	res.isEnableItemBonusEvent = false;
	res.isEnableOvenChanceEvent = false;
	res.isEnableOvenDiscountEvent = false;
	res.isEnableHeartDiscountEvent = false;
	res.isEnableHeartTimeGoodsEvent = false;
	res.isEnableLinePOPCollaboEvent = false;
	return res;
}


private static bool  _isNetWorkReachable = true;
/// <summary>
/// As written this returns false, so SendRequest takes the local branch and CheckOfflineAndShowHint
/// shows its hint.
/// </summary>
public static bool isNetWorkReachable () {
	return false;
}

/// <summary>
/// Publishes this component as the static instance used by other scripts.
/// </summary>
private void Awake() {
	instance = this;
}

public void StartHttpCheck()
{
	pings.Clear();
}


public void CloseNet()
{
}
public void CloseNet2()
{
}
/// <summary>
/// Only mirrors the current reachability flag into the last-known flag; exceptions are logged, not
/// rethrown.
/// </summary>
public static void setGrowthyOffline() {
	try {
		if(lastNetWorkReachable != _isNetWorkReachable) {
			lastNetWorkReachable = _isNetWorkReachable;
		}
	}
	catch(Exception e) {
		Logger.Log("setGrowthyOffline"+e.ToString());
	}
}

/// <summary>
/// Opens a TCP connection to a fixed host on port 80; the constructor connects synchronously, and
/// any exception, such as a failed lookup or refused connection, yields false.
/// </summary>
public static bool TcpSocketCheck()
{
	try {
		TcpClient sock = new TcpClient("www.baidu.com",80);
		Logger.Log("System.Net.Dns.GetHostName() : www.baidu.com");
		if (sock.Connected) {
			sock.Close ();
			return true;
		}
		else {
			sock.Close ();
			return false;
		}
	} catch(Exception) {
		return false;
	}



}


/// <summary>
/// Returns true after showing the localized message when the network is not reachable, so callers
/// can stop their own action.
/// </summary>
public static bool  CheckOfflineAndShowHint(string messageid) {
	if(!isNetWorkReachable()) {
		LPCommonDialog.ShowOkay(Localization.Get(messageid), null);
		return true;
	}
	return false;
}

/// <summary>
/// Milliseconds since 1970-01-01 measured on the local clock: ticks are 100 ns, so dividing by
/// 10000 gives milliseconds.
/// </summary>
public static long getUnixTimeStamp() {
	System.DateTime Jan1st1970 = TimeZone.CurrentTimeZone.ToLocalTime(
   		new System.DateTime(1970, 1, 1));
	long time=(System.DateTime.Now.Ticks - Jan1st1970.Ticks)/10000 ;

	return(time);
}

/// <summary>
/// Inverse of getUnixTimeStamp: adds the milliseconds to the local-time epoch and formats them as a
/// date and time string.
/// </summary>
public static string formatUnixTimeStamp(long unixTimeStamp) {
	System.DateTime datetime = TimeZone.CurrentTimeZone.ToLocalTime(
		new System.DateTime(1970, 1, 1));
	datetime = datetime.AddMilliseconds(unixTimeStamp);
	return datetime.ToString("yyyy-MM-dd HH:mm:ss");
}

public LocalStorage storage {
	get {
		// On first access the shared LocalStorage is cached and SaveStorage is scheduled to run
		// every reconnectTime seconds, so no separate setup call is needed.
		if(_storage == null) {
			_storage = LocalStorage.instance;
			//유저 저장 배치..
			InvokeRepeating("SaveStorage", reconnectTime, reconnectTime);
		}
		return _storage;
	}
}

void SaveStorage() {
	storage.SaveAll();
}

/// <summary>
/// Saves once more before cancelling every repeating invoke on this component.
/// </summary>
private void OnDestroy() {
	SaveStorage();
	CancelInvoke();
}

private bool _isHeartFull = false;
/// <summary>
/// A pending stage-result re-request is sent once the flags show a usable network. Heart
/// regeneration runs each frame only after a request was handled locally.
/// </summary>
private void Update() {
	if (isNeedSendREQMessage && _isNetWorkReachable && !_isWeakNetWork) {
		isNeedSendREQMessage = false;
		CancelInvoke("ShowNoNetWorkTip");
		StageControl.instance.ReRequestResult();
	}
	if(!_needLocalUpdate)
		return;
	processHeartRecovery();
}

/// <summary>
/// Without force, it runs the callback at once when nothing local needs syncing. Otherwise it
/// queues the callback, and only the first caller starts the request, so concurrent callers share
/// one sync.
/// </summary>
private void SynchronizeData(IMessageSyncCallback callback, bool force = false) {
	if(!force && !storage.needSynchronize()) {
		callback.Exec();
		return;
	}

	if(syncCallback == null) {
		syncCallback = new List<IMessageSyncCallback>();
	}
	syncCallback.Add(callback);

	if(!_isSynchronising) {
		ReqSyncOfflineData();
	}
}

/// <summary>
/// Uploads stored offline logs together with local time, heart count and regeneration seconds; the
/// in-flight flag is set after sending.
/// </summary>
private void ReqSyncOfflineData() {
	REQ_OfflineDataSync req = new REQ_OfflineDataSync();
	storage.LoadOfflineSync(req);
	req.nLocalTS = TimeManager.instance.getLocalTime();
	req.heart = (short)storage.getAsset(CommonRewardType.CRT_HEART);
	req.heartRemainSecs = this.heartRemainSecs;

	NetworkController.instance.SendRequest(req, false, false, false, false, 0, true, "rest/");

	_isSynchronising = true;
}


/// <summary>
/// Clears the in-flight flag and marks storage synchronized only on error code 0, but runs every
/// queued callback either way, in order, before dropping the list.
/// </summary>
public void OnlineRES_OfflineDataSync(RES_OfflineDataSync res) {
	_isSynchronising = false;
	if(res.nErrorCode == 0){	// No error
		storage.setSynchronized();
	}

	if(syncCallback != null) {
		for(int i = 0, count = syncCallback.Count; i < count; i++) {
			syncCallback[i].Exec();
		}
		syncCallback = null;
	}

}

public void ShowNoNetWorkTip() {
	LPCommonDialog.ShowOkay( Localization.Get("lb_offline_cant_network_tip"), null);
}

/// <summary>
/// Offline, the request is answered locally on the next frame and local heart updates are switched
/// on. Online, it is wrapped in a callback that runs after any pending offline data has been
/// synced.
/// </summary>
public void SendRequest(RENVIVIA.IMessage reqMessage, bool ignoreFailure, bool forcedRequest, bool gotoLogin, string type, bool hideLoading = false, long txid = -1, bool blockInput = true) {
	if(!isNetWorkReachable()) {
		StartCoroutine(ProcessLocalMessage(reqMessage, ignoreFailure, forcedRequest, gotoLogin, type, hideLoading, txid, blockInput));
		_needLocalUpdate = true;
	} else {
		REQMsgSyncCallback callback = new REQMsgSyncCallback(reqMessage, ignoreFailure, forcedRequest, gotoLogin, type, hideLoading, txid, blockInput);
		SynchronizeData(callback);
		_needLocalUpdate = false;
	}
}

/// <summary>
/// Waits one frame so the caller returns before responses arrive. It then calls the public method
/// named "Offline" plus the message name and relays its responses as if they came from the server.
/// </summary>
private IEnumerator ProcessLocalMessage(RENVIVIA.IMessage message, bool ignoreFailure, bool forcedRequest, bool gotoLogin, string type, bool hideLoading = false, long txid = -1, bool blockInput = true) {
	yield return null;

	string methodName = "Offline" + message.GetName();
	var method = this.GetType().GetMethod(methodName);

	Debug.Log("ProcessLocalMessage:"+methodName);
	if(method != null) {
		Debug.Log("ProcessLocalMessage find :"+methodName);
		IMessage[] arrRes = (IMessage[])method.Invoke(this, new object[] { message });
		NetworkController.instance.OnRelayLobby(arrRes);
		yield break;
	} else {
		if(LPCommon._curScene=="Stage") {
			LPCommonDialog.ShowYesNo(
					Localization.Get("lobby_forced_disconnection"),
					() => {
							NetworkController.instance.SendRequest(message, ignoreFailure, forcedRequest, gotoLogin, hideLoading, txid, blockInput, type);
						}, 
					() => {
							LPCommon.instance.GotoLobby();
						}, 
				"msg_btn_yes", "msg_btn_no");
		} else {
			LPCommonDialog.ShowYesNo(
					Localization.Get("lobby_forced_disconnection"),
					() => {
						NetworkController.instance.SendRequest(message, ignoreFailure, forcedRequest, gotoLogin, hideLoading, txid, blockInput, type);
					}, 
					null , "msg_btn_yes", "msg_btn_no");
		}

		
	}

}

/// <summary>
/// Each response gets its own callback and goes through UpdateStorage in order.
/// </summary>
public void OnResponse(RENVIVIA.IMessage[] messages) {

	foreach(var message in messages) {
		RESMsgSyncCallback callback = new RESMsgSyncCallback(message);
		UpdateStorage(message, callback);
	}
}

/// <summary>
/// Calls the public method named "Online" plus the message name. A handler with more than one
/// parameter receives the callback and must run it itself; otherwise the callback runs right after
/// the handler, or at once when no handler exists.
/// </summary>
private void UpdateStorage(RENVIVIA.IMessage message, IMessageSyncCallback callback) {
	string methodName = "Online" + message.GetName();
	var method = this.GetType().GetMethod(methodName);
	
	if(method != null) {
		if(method.GetParameters().Length > 1) {//콜백전달
			Logger.Log("GetParameters:2");
			method.Invoke(this, new object[] { message, callback });
		} else {//일반 처리
			Logger.Log("GetParameters:1");
			method.Invoke(this, new object[] { message });			
			callback.Exec();
		}

	} else {
		callback.Exec();
	}
}

/// <summary>
/// Millisecond tick count kept non-negative by adding int.MaxValue once the counter wraps below
/// zero.
/// </summary>
private int getTickCount() {
	int tc = Environment.TickCount;

	if(tc < 0) {
		tc += int.MaxValue;
	}

	return tc;
}


private long _nextHeartTime = long.MaxValue;
/// <summary>
/// Remaining regeneration seconds. On first read, the stored Unix deadline, or now plus 30 minutes
/// if none is stored, becomes a tick deadline. Example: deadline now+1,800,000 ms at tick 1000
/// gives 1,801,000 and 1800 seconds. The value turns negative once the deadline passes.
/// </summary>
private int heartRemainSecs {
	get {
		if(_nextHeartTime == long.MaxValue) {
			long stored = storage.getHeartRegainTime();
			if(stored == 0) { 	// 저장된 시간이 없음. 30분 넣어줌
				stored = getUnixTimeStamp() + c_heartRecoveryTime*1000;
			}
			_nextHeartTime = getTickCount() + (stored - getUnixTimeStamp());
		}
		return (int)((_nextHeartTime - getTickCount())/1000);
	} 
	// Sets both the in-memory tick deadline and the persisted Unix deadline, so a restart resumes
	// the same timer.
	set {
		_nextHeartTime = getTickCount() + value*1000;
		storage.setHeartRegainTime(getUnixTimeStamp()+value*1000);
	}
}

private long _moveBuffRemainTime = long.MaxValue;
/// <summary>
/// Same scheme as heartRemainSecs but in milliseconds, with a default of one hour when nothing is
/// stored.
/// </summary>
private int moveBuffRemainTime {
	get {
		if(_moveBuffRemainTime == long.MaxValue) {
			long stored = storage.getMoveBuffRemainTime();
			if(stored == 0) { 	// 저장된 시간이 없음. 1시간 넣어줌
				stored = getUnixTimeStamp() + 3600*1000;
			}
			_moveBuffRemainTime = getTickCount() + (stored - getUnixTimeStamp());
		}
		return  (int)(_moveBuffRemainTime - getTickCount());
	} 
	set {
		_moveBuffRemainTime = getTickCount() + value;
		long saveTime = getUnixTimeStamp() + value;
		storage.setMoveBuffRemainTime(saveTime);
	}
}


private long _heartBuffRemainTime = long.MaxValue;
/// <summary>
/// Remaining seconds of the time-based heart, using the same lazy tick deadline as heartRemainSecs
/// and a default of one hour.
/// </summary>
private int heartInfiniteTime {
	get {
		if(_heartBuffRemainTime == long.MaxValue) {
			long stored = storage.getHeartInfiniteTime();
			if(stored == 0) { 	// 저장된 시간이 없음. 1시간 넣어줌
				stored = getUnixTimeStamp() + 3600*1000;
			}
			_heartBuffRemainTime = getTickCount() + (stored - getUnixTimeStamp());
		}

		return  (int)((_heartBuffRemainTime - getTickCount())/1000);
	} 
	set {
		_heartBuffRemainTime = getTickCount() + value*1000;
		long saveTime = getUnixTimeStamp() + value*1000L;
		storage.setHeartInfiniteTime (saveTime);
	}
}

private bool _isTimeBaseHeartEnabled = true;
/// <summary>
/// Once false, the flag stays false until set again. While true, each read rechecks the time-based
/// timer and turns it off when no seconds remain.
/// </summary>
private bool isTimeBaseHeartEnabled {
	set {
		_isTimeBaseHeartEnabled = value;
	}

	get {
		if(_isTimeBaseHeartEnabled == false) {
			return _isTimeBaseHeartEnabled;
		}

		// 시간제 하트 남은 시간 체크하기
		int infieniteTime = (int)heartInfiniteTime;
		if(infieniteTime <= 0) {
			_isTimeBaseHeartEnabled = false;
		} else {
			_isTimeBaseHeartEnabled = true;
		}

		return _isTimeBaseHeartEnabled;
	}
}

/// <summary>
/// Changes the stored asset and returns a log only for friend coins and hearts; any other type
/// returns null, so callers must accept a null log.
/// </summary>
private LocalBaseLog appendAsset(CommonRewardType type, int delta) {
	storage.appendAsset(type, delta);
	LocalBaseLog log = null;
	switch(type) {
		case CommonRewardType.CRT_FRIEND_COIN:
			log = new LocalCoinLog() { 
				time = TimeManager.instance.getLocalTime(),
				delta = delta
			};
			break;
		case CommonRewardType.CRT_HEART:
			log = new LocalHeartLog() { 
				time = TimeManager.instance.getLocalTime(),
				delta = (byte)delta
			};
			break;
	}
	return log;
}

/// <summary>
/// The closed-system reward type is rejected with an error log and a null result, and inventory is
/// left unchanged.
/// </summary>
private LocalItemLog appendInvenItem(CommonRewardType type, int delta) {
	if (type == CommonRewardType.CRT_SYSTEM_CLOSED) {
		Logger.LogError ("enter stage but can not find reward type of " + type);
		return null;
	}

	storage.appendInvenItem(type, delta);

	return new LocalItemLog() {
		time = TimeManager.instance.getLocalTime(),
		id = type,
		delta = delta
	};
}

/// <summary>
/// Keeps the best medal and best non-negative score. Example: stored 900 points and 2 medals, new
/// 700 and 3, saves 3 medals and 900. Storage changes only for medal above 0, but the log always
/// carries the raw medal and score.
/// </summary>
private LocalLevelLog changeStage(int level, int medal, int score, RENVIVIAInGameStat inGameStat) {

	int finalScore = Math.Max(0, score);
	int finalMedal = medal;

	UserStage userStage = storage.getStageInfo(level);
	if(userStage != null) {
		finalScore = Math.Max(userStage.score, finalScore);
		finalMedal = Math.Max(userStage.medal, finalMedal);
	}

	if(medal > 0) {	// 실패는 별 0개 11.04.03 현재 서버 정책
		storage.changeStage(level, finalMedal, finalScore);
	}

	return new LocalLevelLog() { 
		level = level,
		medal = (byte)medal,
		score = score,
		time = TimeManager.instance.getLocalTime(),
		inGameStat = inGameStat
	};
}

/// <summary>
/// At five or more hearts it only marks the hearts as full. On the first call below full, the timer
/// restarts at 1800 seconds. Once the timer is at or below zero, one heart plus one per extra full
/// 1800 seconds is added, capped at the missing count. Example: 2 hearts at -4000 s earn 1+2=3,
/// then the timer resets.
/// </summary>
private void processHeartRecovery() {
	if(!storage.isUserFileLoaded()) return;

	int currentHeart = storage.getAsset(CommonRewardType.CRT_HEART);
	int maxHeart = 5;
	if(currentHeart >= maxHeart) {
		_isHeartFull = true;
		return;
	}

	if(_isHeartFull) {	// 하트가 막 5개가 된 경우
		heartRemainSecs = c_heartRecoveryTime;
		_isHeartFull = false;
	}

	if(heartRemainSecs > 0) {
		return;
	}
	int heartEarned = 1 + (-heartRemainSecs)/c_heartRecoveryTime;
	int heartToFull = maxHeart - currentHeart;
	int _heartEarned = Math.Min(heartToFull, heartEarned);
	LocalBaseLog log = appendAsset(CommonRewardType.CRT_HEART, _heartEarned);
	storage.saveUserLog(log);
	//남은 한트 시간 설정 하기 
	heartRemainSecs = c_heartRecoveryTime;
}

/// <summary>
/// Turns the time-based flag off only when its timer has gone negative; reading the flag may
/// already have done so.
/// </summary>
private void processInfiniteHeart() {
	if(!storage.isUserFileLoaded()) return;

	if(isTimeBaseHeartEnabled) {
		if(heartInfiniteTime >= 0)
		 	return;
		isTimeBaseHeartEnabled = false;
	}
}

/// <summary>
/// Takes one heart only in regular mode and only if one is left, then uses one of each listed item.
/// </summary>
private void processEnterStage(List<CommonRewardType> itemList, int level) {

	if (isTimeBaseHeartEnabled) {
		Logger.LogWarning ("enter stage heart isTimeBaseHeartEnabled ");
	} else {
		int currentHeart = storage.getAsset (CommonRewardType.CRT_HEART);
		if (currentHeart > 0) {
			LocalBaseLog log = appendAsset (CommonRewardType.CRT_HEART, -1);
			storage.saveUserLog (log);
		}
	}

	foreach(CommonRewardType item in itemList) {
		processUseItem(item, 1);
	}
}

/// <summary>
/// A shortfall only logs an error and skips the change, so callers that need to detect failure must
/// check the count first.
/// </summary>
private void processUseItem(CommonRewardType itemType, int useCount) {
	int haveCount = storage.getItemCount (itemType);

	if(haveCount < useCount) {
		Logger.LogError("use " + useCount + " of " + itemType + " but item count is " + haveCount);
		return;
	}

	LocalBaseLog log = appendInvenItem(itemType, -useCount);
	if(log != null) {
		storage.saveUserLog(log);
	}
}

/// <summary>
/// Gives one heart back only when the finished level equals the last level recorded in LPCommon.
/// </summary>
private void ReclaimHeart(int levelId) {
	bool reclaimHeart = false;
	if (LPCommon.instance.lastLevel == levelId) {
		reclaimHeart = true;
	}

	if (!reclaimHeart)
		return;

	LocalBaseLog log = appendAsset(CommonRewardType.CRT_HEART, 1);
	storage.saveUserLog(log);
}

/// <summary>
/// Always stores and logs the result. For a win outside time-based mode a heart is reclaimed. Only
/// when the level has no stage data does a win also raise the stored current level to at least this
/// level.
/// </summary>
private void processFinishStage(int level, int medal, int score, RENVIVIAInGameStat inGameStat) {
	LocalLevelLog log = changeStage(level, medal, score, inGameStat);
	storage.saveUserLog(log);

	Dictionary<string, object> stageSeq = LPCommon.instance.GetStage (level - 1);
	if (stageSeq != null) {
		Logger.LogWarning ("processFinishStage is have dict");
		if (medal > 0) {
			if (isTimeBaseHeartEnabled) {
				Logger.LogWarning ("processFinishStage is isTimeBaseHeartEnabled");
			} else {
				ReclaimHeart (level);
			}
		}
	} 
	else if (medal > 0) {
		if (isTimeBaseHeartEnabled) {
			Logger.LogWarning ("processFinishStage is isTimeBaseHeartEnabled");
		} else {
			ReclaimHeart (level);
		}
		int currentLevel = storage.getCurrentLevel ();
		currentLevel = Math.Max (currentLevel, level);
		storage.setCurrentLevel (currentLevel);
		
	}
}

/// <summary>
/// Raises the last unlocked stage by one and sets the current level before logging. The cost is
/// then taken from map keys for KEY or from ruby for RUBY; any other type is unlocked without a
/// deduction.
/// </summary>
private void processUnlockStage(ChapterUnlockRequirementType type, int cost, int nextLevel) {
	int lastUnlockStage = storage.getLastUnlockStage() + 1;
	storage.setLastUnlockStage(lastUnlockStage);
	storage.setCurrentLevel(nextLevel);

	LocalStageOpenLog log = new LocalStageOpenLog();
	log.time = TimeManager.instance.getLocalTime();
	log.unlockStage = (short) lastUnlockStage;
	storage.saveUserLog(log);

	if (ChapterUnlockRequirementType.KEY == type) {
		LocalBaseLog log2 = appendInvenItem(CommonRewardType.CRT_MAP_KEY, -cost);
		storage.saveUserLog(log2);
	} else if (ChapterUnlockRequirementType.RUBY == type) {
		LocalBaseLog log2 = appendAsset(CommonRewardType.CRT_RUBY, -cost);
		storage.saveUserLog(log2);
	}
}

}
