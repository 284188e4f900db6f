/// <summary>
/// 解锁章节的支付方式（REQ_StageOpen.nOpenMoneyType，值同 ChapterUnlockRequirementType）
/// </summary>
public enum PAY_TYPE
{
    /// <summary>
    /// Keep these numbers equal to the matching ChapterUnlockRequirementType values.
    /// </summary>
    PT_RUBY = 1,
    PT_GOLD = 2,
    PT_FRIEND = 3,
}
