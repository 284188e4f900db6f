/// <summary>
/// 章节解锁方式（STAGE_OPEN_PRICEINFO.nMoneyType）
/// </summary>
public enum ChapterUnlockRequirementType
{
	/// <summary>
	/// Numbering starts at 1; values follow STAGE_OPEN_PRICEINFO.nMoneyType.
	/// </summary>
	RUBY = 1,
	KEY = 2,
	FRIEND_HELP = 3,
}
