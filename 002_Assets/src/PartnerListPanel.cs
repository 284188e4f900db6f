/*
 * Shows the player's friends as a paged, scrolling list of PartnerListItem rows backed by dataLst,
 * which holds every loaded entry in server order. Requests ask for page currPage + 1, and
 * SetPanelData splices each RES_GetFriendList reply into dataLst at its page offset. It then
 * either builds the scroll view or refreshes the rows already shown. The scroll view calls
 * OnCheckPaging to decide whether to load more and OnpageHandler to load it. Heart and delete
 * replies update both dataLst and any visible row, so rows refilled through SetInfo stay in step.
 * Init must run first because it creates dataLst.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using RENVIVIA;

public class PartnerListPanel : BasePanel
{
	/// <summary>
	/// Number of entries per server page. SetPanelData and DeleteFriendOver use the literal 30 for
	/// the same value.
	/// </summary>
	public const int PageCount = 30;

	private int maxPage = 1;

	public GameObject noNetworkObj;

	public GameObject nomalObj;

	public UILabel myGradeLabel;

	public UIDragPanelWithPaging scrollView;

	public UILabel loadingLabel;

	private Vector3 _dragPanelPos;

	private List<RES_GetFriendListData> dataLst;

	private int currPage;

	private UIPanel _panel;

	public override void Init(object value)
	{
		base.Init(value);
		myGradeLabel.gameObject.SetActive(value: false);
		dataLst = new List<RES_GetFriendListData>();
		_dragPanelPos = scrollView.transform.localPosition;
		// value must be the owning UIPanel; the scroll view is placed one depth above it.
		_panel = (UIPanel)value;
		scrollView.OnCheckPagingHandler = OnCheckPaging;
		scrollView.OnPagingHandler = OnpageHandler;
	}

	private bool OnCheckPaging()
	{
		int count = scrollView.mList.Count;
		int num = -1;
		// Picks the row at the leading edge of the drag: the last visible item when isFront is
		// set, otherwise the first. Loading is allowed only when that row is the last entry in
		// dataLst and more pages remain.
		num = ((!scrollView.isFront) ? scrollView.mList[0].Index : scrollView.mList[count - 1].Index);
		if (num == dataLst.Count - 1 && currPage < maxPage)
		{
			return true;
		}
		return false;
	}

	public override void ReqData()
	{
		base.ReqData();
		if (!NetworkProxy.isNetWorkReachable())
		{
			nomalObj.SetActive(value: false);
			noNetworkObj.SetActive(value: true);
			// Without network the panel is marked Already at once, so the CurrState setter leaves
			// the scroll view enabled and hides the loading label.
			CurrState = Enum_PanelState.Already;
		}
		else
		{
			OnpageHandler();
		}
	}

	public void OnRecommendBtnClick()
	{
		if (TutorialManager.instance.isOnGoing)
		{
			TutorialManager.instance.NextStep(TutorialManager.TutorialStep.Outside_17);
		}
		else
		{
			Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
			if (!NetworkProxy.CheckOfflineAndShowHint("offline_need_network") && (bool)LobbyUIControl.instance)
			{
				PopupManager.instance.ShowPopup<PartnerRecoPopup>();
			}
		}
	}

	public void OnAddBtnClick()
	{
		if (TutorialManager.instance.isOnGoing)
		{
			TutorialManager.instance.NextStep(TutorialManager.TutorialStep.Outside_17);
		}
		else
		{
			Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
			if (!NetworkProxy.CheckOfflineAndShowHint("offline_need_network") && (bool)LobbyUIControl.instance)
			{
				PopupManager.instance.ShowPopup<PartnerAddPopup>();
			}
		}
	}

	public override void SetPanelData(params object[] params_)
	{
		base.SetPanelData(params_);
		RES_GetFriendList rES_GetFriendList = (RES_GetFriendList)params_[0];
		bool flag = rES_GetFriendList.currPage <= currPage;
		// The page's slot starts at (page - 1) * 30, capped at the list length. Example: with 45
		// entries, a page 2 reply of 30 starts at 30, removes 15 there and inserts 30, leaving 60.
		// A page 3 reply then starts at 60, removes none and appends.
		int num = Mathf.Min((rES_GetFriendList.currPage - 1) * 30, dataLst.Count);
		num = Mathf.Max(0, num);
		int num2 = Mathf.Clamp(rES_GetFriendList.lst.Count, 0, Mathf.Max(0, dataLst.Count - num));
		dataLst.RemoveRange(num, num2);
		dataLst.InsertRange(num, rES_GetFriendList.lst);
		int count = dataLst.Count;
		// An existing list is only refreshed in place. An empty one is rebuilt from the saved
		// start position, and each row is bound to dataLst[index] through SetInfo.
		if (scrollView.mList.Count > 0)
		{
			StartCoroutine(_updateItem());
		}
		else
		{
			scrollView.RemoveAll();
			scrollView.panel.clipOffset = new Vector2(0f, 0f);
			scrollView.transform.localPosition = _dragPanelPos;
			scrollView.panel.depth = _panel.depth + 1;
			scrollView.Init(count, delegate(LPUIListItem item, int index)
			{
				PartnerListItem partnerListItem = item as PartnerListItem;
				partnerListItem.SetInfo(dataLst[index]);
			});
			scrollView.ResetPosition();
			if (!scrollView.enabled)
			{
				scrollView.DisableSpring();
			}
		}
		int myRank = rES_GetFriendList.myRank;
		myGradeLabel.text = string.Format(Localization.Get("lb_wodepaiming"), myRank) + " " + Localization.Get("lb_friend_refreshtime");
		myGradeLabel.gameObject.SetActive(value: true);
		// maxPage and currPage are updated last, so OnCheckPaging and the next Onpage see this
		// reply's page.
		maxPage = rES_GetFriendList.maxPage;
		currPage = rES_GetFriendList.currPage;
		if (LPCommon.instance.gameFirendsCount != rES_GetFriendList.lstCount)
		{
			LPCommon.instance.gameFirendsCount = rES_GetFriendList.lstCount;
		}
	}

	public override void Clear()
	{
		base.Clear();
		// Resetting currPage to 0 makes the next ReqData ask for page 1.
		currPage = 0;
		myGradeLabel.gameObject.SetActive(value: false);
		dataLst.Clear();
		if ((bool)scrollView.panel)
		{
			scrollView.RemoveAll();
		}
	}

	private void Onpage(bool showWait = true, int page = -1)
	{
		if (showWait)
		{
			CurrState = Enum_PanelState.WaitingData;
		}
		REQ_GetFriendList rEQ_GetFriendList = new REQ_GetFriendList();
		rEQ_GetFriendList.userNo = LPCommon.instance.user._number;
		// A page of -1 means the page after currPage; any other value asks for that page + 1.
		rEQ_GetFriendList.currPage = (short)(((page != -1) ? page : currPage) + 1);

		NetworkController.instance.HttpAsyncCall(rEQ_GetFriendList);
	}

	private void OnpageHandler()
	{
		Onpage();
	}

	private IEnumerator _updateItem()
	{
		// Refreshes the rows for the new count, waits one frame, then moves the view by 2 units.
		scrollView.UpdateItem(dataLst.Count, updateIndex: false);
		yield return null;
		scrollView.MoveRelative(new Vector3(0f, 2f, 0f));
	}

	public override Enum_PanelState CurrState
	{
		get
		{
			return base.CurrState;
		}
		set
		{
			base.CurrState = value;
			// WaitingData and any state not listed lock scrolling and show the loading label; the
			// other listed states unlock scrolling and hide it.
			switch (_currState)
			{
			case Enum_PanelState.Unavailable:
				scrollView.enabled = true;
				loadingLabel.gameObject.SetActive(value: false);
				break;
			case Enum_PanelState.Initialize:
				scrollView.enabled = true;
				loadingLabel.gameObject.SetActive(value: false);
				break;
			case Enum_PanelState.WaitingData:
				scrollView.enabled = false;
				loadingLabel.gameObject.SetActive(value: true);
				break;
			case Enum_PanelState.Already:
				scrollView.enabled = true;
				loadingLabel.gameObject.SetActive(value: false);
				break;
			default:
				scrollView.enabled = false;
				loadingLabel.gameObject.SetActive(value: true);
				break;
			}
		}
	}

	public void OnRecieveAskForHeartMsg(RES_AskForHeart msg)
	{
		int count = dataLst.Count;
		for (int i = 0; i < count; i++)
		{
			// The player's own entry is skipped, and only the first match is changed.
			if (dataLst[i].number.Equals(msg.friendNo) && !dataLst[i].number.Equals(LPCommon.instance.user._number))
			{
				int count2 = scrollView.mList.Count;
				for (int j = 0; j < count2; j++)
				{
					// Only a row currently in scrollView.mList can show the change. The data flag
					// is set either way, so a row filled later by SetInfo starts disabled.
					if (scrollView.mList[j].Index == i)
					{
						(scrollView.mList[j] as PartnerListItem).SetBtnState(value: false);
						break;
					}
				}
				dataLst[i].isReqHeart = true;
				break;
			}
		}
	}

	public void OnRecieveSendHeartMsg(RES_GiveHeart msg)
	{
		int count = dataLst.Count;
		for (int i = 0; i < count; i++)
		{
			// Same matching as OnRecieveAskForHeartMsg, but for the give-heart button and the
			// isSendHeart flag.
			if (dataLst[i].number.Equals(msg.friendNo) && !dataLst[i].number.Equals(LPCommon.instance.user._number))
			{
				int count2 = scrollView.mList.Count;
				for (int j = 0; j < count2; j++)
				{
					if (scrollView.mList[j].Index == i)
					{
						(scrollView.mList[j] as PartnerListItem).SetSendBtnState(value: false);
						break;
					}
				}
				dataLst[i].isSendHeart = true;
				break;
			}
		}
	}

	public void OnReceiveGetFriendList(RES_GetFriendList msg)
	{
		SetPanelData(msg);
	}

	public void DeleteFriendOver(RES_V220_AddFriend msg)
	{
		int num = -1;
		for (int i = 0; i < dataLst.Count; i++)
		{
			if (dataLst[i].number.Equals(msg.friendNo))
			{
				num = i;
				break;
			}
		}
		if (num != -1)
		{
			// The row and its data are removed at the same index so scroll view indices keep
			// matching dataLst.
			scrollView.RemoveAt(num);
			dataLst.RemoveAt(num);
			// Gives the removed entry's page number; for example, index 35 gives ceil(36/30) = 2.
			// Onpage then asks for the page after that number without setting WaitingData.
			int page = (int)Mathf.Ceil((float)(num + 1) / 30f);
			Onpage(showWait: false, page);
		}
	}
}
