/*
 * Fills one page of the inventory scroll view. SetInfo stores a page's item list and passes each
 * entry to the matching InventoryListItem slot, along with the open InventoryPopup so that a click
 * on a cell can show its tip.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class InventoryListGridItem : LPUIListItem
{
    [SerializeField] UIGrid _grid;
    [SerializeField] Transform _tempPrafab;//预制体
    [SerializeField] List<InventoryListItem> _inventoryItemList = new List<InventoryListItem>();

    List<ItemInventory> _data = new List<ItemInventory>();

    void OnDestroy()
    {
    }

    void Start()
    {
    }

    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="data"> List<InventoryItem></param>
    public void SetInfo(List<ItemInventory> data)
    {
        _data = data;
        InitGrid();
    }

    /// <summary>
    /// 初始化grid
    /// </summary>
    void InitGrid()
    {
        if (_data.Count <= 0)
        {
            return;
        }
        int dataNum = _data.Count;
        for (int i = 0; i < dataNum; i++)
        {
            // Uses the data index to pick a slot, so a page list must not be longer than
            // _inventoryItemList. ItemDataManage builds pages of 16 entries.
            _inventoryItemList[i].SetInfo(_data[i],PopupManager.instance.GetPopup<InventoryPopup>());
        }

    }
}
