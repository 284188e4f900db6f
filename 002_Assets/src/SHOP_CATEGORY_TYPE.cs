/// <summary>
/// ShopItemData.category
/// </summary>
public class SHOP_CATEGORY_TYPE
{
	/// <summary>
	/// These are the same numbers as SHOP_CATEGORY_ITEM_SHOW_TYPE's 2 and 3, typed int here.
	/// </summary>
	public const int SHOP_CATEGORY_INGAME_ITEM = 2;
	public const int SHOP_CATEGORY_LEVELSTART_ITEM = 3;
}
