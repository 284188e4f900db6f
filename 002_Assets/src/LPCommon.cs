/*
 * Holds the game's session-wide state in one component: the signed-in user, currencies, hearts
 * with their recovery countdown, level and chapter selection, shop lists, friends and a queue of
 * popup actions. The instance getter builds a persistent object on first use. A copy placed in a
 * scene takes over in Awake only if no instance exists yet. Scene changes go through ChangeScene,
 * which drops the old scene's heart callback, loads the scene and then activates the lobby, or the
 * stage UI once the stage data has loaded. ClearLPCommonData resets the per-user data, and
 * InitGlobalVariables resets level selection and flow flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using MiniJSON;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 游戏公共数据与流程：用户、资产、爱心计时、关卡/章节状态、商店列表、弹窗事件和场景切换。
/// 第一次访问 instance 时自行创建（DontDestroyOnLoad），场景里放置的也会在 Awake 时接管。
/// </summary>
public class LPCommon : MonoBehaviour
{
	/// <summary>
	/// 当前登录的用户
	/// </summary>
	public class UserData
	{
		/// <summary>
		/// Filled from RES_V120_UserVerify by SetUserProfile and sent as userNo in asset-sync and
		/// novice-reward requests.
		/// </summary>
		public long _number = 0;
		public LPUser _profile = new LPUser();
		public string _channelId = string.Empty;
	}

	/// <summary>
	/// 大厅地图信息
	/// </summary>
	public class StageInfo
	{
		/// <summary>
		/// MAX_STAGE reads this, so it should hold the highest map reached.
		/// </summary>
		public int lastMapID = 0;
	}

	/// <summary>
	/// 开始关卡时服务器给出的信息（RES_V180_LevelStart / RES_DailyLevelLevelStart）
	/// </summary>
	public class StartGameInfo
	{
		public int mapID = 0;
		public int turn = 0;
		public long nTxId = 0;
		public bool showActivity = false;
		public int levelStartTime = 0;
		/// <summary>
		/// Equip items and limits come from the level-start response. A new StartGameInfo in
		/// InitGlobalVariables empties all three lists.
		/// </summary>
		public List<CommonRewardType> _lstEquipItems = new List<CommonRewardType>();
		public List<MapExtraItemLimit> itemLimit = new List<MapExtraItemLimit>();
		/// <summary>
		/// Running total of uses per in-game item type for the current level, kept by
		/// AddItemUseLog.
		/// </summary>
		public Dictionary<Stage.ItemTypeInGame, int> itemUseLog = new Dictionary<Stage.ItemTypeInGame, int>();

		/// <summary>
		/// Linear search that compares each limit's itemId with the item cast to int. A null list
		/// or null entries are skipped, the first match wins, and no match returns null.
		/// </summary>
		public MapExtraItemLimit GetItemLimit(CommonRewardType item)
		{
			if (itemLimit == null)
				return null;

			for (int i = 0; i < itemLimit.Count; i++)
			{
				if (itemLimit[i] != null && itemLimit[i].itemId == (int)item)
					return itemLimit[i];
			}
			return null;
		}

		/// <summary>
		/// A type that was never logged counts as zero, so callers need not seed the dictionary.
		/// </summary>
		public int GetItemUsedCount(Stage.ItemTypeInGame type)
		{
			int count;
			if (itemUseLog.TryGetValue(type, out count))
				return count;
			return 0;
		}

		public void AddItemUseLog(Stage.ItemTypeInGame type, int count)
		{
			// Adds to the running total rather than overwriting it. Logging 1 and then 2 for the
			// same type leaves 3.
			itemUseLog[type] = GetItemUsedCount(type) + count;
		}
	}

	/// <summary>
	/// 关卡结算流程的类别与步骤（用于统计卡住的步骤）
	/// </summary>
	public enum ProcessStepCategory
	{
		/// <summary>
		/// SendCountedProcessStep reports these by name (ToString), so renaming a member changes
		/// what is sent.
		/// </summary>
		CLEAR = 1,
		FAIL = 2,
		CONTINUE = 3,
		CHECK_LINE = 4,
	}

	/// <summary>
	/// Natural recovery stops at this many hearts. A count set higher through SetHeart is kept, but
	/// the timer adds nothing above it.
	/// </summary>
	private const int c_maxHeart = 5;
	/// <summary>
	/// Seconds per recovered heart, counted down one second at a time by HeartTimer (1800 s = 30
	/// minutes).
	/// </summary>
	private const int c_heartRecoveryTime = 1800;

	// 开启关卡开始道具的关卡
	public const int StartPanelItemOpenLevel = 2;
	// 弹出签到的关卡
	public const int ShowSignInStageLevel = 5;

	public const float SCREEN_WIDTH = 640f;
	public const float SCREEN_HEIGHT = 1136f;

	// 关卡开始面板教道具（TutorialStep.Outside_6）的关卡：道具免费
	private static readonly int[] _freeStageLevels = { 2, 17 };
	// 各模式第一关的关卡编号（MapInfoTool 写 UnifiedMapInfo 时的 start）
	private const int c_bonusStart = 10001;
	private const int c_eventStart = 20023;
	/// <summary>
	/// GetMapFileName subtracts each mode's start to number its files from 1. For example, level
	/// 31005 reads mapdata_everyDay_5 and level 32001 reads mapdata_bearPark_1.
	/// </summary>
	private const int c_everyDayStart = 31001;
	private const int c_bearParkStart = 32001;

	#region static
	/// <summary>
	/// Set by the instance getter or by Awake, and cleared in OnDestroy so the getter can build a
	/// new one.
	/// </summary>
	private static LPCommon _instance = null;

	/// <summary>
	/// _ChangeScene moves this into _preScene and replaces it with _nextScene one frame after the
	/// load starts.
	/// </summary>
	public static string _curScene = "CorpLogo";
	public static string _nextScene = string.Empty;
	public static string _preScene = string.Empty;
	/// <summary>
	/// True from the start of ChangeScene until the frame after SceneManager.LoadScene, while
	/// _nextScene already names the target.
	/// </summary>
	public static bool _loadingScene = false;
	public static bool _mapEditor = false;
	public static LOADING_STATE loadingState = LOADING_STATE.NONE;

	public static bool IsOfflineLogin = false;
	public static bool isClearData = false;
	public static bool _firstConnect = false;
	public static string UserName = string.Empty;
	public static string UserName_OffLine = null;
	public static string union_id = string.Empty;
	public static string ThirdLoginId = string.Empty;
	public static string ThirdLoginCurrentChannelId = string.Empty;
	public static bool ThirdLoginResult = false;
	public static bool IsThirdBindIng = false;

	public static string Nick = string.Empty;
	/// <summary>
	/// Head index used by GetHeadIDStr for negative ids. SetUserProfile overwrites it only when
	/// iconUrl parses as a number.
	/// </summary>
	public static int HeadID = 1;
	public static string headUrl = string.Empty;
	public static bool HasModify = false;
	public static GameObject _myPhoto = null;

	public static bool BugOpen = false;
	public static bool CDKeyOpen = false;
	public static bool FirstOpenWelcome = false;
	public static bool isSignInShownow = false;
	public static bool isLoginOneYuanRES = false;
	public static bool _isFirstRechargeSelfPop = false;
	public static bool PartnerPopupBtnHighlight = false;
	public static bool _isGift = false;
	public static bool _isShowEveryDayLevel = false;
	public static bool _activityFirst = false;
	public static RES_V236_ActivityInfo _activityInfoV236 = null;

	public static bool _advanceProcessState = false;
	public static bool _advancePanelIsShow = false;
	public static int _clickAdvanceGiftBoxLevelId = 0;
	// 关卡的角色（1..3）：LevelStartPopup 抽取之前（第1关的教学不经过它）为第一个角色，Background 取 _bearList[n - 1]
	public static ActorName _actorRandomName = (ActorName)1;
	public static int RANK_RANDOM = -1;

	/// <summary>
	/// Builds a new persistent GameObject when none exists. AddComponent runs Awake at once, so
	/// Awake and this getter both assign the same component.
	/// </summary>
	public static LPCommon instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject go = new GameObject("LPCommon");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<LPCommon>();
			}
			return _instance;
		}
	}

	// 排行用的最大关卡数
	public static int MAX_STAGE
	{
		// Clamped so ranking never sees zero. Before lobby info arrives, lastMapID 0 gives
		// MAX_STAGE 1.
		get { return Mathf.Max(instance.stageInfo.lastMapID, 1); }
	}

	// 弹出新手印章的关卡
	public static int ShowEveryRewardStageLevel
	{
		get
		{
			FunctionBean func = FuncOpenHelper.instance.GetFunc(FunctionType.WELCOME_STAMP);
			// -1 when the welcome-stamp function isn't configured, so no level number matches it.
			return func != null ? func.showLevel : -1;
		}
	}

	// 登录用的用户名（Intro.SetUserName 存在 PlayerPrefs "PlayerName"）
	public static bool CheckUserName()
	{
		// PlayerPrefs is read only while the static name is empty. Once a name is loaded or typed,
		// later calls keep it.
		if (string.IsNullOrEmpty(UserName))
			UserName = PlayerPrefs.GetString("PlayerName", string.Empty);
		return !string.IsNullOrEmpty(UserName);
	}

	public static bool CheckThirdLoginResult()
	{
		// A third-party login counts as done once it reports success or leaves an id, whichever
		// comes first.
		return ThirdLoginResult || !string.IsNullOrEmpty(ThirdLoginId);
	}

	// 头像序号（1..6）对应的图集 sprite 名；-1 为自己的头像
	public static string GetHeadIDStr(int headID)
	{
		// A negative id falls back to the player's own HeadID. For example, -1 with HeadID 2 gives
		// "touxiang2", and 3 gives "touxiang3".
		if (headID < 0)
			headID = HeadID;
		return "touxiang" + headID;
	}

	/// <summary>
	/// 切换场景：载入 sceneName（DontDestroyOnLoad 的物体保留），然后激活大厅或关卡。
	/// </summary>
	public static void ChangeScene(string sceneName, Action onChanged = null)
	{
		// Runs on the persistent instance, so the coroutine survives the unload of the scene that
		// asked for it.
		instance.StartCoroutine(instance._ChangeScene(sceneName, onChanged));
	}

	/// <summary>
	/// 渐黑 -> 执行 action -> 渐亮
	/// </summary>
	public static IEnumerator FadeInOut(float fadeTime, float waitTime, Action action)
	{
		// Each fade takes half of fadeTime. With fadeTime 1 and waitTime 0.5, the screen is black
		// after 0.5 s, the action runs, and fading back starts at 1.0 s and ends near 1.5 s.
		float half = fadeTime / 2f;
		ScreenFade.Fade(Color.black, 0f, 1f, half, 0f, false, null);
		yield return new WaitForSeconds(half);

		// The action runs while the screen is fully black, so scene or UI swaps inside it are
		// hidden.
		if (action != null)
			action();

		yield return new WaitForSeconds(waitTime);
		ScreenFade.Fade(Color.black, 1f, 0f, half, 0f, false, null);
	}
	#endregion

	#region user & assets
	/// <summary>
	/// ClearLPCommonData replaces this object rather than resetting its fields, so references held
	/// elsewhere keep the old user's data.
	/// </summary>
	public UserData user = new UserData();
	public bool isNewCreate = false;
	public bool lineLogin = false;
	public sbyte osType = 0;
	public string sharePoolURL = string.Empty;

	/// <summary>
	/// Backing fields for the ruby and friendCoin properties. Writing through the properties also
	/// refreshes the lobby's top counters.
	/// </summary>
	int _ruby = 0;
	int _friendCoin = 0;

	/// <summary>
	/// 红宝石：设置时大厅顶部的计数也随之更新（代码用 friendCoin = friendCoin 刷新显示）
	/// </summary>
	public int ruby
	{
		get { return _ruby; }
		set
		{
			_ruby = value;
			// Outside the lobby only the value is stored. Assigning friendCoin to itself
			// re-renders the label later.
			if (LobbyUIControl.instance)
				LobbyUIControl.instance._ruby.text = value.ToString(LobbyUIControl.instance._ruby.format);
		}
	}

	/// <summary>
	/// 友情币：设置时大厅顶部的计数也随之更新
	/// </summary>
	public int friendCoin
	{
		get { return _friendCoin; }
		set
		{
			_friendCoin = value;
			if (LobbyUIControl.instance)
				LobbyUIControl.instance._friendCoin.text = value.ToString(LobbyUIControl.instance._friendCoin.format);
		}
	}
	public int heartCount = 0;
	/// <summary>
	/// Seconds left until the next heart, or until the time-based heart mode ends. Counted down by
	/// HeartTimer and zeroed by SetHeart at full hearts.
	/// </summary>
	public int remainingForHeart = 0;
	public bool isTimeBaseHeartEnabled = false;
	public bool isInfiniteHeartEnabled = false;
	public long buffRemainTime = 0;

	/// <summary>
	/// OnItemSync stores the response's dictionary itself here, not a copy. GetBagItem reads it
	/// first.
	/// </summary>
	public Dictionary<CommonRewardType, USER_ITEM> _dicInventory = new Dictionary<CommonRewardType, USER_ITEM>();
	public Dictionary<ushort, USER_ITEM> dicInstantItems = new Dictionary<ushort, USER_ITEM>();
	public List<ushort> FreeUseItem = new List<ushort>();
	public CommonRewardType freeEquipmentType = CommonRewardType.NONE;
	#endregion

	#region shop & goods
	public byte itemCategory = 0;
	public int itemType = 0;
	public List<ShopItemData> _shopListItems = new List<ShopItemData>();
	public List<ShopItemData> _shopListGoldItems = new List<ShopItemData>();
	public List<ShopItemData> _ingameListItems = new List<ShopItemData>();
	public List<ShopItemData> _levelStartItems = new List<ShopItemData>();
	/// <summary>
	/// Cleared in ClearLPCommonData together with the shop lists above.
	/// </summary>
	public Dictionary<int, int> _dictItemState = new Dictionary<int, int>();
	public Dictionary<int, HeartGoodsData> _dictHeartData = new Dictionary<int, HeartGoodsData>();
	public Dictionary<int, ItemGoodsData> _dictItemGoodsData = new Dictionary<int, ItemGoodsData>();
	public RES_V160_EventStatus eventStatus = null;
	public bool isCollaborationEnabled = false;
	public bool isCouponEnable = false;
	public bool OneYuanReceive = false;
	public bool firstChargeRewardCanGet = false;
	public bool firstChargeRewardReceived = false;
	public bool firstChargeRewardView = false;
	public bool waitingForChargeEvent = false;

	public int _defaultOvenPrice = 0;
	public int _openTreasureBoxCount = 0;
	public int _openTreasureBoxCountAlready = 0;
	public int _key_registered_user_count = 0;
	#endregion

	#region level & stage
	public int lastLevel = 0;
	public int curLevel = 0;
	public int curLevelLast = 0;
	public int selectedLevel = 0;
	public int clickedLevel = 0;
	/// <summary>
	/// -1 means no level is in play. GetGameMode then falls back to startGameInfo.mapID, and
	/// GotoLobby and InitGlobalVariables set it back to -1.
	/// </summary>
	public int playingLevel = -1;
	public int playingStage = -1;
	public int lastUnlockLevel = -1;
	/// <summary>
	/// Starts at 1, the default that InitGlobalVariables also restores.
	/// </summary>
	public int lastUnlockStage = 1;
	public int maxOpenChapter = 0;
	public int prevGrade = 0;
	public int prevEventGrade = 0;
	public int selectEvent = -1;
	public int beerClickedLevel = 0;
	public int beerSelectedLevel = 0;
	public int brownPlayCount = 0;
	public bool isSelectedLevelCompleted = false;
	public bool isCompleteEvent = false;
	public bool isLastEvent = false;
	public bool hasCameBackLobby = false;
	public bool gotoNextLevel = false;
	public bool isLevelGiftsReceived = false;
	public bool isTutorial817Show = false;
	public bool isTutorialError = false;
	public bool block_leftBottom = false;
	public bool bShowInviteButton = false;
	public LOBBY_VIEW _lobbyView = LOBBY_VIEW.LEVEL_LOBBY;

	/// <summary>
	/// Replaced by a new instance on each InitGlobalVariables, which drops the item limits and use
	/// log of the previous run.
	/// </summary>
	public StartGameInfo startGameInfo = new StartGameInfo();
	public StageInfo stageInfo = new StageInfo();
	public long nTxId = 0;
	public float goldenTimeBonus = 0f;
	public long maintanenceStart = 0;
	public long maintanenceEnd = 0;
	public MissionType _misType = MissionType.None;
	public List<Mission.Objective> _misList = null;

	/// <summary>
	/// ClearLPCommonData replaces this and the level dictionaries below with new instances rather
	/// than clearing them.
	/// </summary>
	public RES_UserStageLobbyInfo_v244 userStageLobbyInfo = new RES_UserStageLobbyInfo_v244();
	public Dictionary<short, FRIENDS_LEVEL_PLAYINFO> _dicLevelPlayInfo = new Dictionary<short, FRIENDS_LEVEL_PLAYINFO>();
	public Dictionary<short, FRIENDS_PLAYINFO> frendDic = new Dictionary<short, FRIENDS_PLAYINFO>();
	public Dictionary<uint, LEVEL_CLEAR_REWARD_INFO> _dicLevelRewardInfo = new Dictionary<uint, LEVEL_CLEAR_REWARD_INFO>();
	public Dictionary<short, List<byte>> chapterRewardMap = null;
	public Dictionary<short, List<byte>> chapterRewardReceiveStatusMap = null;
	public Reward curStageBonusLevelReward = null;
	public RES_GetMapRewardInfo curStageBonusLevelRewardInfo = null;
	public HorizontalStageData curUnlockingStageData = null;
	public Reward _everyDayReward = null;
	public bool _everyDayCanEnable = false;
	public string targetRewardStageNum = string.Empty;
	#endregion

	#region social & tasks
	public Dictionary<string, LPUser> _dicFriendsInfo = new Dictionary<string, LPUser>();
	public List<LPUser> _lstGameFriends = new List<LPUser>();
	public List<LPUser> _lstInviteFriends = new List<LPUser>();
	public int gameFirendsCount = 0;
	public int friendReqCount = 0;
	public int mailCount = 0;
	public int consumeCoin = 0;
	public int goldMedal = 0;
	public int rankLevel = 0;
	public int dayTaskCount = 0;
	public string dayTaskCompleteName = string.Empty;
	public string dayTaskActiveReward = string.Empty;
	public bool welcomeShow = false;
	public bool hasShowSign = false;
	public bool isCanSign = false;
	#endregion

	#region popup events
	// 登录后依次弹出的窗口，由 CheckNextPopupOnStart 逐个执行
	public Action WelcomeStampEvent = null;
	/// <summary>
	/// Each of these is taken and nulled by CheckNextPopupOnStart before it runs, so a popup that
	/// calls back on close moves the chain forward.
	/// </summary>
	public Action attendEvent = null;
	public Action ovenEvent = null;
	public Action beginnerEveryRewardEvent = null;
	public Action ActivityEvent = null;
	public Action SignInEvent = null;
	// 周任务奖励通知：回到大厅/开始关卡时弹出，参数为后续动作
	public Action<Action> weeklyMissionEvent = null;
	#endregion

	/// <summary>
	/// Handle of the running HeartTimer coroutine, null when none runs. SetHeart and
	/// ClearLPCommonData stop it before anything else.
	/// </summary>
	private Coroutine _heartTimer = null;
	/// <summary>
	/// UI refresh supplied to SetHeart. It is cleared on every scene change, after which ticks fall
	/// back to LobbyUIControl when a lobby exists.
	/// </summary>
	private Action _onHeartUpdate = null;
	/// <summary>
	/// Set once by CheckBeginnerReward, so HasBeginnerReward turns false. Reset only by
	/// ClearLPCommonData, which gives the next user one check.
	/// </summary>
	private bool _isBeginnerRewardChecked = false;

	/// <summary>
	/// Tracks one settlement flow at a time: StartProcessStep opens it, CountProcessStep records
	/// steps, and EndProcessStep or SendCountedProcessStep closes it.
	/// </summary>
	private bool _processStepStarted = false;
	private ProcessStepCategory _processStepCategory = ProcessStepCategory.CLEAR;
	private List<int> _countedProcessSteps = new List<int>();

	public bool isProcessStepCompleted
	{
		// True when no flow is being tracked: before any StartProcessStep, and after End or Send.
		get { return !_processStepStarted; }
	}

	void Awake()
	{
		// Keeps the first instance. Destroy(this) removes only the duplicate component, not the
		// GameObject it sits on.
		if (_instance != null && _instance != this)
		{
			Destroy(this);
			return;
		}
		_instance = this;
		DontDestroyOnLoad(gameObject);
	}

	void OnDestroy()
	{
		// Only the current instance clears the field, so destroying a rejected duplicate leaves
		// the live one in place.
		if (_instance == this)
			_instance = null;
	}

	#region scene
	IEnumerator _ChangeScene(string sceneName, Action onChanged)
	{
		Logger.Log("ChangeScene : " + _curScene + " -> " + sceneName);

		// Flags are set before LoadScene, so code running during the switch sees _loadingScene and
		// the target in _nextScene.
		_loadingScene = true;
		_nextScene = sceneName;
		// Only the callback is dropped. The heart countdown keeps ticking across the switch and
		// reports to the lobby UI when one exists.
		CancelHeartTimerCallback();

		// 关掉当前场景的弹窗
		if ((sceneName == "NewLobby" || sceneName == "Stage") && LPPopupController.instance)
			LPPopupController.instance.ResetRoot(false);

		// LoadScene finishes in the next frame. The yield lets the new scene's objects and their
		// instances exist before they are activated.
		SceneManager.LoadScene(sceneName);
		yield return null;

		// The old scene is copied out before _curScene is replaced, so _preScene names the scene
		// that was left.
		_preScene = _curScene;
		_curScene = _nextScene;
		_loadingScene = false;

		if (sceneName == "NewLobby")
		{
			if (NewLobbyControl.instance)
				NewLobbyControl.instance.NewLobbyActivate();
		}
		else if (sceneName == "Stage")
		{
			// 关卡数据读完（StageControl._OnActivated 设 _isLoaded）之后再开始界面：StartGameUI 要用关卡的任务
			while (StageControl.instance && !StageControl.instance._isLoaded)
				yield return null;
			// If StageControl is missing, the wait ends at once and StartGameUI is skipped rather
			// than called on null.
			if (StageControl.instance)
				StageControl.instance.StartGameUI();
		}

		// Runs only after activation, and for the Stage scene only after the stage data has
		// loaded.
		if (onChanged != null)
			onChanged();
	}

	public void GotoLobby()
	{
		_lobbyView = LOBBY_VIEW.LEVEL_LOBBY;
		hasCameBackLobby = true;
		ChangeScene("NewLobby");

		// ChangeScene only starts a coroutine, so these resets take effect before the lobby scene
		// has loaded.
		playingLevel = -1;
		playingStage = -1;
	}

	public void GotoLogin()
	{
		LPSwitchPlayerRestartGame.instance.RestartGame();
	}
	#endregion

	#region user
	public void SetUserProfile(RES_V120_UserVerify res)
	{
		user._number = res.nUserNo;
		user._profile._mid = res.strMid;
		user._profile._nick = res.name;
		user._profile._photo = res.iconUrl;

		Nick = res.name;
		int headID;
		// iconUrl holds either a head index or a picture address. "4" sets HeadID 4 and leaves
		// headUrl unchanged, other non-empty text goes to headUrl, and empty text changes neither.
		if (int.TryParse(res.iconUrl, out headID))
			HeadID = headID;
		else if (!string.IsNullOrEmpty(res.iconUrl))
			headUrl = res.iconUrl;
		HasModify = res.hasModify;
		isNewCreate = res.isNewUser;
	}

	/// <summary>
	/// 切换用户时清空用户数据
	/// </summary>
	public void ClearLPCommonData()
	{
		// Stopped first so the countdown doesn't keep running on the previous user's hearts.
		CancelHeartTimer();

		user = new UserData();
		isNewCreate = false;
		lineLogin = false;
		// Assigned through the properties so the lobby counters show zero too.
		ruby = 0;
		friendCoin = 0;
		heartCount = 0;
		remainingForHeart = 0;
		isTimeBaseHeartEnabled = false;
		isInfiniteHeartEnabled = false;
		buffRemainTime = 0;

		// A new dictionary rather than Clear, because this field may hold a sync message's own
		// dictionary, and Clear would empty that object too.
		_dicInventory = new Dictionary<CommonRewardType, USER_ITEM>();
		dicInstantItems.Clear();
		FreeUseItem.Clear();
		freeEquipmentType = CommonRewardType.NONE;

		_shopListItems.Clear();
		_shopListGoldItems.Clear();
		_ingameListItems.Clear();
		_levelStartItems.Clear();
		_dictItemState.Clear();
		_dictHeartData.Clear();
		_dictItemGoodsData.Clear();
		eventStatus = null;
		OneYuanReceive = false;
		firstChargeRewardCanGet = false;
		firstChargeRewardReceived = false;
		firstChargeRewardView = false;

		userStageLobbyInfo = new RES_UserStageLobbyInfo_v244();
		_dicLevelPlayInfo = new Dictionary<short, FRIENDS_LEVEL_PLAYINFO>();
		frendDic = new Dictionary<short, FRIENDS_PLAYINFO>();
		_dicLevelRewardInfo = new Dictionary<uint, LEVEL_CLEAR_REWARD_INFO>();
		chapterRewardMap = null;
		chapterRewardReceiveStatusMap = null;
		curStageBonusLevelReward = null;
		curStageBonusLevelRewardInfo = null;
		_everyDayReward = null;

		_dicFriendsInfo.Clear();
		_lstGameFriends.Clear();
		_lstInviteFriends.Clear();
		gameFirendsCount = 0;
		friendReqCount = 0;
		mailCount = 0;
		welcomeShow = false;
		hasShowSign = false;
		_isBeginnerRewardChecked = false;

		// An unfinished process-step flow is dropped here without being reported.
		EndProcessStep();
	}

	/// <summary>
	/// 回到登录时重置关卡选择与流程状态
	/// </summary>
	public void InitGlobalVariables()
	{
		// User profile, assets and inventory are left to ClearLPCommonData. This only resets flow
		// flags and level selection to their field defaults.
		_firstConnect = false;
		_advanceProcessState = false;
		_advancePanelIsShow = false;
		_activityFirst = false;
		_activityInfoV236 = null;
		_isShowEveryDayLevel = false;
		_myPhoto = null;
		isSignInShownow = false;
		isLoginOneYuanRES = false;

		lastLevel = 0;
		curLevel = 0;
		curLevelLast = 0;
		selectedLevel = 0;
		clickedLevel = 0;
		playingLevel = -1;
		playingStage = -1;
		lastUnlockLevel = -1;
		lastUnlockStage = 1;
		isSelectedLevelCompleted = false;
		isCompleteEvent = false;
		hasCameBackLobby = false;
		gotoNextLevel = false;
		isLevelGiftsReceived = false;
		block_leftBottom = false;
		_lobbyView = LOBBY_VIEW.LEVEL_LOBBY;
		startGameInfo = new StartGameInfo();
	}
	#endregion

	#region heart
	/// <summary>
	/// 设置爱心。seconds &lt; 0 时保持当前的恢复计时。
	/// </summary>
	public void SetHeart(bool isInfinite, bool isTimeBase, int count, long seconds, Action onUpdate = null)
	{
		// Stopping first keeps at most one HeartTimer running.
		CancelHeartTimer();

		isInfiniteHeartEnabled = isInfinite;
		isTimeBaseHeartEnabled = isTimeBase;
		heartCount = count;
		// A negative seconds value keeps the countdown already running.
		if (seconds >= 0)
			remainingForHeart = (int)seconds;
		// At full hearts outside time-based mode there is nothing to count. Count 5 with seconds
		// 300 still ends with no timer.
		if (!isTimeBaseHeartEnabled && heartCount >= c_maxHeart)
			remainingForHeart = 0;

		// Replaces the previous callback even with null, so a call without onUpdate falls back to
		// the lobby UI.
		_onHeartUpdate = onUpdate;

		// Example: count 3 and seconds 120 start the timer. After 120 s the count is 4 and the
		// countdown restarts at 1800.
		if (remainingForHeart > 0)
			_heartTimer = StartCoroutine(HeartTimer());

		// Refreshes the display once right away, without waiting for the first tick.
		if (_onHeartUpdate != null)
			_onHeartUpdate();
		else if (LobbyUIControl.instance)
			LobbyUIControl.instance.SetHeart();
	}

	public void CancelHeartTimer()
	{
		if (_heartTimer != null)
		{
			StopCoroutine(_heartTimer);
			_heartTimer = null;
		}
	}

	// 场景切换后旧场景的界面回调不再有效
	private void CancelHeartTimerCallback()
	{
		_onHeartUpdate = null;
	}

	/// <summary>
	/// Ticks once per second. At zero, time-based mode switches off instead of adding a heart.
	/// Otherwise a heart is added and the countdown restarts until c_maxHeart. With 4 hearts and 1
	/// s left, the next tick gives 5 hearts, the countdown stays 0 and the loop ends.
	/// </summary>
	IEnumerator HeartTimer()
	{
		while (remainingForHeart > 0)
		{
			yield return new WaitForSeconds(1f);

			remainingForHeart--;
			if (remainingForHeart <= 0)
			{
				if (isTimeBaseHeartEnabled)
				{
					isTimeBaseHeartEnabled = false;
				}
				else if (heartCount < c_maxHeart)
				{
					heartCount++;
					if (heartCount < c_maxHeart)
						remainingForHeart = c_heartRecoveryTime;
				}
			}

			if (_onHeartUpdate != null)
				_onHeartUpdate();
			else if (LobbyUIControl.instance)
				LobbyUIControl.instance.UpdateHeart();
		}
		// Cleared when the loop ends by itself, so a later CancelHeartTimer finds nothing to stop.
		_heartTimer = null;
	}

	public void InitHeartsData(RES_GameDataSync msg)
	{
		// Rebuilt from scratch on each sync. With duplicate ids, the later entry wins.
		_dictHeartData.Clear();
		foreach (HeartGoodsData data in msg.heartGoodsDatas)
		{
			_dictHeartData[data.id] = data;
		}
	}
	#endregion

	#region goods & inventory
	public void InitGoodsData(RES_GameDataSync msg)
	{
		// Same rebuild as InitHeartsData: cleared first, and for duplicate ids the later entry is
		// kept.
		_dictItemGoodsData.Clear();
		foreach (ItemGoodsData data in msg.itemGoodsDatas)
		{
			_dictItemGoodsData[data.id] = data;
		}
	}

	public void UpdateGoodsEvent(RES_V160_EventStatus msg)
	{
		eventStatus = msg;
	}

	/// <summary>
	/// 按道具的活动状态回调：限时道具 / 打折 / 赠送活动 / 无活动。eventType 为 LP2EventType。
	/// </summary>
	public void AdjustGoodsEventByItemType(CommonRewardType itemType, int eventType, int timeLimitCount, Action onSale, Action onEvent, Action onNone, Action onTimeLimit)
	{
		// A time limit outranks every event. Otherwise a discount outranks a bonus, and both apply
		// only for EVT_ITEM with an event status. Each callback may be null.
		if (timeLimitCount > 0)
		{
			if (onTimeLimit != null)
				onTimeLimit();
			return;
		}

		bool isSale = false;
		bool isBonus = false;
		if (eventStatus != null && eventType == (int)LP2EventType.EVT_ITEM)
		{
			isSale = eventStatus.isEnableItemDiscountEvent && eventStatus.onSaleEventItemIds.Contains(itemType);
			isBonus = eventStatus.isEnableItemBonusEvent && eventStatus.onBonusEventItemIds.Contains(itemType);
		}

		if (isSale)
		{
			if (onSale != null)
				onSale();
		}
		else if (isBonus)
		{
			if (onEvent != null)
				onEvent();
		}
		else if (onNone != null)
		{
			onNone();
		}
	}

	/// <summary>
	/// Never returns null. It tries the inventory, then the conversion table, and otherwise returns
	/// a new zero-count item that is not added to the inventory.
	/// </summary>
	public USER_ITEM GetBagItem(CommonRewardType type)
	{
		USER_ITEM item;
		if (_dicInventory != null && _dicInventory.TryGetValue(type, out item) && item != null)
			return item;

		if (ItemDataManage.instance.GetDicItemConversionUSERITEM().TryGetValue(type, out item) && item != null)
			return item;

		item = new USER_ITEM();
		item.nItemType = type;
		item.nRemainCount = 0;
		return item;
	}

	public List<CommonRewardType> GetCommonRewardTypeList(List<CommonRewardType> items)
	{
		// Returns a new list, so the caller can change it without touching the source. Null input
		// gives an empty list.
		List<CommonRewardType> list = new List<CommonRewardType>();
		if (items != null)
			list.AddRange(items);
		return list;
	}

	// 背包里可以主动使用的道具
	public bool IsCanUseInitiativeReward(uint id)
	{
		// Only these five types are usable from the bag. Any other id, even one with no matching
		// enum member, returns false.
		switch ((CommonRewardType)id)
		{
			case CommonRewardType.CRT_HEART:
			case CommonRewardType.CRT_TIMEBASE_FREEHEART_1HOUR:
			case CommonRewardType.CRT_TIMEBASE_FREEHEART_2HOUR:
			case CommonRewardType.CRT_MOVE_BUFF_FREE_1HOUR:
			case CommonRewardType.CRT_MOVE_BUFF_FREE_2HOUR:
				return true;
		}
		return false;
	}

	public void OnItemSync(RES_ItemSync msg)
	{
		// A null message changes nothing. Otherwise the whole inventory is replaced, so a type
		// missing from the message is dropped.
		if (msg == null)
			return;

		_dicInventory = msg.lstUserItem;

		if (LobbyUIControl.instance)
			LobbyUIControl.instance.UpdateLevelMainInventory();
		// Stage item counts are refreshed only when a stage exists.
		if (StageControl.instance && StageControl.instance._stage)
			StageControl.instance._stage.UpdateItemCount();
	}

	// 每日关卡赠送的随机游戏内道具
	public CommonRewardType GetRandomItems()
	{
		CommonRewardType[] items = {
			CommonRewardType.CRT_HAMMER,
			CommonRewardType.CRT_MAGICSTICK,
			CommonRewardType.CRT_ADDMOVE_FIVE,
			CommonRewardType.CRT_REFRESH,
			CommonRewardType.CRT_MAGIC_HAND,
		};
		// The integer Random.Range excludes its upper bound, so each of the five items is equally
		// likely.
		return items[UnityEngine.Random.Range(0, items.Length)];
	}

	public void RequestAssetSync()
	{
		REQ_V190_AssetSync req = new REQ_V190_AssetSync();
		req.userNo = user._number;
		NetworkController.instance.HttpAsyncCall(req, false, true);
	}
	#endregion

	#region level data
	public GameMode GetGameModeByLevel(int level)
	{
		// Thresholds are checked from highest to lowest. 32001 → BearPark, 31001 → EveryDay, 20001
		// → Event, 10001 → Bonus, 1..10000 → Normal, and 0 or below → None.
		if (level >= c_bearParkStart)
			return GameMode.BearPark;
		if (level >= c_everyDayStart)
			return GameMode.EveryDay;
		if (level > 20000)
			return GameMode.Event;
		if (level > 10000)
			return GameMode.Bonus;
		if (level > 0)
			return GameMode.Normal;
		return GameMode.None;
	}

	public GameMode GetGameMode()
	{
		// playingLevel wins when positive. Otherwise the mapID from the last level start decides.
		return GetGameModeByLevel(playingLevel > 0 ? playingLevel : startGameInfo.mapID);
	}

	public bool isFreeStageLevel(int level)
	{
		// Only levels 2 and 17 are free.
		return Array.IndexOf(_freeStageLevels, level) >= 0;
	}

	// 关卡 (index + 1) 的地图文件名，和 MapInfoTool 的命名一致
	private string GetMapFileName(int level)
	{
		// Example: level 10003 is Bonus and gives "mapdata_bonus_3". None gives an empty name,
		// which GetStage treats as not found.
		switch (GetGameModeByLevel(level))
		{
			case GameMode.Normal:
				return "mapdata_" + level;
			case GameMode.Bonus:
				return "mapdata_bonus_" + (level - c_bonusStart + 1);
			case GameMode.Event:
				return "mapdata_event_" + (level - c_eventStart + 1);
			case GameMode.EveryDay:
				return "mapdata_everyDay_" + (level - c_everyDayStart + 1);
			case GameMode.BearPark:
				return "mapdata_bearPark_" + (level - c_bearParkStart + 1);
		}
		return string.Empty;
	}

	/// <summary>
	/// 关卡 (index + 1) 的地图数据（地图文件里的 "stage"）
	/// </summary>
	public Dictionary<string, object> GetStage(int index)
	{
		// index is zero-based, so GetStage(0) reads the file of level 1.
		string name = GetMapFileName(index + 1);
		if (string.IsNullOrEmpty(name) || LPDownload.instance == null)
			return null;

		TextAsset textAsset = LPDownload.instance.Load(LPDownload.eResourceType.MAPDATA, name) as TextAsset;
		if (textAsset == null)
		{
			Logger.LogError("Map file is not found : " + name);
			return null;
		}

		// A non-object JSON root or a missing "stage" key gives null.
		Dictionary<string, object> mapDic = Json.Deserialize(textAsset.text) as Dictionary<string, object>;
		object stage;
		if (mapDic != null && mapDic.TryGetValue("stage", out stage))
			return stage as Dictionary<string, object>;
		return null;
	}

	public object GetMission(int index)
	{
		// Each call loads and parses the whole map file again, and so does GetTutorialIndex.
		Dictionary<string, object> stage = GetStage(index);
		object mission;
		if (stage != null && stage.TryGetValue("clearCondition", out mission))
			return mission;
		return null;
	}

	public int GetTutorialIndex(int index)
	{
		Dictionary<string, object> stage = GetStage(index);
		object tutorialIndex;
		if (stage != null && stage.TryGetValue("tutorialIndex", out tutorialIndex))
			return Convert.ToInt32(tutorialIndex);
		return -1;
	}

	/// <summary>
	/// 第一次登录：直接开始第1关的教学
	/// </summary>
	public void StartTutorialLevel1()
	{
		// The level is selected before the request so the response handling sees level 1.
		clickedLevel = 1;
		selectedLevel = 1;

		REQ_V180_LevelStart req = new REQ_V180_LevelStart();
		req.levelId = 1;
		NetworkController.instance.HttpAsyncCall(req, true, false);
		// The tutorial step advances right after the request is issued.
		TutorialManager.instance.NextStepByClickPlay(1);
	}

	public string SecondToHour(float seconds)
	{
		// Negative input is clamped to zero. TotalHours lets hours pass 24, so 90061 seconds shows
		// as "25:01:01".
		TimeSpan span = TimeSpan.FromSeconds(Mathf.Max(seconds, 0f));
		return string.Format("{0:D2}:{1:D2}:{2:D2}", (int)span.TotalHours, span.Minutes, span.Seconds);
	}
	#endregion

	#region popups
	/// <summary>
	/// 登录后的弹窗依次显示：每个弹窗关闭时再调用本函数
	/// </summary>
	public void CheckNextPopupOnStart()
	{
		// Fixed priority: welcome stamp, attendance, beginner reward, oven, activity, then weekly
		// mission. Each event is nulled before it runs, so every call moves one step down.
		// SignInEvent is not part of this chain.
		Action next = null;

		if (WelcomeStampEvent != null)
		{
			next = WelcomeStampEvent;
			WelcomeStampEvent = null;
		}
		else if (attendEvent != null)
		{
			next = attendEvent;
			attendEvent = null;
		}
		else if (beginnerEveryRewardEvent != null)
		{
			next = beginnerEveryRewardEvent;
			beginnerEveryRewardEvent = null;
		}
		else if (ovenEvent != null)
		{
			next = ovenEvent;
			ovenEvent = null;
		}
		else if (ActivityEvent != null)
		{
			next = ActivityEvent;
			ActivityEvent = null;
		}
		else if (weeklyMissionEvent != null)
		{
			Action<Action> weekly = weeklyMissionEvent;
			weeklyMissionEvent = null;
			// The weekly popup gets this method as its continuation, so the chain resumes after
			// it.
			next = () => weekly(CheckNextPopupOnStart);
		}

		if (next != null)
			next();
	}

	/// <summary>
	/// 从关卡回到大厅后弹出等待中的通知
	/// </summary>
	public void CheckNextPopupOnLobby()
	{
		// Weekly mission first, re-entering this method when done. A pending activity runs next,
		// with nothing after it.
		if (weeklyMissionEvent != null)
		{
			Action<Action> weekly = weeklyMissionEvent;
			weeklyMissionEvent = null;
			weekly(CheckNextPopupOnLobby);
		}
		else if (ActivityEvent != null)
		{
			Action activity = ActivityEvent;
			ActivityEvent = null;
			activity();
		}
	}

	/// <summary>
	/// 关卡开始窗口显示后弹出等待中的通知
	/// </summary>
	public void CheckNextPopupOnLevelStart()
	{
		// Only the weekly notice is shown at level start, and it re-enters this method when done.
		if (weeklyMissionEvent != null)
		{
			Action<Action> weekly = weeklyMissionEvent;
			weeklyMissionEvent = null;
			weekly(CheckNextPopupOnLevelStart);
		}
	}

	/// <summary>
	/// 清掉等待中的弹窗事件：resetAllEvent 为 false 时只清大厅入口的事件（开始关卡时），true 时全部清掉（重新登录）
	/// </summary>
	public void ResetEvent(bool resetAllEvent)
	{
		// Both modes clear these two entry events. A full reset also clears the login chain.
		SignInEvent = null;
		ActivityEvent = null;

		if (resetAllEvent)
		{
			WelcomeStampEvent = null;
			attendEvent = null;
			ovenEvent = null;
			beginnerEveryRewardEvent = null;
			weeklyMissionEvent = null;
		}
	}

	public bool HasBeginnerReward()
	{
		// True until the reward has been checked once for this user, and only while the network is
		// reachable.
		return !_isBeginnerRewardChecked && NetworkProxy.isNetWorkReachable();
	}

	public void CheckBeginnerReward()
	{
		// The flag is set before the request, so HasBeginnerReward is false at once, even before a
		// reply.
		_isBeginnerRewardChecked = true;

		REQ_NoviceRewardInfo req = new REQ_NoviceRewardInfo();
		req.userNo = user._number;
		NetworkController.instance.HttpAsyncCall(req, true, false);
	}

	public void SetTurntableBtnState(RES_CheckTurnTable msg)
	{
		// An error code or a missing lobby leaves the button unchanged.
		if (msg.nErrCode != 0 || NewLobbyControl.instance == null)
			return;

		NewLobbyControl.instance.turntableBtn.SetActive(msg.enable);
	}
	#endregion

	#region process step
	public void StartProcessStep(ProcessStepCategory category)
	{
		// Starting again discards the steps counted for any unfinished flow.
		_processStepStarted = true;
		_processStepCategory = category;
		_countedProcessSteps.Clear();
	}

	public void CountProcessStep(int step)
	{
		// Steps counted while no flow is open are ignored.
		if (_processStepStarted)
			_countedProcessSteps.Add(step);
	}

	public void EndProcessStep()
	{
		_processStepStarted = false;
		_countedProcessSteps.Clear();
	}

	/// <summary>
	/// 结算流程没有走完（没有收到结果）：把走到的步骤上报
	/// </summary>
	public void SendCountedProcessStep()
	{
		if (!_processStepStarted)
			return;

		// Steps are joined with dashes: 3, 5, 7 give "3-5-7", and no steps give an empty string.
		StringBuilder steps = new StringBuilder();
		for (int i = 0; i < _countedProcessSteps.Count; i++)
		{
			if (i > 0)
				steps.Append('-');
			steps.Append(_countedProcessSteps[i]);
		}

		Logger.Log("SendCountedProcessStep " + _processStepCategory + " : " + steps);
		NewbieDotController.Send("NewLobby", "stamp", "processstep", _processStepCategory.ToString(), steps.ToString());

		// Closing the flow after sending makes a second call do nothing.
		EndProcessStep();
	}
	#endregion
}
