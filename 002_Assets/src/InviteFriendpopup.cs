/*
 * Popup for the friend invitation reward list, built from one RES_FriendInvitationOpen response.
 * setInfo stores the response, fills the title and a scrolling list of maxInviteNum rows, places
 * the bottom buttons and shows the end time. Rows read the shared tip sprite through getTips, and
 * they leave a claim callback that ReceiveComplete runs once. Dragging the list or closing the
 * popup hides the tip.
 */
using UnityEngine;
using RENVIVIA;

public class InviteFriendpopup : LPCommonPopup {
	public UILabel _label;
	public UIDraggablePanel2 _scroll;
    public RES_FriendInvitationOpen _data;
    public UISprite _tips;
    public GameObject _btn_Invite;
    public GameObject _btn_GanEn;
    public UILabel _activityTime;
	void Start () {
	
	}
	
	public void setInfo(RES_FriendInvitationOpen msg) {
        _data = msg;

        // With every invite slot used, a fixed title is shown. Otherwise the title is formatted
        // with the number of slots left.
        if (msg.maxInviteNum == msg.friendInviteRewardReceiveBeanList.Count)
        {
            _label.text = Localization.Get("lv_invite_title_2");
        }
        else
        {
            _label.text = string.Format(Localization.Get("lv_invite_title_1"), msg.maxInviteNum - msg.friendInviteRewardReceiveBeanList.Count);
        }

        _scroll.RemoveAll();
        _scroll.panel.clipOffset = new Vector2(0f, 0f);
        _scroll.transform.localPosition = Vector3.zero;
        // Raises the list panel above the popup's top depth so rows draw over it, and only when it
        // is currently below.
        if (_scroll.panel.depth < getTopDepth())
        {
            _scroll.panel.depth += getTopDepth();
        }
        // The first friendInviteRewardReceiveBeanList.Count rows show invited friends, and the
        // rest are locked rows built from the reward list alone.
        _scroll.Init(msg.maxInviteNum, delegate(LPUIListItem item, int index)
        {
            InviteFriendReward rewardItem = item as InviteFriendReward;
            if (index < msg.friendInviteRewardReceiveBeanList.Count)
            {
                rewardItem.setInfo(msg.friendInviteRewardReceiveBeanList[index], msg.friendInviteRewardBeanList);
            }
            else
            {
                rewardItem.setInfo(msg.friendInviteRewardBeanList);
            }
        }, null, true, 0f, 0f, null, null, null);
        _scroll.ResetPosition();
        _btn_Invite.SetActive((FuncOpenHelper.instance.IsFuncShown(FunctionType.SHARE) && msg.maxInviteNum > msg.friendInviteRewardReceiveBeanList.Count));
        _btn_GanEn.SetActive(msg.bShowGanEn);
        _btn_Invite.SetActive(false);
        // Two visible buttons sit 200 units apart, and a lone visible button is centred.
        if (_btn_GanEn.activeSelf && _btn_Invite.activeSelf)
        {
            _btn_GanEn.transform.localPosition = new Vector3(100, -367, 0f);
            _btn_Invite.transform.localPosition = new Vector3(-100, -367, 0f);
        }
        else if (_btn_GanEn.activeSelf && !_btn_Invite.activeSelf)
        {
            _btn_GanEn.transform.localPosition = new Vector3(0, -367, 0f);
        }
        else if (_btn_Invite.activeSelf && !_btn_GanEn.activeSelf)
        {
            _btn_Invite.transform.localPosition = new Vector3(0, -367, 0f);
        }
        // endDate is read as milliseconds after 1970-01-01, shifted by TimeUtils.gzHour hours, and
        // shown as year-month-day hours:minutes:seconds.
        System.DateTime time = new System.DateTime(1970, 1, 1).AddHours(TimeUtils.gzHour).AddMilliseconds(msg.endDate); //詳細時間
        string activityTime = string.Format("{0}-{1}-{2} {3:D2}:{4:D2}:{5:D2}", time.Year, time.Month, time.Day, time.Hour, time.Minute, time.Second);
        _activityTime.text = Localization.Get("lb_inviteFriend_time") + activityTime;
        _activityTime.gameObject.SetActive(true);
    }
    public void UpdateDepth()
    {
        
    }
	public void onCloseBtnClick()
	{
        _tips.gameObject.SetActive(false);
        // Registers list clearing through SetDelegate before the close call.
        SetDelegate(delegate()
        {
            _scroll.RemoveAll();
        }, false);
		OnClosePopupButtonClicked();
	}
	public void onInviteBtnClick(){
	}
	public void ShareSuccessREQ(int code, string result)
	{
	}
    public void onGanEnClick()
    {
        _tips.gameObject.SetActive(false);
        GanEnYaoQingpopup popup = PopupManager.instance.GetPopup<GanEnYaoQingpopup>();
        PopupManager.instance.ShowPopup(popup, delegate()
        {
            // The GanEn popup receives the reward list from the stored response, so setInfo must
            // have run first.
            popup.setInfo(_data.friendInviteRewardBeanList);
        });
    }
    public void onHelpClick()
    {
        InviteFriendInfoPopup popup = PopupManager.instance.ShowPopup<InviteFriendInfoPopup>();
        popup.setInfo();
    }
    
    public UISprite getTips()
    {
        return _tips;
    }
    void Update()
    {
        // Hides the tip as soon as the list is dragged, since it is placed at a gift's world
        // position.
        if (_tips.gameObject.activeSelf && _scroll.isDragging)
        {
            _tips.gameObject.SetActive(false);
        }
    }

    public void HideGanEn()
    {
        _btn_GanEn.SetActive(false);
        _btn_Invite.transform.localPosition = new Vector3(0, -347, 0f);
    }

    public void HideTips()
    {
        if (_tips.gameObject.activeSelf)
        {
           _tips.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Set by a reward row when it sends a claim request.
    /// </summary>
    public System.Action _rewardReceiveCallback;
    public void ReceiveComplete()
    {
        if (_rewardReceiveCallback != null)
        {
            _rewardReceiveCallback();
        }
        // Cleared after running, so one response triggers the callback at most once.
        _rewardReceiveCallback = null;
    }
}
