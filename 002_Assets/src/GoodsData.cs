/*
 * Wraps an ItemGoodsData entry as a shop item: it copies the item id, count and ruby price, and
 * both event flags start false.
 */
using UnityEngine;

public class GoodsData
{
    public CommonRewardType itemType;
    public int defaultCount;
    public int defaultprice;
    public bool isEnableDiscountEvent;
    public bool isEnableBonusEvent;

    public GoodsData(ItemGoodsData goods)
    {
        itemType = goods.itemId;
        defaultCount = goods.itemCount;
        defaultprice = goods.consumeRuby;
        isEnableDiscountEvent = false;
        isEnableBonusEvent = false;
    }
}
