/*
 * Lazily created singleton holding the player's inventory. InitInventoryData merges reward counts
 * into _userInvenDataDic and has ItemInventoryData rebuild its sorted id list. In order, it then
 * computes the page count, fills inventoryList with empty cells, packs units into stacks, and
 * slices the cells into 16-cell pages for the popup. Each step reads state left by the one before,
 * so that order must hold. The other methods query or edit inventoryList cell by cell.
 */
using System.Collections.Generic;
/// <summary>
/// 背包数据
/// </summary>
public class ItemDataManage
{
    private static ItemDataManage _instance;
    /// <summary>
    /// After InitInventoryData its length is page * 16, and empty cells have itemId NONE.
    /// </summary>
    public List<ItemInventory> inventoryList = new List<ItemInventory>();//完整的背包数据

    private List<List<ItemInventory>> _pageItemList = new List<List<ItemInventory>>();

    /// <summary>
    /// Set by GetPageCount and read by InitInventoryCell and InitPageData.
    /// </summary>
    private int page;
    /// <summary>
    /// Cells per page.
    /// </summary>
    private int PAGECOUNT = 16;
    /// <summary>
    /// Stack limit used when counting cells. AddItemById stacks up to each template's itemMaxNum,
    /// which the ItemInventory constructor also sets to 99.
    /// </summary>
    private int ITEMLIMTCOUNT = 99;

    /// <summary>
    /// Reward counts keyed by type. Entries are kept between calls and updated in place.
    /// </summary>
    public Dictionary<CommonRewardType, Reward> _userInvenDataDic = new Dictionary<CommonRewardType, Reward>();
    public Dictionary<CommonRewardType, USER_ITEM> _userInventoryDic = new Dictionary<CommonRewardType, USER_ITEM>();
    public static ItemDataManage instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ItemDataManage();
            }
            return _instance;
        }
    }
    public void ClearData()
    {
        if (_userInvenDataDic != null)
        {
            _userInvenDataDic.Clear();
        }
    }
    public void InitInventoryData(Dictionary<CommonRewardType, Reward> rewardDic)
    {

        if (_userInvenDataDic == null)
        {
            _userInvenDataDic = new Dictionary<CommonRewardType, Reward>();
            _userInvenDataDic.Clear();
        }
        foreach (KeyValuePair<CommonRewardType, Reward> pair in rewardDic)
        {
            // A known type only gets its new amount, so the stored Reward object stays. Types
            // missing from rewardDic keep their old amount.
            if (_userInvenDataDic.ContainsKey(pair.Key))
            {
                _userInvenDataDic[pair.Key].rewardAmount = pair.Value.rewardAmount;
            }
            else
            {
                _userInvenDataDic.Add(pair.Key, pair.Value);
            }
        }
        // Builds the sorted id list that the counting and packing loops below walk.
        ItemInventoryData.instance.InitItemData(_userInvenDataDic);
        // Cells are rebuilt from scratch on every call.
        inventoryList.Clear();
        page = GetPageCount();/// 分几页
        InitInventoryCell();/// 初始化格子  (inventoryList)
        InitInventoryData(); /// 往格子里装填道具
        InitPageData();/// 按页分格子   (pageItemList)
    }
    /// <summary>
    /// page 根据数据数量确定页数
    ///根据道具数量算出实际页数
    ///从第一个道具开始计数
    ///遍历checkDataCount循环
    ///判断相关道具物品数据  userDic中的数据
    ///根据当前道具数量和总页数的乘积并且从第一项道具开始算 超过规定页面显示的数量（16）
    ///再增加新的一页，累加page
    /// </summary>
    /// <returns></returns>
    public int GetPageCount()
    {
        page = 0;
        int count = 0;
        for (int i = 0, iMax = ItemInventoryData.instance._itemIdList.Count; i < iMax; i++)
        {
            // The ids come from the keys of this same dictionary through InitItemData, so the
            // lookup finds each one.
            var tempNum = (int)_userInvenDataDic[ItemInventoryData.instance._itemIdList[i]].rewardAmount;
            if (tempNum > ITEMLIMTCOUNT)
            {
                // Cells for an item are its count divided by 99, rounded up: 250 needs 3 cells and
                // 198 needs 2. Counts from 1 to 99 take one cell, and zero takes none.
                count += (tempNum % ITEMLIMTCOUNT == 0) ? tempNum / ITEMLIMTCOUNT : tempNum / ITEMLIMTCOUNT + 1;
            }
            else if (tempNum > 0)
            {
                count++;
            }
        }
        // Pages are cells divided by 16, rounded up: 17 cells give 2 pages, 16 give 1, and 0 give
        // 0.
        page += (count % PAGECOUNT > 0 ? count / PAGECOUNT + 1 : count / PAGECOUNT);
        return page;
    }
    /// <summary>
    /// 初始化背包格子
    /// </summary>
    public void InitInventoryCell()
    {
        // For example, 2 pages add 32 empty cells.
        for (int i = 0; i < page * PAGECOUNT; i++)
        {
            inventoryList.Add(new ItemInventory());
        }
    }
    /// <summary>
    /// 获取道具 不超过99 格子数量不变
    ///count循环加了道具
    ///根据id添加道具到相应格子中 	//_userInvenDataDic[ItemInventoryData.instance._itemIdList[i]].rewardAmount
    ///根据道具id 和数量判断和分格子数量 保持和总页数一致
    /// 里面格子 空 根据id添加 道具 99个道具封成相应数量 不足的数量 添加新的格子……
    /// </summary>
    public void InitInventoryData()
    {
        // Adds one unit at a time, so an item with 250 units calls AddItemById 250 times.
        for (int i = 0, iMax = ItemInventoryData.instance._itemIdList.Count; i < iMax; i++)
        {
            for (int j = 0, jMax = (int)_userInvenDataDic[ItemInventoryData.instance._itemIdList[i]].rewardAmount; j < jMax; j++)
            {
                // Places the Reward's own rewardType, not the dictionary key.
                AddItemById(_userInvenDataDic[ItemInventoryData.instance._itemIdList[i]].rewardType);
            }
        }
    }
    /// <summary>
    /// 迭代背包道具数据 生成单页数据
    /// </summary>
    public void InitPageData()
    {
        if (_pageItemList == null)
        {
            _pageItemList = new List<List<ItemInventory>>();
        }
        _pageItemList.Clear();

        for (int i = 0; i < page; i++)
        {
            List<ItemInventory> temp = new List<ItemInventory>();
            for (int j = 0; j < PAGECOUNT; j++)
            {
                // Page i takes cells i*16 to i*16+15, so page 1 is cells 16 to 31. The pages hold
                // the same ItemInventory objects as inventoryList.
                temp.Add(inventoryList[i * PAGECOUNT + j]);
            }
            _pageItemList.Add(temp);
        }
    }
    public List<List<ItemInventory>> GetPageItemList()
    {
        return _pageItemList;
    }
    /// <summary>
    /// Builds one USER_ITEM per template type. The count comes from the reward dictionary when it
    /// has that type, and otherwise from the template's itemNum, which the constructor sets to 0.
    /// The same dictionary is cleared and refilled on each call.
    /// </summary>
    public Dictionary<CommonRewardType, USER_ITEM> GetDicItemConversionUSERITEM()
    {
        if (_userInvenDataDic != null)
        {
            if (_userInventoryDic == null)
            {
                _userInventoryDic = new Dictionary<CommonRewardType, USER_ITEM>();
            }
            _userInventoryDic.Clear();
            foreach (KeyValuePair<CommonRewardType, ItemInventory> pair in ItemInventoryData.instance.itemBaseDataDic)
            {
                USER_ITEM temp = new USER_ITEM();
                temp.nItemType = pair.Key;
                if (_userInvenDataDic.ContainsKey(pair.Key))
                {
                    temp.nRemainCount = _userInvenDataDic[pair.Key].rewardAmount;
                }
                else
                {
                    temp.nRemainCount = (uint)pair.Value.itemNum;
                }
                if (_userInventoryDic.ContainsKey(temp.nItemType))
                {
                    _userInventoryDic[temp.nItemType] = temp;
                }
                else
                {
                    _userInventoryDic.Add(temp.nItemType, temp);
                }
            }
        }
        return _userInventoryDic;
    }
    /// <summary>
    /// 添加道具
    /// </summary>
    /// <param name="id"></param>
    public void AddItemById(CommonRewardType id)
    {
        // Types without a template in itemBaseDataDic are not placed.
        if (ItemInventoryData.instance.itemBaseDataDic.ContainsKey(id))
        {
            int j;
            int count = inventoryList.Count;
            // If the type is already in any cell, only a matching stack below its maximum takes
            // the unit. If it is absent, the first empty cell gets a fresh clone holding 1.
            for (j = 0; j < count; j++)
            {
                //原本格子存在该道具
                if (IsInventoryContains(id))
                {
                    if (inventoryList[j].itemId == id && inventoryList[j].itemNum < inventoryList[j].itemMaxNum)
                    {
                        inventoryList[j].itemNum++;
                        break;
                    }

                    //格子里有空位置 且 不存在该道具
                }
                else if (inventoryList[j].itemId == CommonRewardType.NONE)
                {
                    // Cloning gives the cell its own count, separate from the shared template.
                    ItemInventory item = ItemInventoryData.instance.itemBaseDataDic[id].Clone();
                    inventoryList[j] = item;
                    inventoryList[j].itemNum++;
                    break;
                }
            }
            // 格子装满了
            if (j == count)
            {
                for (j = 0; j < count; j++)
                {
                    // Empty cells made by the parameterless constructor have a null name, which is
                    // how this loop finds one. If no empty cell is left, the unit is not added.
                    if (inventoryList[j].itemName == null)
                    {
                        ItemInventory item = ItemInventoryData.instance.itemBaseDataDic[id].Clone();
                        inventoryList[j] = item;
                        inventoryList[j].itemNum++;
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 移除道具
    /// </summary>
    /// <param name="id"></param>
    public void RemoveItem(CommonRewardType id)
    {
        // Empties only the first cell with the id, and drops its whole stack whatever the count.
        for (int i = inventoryList.Count, j = 0; j < i; j++)
        {
            if (inventoryList[j].itemId == id)
            {
                inventoryList[j] = new ItemInventory();
                break;
            }
        }
    }
    /// <summary>
    /// 根据ID获取道具
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public ItemInventory GetItemById(CommonRewardType id)
    {
        for (int i = inventoryList.Count, j = 0; j < i; j++)
        {
            if (inventoryList[j].itemId == id)
            {
                return inventoryList[j];
            }
        }
        // When no cell matches, returns a new empty item with itemId NONE instead of null.
        return new ItemInventory();
    }
    //查询道具是否存在
    public bool IsInventoryContains(CommonRewardType id)
    {
        bool check = false;
        // Stops at the first matching cell. An empty list gives false.
        for (int i = inventoryList.Count, j = 0; j < i; j++)
        {
            check = inventoryList[j].itemId == id;
            if (check)
            {
                break;
            }
        }
        return check;
    }
    //判断是不行有空间添加道具
    public bool Is_Full(ItemInventory itemInventory, int num)
    {
        // Reports room only when some cell is empty (NONE). A partly filled stack of the same item
        // does not count as room.
        int j;
        int count = inventoryList.Count;
        bool isFull = true;
        for (j = 0; j < count; j++)
        {
            if (inventoryList[j].itemId == itemInventory.itemId)
            {
                if (inventoryList[j].itemId == CommonRewardType.NONE)
                {
                    isFull = false;
                    break;
                }
                else
                {
                    continue;
                }
            }
            else if (inventoryList[j].itemId == CommonRewardType.NONE)
            {
                isFull = false;
                break;
            }
        }
        return isFull;
    }
    //返回空余的位置
    public int GetInventoryCell()
    {
        // Counts cells whose itemId is NONE.
        int count = inventoryList.Count;
        int nullCellAmount = 0;
        for (int i = 0; i < count; i++)
        {
            if (inventoryList[i].itemId == CommonRewardType.NONE)
            {
                nullCellAmount++;
            }
        }
        return nullCellAmount;
    }
}
