/*
 * Rows for the reward info list. EveryDayRewardItem labels one rank bracket and fills its fixed
 * reward slots from a DailyLevelRewardInfoBean. everyDayWeekRewardGiftInfo only declares an icon
 * and an amount.
 */
using UnityEngine;
using System.Collections.Generic;

public class EveryDayRewardItem : LPUIListItem
{
    [SerializeField]
    private UILabel _label;
    private DailyLevelRewardInfoBean _dataBean;    
    [SerializeField]
    private List<GameObject> _itemList = new List<GameObject>();

    private void OnDestory()
    {
        _label = null;
        if (_itemList.Count > 0)
        {
            _itemList.Clear();
            _itemList = null;
        }
        _dataBean = null;
    }

    public void SetInfo(DailyLevelRewardInfoBean dataBean)
    {
        // Every slot is hidden first so rewards from a previous bean don't stay visible when the
        // row is reused.
        for (int i = 0; i < _itemList.Count; i++)
        {
            _itemList[i].SetActive(false);
        }
        _dataBean = dataBean;        
        UpdateView();
    }

    public void UpdateView()
    {
        // min -1 is the participation entry. Equal min and max is a single rank (e.g. 1). Anything
        // else is a range (e.g. 2 to 5).
        if (_dataBean.min == -1)
        {
            _label.text = Localization.Get("lb_everyda_reward_desc_3");
        }
        else if (_dataBean.min == _dataBean.max)
        {
            _label.text = string.Format(Localization.Get("lb_everyda_reward_desc_1"), _dataBean.min);
        }
        else
        {
            _label.text = string.Format(Localization.Get("lb_everyda_reward_desc_2"), _dataBean.min, _dataBean.max);
        }
        
        for (int i = 0; i < _dataBean.rewardList.Count; i++)
        {
            // Rewards beyond the number of slots are not shown.
            if (i >= _itemList.Count)
            {
                break;
            }
            GameObject obj = _itemList[i];
            obj.SetActive(true);
            UISprite icon = obj.transform.Find("icon").GetComponent<UISprite>();
            icon.spriteName = ItemUtils.GetSpriteNameByRewardType(_dataBean.rewardList[i].rewardType);
            UILabel amount = obj.transform.Find("Label").GetComponent<UILabel>();
            amount.text = _dataBean.rewardList[i].rewardAmount.ToString();
        }
    }
}

public class everyDayWeekRewardGiftInfo : LPUIListItem
{
    [SerializeField]
    private UISprite _icon;
    [SerializeField]
    private UILabel _amount;

    public void SetInfo(int RewardType, int Amount)
    {
    }
}
