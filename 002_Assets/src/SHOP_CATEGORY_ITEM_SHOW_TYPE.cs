/// <summary>
/// REQ_ShopItemsList / RES_ShopItemsList 的 showType
/// </summary>
public class SHOP_CATEGORY_ITEM_SHOW_TYPE
{
	/// <summary>
	/// Values are sent as showType bytes; 2 and 3 equal SHOP_CATEGORY_TYPE's constants.
	/// </summary>
	public const byte SHOP_CATEGORY_ITEM = 2;			// 关卡开始时取游戏内道具的活动状态
	public const byte SHOP_CATEGORY_LEVELSTART_ITEM = 3;	// 关卡开始道具
	public const byte SHOP_CATEGORY_SHOP_ITEM = 4;		// 关卡中购买游戏内道具
	public const byte SHOP_CATEGORY_SHOP_GOLD = 9;		// 商店物品页
	public const byte SHOP_CATEGORY_CUSTOM_ITEM = 10;	// 打开商店
}
