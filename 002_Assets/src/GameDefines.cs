/// <summary>
/// Shared game enumerations: loading, lobby, login, mail, purchase and currency codes, board
/// movement and road-direction bit values, and UI layout masks. Several members share numeric
/// values with others in the same enum.
/// </summary>
public enum LOADING_STATE
{
    NONE = 0,
    VERIFYING,
    CONNECTSERVER,
    DOWNLOAD,
    LOADINGDATA,
    INPUTNAME,
    WAITTHIRDLOGIN
}

public enum LOBBY_VIEW
{
    STAGE_LOBBY = 1,
    LEVEL_LOBBY,
    MAX
}

public enum LOGIN_EVT { EVT_LOGIN = 1, EVT_ATTEND, MAX };

public enum LPEventType
{
    CHECK_FUNC_SHOWN = 0
}

public enum LPLanguage
{
    /// <summary>
    /// None is -1, so Japanese takes 0 and later members count up from it; a zero value therefore
    /// means Japanese, not an unset language.
    /// </summary>
    None = -1,
    Japanese,
    English,
    Chinese,
    Thai,
    Korean
}

enum LevelAbandonReason
{
    RETRY = 1,
    ABANDON = 2
}

enum LevelClearRewardType
{
    LEVEL = 1,
    CHATER_ONE_CLEAR_REWARD = 2
}

public enum LocalLogType
{
    Heart,
    Coin,
    Item,
    Level,
    Login,
    StageOpen
}

enum LoginEventSubType
{
    EVT_LOGIN_DAILY = 1,
    EVT_LOGIN_ONCE = 2
}

enum LoginType
{
    LT_GUEST = 1,
    LT_LINE = 2
}

enum MailBoxType
{
    MBT_MESSAGE = 1,
    MBT_GIFT = 2
}

enum MailType
{
    MT_NONE = 0,
    MT_HEART = 1,
    MT_HEART_REQ = 2,
    MT_GAMEITEM = 3,
    MT_INVITE = 4,
    MT_ADMIN = 5,
    MT_EVENT_REWARD = 6,
    MT_ATTENDANCE = 7,
    MT_GAMEOVEN = 8,
    MT_PROMOTION_COUPON = 9,
    MT_NOTICE_REWARD = 10,
    MT_INVITE_REWARD = 11,
    MT_LEVEL_CLEAR_REWARD_MAIL = 12,
    MT_FROM_LINE_OFFICIAL = 13,
    MT_WELCOME_NEWBIE = 14,
    MT_COMEBACK = 15,
    MT_COMEBACK_REQ_SEND_REWARD = 16,
    MT_JAMES_GIFT = 17,
    MT_EVENT_LEVEL_CLEAR_REWARD = 18,
    MT_DAILY_MISSION_REWARD = 19,
    MT_WEEKLY_MISSION_REWARD = 20,
    MT_LEVEL_RANK_AWARD = 21,
    MT_FRIEND_REQUEST = 22,
    MT_SIGN = 23,
    MT_SYSTM = 24,
    MT_ACTIVITY = 25,
    MT_COUPON = 26,
    MT_LUCKY_CHAIN = 27,
    MT_NPC_OVERTAKE = 28,
    MT_MINIMON_LEVEL_REWARD = 29,
    MT_CHRISTMAS_PACKAGE = 30,
    MT_LUCKY_BAG_OPEN_RESULT = 31,
    MT_SHARE = 32,
    MT_ACHIEVEMENT = 33,
    MT_ADVANCE = 34,
    MT_DAYTASK = 35,
    MT_SPRITREWARD = 36,
    MT_TRUN_TABLE_LOTTERY_REWARD = 37,
    MT_MAP_REWARD = 38,
    MT_STAGE_OPEN = 39,
    MT_WEEKLYTASK = 40,
    MT_DAILY_LEVEL = 41
}

public enum MissionType
{
    None = -1,
    GoalScore,
    JellyClear,
    CakeMove,
    BlockClear,
    HyperClear,
    EggClear,
    ThiefClear,
    BossClear,
    Collect,
    /// <summary>
    /// Normal and Standard alias GoalScore at 0, so all three compare equal and ToString may return
    /// any of the three names.
    /// </summary>
    Normal = GoalScore,
    Standard = GoalScore
}

enum MoneyType
{
    MT_RUBY = 1,
    MT_FRIENDSCOIN = 2
}

/// <summary>
/// Values are powers of two so movements can be combined bitwise, e.g. Falling | Sliding = 3; with
/// no Flags attribute such a combination prints as its number.
/// </summary>
public enum Movement
{
    None = 0,
    Falling = 1,
    Sliding = 2,
    Swapping = 4,
    HoleIn = 8,
    HoleOut = 16
}

public enum NEXT_LEVEL_TYPE { NORMAL = 1, GATE, LAST, MAX };

enum NoticeType
{
    CHAPTER_INFO,
    LINK_ONLY,
    NOTICE_ONLY,
    NOTICE_AND_LINK,
    NOTICE_AND_BUTTON
}

public enum Notification
{
    MissionClear,
    MissionFail,
    PartyTime
}

public enum OnButtonType
{
    Collect,
    Agree
}

enum OsType
{
    OS_IOS = 1,
    OS_ANDROID = 2,
    OS_ETC = 3,
    OS_ALL = 15
}

enum OvenEventSubType
{
    DISCOUNT = 1,
    RATE = 2
}

public enum PayType
{
    None = 0,
    Diamond = 1,
    Coin = 2,
    RMB = 3,
    /// <summary>
    /// All shares the value 3 with RMB, so a stored 3 cannot tell them apart and a test against All
    /// also matches RMB.
    /// </summary>
    All = 3
}

enum PopupType
{
    PT_RANKING = 1,
    PT_INVITE = 2,
    PT_PRESENT = 3,
    PT_GAMEOVEN = 4
}

enum PromotionPopupType
{
    NONE = 0,
    SALLY = 1,
    LEONARD = 2,
    /// <summary>
    /// PPT_RUBY_SHOP and LEONARD both equal 2, so a switch on this enum cannot list them as
    /// separate case labels.
    /// </summary>
    PPT_RUBY_SHOP = 2
}

public enum PurchaseType
{
    None = 0,
    Heart,
    Item,
    Chapter,
    ClearanceFailure,
    Diamond,
    Package,
    Coin,
    EveryDayTimes
}

enum RankingType
{
    RT_LEVEL = 1,
    RT_MEDAL = 2
}

public enum RefreshStateDef
{
    State_Wait,
    State_WaitForShow,
    State_Lock,
    State_Show
}

public enum RoadCategory
{
    /// <summary>
    /// Exits use the low bits (1, 2, 4, 8) and entries the high bits (16 to 128); each named piece
    /// ORs one of each, e.g. EIWO = EAST_IN 16 | WEST_OUT 2 = 18, NIEO = 128 | 1 = 129.
    /// </summary>
    NONE = 0,
    EAST_IN = 16,
    WEST_IN = 32,
    SOUTH_IN = 64,
    NORTH_IN = 128,
    EAST_OUT = 1,
    WEST_OUT = 2,
    SOUTH_OUT = 4,
    NORTH_OUT = 8,
    /// <summary>
    /// START and END reuse EAST_OUT (1) and WEST_IN (32), so by value they cannot be told apart
    /// from those directions.
    /// </summary>
    START = 1,
    END = 32,
    EIWO = 18,
    EINO = 24,
    EISO = 20,
    WIEO = 33,
    WINO = 40,
    WISO = 36,
    SINO = 72,
    SIWO = 66,
    SIEO = 65,
    NISO = 132,
    NIWO = 130,
    NIEO = 129
}

public enum SHAREWEIXINTYPE
{
    NONE = 0,
    LEVEL,
    TURNTABLE,
    INVITE
}

public enum STAMP_TYPE
{
    PAST = 1,
    TODAY,
    FUTURE,
    TODAYED
}

public enum SettingState
{
    Main,
    Language
}

enum ShareMsgType
{
    SMT_LEVEL_RANKING = 1,
    SMT_SOCRE_RANKING = 2
}

public enum StageType
{
    Turn,
    Time,
    Normal = Turn
}

public enum ThiefCategory
{
    None = -1,
    ThiefA,
    ThiefB,
    ThiefC
}

public enum TurnJewelCategory
{
    None = -1,
    Ratio,
    Turn
}

public enum UIState
{
    None = 0,
    TopUI = 1,
    TopDeco = 2,
    BottomUI = 16,
    EventUI = 32,
    /// <summary>
    /// TopFilter 15 masks the low bits (TopUI, TopDeco) and BottomFilter 240 the high bits
    /// (BottomUI, EventUI); TopNBottom = 1 | 16 = 17 and TopNEvent = 1 | 32 = 33, so TopNEvent
    /// &amp; BottomFilter gives 32, EventUI.
    /// </summary>
    TopFilter = 15,
    BottomFilter = 240,
    TopNBottom = 17,
    TopNEvent = 33
}

public enum VIPBtnState
{
    Error = -1,
    Pay = 0,
    Receive = 1,
    Complete = 3
}

enum RENVIVIABlockType
{
    NONE = 0,
    SALLY,
    BROWN,
    LEONARD,
    JESSICA,
    MOON,
    CONY,
    STRIPE,
    FLOWER,
    RAINBOW,
    RED_BALL
}

enum RENVIVIACombinationBlockType
{
    NONE = 0,
    STRIPExSTRIPE,
    STRIPExFLOWER,
    STRIPExRAINBOW,
    FLOWERxFLOWER,
    FLOWERxRAINBOW,
    RAINBOWxRAINBOW
}

enum RENVIVIAMissionType
{
    BLOCK_DELETE = 1,
    BLOCK_HYPER,
    POINT_GATHERING,
    RENEW_POINT,
    RENEW_MEDAL,
    SPECIFIC_LEVEL_CLEAR,
    CODITIONAL_LEVEL_CLEAR
}

public enum YYBLOGINTYPE
{
    QQ = 1,
    WX = 2,
    GUEST = 3
}

public enum popuptype
{
    NONE = 0,
    GIFT,
    NEW,
    EVERYREWARDS
}
