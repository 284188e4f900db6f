/// <summary>
/// 邮件奖励内容类型：没有道具奖励的邮件（邀请、留言、小岛、点赞）。
/// 与 CommonRewardType 放在同一个 nRewardType 里，所以取值避开道具的范围。
/// </summary>
public enum REWARD_CONTENT_TYPE
{
    /// <summary>
    /// Zero is the enum default, so an unset value reads as NONE.
    /// </summary>
    eREWARD_CONTENT_TYPE_NONE = 0,
    eREWARD_CONTENT_TYPE_FRIEND_INVITE = 100,
    eREWARD_CONTENT_TYPE_LEAVE_GUEST_MESSAGE = 101,
    eREWARD_CONTENT_TYPE_ISLAND = 102,
    eREWARD_CONTENT_TYPE_LIKE = 103,
}
