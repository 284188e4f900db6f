/*
 * Shows one day slot of a stamp board, fed by two separate paths. A StampReward goes through
 * SetSlotInfo and SetReward, which pick the stamp sprite for the slot's state and place and size a
 * single reward icon. A RENVIVIANewbieStampReward goes through setNewSevenInfo and
 * SetNewSevenReward, which swap the two day containers, set the stamp label text and fill one or
 * several reward icons. SetCanGet is called separately to toggle the claimable marker and its
 * breathing animator.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoginStampSlot : MonoBehaviour
{
    public UISprite _bg;

    /// <summary>
    /// Icons for multi-reward days, filled in order from index 0; each needs a UISprite and a child
    /// named "count" with a UILabel, and there must be at least as many entries as rewards.
    /// </summary>
    public List<GameObject> objs = new List<GameObject>();
    /// <summary>
    /// Two containers: index 0 is shown for days not yet taken, and index 1 for received days or
    /// today in the newbie path.
    /// </summary>
    [SerializeField]
    GameObject[] _dayContainer;

    // common
    [SerializeField]
    UISprite _stamp;  // date stamp
    /// <summary>
    /// Icon used when a newbie day has exactly one reward; if it is unassigned, single-reward days
    /// show no icon.
    /// </summary>
    public GameObject oneObj;
    public GameObject _bonusEff;
    public GameObject _canGetImage;
    // item icon
    public UISprite _rewardItem;
    public UILabel _rewardCount;

    // stamp
    public UILabel _stampLabel;
    [SerializeField]
    GameObject _breathAni;
    
    void OnDestroy()
    {
        _bg = null;
        objs = null;
        _stamp = null;
        oneObj = null;
        _bonusEff = null;
    }

    /// <summary>
    /// Enables the breathing animator together with the claimable image, so the animation plays
    /// only while the reward can be taken.
    /// </summary>
    public void SetCanGet(bool isCanGet)
    {
        _canGetImage.SetActive(isCanGet);
        _breathAni.GetComponent<Animator>().enabled = isCanGet;
    }

    public void SetStampSlot(StampReward info, STAMP_TYPE stampType)
    {
        // Casts the reward amount to uint for SetReward's label.
        SetSlotInfo(info.isReceived, stampType, info.reward.rewardType, (uint)info.reward.rewardAmount);
    }

    public void SetStampSlot(RENVIVIANewbieStampReward info, STAMP_TYPE stampType)
    {
        // The claimable image is always hidden here; SetCanGet can turn it on afterwards.
        _canGetImage.SetActive(false);

        setNewSevenInfo(info.isRewarded, stampType, info.packsDatalst, info.day);
    }

    void setNewSevenInfo(bool isReceived, STAMP_TYPE stampType,List<Reward> list,int dayNum)
    {
        // Resets to the future state first: container 0 shown, stamp and bonus effect hidden,
        // breathing stopped. PAST and TODAY then override parts of this, and a FUTURE day keeps
        // it.
        _breathAni.GetComponent<Animator>().enabled = false;

        _dayContainer[0].SetActive(true);
        _stamp.gameObject.SetActive(false);
        if (_bonusEff)
        {
            _bonusEff.SetActive(false);
        }

        if (stampType == STAMP_TYPE.PAST)
        {
            _stamp.gameObject.SetActive(true);
            if (isReceived)
            {
                // A received past day swaps to container 1 and shows the received label; an
                // unclaimed past day keeps container 0 with the not-received label.
                _stampLabel.text = "已领";
                _dayContainer[0].SetActive(false);
                _dayContainer[1].SetActive(true);
                _breathAni.GetComponent<Animator>().enabled = false;
            }
            else
            {
                _stampLabel.text = "未领取";
                _dayContainer[0].SetActive(true);
                _dayContainer[1].SetActive(false);
            }
        }
        else if (stampType == STAMP_TYPE.TODAY)
        {
            // Today shows container 1, the stamp and the bonus effect if assigned; the stamp label
            // text is left as it was.
            _dayContainer[0].SetActive(false);
            _dayContainer[1].SetActive(true);
            _stamp.gameObject.SetActive(true);

            if (_bonusEff)
            {
                _bonusEff.SetActive(true);
            }
        }

        SetNewSevenReward(list);
    }

    /// <summary>
    /// Exactly one reward uses oneObj, with sprite names from GetSpriteName; otherwise each reward
    /// fills objs[i], with names from ItemUtils. An empty list changes nothing.
    /// </summary>
    public void SetNewSevenReward(List<Reward> lst)
    {
        if (lst.Count == 1)
        {
            if( oneObj == null)
            {
                return;
            }
            oneObj.SetActive(true);
            oneObj.GetComponent<UISprite>().spriteName = GetSpriteName(lst[0].rewardType);
            // The amount is shown as a bare number, e.g. 3 becomes "3", whereas SetReward prefixes
            // "x".
            oneObj.transform.Find("count").GetComponent<UILabel>().text = string.Empty + lst[0].rewardAmount;
        
            return;
        }

        for( int i = 0; i < lst.Count; i ++)
        {
            objs[i].SetActive(true);
            objs[i].GetComponent<UISprite>().spriteName = ItemUtils.GetSpriteNameByRewardType(lst[i].rewardType);
            objs[i].transform.Find("count").GetComponent<UILabel>().text = string.Empty + lst[i].rewardAmount;
        }

    }

    /// <summary>
    /// Same state rules as the newbie path, shown through _stamp's sprite. PAST picks the received
    /// or not-received image, TODAY shows the stamp with its current sprite plus the bonus effect,
    /// and FUTURE hides both.
    /// </summary>
    void SetSlotInfo(bool isReceived, STAMP_TYPE stampType, CommonRewardType rewardType, uint rewardAmount)
    {
        _stamp.gameObject.SetActive(false);
        if (_bonusEff)
        {
            _bonusEff.SetActive(false);
        }

        if (stampType == STAMP_TYPE.PAST)
        {
            _stamp.gameObject.SetActive(true);
            if (isReceived)
            {
                _stamp.spriteName = "image_receive";
            }
            else
            {
                _stamp.spriteName = "image_not_receive";
            }
        }
        else if (stampType == STAMP_TYPE.TODAY)
        {
            _stamp.gameObject.SetActive(true);
            if (_bonusEff)
            {
                _bonusEff.SetActive(true);
            }
        }
        SetReward(rewardType, rewardAmount);
    }

    /// <summary>
    /// Returns an empty string for any reward type not listed.
    /// </summary>
    string GetSpriteName(CommonRewardType rewardType)
    {
        string ret = string.Empty;
       switch (rewardType)
        {
            case CommonRewardType.CRT_ADDMOVE_THREE:
                ret = "ingame item_move3_game";
                break;
            case CommonRewardType.CRT_ADDMOVE_FIVE:
                ret = "ingame_item_move5_game";
                break;
            case CommonRewardType.CRT_MIX_BALL:
                ret = "ingame item_mixball_popup_001";
                break;
            case CommonRewardType.CRT_HAMMER:
                ret = "ingame_item_hammer_game";
                break;
            case CommonRewardType.CRT_MAGICSTICK:
                ret = "ingame_item_magic_stick_game";
                break;
            case CommonRewardType.CRT_RAINBOW_BALL:
                ret = "ingame item_rainbow_popup_001";
                break;
            case CommonRewardType.CRT_REFRESH:
                ret = "ingame_item_refresh_game";
                break;
            case CommonRewardType.CRT_RUBY:
                ret = "basic_ui_board_bt_icon_ruby";
                break;
            case CommonRewardType.CRT_HEART:
                ret = "failheart00";
                break;
            case CommonRewardType.CRT_TIMEBASE_FREEHEART_1HOUR:
                ret = "heart_1hour";
                break;
            case CommonRewardType.CRT_TIMEBASE_FREEHEART_2HOUR:
                ret = "heart_2hour";
                break;
            case CommonRewardType.CRT_FRIEND_COIN:
                ret = "freindcoin_bonusmessage";
                break;
            case CommonRewardType.CRT_MAGIC_HAND:
                ret = "ingame-item_magicglove_game";
                break;
            case CommonRewardType.CRT_BOMB_TRIGGER:
                ret = "ingame-item_bombswitch_game";
                break;
            case CommonRewardType.CRT_MOVE_BUFF_FREE_1HOUR:
                ret = "BuffMove1h";
                break;
            case CommonRewardType.CRT_MOVE_BUFF_FREE_2HOUR:
                ret = "BuffMove2h";
                break;
        }
        return ret;
    }


    /// <summary>
    /// Sets sprite, position and size per reward type. Most types use MakePixelPerfect for native
    /// size and a few get fixed square dimensions; the two move items shift 10 units right and ruby
    /// sits at (-3, -4). An unlisted type leaves the icon as it was but still updates the count.
    /// </summary>
    public void SetReward(CommonRewardType rewardType, uint rewardAmount)
    {
        switch (rewardType)
        {
            case CommonRewardType.CRT_ADDMOVE_THREE:
                _rewardItem.spriteName = "ingame item_move3_game";
                _rewardItem.transform.localPosition = new Vector3(10,0,0);
                _rewardItem.MakePixelPerfect();
                break;
            case CommonRewardType.CRT_ADDMOVE_FIVE:
                _rewardItem.spriteName = "ingame_item_move5_game";
                _rewardItem.transform.localPosition = new Vector3(10, 0, 0);
                _rewardItem.MakePixelPerfect();
                break;
            case CommonRewardType.CRT_MIX_BALL:
                _rewardItem.spriteName = "ingame item_mixball_popup_001";
                _rewardItem.transform.localPosition = new Vector3(0, 0, 0);
                _rewardItem.SetDimensions(68,68);
                break;
            case CommonRewardType.CRT_HAMMER:
                _rewardItem.spriteName = "ingame_item_hammer_game";
                _rewardItem.transform.localPosition = new Vector3(0, 0, 0);
                _rewardItem.MakePixelPerfect();
                break;
            case CommonRewardType.CRT_MAGICSTICK:
                _rewardItem.spriteName = "ingame_item_magic_stick_game";
                _rewardItem.transform.localPosition = new Vector3(0, 0, 0);
                _rewardItem.MakePixelPerfect();
                break;
            case CommonRewardType.CRT_RAINBOW_BALL:
                _rewardItem.spriteName = "ingame item_rainbow_popup_001";
                _rewardItem.transform.localPosition = new Vector3(0, 0, 0);
                _rewardItem.SetDimensions(68, 68);
                break;
            case CommonRewardType.CRT_REFRESH:
                _rewardItem.spriteName = "ingame_item_refresh_game";
                _rewardItem.transform.localPosition = new Vector3(0, 0, 0);
                _rewardItem.MakePixelPerfect();
                break;
            case CommonRewardType.CRT_RUBY:
                _rewardItem.spriteName = "basic_ui_board_bt_icon_ruby";
                _rewardItem.transform.localPosition = new Vector3(-3, -4, 0);
                _rewardItem.MakePixelPerfect();
                break;
            case CommonRewardType.CRT_HEART:
                _rewardItem.spriteName = "failheart00";
                _rewardItem.transform.localPosition = new Vector3(0, 0, 0);
                _rewardItem.SetDimensions(60,60);
                break;
            case CommonRewardType.CRT_TIMEBASE_FREEHEART_1HOUR:
                _rewardItem.spriteName = "heart_1hour";
                _rewardItem.transform.localPosition = new Vector3(0, 0, 0);
                _rewardItem.MakePixelPerfect();
                break;
            case CommonRewardType.CRT_TIMEBASE_FREEHEART_2HOUR:
                _rewardItem.spriteName = "heart_2hour";
                _rewardItem.transform.localPosition = new Vector3(0, 0, 0);
                _rewardItem.MakePixelPerfect();
                break;
            case CommonRewardType.CRT_FRIEND_COIN:
                _rewardItem.spriteName = "freindcoin_bonusmessage";
                _rewardItem.transform.localPosition = new Vector3(0, 0, 0);
                _rewardItem.SetDimensions(60, 60);
                break;
            case CommonRewardType.CRT_MAGIC_HAND:
                _rewardItem.spriteName = "ingame-item_magicglove_game";
                _rewardItem.transform.localPosition = new Vector3(0, 0, 0);
                _rewardItem.SetDimensions(71, 71);
                break;
            case CommonRewardType.CRT_BOMB_TRIGGER:
                _rewardItem.spriteName = "ingame-item_bombswitch_game";
                _rewardItem.transform.localPosition = new Vector3(0, 0, 0);
                _rewardItem.SetDimensions(66, 66);
                break;
            case CommonRewardType.CRT_MOVE_BUFF_FREE_1HOUR:
                _rewardItem.spriteName = "BuffMove1h";
                _rewardItem.transform.localPosition = new Vector3(0, 0, 0);
                _rewardItem.SetDimensions(71, 71);
                break;
            case CommonRewardType.CRT_MOVE_BUFF_FREE_2HOUR:
                _rewardItem.spriteName = "BuffMove2h";
                _rewardItem.transform.localPosition = new Vector3(0, 0, 0);
                _rewardItem.SetDimensions(71, 71);
                break;
        }

        // For example, an amount of 5 shows "x5".
        _rewardCount.text = "x" + rewardAmount;
    }
}
