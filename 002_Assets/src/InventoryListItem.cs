/*
 * Shows one inventory cell. SetInfo binds an item and the popup, and hides the icon and count
 * background for empty (NONE) cells. OnItemClick hides the popup tip for an empty cell; for any
 * other cell it shows the tip and plays a bubble animation, which StopAnim switches off one second
 * later.
 */
using UnityEngine;

public class InventoryListItem : LPUIListItem
{
    [SerializeField] UISprite _icon;
    [SerializeField] UILabel _numLable;
    [SerializeField] Transform _numbg;
    ItemInventory item;
    InventoryPopup popup;
    Animator _anim;

    void Awake()
    {
        // The animator is found under a fixed child path and is kept disabled, so the bubble
        // effect plays only after a click.
        _anim = transform.Find("frame/UI_paopao").GetComponent<Animator>();
        _anim.enabled = false;
    }

    void OnDestroy()
    {
        item = null;
    }

    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="data">InventoryItem</param>
    public void SetInfo(ItemInventory data, InventoryPopup popup)
    {
        //获取道具id 和 数量
        item = data;
        this.popup = popup;
        if (item.itemId == CommonRewardType.NONE)
        {
            _numbg.gameObject.SetActive(false);
            _icon.gameObject.SetActive(false);
        }
        else
        {
            _numbg.gameObject.SetActive(true);
            _icon.gameObject.SetActive(true);
        }
        _numLable.text = item.itemNum.ToString();
        ItemUtils.SetRewardTypeSprite(item.itemId, _icon);
        Logger.Log(data.itemId);

    }
    public void OnItemClick()
    {
        Logger.Log(item.itemId + "    " + item.itemNum);
        if (item.itemId == CommonRewardType.NONE)
        {
            popup.HideTipInfo();
            return;
        }
        popup.ShowTipInfo(item, transform);
        _anim.enabled = true;
        // Invoked by method name. Clicking again within the second queues another StopAnim, and
        // each one only disables the animator.
        Invoke("StopAnim", 1f);
    }
    void StopAnim()
    {
        _anim.enabled = false;
    }
}
