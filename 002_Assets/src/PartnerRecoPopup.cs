/*
 * Shows the player's own ID and a scrollable list of recommended friends. ShowPopup passes
 * InitPanel as the base popup's completion callback, which sends the recommendation request.
 * OnReceivereCommendFriends fills the shared lst field, puts entries not yet asked first, and
 * binds scroll items to it by index. The two add-friend response handlers find entries in lst by
 * number, turn off the matching visible row's button and mark the data as requested.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class PartnerRecoPopup : LPCommonPopup
{
	public UIDraggablePanel2	scrollView;
	public UILabel				myIDLabel;

	/// <summary>
	/// Scroll view position captured in Awake, restored on every refill so a new list starts from
	/// the same place.
	/// </summary>
	Vector3						_dragPanelPos;
	/// <summary>
	/// Display order of the recommendations; scroll item Index values are positions in this list,
	/// not in the server message.
	/// </summary>
	List<RES_RecommonedFriendData> lst;
	public	GameObject	EmptyObj;

	public	override void Awake()
	{
		base.Awake();
		lst = new List<RES_RecommonedFriendData>();

		_dragPanelPos = scrollView.transform.localPosition;
		// The label shows the user number as returned by Tools.XorUserNo, not the raw number.
		myIDLabel.text = Tools.XorUserNo(LPCommon.instance.user._number);
	}

	public void OnShareIDHandler()
	{
	}

	public void InitPanel()
	{
		var req = new REQ_RecommendFriends();
		req.userNo = LPCommon.instance.user._number ;
		NetworkController.instance.HttpAsyncCall(req	,
		                                         true,
		                                         false,
		                                         -1	,
		                                         "rest/");
	}

	public override void ShowPopup(Action completed = null, float completedDelay=0f, bool needDayRefresh=false, bool ignoreAnim=false)
	{
		base.ShowPopup(InitPanel, completedDelay, needDayRefresh, ignoreAnim);
		// Forces the popup's x to -10 after the base show, keeping its y and z.
		_popup.transform.localPosition = new Vector3(-10,  _popup.transform.localPosition.y,  _popup.transform.localPosition.z);

		SetDelegate(Clear, false);
	}

	public void Clear()
	{
		_closed = null;

		if (scrollView.panel)
		{
			scrollView.RemoveAll();
		}
	}

	
	public void OnReceivereCommendFriends(RES_RecommendFriends msg)
	{
		if(msg.lst.Count <= 0)
		{
			//空了，那就要弹一个空的界面出来
			if(EmptyObj != null)
				EmptyObj.gameObject.SetActive(true);
		}
		else
		{
			EmptyObj.gameObject.SetActive(false);
			lst.Clear();
			// Two passes keep server order inside each group: for [A sent, B, C sent] the result
			// is [B, A, C].
			for (int i=0; i<msg.lst.Count; ++i)
			{
				if (!msg.lst[i].isSendAddReq)
				{
					lst.Add(msg.lst[i]);
				}
			}

			for (int i=0; i<msg.lst.Count; ++i)
			{
				if (msg.lst[i].isSendAddReq)
				{
					lst.Add(msg.lst[i]);
				}
			}

			scrollView.RemoveAll();
			
			scrollView.panel.clipOffset = new Vector2(0, 0);
			scrollView.transform.localPosition = _dragPanelPos; 
			// One above this popup's panel depth, so the list draws over the popup background.
			scrollView.panel.depth = panel.depth+1;

			scrollView.Init(lst.Count,
			                (item, index) => {
								PartnerRecoListItem rankItem = item as PartnerRecoListItem;
								// index refers to the reordered lst, so rows follow the
								// not-yet-asked-first order.
								rankItem.SetInfo(lst[index]);
							},
			                null,
			                true, 0, 0f);
			scrollView.ResetPosition();
			// 如果不够一页，不可以拖动。
			if (!scrollView.enabled) 
			{
				scrollView.DisableSpring();
			}
		}
	}

	public void OnReceiveSendAddFriend(RES_SendAddFriend msg)
	{
		for(int i = 0; i < lst.Count; ++i)
		{
			if(lst[i].number.Equals(msg.friendNo))            
			{
				// mList holds only the row objects the scroll view currently has, so a row for
				// index i may not exist; the isSendAddReq flag set below is what SetInfo receives
				// when the row is bound again.
				for(int j = 0; j < scrollView.mList.Count; ++j)
				{
					if(scrollView.mList[j].Index == i)
					{
						(scrollView.mList[j] as PartnerRecoListItem).SetBtnState(false);
						break;
					}
				}
				lst[i].isSendAddReq = true;
				break;
			}
		}
	}
	
	public void OnReceiveSendAddAllFriend(RES_SendAddAllFriend msg)
	{
		if(String.IsNullOrEmpty(msg.fids))
		{
			return;
		}
		// fids is a comma-separated id list, e.g. "12,34" gives ["12", "34"]; each id is matched
		// against lst the same way as in OnReceiveSendAddFriend.
		var idList = msg.fids.Split(new char[1]{','});
		
		
		int len = idList.Length;
		for(int k = 0; k < len; ++k)
		{
			for(int i = 0; i < lst.Count; ++i)
			{
				// Each id is parsed as int and widened to long to compare with the entry's number.
				if(lst[i].number.Equals((long)int.Parse(idList[k])))            
				{
					for(int j = 0; j < scrollView.mList.Count; ++j)
					{
						if(scrollView.mList[j].Index == i)
						{
							(scrollView.mList[j] as PartnerRecoListItem).SetBtnState(false);
							break;
						}
					}
					lst[i].isSendAddReq = true;
					break;
				}
			}
		}
	}

	public void OnClickQuick()
	{
		// The sound plays before the offline check, so it is heard even when no request is sent.
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
		
		if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
		{
			return;
		}
		
		var req = new REQ_SendAddAllFriend();
		req.nUserNo = LPCommon.instance.user._number;
		NetworkController.instance.HttpAsyncCall(req	,
		                                         true,
		                                         false,
		                                         -1	,
		                                         "rest/");
	}
}
