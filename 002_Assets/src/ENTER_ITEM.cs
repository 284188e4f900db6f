/// <summary>
/// 解锁章节的货币（RES_StageOpen.nOpenMoneyType）
/// </summary>
public enum ENTER_ITEM
{
	RUBY = 1,
	COIN = 2,
}
