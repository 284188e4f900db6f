/*
 * Hosts two tabs, the friend list and the friend-request list, and routes user actions and server
 * replies to the PartnerListPanel or PartnerReqPanel they belong to. Awake finds and initialises
 * both panels. OnToggle switches which one is active, remembers it in showPanel, and can clear the
 * previous panel and ask the new one for data. Each reply handler forwards only when its panel is
 * not Unavailable. InitPopup picks the starting tab and requests its data.
 */
using UnityEngine;
using RENVIVIA;

public class PartnerPopup : LPCommonPopup
{
	public GameObject lstSelectObj;

	public GameObject lstUnselectObj;

	public GameObject reqSelectObj;

	public GameObject reqUnselectObj;

	public UILabel subLabelReqFri;

	public UILabel subLabelFriList;

	[SerializeField]
	private GameObject _myRankContainer;

	private PartnerListPanel lstPanel;

	private PartnerReqPanel reqPanel;

	private BasePanel showPanel;

	public UILabel _messageCount;

	public static void Show(bool isFriend = true)
	{
	}

	public override void Awake()
	{
		base.Awake();
		// Both panels must exist at these paths under the popup. Each one is given this popup's
		// panel, and PartnerListPanel sets its own depth from it.
		lstPanel = base.transform.Find("Popup/lstContainer").GetComponent<PartnerListPanel>();
		lstPanel.Init(panel);
		reqPanel = base.transform.Find("Popup/requestContainer").GetComponent<PartnerReqPanel>();
		reqPanel.Init(panel);
	}

	public void ChangeBtnEffectLeftVisible(bool isVisible)
	{
	}

	public void ChangeBtnEffectRightVisible(bool isVisible)
	{
	}

	public void OnLstBtnClick()
	{
		if (!NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
		{
			Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
			OnToggle(isLst: true, req: true, clearPanel: true);
			// The rank container belongs to the friend list only, so it is shown here and hidden
			// for the request tab.
			_myRankContainer.SetActive(value: true);
		}
	}

	public void OnReqBtnClick()
	{
		if (TutorialManager.instance.isOnGoing)
		{
			TutorialManager.instance.NextStep(TutorialManager.TutorialStep.Outside_17);
		}
		else
		{
			if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
			{
				return;
			}
			Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
			OnToggle(isLst: false, req: true, clearPanel: true);
			_myRankContainer.SetActive(value: false);
		}
	}

	public void OnToggle()
	{
		OnToggle(isLst: true, req: false, clearPanel: true);
	}

	public void OnToggle(bool isLst, bool req, bool clearPanel)
	{
		subLabelReqFri.gameObject.SetActive(!isLst);
		subLabelFriList.gameObject.SetActive(isLst);
		// The outgoing panel is cleared before the switch. For PartnerListPanel this empties
		// dataLst and resets currPage, so it starts from page 1 when shown again.
		if (clearPanel && showPanel != null)
		{
			showPanel.Clear();
		}
		if (isLst)
		{
			lstSelectObj.SetActive(value: false);
			lstUnselectObj.SetActive(value: true);
			reqSelectObj.SetActive(value: true);
			reqUnselectObj.SetActive(value: false);
			lstPanel.gameObject.SetActive(value: true);
			reqPanel.gameObject.SetActive(value: false);
			showPanel = lstPanel;
		}
		else
		{
			lstSelectObj.SetActive(value: true);
			lstUnselectObj.SetActive(value: false);
			reqSelectObj.SetActive(value: false);
			reqUnselectObj.SetActive(value: true);
			lstPanel.gameObject.SetActive(value: false);
			reqPanel.gameObject.SetActive(value: true);
			showPanel = reqPanel;
		}
		// Data is requested only after showPanel points at the newly shown panel.
		if (req && !(showPanel == null))
		{
			showPanel.ReqData();
		}
	}

	public void Clear()
	{
		lstPanel.Clear();
		reqPanel.Clear();
		_closed = null;
	}

	public void InitPopup(bool isFriend = true)
	{
		// OnToggle is told not to request, so that ReqData runs once, here, after the tab is set.
		OnToggle(isFriend, req: false, clearPanel: true);
		showPanel.ReqData();
		// Clear is handed to SetDelegate, and Clear in turn clears both panels and drops _closed.
		SetDelegate(Clear, false);
		// LPCommon.PartnerPopupBtnHighlight is consumed: it is reset to false by the first
		// InitPopup that sees it set.
		if (LPCommon.PartnerPopupBtnHighlight)
		{
			LPCommon.PartnerPopupBtnHighlight = false;
			ChangeBtnEffectLeftVisible(isVisible: true);
			ChangeBtnEffectRightVisible(isVisible: true);
		}
		else
		{
			ChangeBtnEffectLeftVisible(isVisible: false);
			ChangeBtnEffectRightVisible(isVisible: false);
		}
		TutorialManager.instance.StartTutorial(TutorialManager.TutorialStep.Outside_17);
	}

	public void OnRecieveAskForHeartMsg(RES_AskForHeart msg)
	{
		// A panel in the Unavailable state ignores the reply.
		if (lstPanel.CurrState != Enum_PanelState.Unavailable)
		{
			lstPanel.OnRecieveAskForHeartMsg(msg);
		}
	}

	public void OnRecieveSendHeartMsg(RES_GiveHeart msg)
	{
		if (lstPanel.CurrState != Enum_PanelState.Unavailable)
		{
			lstPanel.OnRecieveSendHeartMsg(msg);
		}
	}

	public void OnReceiveGetFriendList(RES_GetFriendList msg)
	{
		if (lstPanel.CurrState != Enum_PanelState.Unavailable)
		{
			lstPanel.OnReceiveGetFriendList(msg);
		}
	}

	public void OnReceiveFriendRequestList(RES_FriendRequestList msg)
	{
		if (reqPanel.CurrState != Enum_PanelState.Unavailable)
		{
			reqPanel.OnReceiveFriendRequestList(msg);
		}
	}

	public void OnReceiveAddFriend(RES_V220_AddFriend msg)
	{
		if (reqPanel.CurrState != Enum_PanelState.Unavailable)
		{
			reqPanel.OnReceiveAddFriend(msg);
		}
	}

	public void UpdateCount(int friendCount)
	{
		int messageFriendV = friendCount;
		// Zero or a negative count hides the badge's parent. Above 99 the badge shows "N"; for
		// example, 150 shows "N" and 42 shows "42".
		if (messageFriendV <= 0)
		{
			_messageCount.transform.parent.gameObject.SetActive(value: false);
		}
		else
		{
			_messageCount.transform.parent.gameObject.SetActive(value: true);
			if (messageFriendV > 99)
			{
				_messageCount.text = "N";
			}
			else
			{
				_messageCount.text = messageFriendV.ToString();
			}
		}
	}

	public void DeleteFriend(RES_V220_AddFriend msg)
	{
		if (lstPanel.CurrState != Enum_PanelState.Unavailable)
		{
			lstPanel.DeleteFriendOver(msg);
		}
	}

	public override void OnClosePopupButtonClicked()
	{
		// The close path runs only while close is false.
		if (!close)
		{
			ChangeBtnEffectLeftVisible(isVisible: false);
			ChangeBtnEffectRightVisible(isVisible: false);
			base.OnClosePopupButtonClicked();
		}
	}
}
