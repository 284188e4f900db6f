/*
 * Draws the page dots for the inventory scroll view. InitPoint destroys the old dots, clones
 * _tempItem once per page under the grid, and remembers each clone together with its "light"
 * child. UpdateItem then lights only the dot for one page index. IsShowGrid(false) destroys the
 * dots and clears both lists, so InitPoint has to run again before dots exist.
 */
using System.Collections.Generic;
using UnityEngine;

public class InventoryPoint : MonoBehaviour
{
    [SerializeField] UIGrid _grid;
    [SerializeField] GameObject _tempItem;
    /// <summary>
    /// The two lists run in parallel: entry i of _itemLightList is the "light" child of entry i of
    /// _itemChildList.
    /// </summary>
    List<GameObject>_itemLightList = new List<GameObject>();
    List<GameObject>_itemChildList = new List<GameObject>();
    public void InitPoint(int count)
    {
        if (_itemLightList == null)
        {
            _itemLightList = new List<GameObject>();
        }
        _itemLightList.Clear();
        if (_itemChildList == null)
        {
            _itemChildList = new List<GameObject>();
        }
        // The old clones are destroyed before _itemChildList is cleared. Clearing first would lose
        // the references and leave the previous dots in the grid.
        DestryItem();
        _itemChildList.Clear();
        for (int i = 0; i < count; i++)
        {
            GameObject tempItem = _tempItem;
            GameObject item = NGUITools.AddChild(_grid.transform.gameObject, tempItem);
            item.name = "item_" + i;
            item.SetActive(true);
            GameObject light = item.transform.Find("light").gameObject;
           
            _itemLightList.Add(light);
            _itemChildList.Add(item);
        }
        _grid.Reposition();
    }
    public void IsShowGrid(bool isShow)
    {
        if (!isShow)
        {
        DestryItem();
        _itemLightList.Clear();
        _itemChildList.Clear();
        }
        _grid.gameObject.SetActive(isShow);
        _grid.Reposition();
    }
    /// <summary>
    /// 更新当前道具的特效位置
    /// </summary>
    public void UpdateItem(int index)
    {
        // While the grid is hidden, page changes do not touch the lights.
        if (!_grid.gameObject.activeSelf)
        {
            return;
        }
        if(_itemLightList !=null)
        {
            int itemCount = _itemLightList.Count; 
            for (int i = 0; i < itemCount; i++)
            {
                // For example, with 3 dots and index 1 only the middle light is on. An index
                // outside 0 to count-1 turns every light off.
                if (i == index)
                {
                    _itemLightList[i].SetActive(true);
                }
                else
                {
                    _itemLightList[i].SetActive(false);
                }
            }
        }
    }

    private void DestryItem()
    {
        if(_itemChildList != null && _itemChildList.Count > 0)
        {
            int childCount = _itemChildList.Count;
            for (int i = 0; i < childCount; i++)
            {
               Destroy(_itemChildList[i]);
            }
        }
    }

    void OnDestroy()
    {
        if(_itemLightList != null)
        {
            _itemLightList.Clear();
            _itemLightList = null;
        }
        if(_itemChildList != null)
        {
            _itemChildList.Clear();
            _itemChildList = null;
        }
    }
}
