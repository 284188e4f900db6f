/*
 * Pages through incoming friend requests and lets the player accept or ignore them. Init wires the
 * scroll view's paging callbacks; ReqData and paging send REQ_FriendRequestList for the page after
 * currPage, and SetPanelData splices each returned page into dataLst at its page offset. Accepting
 * or ignoring one row removes it and reloads its page to refill the gap, while the all-at-once
 * actions empty the list. The CurrState setter turns scrolling off and shows the loading label
 * while data is awaited.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PartnerReqPanel : BasePanel
{	
	/// <summary>
	/// Items per server page, used to map a page number to a dataLst offset and back.
	/// </summary>
	public const int PageCount = 30;
	
	public GameObject noDataObj;
	public GameObject nomalObj;
	public GameObject passBtn;
	public GameObject ingnoreBtn;
	public UIDragPanelWithPaging	scrollView;

	public UILabel noDataDesc;
	public UILabel	loadingLabel;
	
	private Vector3	_dragPanelPos;
	
	private List<RES_FriendReqListData> dataLst;
	
	int currPage = 0;//当前弹出面板时，显示的页面
	/// <summary>
	/// Both are server page numbers, counted from 1; currPage 0 means nothing has been loaded yet.
	/// </summary>
	int maxPage = 1;//server传来最大的页面数
	UIPanel _panel;
	
	// Use this for initialization
	public override  void Init (object value)
	{		
		base.Init (value);
		SetObjVisible(false, false);
		
		dataLst = new List<RES_FriendReqListData> ();
		
		_dragPanelPos = scrollView.transform.localPosition;
		// value must be the owning UIPanel, otherwise this cast throws; its depth sets the list
		// depth in SetPanelData.
		_panel = (UIPanel)value;
		scrollView.OnCheckPagingHandler = OnCheckPaging;
		scrollView.OnPagingHandler      = OnpageHandler;
	}
	/// <summary>
	/// 是否需要翻页
	/// </summary>
	/// <returns><c>true</c> if this instance on check paging; otherwise, <c>false</c>.</returns>
	private bool OnCheckPaging()
	{
		int count = scrollView.mList.Count;
		int   index = -1; //listitem绑定的数据下标
		// The row checked depends on isFront: the last row of mList if true, the first one if
		// false.
		if (scrollView.isFront) 
		{
			index = scrollView.mList[count - 1].Index;
		} 
		else 
		{	
			index = scrollView.mList[0].Index;
		}
		// A new page is asked for only when that row shows the last loaded item and the server
		// reported more pages.
		if (index == dataLst.Count - 1 && currPage < maxPage)	
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// 翻页时调用，请求下一页的数据
	/// </summary>
	private void OnpageHandler()
	{
		Onpage();
	}
	private void Onpage(bool showWait = true, int page = -1)
	{
		if(showWait)
			CurrState = Enum_PanelState.WaitingData;

		var req = new REQ_FriendRequestList();
		req.userNo = LPCommon.instance.user._number ;
		// Without page this asks for the next page; with page it asks for page + 1, so page 0
		// requests page 1.
		req.currPage = (short)((page == -1? currPage : page) + 1);

		NetworkController.instance.HttpAsyncCall(req	,
		                                        true,
		                                        false,
		                                        -1	,
		                                        "rest/");
	}

	public override void ReqData ()
	{
		base.ReqData ();
		// Offline, the no-data view gets the localized offline text and no request is made.
		if (!NetworkProxy.isNetWorkReachable ()) 
		{
			SetObjVisible(false);
			noDataDesc.text = Localization.Get ("lb_haoyouqingqiumeiwang");
			return;
		} else
		{
			OnpageHandler();
		}
		//请求朋友请求
	}
	
	public void OnPassClick()
	{
		if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
		{
			return;
		}
		
		var req = new REQ_V220_AddFriend();
		req.userNo = LPCommon.instance.user._number ;
		// operateType 1 with friendNo -1 is the all-requests accept; its response is handled by
		// the 1/3 case of OnReceiveAddFriend.
		req.operateType = 1;
		req.friendNo = -1;
		NetworkController.instance.HttpAsyncCall(req	,
		                                         true,
		                                         false,
		                                         -1	,
		                                         "rest/");
	}
	
	public void OnIgnoreClick()
	{
		
		
		if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
		{
			return;
		}
		
		var req = new REQ_V220_AddFriend();
		req.userNo = LPCommon.instance.user._number ;
		req.operateType = 3;
		req.friendNo = -1;
		NetworkController.instance.HttpAsyncCall(req	,
		                                        true,
		                                        false,
		                                        -1	,
		                                        "rest/");
	}
	
	public override void SetPanelData (params object[] params_)
	{
		base.SetPanelData (params_);
		
		var msg = (RES_FriendRequestList)params_ [0];

		// A reload of a page already loaded, e.g. after a removal, must not move currPage.
		bool isPageBefore = (msg.currPage <= currPage);//当前的传来页数比已存的页数小
		
		//保证前面的数据是连续的
		//假如16个数据，得到前面的是10 第二页，11 12 13 14 15 16
		
		//移除指定的起始位置
		//16个item先移除 10-16
		//然后将新加载进来的（第二页数据）添加到此位置就行
		
		//1级1级的下拉，滚轮滚动，currpage小于10，数据没有少
		//10，小于currpage,数据少了一截去补
		int startIdx = Math.Min((msg.currPage - 1) * PageCount, dataLst.Count);
		startIdx = Math.Max(0, startIdx);
		int removeCount = Mathf.Clamp(msg.lst.Count, 0, Mathf.Max(0, dataLst.Count - startIdx));
		
		dataLst.RemoveRange(startIdx, removeCount);
		dataLst.InsertRange(startIdx, msg.lst);
		
		int count = dataLst.Count;

		if (count == 0) 
		{
            SetObjVisible(false);
			noDataDesc.text = Localization.Get ("lb_meiyouxinqingqiu");
		} else 
		{
			SetObjVisible (true);
		
			// With rows already built, the count is updated in place so the scroll position is
			// kept; a full Init is done only for an empty view.
			if(scrollView.mList.Count > 0)
			{
				StartCoroutine(_updateItem());
			}
			else
			{
				scrollView.RemoveAll ();
				
				scrollView.panel.clipOffset = new Vector2 (0, 0);
				
				scrollView.transform.localPosition = _dragPanelPos; 
				scrollView.panel.depth = _panel.depth + 1;
				
				scrollView.Init (dataLst.Count,
				                (item, index) => {
					PartnerReqListItem rankItem = item as PartnerReqListItem;
					rankItem.SetInfo (dataLst [index]);
				},
				                null,
				                true, 0f, 0f);
				scrollView.ResetPosition ();
				// 如果不够一页，不可以拖动。
				if (!scrollView.enabled) 
				{
					scrollView.DisableSpring ();
				}
			}
		}
		
		
		maxPage = msg.maxPage;

		if(!isPageBefore)
		{
			currPage = msg.currPage;
		}
	}
	
	private IEnumerator _updateItem()
	{
		scrollView.UpdateItem(dataLst.Count, false);
		
		yield return null;
		
		// One frame after the count update, the content is moved 2 units up.
		scrollView.MoveRelative(new Vector3(0, 2f, 0));
	}
	
	private void SetObjVisible(bool value, bool reverse = true)
	{
		ingnoreBtn.SetActive(value);
		passBtn.SetActive (value);
		nomalObj.SetActive (value);

		// With reverse false noDataObj follows value, so SetObjVisible(false, false) hides the
		// buttons, the list and the no-data view together.
		if (reverse)
		{
			noDataObj.SetActive (!value);
		} 
		else 
		{
			noDataObj.SetActive (value);
		}
	}
	public override void Clear ()
	{
		base.Clear();
		dataLst.Clear ();
		currPage = 0;
		SetObjVisible(false, false);
		if (scrollView.panel)
		{
			scrollView.RemoveAll();
		}
	}
	
	public override Enum_PanelState CurrState 
	{
		get{return base.CurrState;}
		set{
			base.CurrState = value;
			
			// _currState is read after the base setter runs, so each case sees the new value;
			// WaitingData and any unlisted state block scrolling.
			switch (_currState) 
			{
			case Enum_PanelState.Unavailable:		
				scrollView.enabled = true;
				loadingLabel.gameObject.SetActive(false);
				break;
			case Enum_PanelState.Initialize:		
				scrollView.enabled = true;
				loadingLabel.gameObject.SetActive(false);
				break;
			case Enum_PanelState.WaitingData:	
				scrollView.enabled = false;
				loadingLabel.gameObject.SetActive(true);
				break;
			case Enum_PanelState.Already:	
				scrollView.enabled = true;
				loadingLabel.gameObject.SetActive(false);
				break;
			default:	
				scrollView.enabled = false;
				loadingLabel.gameObject.SetActive(true);
				break;
			}
		}
	}
	
	
	public void OnReceiveFriendRequestList(RES_FriendRequestList msg)
	{
		SetPanelData(msg);
	}
	
	
	public void OnReceiveAddFriend(RES_V220_AddFriend msg)
	{
		switch (msg.operateType) 
		{
		case 0:
		case 2:
		{
			int i = -1;
			for(int j = 0; j < dataLst.Count; ++j)
			{
				if(dataLst[j].number.Equals(msg.friendNo))
				{
					i = j;
					break;
				}
			}
			if(i != -1)
			{
				scrollView.RemoveAt(i);
				dataLst.RemoveAt(i);
				
				// Page holding the removed item, e.g. i = 35 gives ceil(36 / 30) = 2;
				// Onpage(false, 1) then asks for page 2 without the waiting state.
				int pageNum = (int)Mathf.Ceil((i+1)/(float)PageCount);
				Onpage(false, pageNum - 1);
			}
		}    
			break;
		case 1:
		case 3:
		{

			// The all-items codes clear the whole view instead of reloading pages; code 4 and
			// others change nothing.
			scrollView.RemoveAll();
			SetObjVisible(false);
			noDataDesc.text = Localization.Get ("lb_meiyouxinqingqiu");
		}
			break;
		case 4:
			break;
		default:
			break;
		}
	}
}
