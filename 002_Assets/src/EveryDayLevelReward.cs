/*
 * Shows one milestone of the collect-reward strip: a count label, a current or normal frame, and a
 * tip panel listing its rewards. Tip visibility is coordinated with EveryDayLevelPopup through
 * _bHideTips and _iTipsIndex. Opening one tip therefore closes the others, and popup actions such
 * as dragging can close it too.
 */
using UnityEngine;
using System.Collections.Generic;

public class EveryDayLevelReward : LPUIListItem
{
    private DailyLevelCollectRewardInfo _dataBean;
    public GameObject _TipsPanel;
    public UISprite _Tips;
    public GameObject _BG;
    public UILabel _count;
    public GameObject _normal;
    public GameObject _current;
    [SerializeField]
    private List<GameObject> _itemList = new List<GameObject>();

    public void SetInfo(DailyLevelCollectRewardInfo dataBean, int CountMax, int index)
    {
        _dataBean = dataBean;        
        SetIndex(index);        
        // Reads as collect sum over the milestone key, e.g. "120/300".
        _count.text = string.Format("{0}/{1}", CountMax, dataBean._key);
        int H = 80;
        // Rows from an earlier call are found by the name given at creation and destroyed, so rows
        // don't pile up when the item is reused.
        for(var i = 0; i < _Tips.transform.parent.childCount; i++)
        {
            if (_Tips.transform.parent.transform.GetChild(i).transform.name == "everyDayWeekRewardGiftInfo(clone)")
            {
                Destroy(_Tips.transform.parent.transform.GetChild(i).gameObject);
            }
        }

        foreach (var mRewardList in _dataBean._rewardList)
        {

            GameObject a = Resources.Load("Prefabs/Lobby/everyDayWeekRewardGiftInfo") as GameObject;
            a = Instantiate(a) as GameObject;
            a.name = "everyDayWeekRewardGiftInfo(clone)";
            a.transform.parent = _Tips.transform.parent;
            a.transform.localPosition = new Vector3(41f, H, 0);
            a.transform.localScale = Vector3.one;
            UISprite icon = a.transform.Find("Icon").GetComponent<UISprite>();
            icon.spriteName = ItemUtils.GetSpriteNameByRewardType(mRewardList.rewardType);
            UILabel amount = a.transform.Find("Amount").GetComponent<UILabel>();
            amount.text = "x" + mRewardList.rewardAmount;
            
            // Rows stack 55 units apart from y 80, and the tip background gets height H - 55. For
            // example, three rewards end at H 245 and give height 190.
            H = H + 55;
        }
        _Tips.SetDimensions(135, H - 55);
        // Index 0, the first milestone in the filtered list, uses the current frame and its own
        // tip position.
        _normal.SetActive(index == 0 ? false : true);
        _current.SetActive(index == 0 ? true : false);
        if (index == 0)
        {
            _TipsPanel.transform.localPosition = new UnityEngine.Vector3(-16f, 69f, 0f);
        }
    }
    public void onGiftPressed()
    {
        // Records this item as the open one, or -1 when the tip was just closed. The hide flag is
        // cleared so the new tip is not closed at once.
        _TipsPanel.gameObject.SetActive(!_TipsPanel.gameObject.activeSelf);

        var popup = PopupManager.instance.GetPopup<EveryDayLevelPopup>();
        popup._bHideTips = false;
        popup._iTipsIndex = _TipsPanel.gameObject.activeSelf ? this.Index : -1;        
    }

    private void Update()
    {
        if (_TipsPanel.gameObject.activeSelf == false)
        {
            return;
        }

        var popup = PopupManager.instance.GetPopup<EveryDayLevelPopup>();
        // An open tip closes when the popup asks for hiding or another item has become the open
        // one. The flag is cleared once handled.
        if (popup._bHideTips == true ||
            popup._iTipsIndex != Index)
        {
            popup._bHideTips = false;
            _TipsPanel.gameObject.SetActive(false);
        }        
    }
}
