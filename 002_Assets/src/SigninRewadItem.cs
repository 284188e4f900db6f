/*
 * Fills a list row for one sign reward. SetInfo stores the reward and sets the day label from its
 * day sequence. InitGrid then replaces the row's clones with one copy of _tempItem per reward,
 * showing the reward's icon and amount, and lets the grid lay them out.
 */
using System.Collections.Generic;
using UnityEngine;

public class SigninRewadItem : LPUIListItem
{
    [SerializeField]
    private UILabel _label;

    [SerializeField]
    private UIGrid _grid;

    [SerializeField]
    private Transform _tempItem;

    private SignReward _rewardData;
    private List<GameObject> _itemList = new List<GameObject>();

    void OnDestroy()
    {
        _rewardData = null;
    }

    public void SetInfo(SignReward data)
    {
        _rewardData = data;
        _label.text = string.Format(Localization.Get("lb_sign_reward_day"), (int)data.getDay_seq());

        InitGrid();
    }

    private void InitGrid()
    {
        // Old clones are destroyed before the list is cleared, so a repeated SetInfo does not
        // leave stale entries.
        DestroyChild();
        List<Reward> list = _rewardData.getRewardList();
        if (_itemList == null)
        {
            _itemList = new List<GameObject>();
        }
        _itemList.Clear();
        int size = list.Count;
        for (int i = 0; i < size; i++)
        {
            GameObject itemObj = NGUITools.AddChild(_grid.gameObject, _tempItem.gameObject);
            itemObj.name = ("rewardItem_" + i);
            itemObj.transform.Find("icon").GetComponent<UISprite>().spriteName = ItemUtils.GetSpriteNameByRewardType(list[i].rewardType);
            // The amount label is hidden for amounts of zero or less, leaving only the icon.
            if (_rewardData.getRewardList()[i].rewardAmount > 0)
            {
                itemObj.transform.Find("Label").gameObject.SetActive(true);
                itemObj.transform.Find("Label").GetComponent<UILabel>().text = _rewardData.getRewardList()[i].rewardAmount.ToString();
            }
            else
            {
                itemObj.transform.Find("Label").gameObject.SetActive(false);
            }
            itemObj.SetActive(true);
            _itemList.Add(itemObj);
        }
        // Called after every clone is added, so the grid lays out the full set at once.
        _grid.Reposition();
    }

    private void DestroyChild()
    {
        if (_itemList != null)
        {
            for (int i = 0; i < _itemList.Count; i++)
            {
                GameObject.Destroy(_itemList[i]);
            }
        }
    }

    public void OnClickButton()
    {
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
    }

}
