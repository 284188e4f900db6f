/// <summary>
/// LPCommon._dictItemState 里游戏内道具的商店状态
/// </summary>
public enum SHOP_ITEMSTATE
{
	/// <summary>
	/// Only member; any other stored state value compares as not ENABLE.
	/// </summary>
	ENABLE = 1,
}
