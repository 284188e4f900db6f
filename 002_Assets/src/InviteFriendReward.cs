/*
 * Shows one row of the friend invitation reward list: either a locked row, or an invited friend
 * with progress across four gift tiers. Entry 0 of the reward list is skipped, and gifts 0–3
 * correspond to entries 1–4. A tap is hit-tested against each gift. An unreached or
 * unclaimed-locked tier opens a tip listing its rewards. A reached tier sends a claim request and
 * leaves a callback on InviteFriendpopup, which runs it from ReceiveComplete to mark the gift
 * opened and update the popup's cached data.
 */
using UnityEngine;
using System.Collections.Generic;

public class InviteFriendReward : LPUIListItem {
    public List<UILabel> _labelList;
    public HorizontalPhoto _photo;
    public List<GameObject> _giftList;
    public List<FriendInviteRewardBean> _rewardList;
    #region 進度條前導
    [SerializeField]
    private UISlider _progressBar;
    public UISprite _progressBG;
    public HorizontalPhoto _icon;
    public GameObject _iconLock;
    /// <summary>
    /// Slider values indexed by the number of reached tiers, 0 through 4.
    /// </summary>
    public List<float> _progress;
    public List<GameObject> _effectList;
#endregion

    private int _idx = -1;
    /// <summary>
    /// Stays -1 on locked rows, and onClickGift treats friend_value -1 as nothing reached.
    /// </summary>
    private long friend_no = -1;
    private int friend_value = -1;
	void Start () {
	
	}
    public void setInfo(List<FriendInviteRewardBean> rewardList)
    {
        _icon.gameObject.SetActive(false);
        _iconLock.SetActive(true);
        // Label i shows the description of reward entry i+1, limited by whichever list is shorter.
        for (int i = 0; i < rewardList.Count-1&&i < _labelList.Count; i++)
        {
            _labelList[i].text = rewardList[i+1].desc;
        }
        _rewardList = rewardList;

        _progressBar.foregroundWidget = _progressBG;
        _progressBar.value = 0f;
        friend_no = -1;
        friend_value = -1;
        for (int i = 0; i < _effectList.Count; i++)
        {
            _effectList[i].SetActive(false);
        }
        // Closed-gift sprites are numbered 1, 3, 4, 5 for gifts 1–4, matching the unclaimed branch
        // of the friend overload.
        for (int i = 1; i <= _effectList.Count; i++)
        {
            _giftList[i-1].GetComponent<UISprite>().spriteName = "qiandao_libao_" + (i>1 ? i+1 : 1);
        }
    }
    /// <summary>
    /// Needs at least five reward entries, four gifts and effects, and five progress values.
    /// process ends as the highest tier whose inviteValue is within friend_value, for example
    /// values 1, 3, 5, 10 with friend_value 4 give process 2.
    /// </summary>
    public void setInfo(FriendInviteRewardReceiveBean data, List<FriendInviteRewardBean> rewardList)
    {
        _icon.gameObject.SetActive(true);
        _iconLock.SetActive(false);
        for (int i = 0; i < rewardList.Count-1&&i < _labelList.Count; i++)
        {
            _labelList[i].text = rewardList[i+1].desc;
        }
        friend_no = data.friend_no;
        _rewardList = rewardList;
        friend_value = data.friend_value;
        int process = 0;
        for (int i = 1; i <= 4; i++)
        {
            if (rewardList[i].inviteValue <= data.friend_value)
            {
                process = i;
            }
            bool flag = false;
            // A tier counts as claimed when its inviteValue appears in the friend's
            // receivedValueList.
            foreach (int v in data.receivedValueList)
            {
                if (v == rewardList[i].inviteValue)
                {
                    flag = true;
                }
            }
            if (flag)
            {
                _giftList[i - 1].GetComponent<UISprite>().spriteName = "libao_dakai_" + i;
                _effectList[i - 1].SetActive(false);
            }
            else
            {
                // An unclaimed tier shows its effect only once it has been reached.
                _effectList[i - 1].SetActive(rewardList[i].inviteValue <= data.friend_value);
                _giftList[i - 1].GetComponent<UISprite>().spriteName = "qiandao_libao_" + (i > 1 ? i + 1 : 1);
            }
        }
        _progressBar.foregroundWidget = _progressBG;
        _progressBar.value = _progress[process];
        // The avatar sits over the gift of the highest reached tier, or over the first gift when
        // none is reached.
        _icon.transform.position = new Vector3(_giftList[Mathf.Max(process - 1, 0)].transform.position.x, _icon.transform.position.y, 0f);
        _photo.SetPhoto(friend_no.ToString(), data.avataUrl);
    }
    /// <summary>
    /// Each gift is hit-tested with a 74x76 screen rectangle centred on it. A touch that hits no
    /// gift hides the tip instead.
    /// </summary>
    public void onClick()
    {
        Camera theCamera = NGUITools.FindCameraForLayer(gameObject.layer);
        for (int i = 0; i < _giftList.Count; i++)
        {
            Vector3 pos = _giftList[i].transform.position;
            Vector3 sPos = theCamera.WorldToScreenPoint(pos);
            Rect rect = new Rect(sPos.x-37, sPos.y-38, 74, 76);
            Vector3 touch =(Vector3) UICamera.currentTouch.pos;
            if (rect.Contains(touch))
            {
                onClickGift(i);
                return;
            }
        }
        PopupManager.instance.GetPopup<InviteFriendpopup>().HideTips();
    }
    /// <summary>
    /// The tip branch runs for unreached tiers and for locked rows. Otherwise a claim request is
    /// sent for this tier's inviteValue.
    /// </summary>
    public void onClickGift(int index)
    {
        if (_rewardList[index+1].inviteValue > friend_value || friend_value == -1)
        {
            UISprite tip = PopupManager.instance.GetPopup<InviteFriendpopup>().getTips();
            // Clears entries left in the shared tip by earlier taps, matched by name.
            for (int i = 0; i < tip.transform.childCount; i++)
            {
                if (tip.transform.transform.GetChild(i).transform.name == "InviteReward(clone)")
                {
                    Destroy(tip.transform.transform.GetChild(i).gameObject);
                }
            }
            tip.gameObject.SetActive(true);
            int height = 47;
            int count = 0;
            foreach(Reward reward in _rewardList[index + 1].rewardList)
            {
                GameObject ownObj = (GameObject)Resources.Load("Prefabs/Lobby/everyDayWeekRewardGiftInfo");
                ownObj = (GameObject)Instantiate(ownObj);
                ownObj.name = "InviteReward(clone)";
                ownObj.transform.parent = tip.transform;
                // Entries alternate between x = -40 and x = 70, and each pair moves one row down
                // by 55 in local y.
                ownObj.transform.localPosition = new Vector3( (55 * (count % 2 == 0 ? -1 : 1))+15, height, 0);
                ownObj.transform.localScale = Vector3.one;
                UISprite icon = ownObj.transform.Find("Icon").GetComponent<UISprite>();
                icon.spriteName = ItemUtils.GetSpriteNameByRewardType(reward.rewardType);
                UILabel number = ownObj.transform.Find("Amount").GetComponent<UILabel>();
                number.text = "x"+reward.rewardAmount;
                count++;
                if (count % 2 == 0)
                {
                    height += 55;
                }
            }
            // Tip height grows with the number of entries: up to 2 gives 87, up to 4 gives 137,
            // and more gives 187.
            tip.SetDimensions(250, _rewardList[index + 1].rewardList.Count <= 2 ? 87 : (_rewardList[index + 1].rewardList.Count <= 4 ? 137  : 187));
            tip.transform.position = _giftList[index].transform.position + new Vector3(0, 0.08f,0);
        }
        else
        {
            PopupManager.instance.GetPopup<InviteFriendpopup>().getTips().gameObject.SetActive(false);
            // Stored on the popup rather than run now, so the gift only turns open after
            // ReceiveComplete is called. Any earlier pending callback is replaced.
            PopupManager.instance.GetPopup<InviteFriendpopup>()._rewardReceiveCallback = delegate()
            {
                _giftList[index].GetComponent<UISprite>().spriteName = "libao_dakai_" + (index+1);
                _effectList[index].SetActive(false);

                // Appends the claimed value to the matching friend in the popup's cached response,
                // so a later setInfo shows the tier as claimed.
                foreach (FriendInviteRewardReceiveBean friend in PopupManager.instance.GetPopup<InviteFriendpopup>()._data.friendInviteRewardReceiveBeanList)
                {
                    if (friend.friend_no == friend_no)
                    {
                        friend.receivedValueList.Add(_rewardList[index + 1].inviteValue);
                    }
                }
            };

            REQ_FriendInvitationReceive getGanEnMsg = new REQ_FriendInvitationReceive();
            getGanEnMsg.friend_no = friend_no;
            getGanEnMsg.friend_value = _rewardList[index + 1].inviteValue;
            NetworkController.instance.HttpAsyncCall(getGanEnMsg, true, false, -1, "rest/");
        }
    }
}
