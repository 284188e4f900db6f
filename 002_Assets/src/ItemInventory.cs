/*
 * Describes one item type, or the stack held by one cell. The id constructor loads the name, the
 * localized description, a limit of 99 and whether the item can be used. The parameterless
 * constructor makes an empty cell with itemId NONE and a null name. Clone gives each cell its own
 * copy, and Use sends a request to use num units.
 */
using UnityEngine;
/// <summary>
/// 道具描述
/// </summary>
public class ItemInventory
{
    /// <summary>
    /// 道具id
    /// </summary>
    public CommonRewardType itemId;
    /// <summary>
    ///道具类型
    /// </summary>
    public InventoryGoodsType goodsType;
    public string itemName;
    public string itemDse;
    public int itemNum;
    public int itemMaxNum;
    public bool isCanUse;
    public ItemInventory(CommonRewardType id, InventoryGoodsType goodsType)
    {
        itemId = id;
        this.goodsType = goodsType;
        itemName = ItemUtils.GetItemName(id);
        itemDse = Localization.Get("lb_Inventoryitem_des_" + (int)id);
        itemNum = 0;
        itemMaxNum = 99;
        isCanUse = LPCommon.instance.IsCanUseInitiativeReward((uint)id);
    }
    public ItemInventory()
    {
        itemId = CommonRewardType.NONE;
    }
    public ItemInventory Clone()
    {
        return MemberwiseClone() as ItemInventory;
    }
    public void Use(int num = 1)
    {
        var req = new REQ_UseInven();
        req.rewardID = itemId;
        req.num = num;
        NetworkController.instance.HttpAsyncCall(req, true, false);
    }
}
