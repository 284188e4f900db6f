/*
 * Shows the rank list for rank type 3: a top-three podium, the player's own rank, and a scrolling
 * list that loads more pages as the user drags to either end. ReqData shows a network tip or sends
 * the first request. Its reply goes through OnReceiveServerRankList into SetPanelData, which fills
 * the podium, list and rank label and sets the page bounds. At a list edge the scroll view calls
 * OnCheckPaging; if that returns true, OnpageHandler requests the next or previous page.
 * SetItemsData then merges that page into dataLst, using beforeCurrentIndex, _firstPage, _lastPage
 * and maxPage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using com.galrobex.utils;
public class MasterRankContainer : BasePanel
{
	[SerializeField]
	private UIButton _firstPlayerButton;
	[SerializeField]
	private UISprite _firstPlayerIcon;
	[SerializeField]
	private UILabel _firstPlayerName;
	[SerializeField]
	private UITexture _firstPhotoURL;
	[SerializeField]
	private UILabel _firstPlayerRank;
	
	[SerializeField]
	private UIButton _secondPlayerButton;
	[SerializeField]
	private UISprite _secondPlayerIcon;
	[SerializeField]
	private UILabel _secondPlayerName;
	[SerializeField]
	private UITexture _secondPhotoURL;
	[SerializeField]
	private UILabel _secondPlayerRank;
	
	[SerializeField]
	private UIButton _thirdPlayerButton;
	[SerializeField]
	private UISprite _thirdPlayerIcon;
	[SerializeField]
	private UILabel _thirdPlayerName;
	[SerializeField]
	private UITexture _thirdPhotoURL;
	[SerializeField]
	private UILabel _thirdPlayerRank;

	[SerializeField]
	private UILabel myRankLabel;
	[SerializeField]
	private UILabel loadingLabel;
	[SerializeField]
	private GameObject nomalObj;
	[SerializeField]
	private UILabel _tipLabel;
	
	[SerializeField]
	private UIDragPanelWithPaging scrollView;
	public const int PageCount = 30;
	#region 界面初始化数据
	private Vector3 _dragPanelPos;
	/// <summary>
	/// Last initial response. SetItemsData reads its myRank, so SetPanelData must have run before
	/// any paging reply arrives.
	/// </summary>
	private RES_GetInitRankList _rankData ;
	/// <summary>
	/// Every row loaded so far, in page order. The list item callback reads dataLst[index], so this
	/// order must match the scroll view's item indices.
	/// </summary>
	private List<RankData> dataLst ;
	#endregion
	#region 翻页相关变量
	/// <summary>
	/// -1 means nothing has loaded since Init or a clear. SetItemsData auto-scrolls to the player's
	/// row only while this is -1.
	/// </summary>
	private int currPage ;			// 当前页数
	/// <summary>
	/// Page limit sent by the server. OnCheckPaging allows forward paging only while _lastPage is
	/// below it.
	/// </summary>
	private int maxPage = 1;		// 最大页
	/// <summary>
	/// Page number of the last merged response. The next response's curPage is compared with it:
	/// equal replaces dataLst, smaller prepends, larger appends.
	/// </summary>
	private short beforeCurrentIndex;
	private UIPanel _panel;
	/// <summary>
	/// Paging direction: 1 requests _lastPage + 1, -1 requests _firstPage - 1, and 0 (set by
	/// ClearCurrentStage) requests page 0.
	/// </summary>
	private int _dir;
	/// <summary>
	/// _firstPage and _lastPage are the lowest and highest page numbers currently held in dataLst.
	/// </summary>
	private int _firstPage;
	private int _lastPage;
	/// <summary>
	/// Row-index threshold for auto-scrolling: the player's row is scrolled to only when its index
	/// is 7 or more.
	/// </summary>
	private int _pageCount = 7;
	/// <summary>
	/// Height of one row, used by GoToPosition to turn a row index into a y offset.
	/// </summary>
	private float _cellHeight = 84;
	#endregion
	
	public override void Init (object panel)
	{
		// Saves the scroll view's starting local position so the clear methods can restore it. The
		// panel argument must be a UIPanel, because its depth later places the list one layer
		// above it.
		base.Init (panel);
		currPage = -1;
		myRankLabel.gameObject.SetActive(false);
		dataLst = new List<RankData>();
		_dragPanelPos = scrollView.transform.localPosition;
		_panel = (UIPanel)panel;
		//翻页绑定
		scrollView.OnCheckPagingHandler  = OnCheckPaging;
		scrollView.OnPagingHandler = OnpageHandler;
	}
	
	/// <summary>
	/// 检查是否允许翻页
	/// </summary>
	private bool OnCheckPaging()
	{
		// Picks the edge item to test. A negative _constraintTemp.y uses the last item in mList,
		// otherwise the first. mList needs at least one item here.
		int count = scrollView.mList.Count;
		int index = -1;
		if(scrollView._constraintTemp.y < 0) {
			index = scrollView.mList[count-1].Index;
		}else {
			index = scrollView.mList[0].Index;
		}
		// Example: dataLst holds pages 2 to 3 with 60 rows, the bottom item's Index is 59,
		// _lastPage is 3 and maxPage is 5. The method returns true with _dir 1. At the top it
		// pages back only while _firstPage is above 1.
		if(index == dataLst.Count - 1) {
			if(_lastPage < maxPage) {
				_dir = 1;
				return true;
			}
		}else if(index == 0){
			if(_firstPage > 1) {
				_dir = -1;
				return true;
			}
		}
		return false;
	}
	
	//初始化当前界面数据
	private void OnInitReqContainer() 
	{
		// WaitingData disables the scroll view and shows the loading label until the reply arrives
		// (see the CurrState setter).
		CurrState = Enum_PanelState.WaitingData;
		REQ_GetInitRankList msg = new REQ_GetInitRankList();
		msg.rankType = 3;
		NetworkController.instance .HttpAsyncCall(msg,true,false,-1,"rest/");
	}
	
	//翻页逻辑
	private void OnpageHandler() 
	{
		REQ_GetRankList msg = new REQ_GetRankList();
		msg.rankType = 3;
		// Example: with _lastPage 3 and _dir 1, this requests page 4. The page number is cast to
		// short to fit the request field.
		if(_dir == 1) {//往下翻页
			msg.curPage = ((short)(_lastPage + 1));
		} else if(_dir == -1) {
			msg.curPage = ((short)(_firstPage - 1));
		} else if(_dir == 0) {
			msg.curPage = 0;
		}
		NetworkController.instance .HttpAsyncCall(msg,true,false,-1,"rest/");
	}
	
	/// <summary>
	/// 设置 数据并且 排序显示
	/// </summary>
	public void SetItemsData(RES_GetRankList msg)
	{
		// A repeat of the same page replaces the whole list and collapses both bounds onto it.
		// Example: the previous page was 3 and page 4 arrives, so its rows are appended and
		// _lastPage becomes 4.
		if(beforeCurrentIndex == msg.curPage) {
			dataLst = msg.rankList;
			_firstPage = _lastPage = msg.curPage;
		}else {
			if(beforeCurrentIndex > msg.curPage) {//往上翻页
				dataLst.InsertRange(0, msg.rankList);
				_firstPage = msg.curPage;
			} else {//往下翻页
				dataLst.AddRange(msg.rankList);
				_lastPage = msg.curPage;
			}
		}
		beforeCurrentIndex = msg.curPage;
		int count = dataLst.Count;
		
		// An empty result hides the list and shows the no-data tip instead.
		if(count == 0) {
			SetObjVisible(false);
			_tipLabel.text = Localization.Get("lb_00017");
		}else {
			SetObjVisible(true);
			// If the list already has items, they are refreshed in place. Otherwise the list is
			// rebuilt from its saved position with a callback that fills each MasterRankItem from
			// dataLst.
			if (scrollView.mList.Count > 0) {
				StartCoroutine(_updateItem());
			}else {
				scrollView.RemoveAll();
				scrollView.panel.clipOffset = new Vector2(0f, 0f);
				scrollView.transform.localPosition = _dragPanelPos;
				scrollView.panel.depth = _panel.depth + 1 ;
				scrollView.Init(dataLst.Count	
				                ,delegate(LPUIListItem item,int index){
					MasterRankItem com;
					com = item as MasterRankItem;
					com.SetInfo(dataLst[index]);
				}
				,null
				,true, 0f, 0f, null, null, null);
				//必须要在初始化之后 设置offset 不然bounds会有偏差
				scrollView.ResetPosition();
				// While the scroll view is disabled (waiting state), its spring motion is stopped
				// so the reset position holds.
				if(scrollView.enabled == false) {
					scrollView.DisableSpring();
				}
			}
		}
		#region 滚动条转动位置
		// Runs only on the first load and only when the player has a rank. If no row matches
		// myRank, index stays 0 and no scroll happens.
		if(_rankData.myRank >= 1 && currPage == -1) {
			int index = 0;
			for(int i = 0 , m = dataLst.Count ; i < m ; i++) {
				if(dataLst[i].rank == _rankData.myRank) {
					index = i;
					break;
				}
			}

			if(index >= _pageCount) {
				GoToPosition(index , 20);
			}
		}
		#endregion
		
		currPage = msg.curPage;
		
	}
	
	/// <summary>
	/// When the network is unreachable, the network-error tip is shown and no request is sent.
	/// </summary>
	public override void ReqData()
	{
		base.ReqData();
		if(!NetworkProxy.isNetWorkReachable()) {
			SetObjVisible(false);
			_tipLabel.text = Localization.Get("lb_wangluyichang_chakanpaiming");
		} else {
			OnInitReqContainer();
		}
	}
	
	/// <summary>
	/// Raises the receive server rank list event.
	/// </summary>
	/// <param name="msg">Message.</param>
	public void OnReceiveServerRankList(RES_GetInitRankList msg)
	{
		SetPanelData(msg);
	}
	
	/// <summary>
	/// The list content and the tip label are never shown together.
	/// </summary>
	private void SetObjVisible(bool value)
	{
		nomalObj.SetActive(value);
		_tipLabel.gameObject.SetActive(!value);
	}
	
	/// <summary>
	/// Sets the panel data.
	/// </summary>
	public override void SetPanelData(params object[] params_)
	{
		base.SetPanelData(params_);
		// params_[0] must be a RES_GetInitRankList. firstList must have at least three entries, or
		// the podium lookups throw.
		RES_GetInitRankList msg = (RES_GetInitRankList)params_[0];
		_rankData = msg;
		// The first two podium slots are skipped when userId is null; the third is skipped when
		// its entry is null. Names are passed through CutUotStr with 5.
		if(_rankData.firstList[0].userId != null)
		{
			SettingPopup.DownloadPhoto(_firstPlayerIcon,_firstPhotoURL,_rankData.firstList[0].headUrl,_rankData.firstList[0].userNum);
			_firstPlayerName.text = SettingPopup.CutUotStr(_rankData.firstList[0].userName, 5); 
			string strValue = string.Format(Localization.Get("lb_leadboard_guanjun"), _rankData.firstList[0].rankValue);
			_firstPlayerRank.text = strValue;
		}
		if(_rankData.firstList[1].userId != null)
		{
			SettingPopup.DownloadPhoto(_secondPlayerIcon,_secondPhotoURL,_rankData.firstList[1].headUrl,_rankData.firstList[1].userNum);
			_secondPlayerName.text = SettingPopup.CutUotStr(_rankData.firstList[1].userName, 5);
			string strValue = string.Format(Localization.Get("lb_leadboard_guanjun"), _rankData.firstList[1].rankValue);
			_secondPlayerRank.text =strValue;
		}
		if(_rankData.firstList[2] != null)
		{
			SettingPopup.DownloadPhoto(_thirdPlayerIcon,_thirdPhotoURL,_rankData.firstList[2].headUrl,_rankData.firstList[2].userNum);
			_thirdPlayerName.text = SettingPopup.CutUotStr(_rankData.firstList[2].userName, 5);
			string strValue = string.Format(Localization.Get("lb_leadboard_guanjun"), _rankData.firstList[2].rankValue);
			_thirdPlayerRank.text = strValue;
		}
		
		
		
		// Same merge and list build as in SetItemsData, but the page bounds are set only at the
		// end of this method.
		if(beforeCurrentIndex == msg.curPage) {
			dataLst = msg.rankList;
		}else {
			if(beforeCurrentIndex > msg.curPage) {//往上翻页
				dataLst.InsertRange(0, msg.rankList);
			} else {//往下翻页
				dataLst.AddRange(msg.rankList);
			}
		}
		beforeCurrentIndex = msg.curPage;
		int count = dataLst.Count;
		
		if(count == 0) {
			SetObjVisible(false);
			_tipLabel.text = Localization.Get("lb_00017");
		}else {
			SetObjVisible(true);
			if (scrollView.mList.Count > 0) {
				StartCoroutine(_updateItem());
			}else {
				scrollView.RemoveAll();
				scrollView.panel.clipOffset = new Vector2(0f, 0f);
				scrollView.transform.localPosition = _dragPanelPos;
				scrollView.panel.depth = _panel.depth + 1 ;
				scrollView.Init(dataLst.Count	
				                ,delegate(LPUIListItem item,int index){
					MasterRankItem com;
					com = item as MasterRankItem;
					com.SetInfo(dataLst[index]);
				}
				,null
				,true, 0f, 0f, null, null, null);
				//必须要在初始化之后 设置offset 不然bounds会有偏差
				scrollView.ResetPosition();
				if(scrollView.enabled == false) {
					scrollView.DisableSpring();
				}
			}
			
		}
		
		// A rank below 1 shows the not-ranked text. Both branches end with the refresh-time text.
		if(msg.myRank<1)
		{
			myRankLabel.text = string.Format(Localization.Get("lb_wodepaiming"),string.Empty)+Localization.Get("lb_not_serverlist") + " " + Localization.Get("lb_quanfu_refreshtime");
		}
		else
		{
			myRankLabel.text = string.Format(Localization.Get("lb_wodepaiming"), msg.myRank) + " " + Localization.Get("lb_quanfu_refreshtime");
			
			#region 滚动条转动位置
			// Unlike SetItemsData, this scroll does not depend on currPage, so it runs on every
			// initial response that has a rank.
			if(msg.myRank >= 1) {
				int index = 0;
				for(int i = 0 , m = dataLst.Count ; i < m ; i++) {
					if(dataLst[i].rank == _rankData.myRank) {
						index = i;
						break;
					}
				}
				if(index >= _pageCount) {
					GoToPosition(index , 20);
				}
			}
			#endregion
		}
		myRankLabel.gameObject.SetActive(true);
		currPage = msg.curPage;
		// Both bounds collapse onto the received page. Storing maxPage here is what lets
		// OnCheckPaging page forward.
		_firstPage = _lastPage = msg.curPage;
		maxPage =msg.maxPage;
		
	}
	/// <summary>
	/// 滚动条转动到指定的位置
	/// </summary>
	private void GoToPosition(float index , float strength , System.Action next = null)
	{
		// Springing is stopped first so an earlier motion does not fight the new target.
		scrollView.DisableSpring();
		Vector3 constraint =  scrollView.transform.localPosition;
		// Centres the row in the panel. Example: index 10, cell height 84, start y 0, panel height
		// 400 gives 840 - 200 = 640.
		constraint.y = _cellHeight * index + _dragPanelPos.y - scrollView.panel.height / 2f;
		// For the last three rows, the target is clamped to the list bottom. Example: 50 rows
		// gives 4200 + 0 - 400 = 3800.
		if(index >= dataLst.Count-3) {
			constraint.y = _cellHeight * dataLst.Count + _dragPanelPos.y - scrollView.panel.height;
		}
		constraint.x = Mathf.Round(constraint.x);
		constraint.y = Mathf.Round(constraint.y);
		// When the spring finishes, the list items are synced to the new position, then the
		// optional callback runs once.
		SpringPanel.Begin(scrollView.gameObject, constraint, strength,delegate{
			UpdatePosition();
			if(next!= null)
				next();
			next = null;
		},null);
	}
	/// <summary>
	/// 更新位置
	/// </summary>
	private void UpdatePosition()
	{
		
		scrollView.UpdateCurrentPosition();
	}
	
	IEnumerator _updateItem()
	{
		// Updates the item count, waits one frame, then moves the content 2 units on y.
		scrollView.UpdateItem(dataLst.Count,false);
		yield return null;
		scrollView.MoveRelative(new Vector3(0f, 2f));
	}
	
	#region 状态
	public override Enum_PanelState CurrState {
		get {
			return base.CurrState;
		}
		set {
			base.CurrState = value;
			// _currState is set by the base setter above. Unavailable, Initialize and Already
			// enable scrolling and hide the loading label. WaitingData and any other state disable
			// scrolling and show it.
			switch(_currState) {
			case Enum_PanelState.Unavailable :
				scrollView.enabled = true;
				loadingLabel.gameObject.SetActive(false);
				break;
			case Enum_PanelState.Initialize :		
				scrollView.enabled = true;
				loadingLabel.gameObject.SetActive(false);
				break;
			case Enum_PanelState.WaitingData :
				scrollView.enabled = false;
				loadingLabel.gameObject.SetActive(true);
				break;
			case Enum_PanelState.Already :
				scrollView.enabled = true;
				loadingLabel.gameObject.SetActive(false);
				break;
			default :
				scrollView.enabled = false;
				loadingLabel.gameObject.SetActive(true);
				break;
			}
		}
	}
	#endregion
	#region 清理数据
	public override void Clear ()
	{
		base.Clear ();
		if(dataLst != null)
			dataLst.Clear();
		myRankLabel.gameObject.SetActive(false);
		// currPage -1 re-enables the first-load auto-scroll. The scroll view is reset only when
		// its panel still exists.
		currPage = -1;
		maxPage = 1;
		if(scrollView.panel)
		{
			scrollView.RemoveAll();
			scrollView.panel.clipOffset = new Vector2(0f, 0f);
			scrollView.transform.localPosition = _dragPanelPos;
		}
		
		// Frees assets no longer referenced, such as avatar textures from removed rows.
		Resources.UnloadUnusedAssets();
	}
	public  void ClearCurrentStage()
	{
		currPage = -1;
		maxPage = 1;
		// Also resets _dir so the next paging request asks for page 0. The rank label is left as
		// it is.
		_dir = 0;
		if(dataLst != null)
			dataLst.Clear();
		
		if(scrollView.panel)
		{
			scrollView.RemoveAll();
			scrollView.panel.clipOffset = new Vector2(0f, 0f);
			scrollView.transform.localPosition = _dragPanelPos;
		}
		Resources.UnloadUnusedAssets();
	}
	#endregion
}
