/// <summary>
/// REQ_V130_GetGameGoodsListByItemType.nGoodsType：要取哪类道具的商品（值同 SHOP_CATEGORY_TYPE）
/// </summary>
public enum BUY_GOODS_TYPE
{
	STAGE_ITEM = 2,
}
