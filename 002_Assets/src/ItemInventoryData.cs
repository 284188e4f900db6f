/*
 * Lazily created singleton holding the item templates and the ordered item ids. The constructor
 * registers one ItemInventory template per known reward type, and ItemDataManage clones these into
 * cells. InitItemData keeps the given dictionary and rebuilds _itemIdList from its keys in
 * ascending enum order. That order decides which items ItemDataManage packs into the earlier cells
 * and pages.
 */
using System.Collections.Generic;



/// <summary>
/// 背包数据
/// </summary>
public class ItemInventoryData
{
    private static ItemInventoryData _instance;
    /// <summary>
    /// Templates keyed by reward type. Dictionary.Add throws on a repeated key, so each type is
    /// registered once.
    /// </summary>
    public Dictionary<CommonRewardType, ItemInventory> itemBaseDataDic = new Dictionary<CommonRewardType, ItemInventory>();
    /// <summary>
    /// Holds the dictionary object passed to InitItemData, not a copy.
    /// </summary>
    public Dictionary<CommonRewardType, Reward> _itemDataDic = new Dictionary<CommonRewardType, Reward>();
    public List<CommonRewardType> _itemIdList = new List<CommonRewardType>();
    /// <summary>
    /// Set to true on the first InitItemData call and never reset.
    /// </summary>
    bool isLoad;
    public ItemInventoryData()
    {
        if (itemBaseDataDic == null)
        {
            itemBaseDataDic = new Dictionary<CommonRewardType, ItemInventory>();
        }
        // The templates are built here, so their names, descriptions and usability are read once,
        // when instance is first accessed, and kept from then on.
        itemBaseDataDic.Clear();
        //能力升级*1
        itemBaseDataDic.Add(CommonRewardType.CRT_HEART, new ItemInventory(CommonRewardType.CRT_HEART, InventoryGoodsType.HEART));
        //三步
        itemBaseDataDic.Add(CommonRewardType.CRT_ADDMOVE_THREE, new ItemInventory(CommonRewardType.CRT_ADDMOVE_THREE, InventoryGoodsType.ITEM));
        //彩虹球×1
        itemBaseDataDic.Add(CommonRewardType.CRT_RAINBOW_BALL, new ItemInventory(CommonRewardType.CRT_RAINBOW_BALL, InventoryGoodsType.ITEM));
        //万能球×1
        itemBaseDataDic.Add(CommonRewardType.CRT_MIX_BALL, new ItemInventory(CommonRewardType.CRT_MIX_BALL, InventoryGoodsType.ITEM));
        //五步×1
        itemBaseDataDic.Add(CommonRewardType.CRT_ADDMOVE_FIVE, new ItemInventory(CommonRewardType.CRT_ADDMOVE_FIVE, InventoryGoodsType.ITEM));
        //魔锤×1
        itemBaseDataDic.Add(CommonRewardType.CRT_HAMMER, new ItemInventory(CommonRewardType.CRT_HAMMER, InventoryGoodsType.ITEM));
        //魔法棒×1
        itemBaseDataDic.Add(CommonRewardType.CRT_MAGICSTICK, new ItemInventory(CommonRewardType.CRT_MAGICSTICK, InventoryGoodsType.ITEM));
        //清洗×1
        itemBaseDataDic.Add(CommonRewardType.CRT_REFRESH, new ItemInventory(CommonRewardType.CRT_REFRESH, InventoryGoodsType.ITEM));
        //小时免费体力
        itemBaseDataDic.Add(CommonRewardType.CRT_TIMEBASE_FREEHEART_1HOUR, new ItemInventory(CommonRewardType.CRT_TIMEBASE_FREEHEART_1HOUR, InventoryGoodsType.BUFF));
        //手*1
        itemBaseDataDic.Add(CommonRewardType.CRT_MAGIC_HAND, new ItemInventory(CommonRewardType.CRT_MAGIC_HAND, InventoryGoodsType.ITEM));


        itemBaseDataDic.Add(CommonRewardType.CRT_BOMB_TRIGGER, new ItemInventory(CommonRewardType.CRT_BOMB_TRIGGER, InventoryGoodsType.ITEM));
        //60分钟免费移动次数
        itemBaseDataDic.Add(CommonRewardType.CRT_MOVE_BUFF_FREE_1HOUR, new ItemInventory(CommonRewardType.CRT_MOVE_BUFF_FREE_1HOUR, InventoryGoodsType.BUFF));
        //120分钟免费移动次数
        itemBaseDataDic.Add(CommonRewardType.CRT_MOVE_BUFF_FREE_2HOUR, new ItemInventory(CommonRewardType.CRT_MOVE_BUFF_FREE_2HOUR, InventoryGoodsType.BUFF));
        //120分钟免费体力
        itemBaseDataDic.Add(CommonRewardType.CRT_TIMEBASE_FREEHEART_2HOUR, new ItemInventory(CommonRewardType.CRT_TIMEBASE_FREEHEART_2HOUR, InventoryGoodsType.BUFF));

        //地图通关钥匙道具
        itemBaseDataDic.Add(CommonRewardType.CRT_MAP_KEY, new ItemInventory(CommonRewardType.CRT_MAP_KEY, InventoryGoodsType.ITEM));


    }
    public static ItemInventoryData instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ItemInventoryData();
            }
            return _instance;
        }
    }
    public void InitItemData(Dictionary<CommonRewardType, Reward> rewardDic)
    {
        _itemDataDic = rewardDic;
        if (_itemIdList == null)
        {
            _itemIdList = new List<CommonRewardType>();
        }
        // Cleared and refilled on each call, so ids no longer in rewardDic drop out.
        _itemIdList.Clear();
        foreach (KeyValuePair<CommonRewardType, Reward> pair in _itemDataDic)
        {
            _itemIdList.Add(pair.Key);
        }
        // Sorts by the enum's underlying value. Lower ids come first and fill the earlier cells.
        _itemIdList.Sort((CommonRewardType x, CommonRewardType y) =>
        {
            return x.CompareTo(y);
        });
        Logger.Log(" InitItemData _itemDataDic.Count " + _itemDataDic.Count);
        if (!isLoad)
        {
            isLoad = true;
        }
        Logger.Log(" InitItemData itemDataDic.Count " + itemBaseDataDic.Count);
    }
}
