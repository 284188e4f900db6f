/*
 * Runs a daily-level leaderboard panel with two parts: four fixed rows at the top and a paged
 * scroll list under them. The fixed rows start as placeholders, with the fourth slot holding the
 * local player, and SetData then writes the server's results over them. Init hooks the scroll view
 * to OnCheckPaging, which reads the row at the scroll edge and stores a direction in _dir.
 * OnpageHandler uses that direction to pick the page to request. Each reply goes into
 * SetPanelData, which merges the page into dataLst, widens the range of loaded pages, and then
 * either builds the list or refreshes it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class RankTodayKing : BasePanel
{	
	[SerializeField]
	private UILabel loadingLabel;
	
	[SerializeField]
    private GameObject nomalObj;
	
	[SerializeField]
    private UILabel _tipLabel;
	
	[SerializeField]
    private UIDragPanelWithPaging scrollView;
	
	public const int PageCount = 30;
	
    private Vector3 _dragPanelPos;

	//返回的数据
    private RES_V244_OpenDailyLevel _rankData;

    /// <summary>
    /// Rows from every loaded page, in display order; the scroll view's item callback reads rows
    /// from this list by index.
    /// </summary>
    private List<DailyLevelRank> dataLst;

    //页数从1开始，如果页数为-1为初始值
    private int currPage;

    /// <summary>
    /// Page number of the previous reply. SetPanelData compares each new page against it to decide
    /// whether to replace, prepend or append.
    /// </summary>
    private short beforeCurrentIndex = 0;
	
	private UIPanel _panel;
	
    //记录页数
    private int _curMinPage;
    /// <summary>
    /// Together with _curMinPage, holds the lowest and highest page loaded so far. OnCheckPaging
    /// uses both bounds to decide whether more pages exist in either direction.
    /// </summary>
    private int _curMaxPage;
    //加载页数的increment，0为刷新，1为后一页，-1为前一页
    private int _dir;
	
	//假数据四个固定的Item
	[SerializeField]
	private List<RankTodayKingItem> _fourItem = new List<RankTodayKingItem>();

	
    /// <summary>
    /// Total page count reported by the server; it stays 1 until the first reply arrives.
    /// </summary>
    private int maxPage = 1;
    /// <summary>
    /// Number of fixed top rows, and also the number of placeholder rows that CreateTempData adds.
    /// </summary>
    private int _pageCount = 4;
    private float _cellHeight = 122f;
	
	/// <summary>
	/// Data behind the four fixed items; index 3 is the local player's own slot.
	/// </summary>
	public List<DailyLevelRank> firstList = new List<DailyLevelRank>();

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="panel"></param>
    public override void Init(object panel)
    {		
        base.Init(panel);
        currPage = -1;
	
        dataLst = new List<DailyLevelRank>();
        // Saves the list's resting position so that Clear and a full rebuild can put the list back
        // there.
        _dragPanelPos = scrollView.transform.localPosition;
		
		_panel = (UIPanel)panel;
		
		// The scroll view first asks OnCheckPaging whether to page, and only then calls
		// OnpageHandler to send the request.
		scrollView.OnCheckPagingHandler = OnCheckPaging;
        scrollView.OnPagingHandler = OnpageHandler;
		
		
		//初始化四个默认Item
		createFourData();
    }
	
	//创建四个假数据
	private void createFourData()
	{
		// Clearing first keeps the list at four entries if Init runs more than once.
		firstList.Clear();
		for(int i = 0 ; i < _pageCount ; i++)
		{
			DailyLevelRank draRank = new DailyLevelRank();
			
			draRank.userNum = -100L;
	    	draRank.avatarUrl = "0";
	    	draRank.name = Localization.Get("lb_everyday_tip");
	    	draRank.rank = 0;
	    	draRank.score = 0;
			
            //最后一个玩家自己的数据
            if (i == 3)
            {
                // With _pageCount at 4, i == 3 is the last slot, so the local player's entry
                // always sits at the bottom of the fixed rows.
                draRank.userMid = LPCommon.instance.user._profile._mid;
				draRank.name = LPCommon.Nick;
				draRank.userNum = LPCommon.instance.user._number;
				// avatarUrl holds the head URL when one exists, and otherwise the numeric head id
				// as a string.
				if (string.IsNullOrEmpty(LPCommon.headUrl))
					draRank.avatarUrl = LPCommon.HeadID.ToString();
				else
					draRank.avatarUrl = LPCommon.headUrl;
            }
			
			firstList.Add(draRank);
		}
	}
	
	/// <summary>
	/// 设置返回的排行数据
	/// </summary>
	/// <param name="data"></param>
	public void SetData(RES_V244_OpenDailyLevel data)
	{
		// Relies on Init having filled firstList with four entries, because the code below indexes
		// slot 3 directly.
		_rankData = data;
		//如果有自己的数据，用返回的数据创建自己的Item
		if (_rankData.isInRank)
		{
			//用返回的数据更新自己的Item
			firstList[3].rank = _rankData.myRank;
			firstList[3].score = _rankData.myLevelScroe;
		    //用返回的主角数据更新自己的Item
			firstList[3].name = LPCommon.Nick;
			if (string.IsNullOrEmpty(LPCommon.headUrl))
				firstList[3].avatarUrl = LPCommon.HeadID.ToString();
			else
				firstList[3].avatarUrl = LPCommon.headUrl;
		}
		
		
		//用返回的数据更新前几名
		for (int i = 0 ; i < _rankData.firstList.Count ; i++)
		{
			// Server rows overwrite the slots starting from 0. For example, three returned rows
			// replace slots 0 to 2, and the player's slot 3 stays as set above.
			firstList[i] = _rankData.firstList[i];
		}
		
		//用firstList数据更新前4个Item
		UpdateFourItem();
	}

	public void UpdateFourItem()
	{
		for (int i = 0 ; i < firstList.Count ; i++)
		{
			// Items are filled through SetInfo with the flag false; HideGrade then runs on every
			// item except the last, which is the player's.
			_fourItem[i].SetInfo(firstList[i], false);
			if (i < (firstList.Count - 1))
			{
		    	_fourItem[i].HideGrade();
			}	
		}
	}
	
    /// <summary>
    /// The sign of _constraintTemp.y decides which edge to check: when it is negative, the last
    /// visible item is used, otherwise the first. For example, with maxPage 3 and only page 1
    /// loaded, reaching the last row of dataLst sets _dir to 1, and the next request is for page 2.
    /// </summary>
    private bool OnCheckPaging()
    {
        int count = scrollView.mList.Count;
        int currentIndex = -1;
        if (scrollView._constraintTemp.y < 0)
        {
            currentIndex = scrollView.mList[count - 1].Index;
        }
        else
        {
            currentIndex = scrollView.mList[0].Index;
        }

        if (currentIndex == (dataLst.Count - 1))
        {
            if (_curMaxPage < maxPage)
            {
                _dir = 1;
                return true;
            }
        }
        else if (currentIndex == 0)
        {
            if (_curMinPage > 1)
            {
                _dir = -1;
                return true;
            }
        }

        return false;
    }

    private void OnpageHandler()
    {
		// WaitingData disables scrolling and shows the loading label while the request is pending.
		CurrState = Enum_PanelState.WaitingData;
        REQ_GetDailyLevelRankList req = new REQ_GetDailyLevelRankList();
        if (_dir == 1)
        {
            req.curPage = (short)(_curMaxPage + 1);
        }
        else if (_dir == -1)
        {
            req.curPage = (short)(_curMinPage - 1);
        }
        else if (_dir == 0)
        {
            // A refresh (_dir 0, which is also the default) asks for page 0. SetPanelData then
            // records whatever page number comes back in the reply.
            req.curPage = 0;
        }
		
		
        // OnReceiveServerRankList is the entry point that passes the reply on to SetPanelData.
        NetworkController.instance.HttpAsyncCall(req, true, false, -1, "rest/");
    }

    public override void ReqData()
    {
        // 如果没有网络
        base.ReqData();
        // When there is no network, the list is hidden and a tip is shown instead of sending a
        // request.
        if (!NetworkProxy.isNetWorkReachable())
        {
            SetObjVisible(false);
            _tipLabel.text = Localization.Get("lb_wangluyichang_chakanpaiming");
        }
        else
        {
            OnpageHandler();
        }
    }

    /// <summary>
    /// The list object and the tip label are always shown as opposites of each other.
    /// </summary>
    private void SetObjVisible(bool value)
    {
        nomalObj.SetActive(value);
        _tipLabel.gameObject.SetActive(!value);
    }

    public void OnReceiveServerRankList(RES_GetDailyLevelRankList msg)
    {
        SetPanelData(msg);
    }

    /// <summary>
    /// Adds four placeholder rows only when no data has been merged. Ranks count up from
    /// _pageCount, so the rows get ranks 4, 5, 6 and 7. After this call dataLst holds at least four
    /// rows.
    /// </summary>
    private void CreateTempData()
    {
        if (dataLst.Count > 0)
            return;

        int rank = _pageCount;
        for (int i = 0; i < _pageCount; i++)
        {
            DailyLevelRank draRank = new DailyLevelRank();
            draRank.userNum = -100L;
            draRank.avatarUrl = "0";
            draRank.name = Localization.Get("lb_everyday_tip");
            draRank.rank = rank;
            draRank.score = 0;
			
            dataLst.Add(draRank);
            rank++;
        }
    }

    public override void SetPanelData(params object[] params_)
    {
        base.SetPanelData(params_);
		
        RES_GetDailyLevelRankList resRanks = (RES_GetDailyLevelRankList)params_[0];
		
        maxPage = resRanks.maxPage;

        // Same page as before means a refresh, so the list is replaced with the reply's own list
        // object. A lower page is inserted at the front and a higher one appended; for example,
        // receiving page 1 after page 2 puts page 1's rows first.
        if (beforeCurrentIndex == resRanks.curPage)
        {
            dataLst = resRanks.rankList;
        }
        else if (beforeCurrentIndex > resRanks.curPage)
        {
            dataLst.InsertRange(0, resRanks.rankList);
        }
        else
        {
            dataLst.AddRange(resRanks.rankList);
        }
        CreateTempData();
        beforeCurrentIndex = resRanks.curPage;
        // currPage is -1 only until the first reply, and that reply sets both bounds to its own
        // page.
        if (currPage == -1)
        {
            _curMinPage = resRanks.curPage;
            _curMaxPage = resRanks.curPage;
        }
        else
        {
            // Later replies can only widen the loaded range; they never shrink it.
            if (resRanks.curPage <= _curMinPage)
                _curMinPage = resRanks.curPage;
            if (resRanks.curPage >= _curMaxPage)
                _curMaxPage = resRanks.curPage;
        }
        currPage = resRanks.curPage;

        int maxIndex = dataLst.Count;
        if (maxIndex == 0)
        {
            SetObjVisible(false);
            _tipLabel.text = Localization.Get("lb_00017");
        }
        else
        {			
			SetObjVisible(true);

            // If the list already has items, only their contents are refreshed; otherwise the list
            // is built from scratch below.
            if (scrollView.mList.Count > 0)
            {
                if (gameObject.activeSelf)
                {
                    StopCoroutine(_updateItem());
                    StartCoroutine(_updateItem());
                }
            }
            else
            {
				scrollView.RemoveAll();
				scrollView.panel.clipOffset = new Vector2(0, 0);
				scrollView.transform.localPosition = _dragPanelPos;
	
				// Sets the list's panel one depth above the owning panel so that it draws on top.
				scrollView.panel.depth = _panel.depth + 1;
				// The callback reads the dataLst field each time it runs, so it still sees the
				// list after a later replace or insert.
				scrollView.Init(dataLst.Count,
				                delegate(LPUIListItem item, int index)
				                {
									RankTodayKingItem t = item as RankTodayKingItem;
					                t.SetInfo(dataLst[index]);
				                });
				
                scrollView.ResetPosition();
                scrollView.panel.clipOffset = new Vector2(0, 0);
                scrollView.transform.localPosition = Vector3.zero;
                // While the scroll view is disabled, for example during WaitingData, its spring
                // motion is stopped as well.
                if (scrollView.enabled == false)
                    scrollView.DisableSpring();
    		}
        }
    }
    /// <summary>
    /// The target y is _cellHeight times index plus the resting y; index 2 gives 244 plus the
    /// resting y, rounded. After the spring settles, the position is updated and next runs once.
    /// </summary>
    private void GoToPosition(float index, float strength, System.Action next = null)
    {
        scrollView.DisableSpring();
        Vector3 reInitialPosition = scrollView.transform.localPosition;
        reInitialPosition.y = _cellHeight * index + _dragPanelPos.y;
        reInitialPosition.x = Mathf.Round(reInitialPosition.x);
        reInitialPosition.y = Mathf.Round(reInitialPosition.y);
        SpringPanel.Begin(scrollView.gameObject, reInitialPosition, strength, () =>
        {
            UpdatePosition();
            if (next != null)
                next();
            next = null;
        });
    }
    private void UpdatePosition()
    {
          scrollView.UpdateCurrentPosition();
    }
    /// <summary>
    /// Resizes the items to the current row count, waits one frame, and then moves the panel up by
    /// 2 units.
    /// </summary>
    private IEnumerator _updateItem()
    {
        scrollView.UpdateItem(dataLst.Count, false);
        yield return null;
        scrollView.MoveRelative(new Vector3(0, 2, 0));
    }
	
	
    //---------------------------------------------------
    #region 设置显示状态

    public override Enum_PanelState CurrState
    {
        get
        {
            return base.CurrState;
        }
        set
        {
            base.CurrState = value;
            // Reads _currState, which the base setter has just written. Only WaitingData and
            // unlisted states lock scrolling and show the loading label.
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
    #endregion


    /// <summary>
    /// Resets the paging state so that the next reply sets the bounds again as a first page.
    /// scrollView.panel is tested with Unity's object truth check before the list is reset.
    /// </summary>
    public override void Clear()
    {
        base.Clear();
        StopCoroutine(_updateItem());
        if (dataLst != null)
        {
            dataLst.Clear();
        }
        currPage = -1;
        maxPage = 1;
        _curMaxPage = 0;
        _curMinPage = 0;
        if (scrollView.panel)
        {
            scrollView.RemoveAll();
            scrollView.panel.clipOffset = new Vector2(0, 0);
            scrollView.transform.localPosition = _dragPanelPos;
        }
    }
    /// <summary>
    /// Also sets _dir back to 0 so the next request is a page 0 refresh. When there is no data it
    /// returns early and leaves the list position as it is.
    /// </summary>
    public void ClearCurrentStage()
    {
        currPage = -1;
        maxPage = 1;
        _curMaxPage = 0;
        _curMinPage = 0;
		_dir=0;
        if (dataLst == null || dataLst.Count == 0)
        {
            return;
        }
        dataLst.Clear();
        if (scrollView.panel)
        {
            scrollView.RemoveAll();
            scrollView.panel.clipOffset = new Vector2(0, 0);
            scrollView.transform.localPosition = _dragPanelPos;
        }
    }

    public void OnFirstPlayerBtnClick()
    {
        // While offline, CheckOfflineAndShowHint shows the offline_need_network hint and the
        // method returns.
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
            return;
    }
}
