/*
 * Drives a paged world ranking panel. ReqData sends the initial rank request, and SetPanelData
 * fills the top-three podium and the first block of rows from the reply. Further pages are fetched
 * when the visible edge row reaches either end of dataLst: OnCheckPaging picks a direction into
 * _dir, OnpageHandler turns it into a page request, and SetItemsData merges each returned page
 * while moving _firstPage and _lastPage. When the server reports no rank for the user, a local
 * estimate is computed and shown as a final row after a placeholder row. Clear or
 * ClearCurrentStage reset the paging state before the next load.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using com.galrobex.utils;

public class LevelRankContainer : BasePanel
{
	[SerializeField] private UIButton _firstPlayerButton;
	[SerializeField] private UISprite _firstPlayerIcon;
	[SerializeField] private UILabel _firstPlayerName;
	[SerializeField] private UITexture _firstPhotoURL;
	[SerializeField] private UILabel _firstPlayerRank;

	[SerializeField] private UIButton _secondPlayerButton;
	[SerializeField] private UISprite _secondPlayerIcon;
	[SerializeField] private UILabel _secondPlayerName;
	[SerializeField] private UITexture _secondPhotoURL;
	[SerializeField] private UILabel _secondPlayerRank;

	[SerializeField] private UIButton _thirdPlayerButton;
	[SerializeField] private UISprite _thirdPlayerIcon;
	[SerializeField] private UILabel _thirdPlayerName;
	[SerializeField] private UITexture _thirdPhotoURL;
	[SerializeField] private UILabel _thirdPlayerRank;


	[SerializeField] private UILabel myRankLabel;
	[SerializeField] private UILabel loadingLabel;
    
    [SerializeField] private GameObject nomalObj;
    [SerializeField] private UILabel _tipLabel;

	[SerializeField] private UIDragPanelWithPaging scrollView;
	//world rank
	private Vector3 _dragPanelPos; 		//save dragpanel position	
    public const int PageCount = 30;

    /// <summary>
    /// Highest page number reported by the initial reply. Paging forward stops once _lastPage
    /// reaches it, and the local-rank tail rows are only added at this page.
    /// </summary>
    int maxPage = 1;
    /// <summary>
    /// Number of leading rows that need no auto-scroll. The user's own row is scrolled to only when
    /// its index is at least this value.
    /// </summary>
    int _pageCount = 7;
    /// <summary>
    /// Row height in panel units, used by GoToPosition to turn a row index into a scroll offset.
    /// </summary>
    float _cellHeight = 84;
    /// <summary>
    /// Rank value of the first loaded row, used as the divisor in the local rank estimate. It is
    /// kept at least 1, or LPCommon.MAX_STAGE when no rows came back.
    /// </summary>
    public int _lastRankValue = -1;
    /// <summary>
    /// Estimated rank for a user the server did not rank. -1 means not computed; both clear methods
    /// reset it so it is recomputed.
    /// </summary>
    public int _localRank = -1;
    private RES_GetInitRankList _rankData;
    
    private List<RankData> dataLst;
    private int currPage;
    /// <summary>
    /// Page number of the last merged reply. Comparing it with a new curPage decides whether rows
    /// replace, prepend to or append to dataLst.
    /// </summary>
    private short beforeCurrentIndex;
    UIPanel _panel;
    /// <summary>
    /// Paging direction written by OnCheckPaging and read by OnpageHandler: 1 forward, -1 backward,
    /// 0 requests page 0.
    /// </summary>
    private int _dir;
    /// <summary>
    /// _firstPage and _lastPage bound the pages currently held in dataLst. Prepends lower
    /// _firstPage and appends raise _lastPage.
    /// </summary>
    private int _firstPage;
    private int _lastPage;

	public int _myRankValue;//my rankValue
	
	/// <summary>
	/// panel must be the UIPanel this container sits on; its depth is later used to layer the
	/// scroll view. currPage = -1 marks "nothing loaded yet", which SetItemsData uses to decide
	/// whether to jump to the user's own row.
	/// </summary>
	public override void Init(object panel)
	{
		base.Init(panel);
        currPage = -1;
		myRankLabel.gameObject.SetActive(false);
		dataLst = new List<RankData>();
		_dragPanelPos = scrollView.transform.localPosition;
        _panel = (UIPanel)panel;
        // The scroll view calls back into these two handlers, so OnCheckPaging must set _dir
        // before OnpageHandler builds its request.
        scrollView.OnCheckPagingHandler = OnCheckPaging;
        scrollView.OnPagingHandler = OnpageHandler;
	}

    private bool OnCheckPaging()
    {
        int mListCount = scrollView.mList.Count;
        int index = -1;
        // A negative _constraintTemp.y selects the last visible row and otherwise the first, so
        // only the edge in the drag direction is tested.
        if (scrollView._constraintTemp.y < 0)
        {
            index = scrollView.mList[mListCount - 1].Index;            
        }
        else
        {
            index = scrollView.mList[0].Index;
        }

        // Paging only triggers at the exact ends of dataLst. Forward needs unloaded pages after
        // _lastPage; backward needs _firstPage above 1.
        if (index == dataLst.Count - 1)
        {
            if (_lastPage < maxPage)
            {
                _dir = 1;
                return true;
            }
        }
        else if (index == 0)
        {
            if (_firstPage > 1)
            {
                _dir = -1;
                return true;
            }
        }
        return false;  
    }

    /// <summary>
    /// Requests one page next to the loaded block. For example, with _firstPage 3, _lastPage 5 and
    /// _dir 1 the request asks for page 6; with _dir -1 it asks for page 2.
    /// </summary>
    private void OnpageHandler()
    {
        REQ_GetRankList req = new REQ_GetRankList();
        req.rankType = 1;
        if (_dir == 1)
        {
            req.curPage = (short)(_lastPage + 1);
        }
        else if (_dir == -1)
        {
            req.curPage = (short)(_firstPage - 1);
        }
        else if (_dir == 0)
        {
            req.curPage = 0;
        }

        NetworkController.instance.HttpAsyncCall(req, true, false, -1, "rest/");
    }

    void OnInitReqContainer()
    {
        // Entering WaitingData disables scrolling and shows the loading label until a reply
        // arrives.
        CurrState = Enum_PanelState.WaitingData;
        REQ_GetInitRankList req = new REQ_GetInitRankList();
        req.rankType = 1;
        NetworkController.instance.HttpAsyncCall(req, true, false, -1, "rest/");
    }

    public override void ReqData()
    {
        base.ReqData();
        // When offline, no request is sent and only the tip label is shown with the network
        // message.
        if (!NetworkProxy.isNetWorkReachable())
        {
            SetObjVisible(false);
            _tipLabel.text = Localization.Get("lb_wangluyichang_chakanpaiming");
        }
        else
        {
            OnInitReqContainer();
        }
    }

    void SetObjVisible(bool value)
    {
        nomalObj.SetActive(value);
        _tipLabel.gameObject.SetActive(!value);
    }
    
    public void OnReceiveServerRankList(RES_GetInitRankList msg)
    {
        SetPanelData(msg);
    }
    /// <summary>
    /// Merges one page into dataLst. A page equal to the previous one replaces the list and
    /// collapses both bounds to it. A lower page is prepended. A higher page is appended.
    /// </summary>
    public void SetItemsData(RES_GetRankList msg)
    {
        if (beforeCurrentIndex == msg.curPage)
        {
            dataLst = msg.rankList;
            _firstPage = _lastPage = msg.curPage;
        }
        else if (beforeCurrentIndex > msg.curPage)
        {
            dataLst.InsertRange(0, msg.rankList);
            _firstPage = msg.curPage;
        }
        else
        {
            _lastPage = msg.curPage;
            // On the final page with a local estimate, the page's tail is rewritten so it ends
            // with an empty RankData, drawn as a placeholder row, followed by the user's own
            // entry. If the third-from-last rank is 98, the last two slots are overwritten and the
            // length stays the same. If the second-from-last rank is 98, the last slot is blanked
            // and the user appended (+1). Otherwise both are appended (+2).
            if (msg.curPage >= maxPage && _localRank != -1)
            {
                if (msg.rankList.Count >= 3 && msg.rankList[msg.rankList.Count - 3].rank == 98)
                {
                    msg.rankList[msg.rankList.Count - 2] = new RankData();
                    var data_ = new RankData();
                    data_.headUrl = LPCommon.headUrl;
                    data_.userNum = LPCommon.instance.user._number;
                    data_.rank = _localRank;
                    data_.rankValue = _myRankValue;
                    msg.rankList[msg.rankList.Count - 1] = data_;
                }
                else if (msg.rankList.Count >= 2 && msg.rankList[msg.rankList.Count - 2].rank == 98)
                {
                    msg.rankList[msg.rankList.Count - 1] = new RankData();
                    var data_ = new RankData();
                    data_.headUrl = LPCommon.headUrl;
                    data_.userNum = LPCommon.instance.user._number;
                    data_.rank = _localRank;
                    data_.rankValue = _myRankValue;
                    msg.rankList.Add(data_);
                }
                else
                {
                    msg.rankList.Add(new RankData());
                    var data_ = new RankData();
                    data_.headUrl = LPCommon.headUrl;
                    data_.userNum = LPCommon.instance.user._number;
                    data_.rank = _localRank;
                    data_.rankValue = _myRankValue;
                    msg.rankList.Add(data_);
                }                
            }
            dataLst.AddRange(msg.rankList);
        }
        // Recorded before rendering so the next reply is compared against this page.
        beforeCurrentIndex = msg.curPage;
        int _count = dataLst.Count;
        if (_count == 0)
        {
            SetObjVisible(false);
            _tipLabel.text = Localization.Get("lb_00017");
        }
        else
        {
            SetObjVisible(true);
            // An already built scroll view only needs its item count refreshed. An empty one is
            // rebuilt from the saved start position with its clip offset cleared.
            if (scrollView.mList.Count > 0)
            {
                StartCoroutine(_updateItem());
            }
            else
            {
                scrollView.RemoveAll();
                scrollView.panel.clipOffset = new Vector2(0, 0);
                scrollView.transform.localPosition = _dragPanelPos;
                scrollView.panel.depth = _panel.depth + 1;
                scrollView.Init(dataLst.Count, (item, index) => {
                    LevelRankItem multiple_item = item as LevelRankItem;
                    // Placeholder handling only applies once the last page is loaded and a local
                    // estimate exists. The second-to-last row then shows the showShengluehao state
                    // and the last row shows the user's entry.
                    if (currPage < maxPage || _localRank == -1)
                    {
                        multiple_item.SetInfo(dataLst[index]);
                    }
                    else
                    {
                        if (index < dataLst.Count - 2)
                        {
                            multiple_item.SetInfo(dataLst[index]);
                        }
                        else if(index == dataLst.Count - 2)
                        {
                            multiple_item.showShengluehao();
                        }
                        else
                        {
                            multiple_item.SetInfo(dataLst[index]);
                        }
                    }
                });
                scrollView.ResetPosition();
                if (!scrollView.enabled) 
                {
                    scrollView.DisableSpring();
                }
            }
        }

        // The jump to the user's own row happens only on the first load (currPage still -1) and
        // only if the server ranked the user. For example, if the row is found at index 12, 12 ≥
        // 7, so the panel scrolls there.
        if (_rankData.myRank >= 1 && currPage == -1)
        {
            int findIndex = 0;
            for (int i = 0; i < dataLst.Count; i++)
            {
                if (dataLst[i].rank == _rankData.myRank)
                {
                    findIndex = i;
                    break;
                }
            }
            if (findIndex >= _pageCount)
            {
                GoToPosition(findIndex, 20);
            }
        }
        // currPage is updated last, so the checks above still see the previous page.
        currPage = msg.curPage;
    }

    /// <summary>
    /// params_[0] must be the initial rank reply. Fields for the three podium slots are filled only
    /// when the slot is populated; names are passed through CutUotStr with 5, and levels are
    /// formatted with the lb_leadboard_guan text.
    /// </summary>
    public override void SetPanelData(params object[] params_)
    {
        base.SetPanelData(params_);
        RES_GetInitRankList msg = (RES_GetInitRankList)params_[0];
        _rankData = msg;
        if (_rankData.firstList[0].userId != null)
        {
            SettingPopup.DownloadPhoto(_firstPlayerIcon, _firstPhotoURL, _rankData.firstList[0].headUrl, _rankData.firstList[0].userNum);
            _firstPlayerName.text = SettingPopup.CutUotStr(_rankData.firstList[0].userName, 5);
            string levelStr = string.Format(Localization.Get("lb_leadboard_guan"), _rankData.firstList[0].rankValue);
            _firstPlayerRank.text = levelStr;
        }

        if (_rankData.firstList[1].userId != null)
        {
            SettingPopup.DownloadPhoto(_secondPlayerIcon, _secondPhotoURL, _rankData.firstList[1].headUrl, _rankData.firstList[1].userNum);
            _secondPlayerName.text = SettingPopup.CutUotStr(_rankData.firstList[1].userName, 5);
            string levelStr = string.Format(Localization.Get("lb_leadboard_guan"), _rankData.firstList[1].rankValue);
            _secondPlayerRank.text = levelStr;
        }

        if (_rankData.firstList[2] != null)
        {
            SettingPopup.DownloadPhoto(_thirdPlayerIcon, _thirdPhotoURL, _rankData.firstList[2].headUrl, _rankData.firstList[2].userNum);
            _thirdPlayerName.text = SettingPopup.CutUotStr(_rankData.firstList[2].userName, 5);
            string levelStr = string.Format(Localization.Get("lb_leadboard_guan"), _rankData.firstList[2].rankValue);
            _thirdPlayerRank.text = levelStr;
        }
        
        // Merges the initial rows with the same replace, prepend or append rule as SetItemsData,
        // then resets both page bounds and maxPage from this reply.
        if (beforeCurrentIndex == msg.curPage)
        {
            dataLst = msg.rankList;
        }
        else if (beforeCurrentIndex > msg.curPage)
        {
            dataLst.InsertRange(0, msg.rankList);
        }
        else
        {
            dataLst.AddRange(msg.rankList);
        }
        currPage = msg.curPage;
        _firstPage = _lastPage = msg.curPage;
        maxPage = msg.maxPage;
        _myRankValue = LPCommon.instance.rankLevel;
        if (dataLst.Count > 0)
        {
            // A rank value of 0 is replaced by 1 so the division in the local estimate below
            // cannot divide by zero.
            _lastRankValue = dataLst[0].rankValue == 0 ? 1 : dataLst[0].rankValue;
        }
        else
        {
            _lastRankValue = LPCommon.MAX_STAGE;
        }

        if (msg.myRank < 1 && _localRank == -1)
        {            
            // The random offset lives in LPCommon and is drawn only once in [0, 500), so repeated
            // loads give the same estimate.
            if (LPCommon.RANK_RANDOM == -1)
            {
                LPCommon.RANK_RANDOM = UnityEngine.Random.Range(0, 500);
            }
            // Integer math, dividing first: 100 + userCount / lastRankValue × max(0, lastRankValue
            // − myRankValue − 1) + random. For example, 10000 users, lastRankValue 50, myRankValue
            // 20 and random 123 give 100 + 200 × 29 + 123 = 6023. A level of 49 or more leaves 100
            // + random.
            _localRank = 100 + LPCommon.instance._key_registered_user_count / _lastRankValue * ((_lastRankValue - _myRankValue - 1) < 0 ? 0 : (_lastRankValue - _myRankValue - 1)) + LPCommon.RANK_RANDOM;
            // The same tail rewrite as in SetItemsData, applied only when the initial reply is
            // already the last page.
            if (currPage == maxPage)
            {
                if (dataLst.Count >= 3 && dataLst[dataLst.Count - 3].rank == 98)
                {
                    dataLst[dataLst.Count - 2] = new RankData();
                    var data_ = new RankData();
                    data_.headUrl = LPCommon.headUrl;
                    data_.userNum = LPCommon.instance.user._number;
                    data_.rank = _localRank;
                    data_.rankValue = _myRankValue;
                    dataLst[dataLst.Count - 1] = data_;
                }
                else if (dataLst.Count >= 2 && dataLst[dataLst.Count - 2].rank == 98)
                {
                    dataLst[dataLst.Count - 1] = new RankData();
                    var data_ = new RankData();
                    data_.headUrl = LPCommon.headUrl;
                    data_.userNum = LPCommon.instance.user._number;
                    data_.rank = _localRank;
                    data_.rankValue = _myRankValue;
                    dataLst.Add(data_);
                }
                else
                {
                    dataLst.Add(new RankData());
                    var data_ = new RankData();
                    data_.headUrl = LPCommon.headUrl;
                    data_.userNum = LPCommon.instance.user._number;
                    data_.rank = _localRank;
                    data_.rankValue = _myRankValue;
                    dataLst.Add(data_);
                }                
            }
        }
        
        beforeCurrentIndex = msg.curPage;
        int _count = dataLst.Count;
        if (_count == 0)
        {
            SetObjVisible(false);
            _tipLabel.text = Localization.Get("lb_00017");
        }
        else
        {
            SetObjVisible(true);
            if (scrollView.mList.Count > 0)
            {
                StartCoroutine(_updateItem());
            }
            else
            {
                scrollView.RemoveAll();
                scrollView.panel.clipOffset = new Vector2(0, 0);
                scrollView.transform.localPosition = _dragPanelPos;
                // Unlike SetItemsData, which layers the scroll view one above _panel, this path
                // uses a fixed depth of 11.
                scrollView.panel.depth = 11;
                scrollView.Init(dataLst.Count, (item, index) =>
                {
                    LevelRankItem multiple_item = item as LevelRankItem;
                    if (currPage < maxPage || _localRank == -1)
                    {
                        multiple_item.SetInfo(dataLst[index]);
                    }
                    else
                    {
                        if (index < dataLst.Count - 2)
                        {
                            multiple_item.SetInfo(dataLst[index]);
                        }
                        else if (index == dataLst.Count - 2)
                        {
                            multiple_item.showShengluehao();
                        }
                        else
                        {
                            multiple_item.SetInfo(dataLst[index]);
                        }
                    }
                });
                scrollView.ResetPosition();
                if (!scrollView.enabled) 
                {
                    scrollView.DisableSpring();
                }
            }
        }

        // Without a server rank, the label shows the local estimate, or the lb_not_serverlist text
        // once the estimate exceeds 9999. With a server rank, that rank is shown and the list
        // scrolls to the matching row if it lies past the first seven.
        if (msg.myRank < 1)
        {
            myRankLabel.text = string.Format(Localization.Get("lb_wodepaiming"), _localRank > 9999 ? Localization.Get("lb_not_serverlist") : _localRank.ToString()) + " " + Localization.Get("lb_quanfu_refreshtime");
        }
        else
        {
            myRankLabel.text = string.Format(Localization.Get("lb_wodepaiming"), msg.myRank) + " " + Localization.Get("lb_quanfu_refreshtime");
            
        int findIndex = 0;
            for (int i = 0; i < dataLst.Count; i++)
            {
                if (dataLst[i].rank == _rankData.myRank)
                {
                    findIndex = i;
                    break;
                }
            }
            if (findIndex >= _pageCount)
            {
                GoToPosition(findIndex, 20);
            }
        }
        myRankLabel.gameObject.SetActive(true);
    }

    /// <summary>
    /// Refreshes the item count, waits one frame so the update is in place, then moves the panel by
    /// 2 units on y.
    /// </summary>
    IEnumerator _updateItem()
    {
        scrollView.UpdateItem(dataLst.Count, false);
        yield return null;
        scrollView.MoveRelative(new Vector3(0f, 2f, 0f));
    }

    /// <summary>
    /// Springs the scroll view so row index sits mid-panel: y = 84 × index + startY − height / 2.
    /// For example, index 12, startY 0 and height 600 give 708. Rows among the last three are
    /// clamped to the bottom instead: with 30 rows, 84 × 30 − 600 = 1920. next runs once after the
    /// spring finishes.
    /// </summary>
    void GoToPosition(float index, float strength, System.Action next = null)
    {
        scrollView.DisableSpring();
        Vector3 pos = scrollView.transform.localPosition;
        pos.y = _cellHeight * (index) + _dragPanelPos.y - scrollView.panel.height / 2;
        if (index >= dataLst.Count - 3)
        {
            pos.y = _cellHeight * (dataLst.Count) + _dragPanelPos.y - scrollView.panel.height;
        }
        pos.x = Mathf.Round(pos.x);
        pos.y = Mathf.Round(pos.y);
        SpringPanel.Begin(scrollView.gameObject, pos, strength, () =>
        {
            UpdatePosition();
            if (next != null)
                next();

            next = null;
        });
    }

    void UpdatePosition()
    {
        scrollView.UpdateCurrentPosition();
    }
    //---end World Rank
    public override Enum_PanelState CurrState
    {
        get
        {
            return base.CurrState;
        }
        // WaitingData and any unlisted state lock scrolling and show the loading label. Every
        // other listed state unlocks scrolling and hides the label.
        set
        {
            base.CurrState = value;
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

	/// <summary>
	/// currPage = -1 and _localRank = -1 make the next load behave as a first load, so it jumps to
	/// the user's row and recomputes the estimate. Resources.UnloadUnusedAssets then frees assets
	/// no longer referenced, such as the textures of removed rows.
	/// </summary>
	public override void Clear()
	{
        base.Clear();
		if (dataLst != null)
        {
            dataLst.Clear();
        }
		
		myRankLabel.gameObject.SetActive(false);

        currPage = -1;
        maxPage = 1;
        _localRank = -1;

        if (scrollView.panel)
        {
            scrollView.RemoveAll();
            scrollView.panel.clipOffset = new Vector2(0, 0);
            scrollView.transform.localPosition = _dragPanelPos;
        }
        Resources.UnloadUnusedAssets();
	}

    /// <summary>
    /// Same reset as Clear but without base.Clear or hiding the rank label. It also zeroes _dir, so
    /// a following OnpageHandler call requests page 0.
    /// </summary>
    public void ClearCurrentStage()
    {
        currPage = -1;
        maxPage = 1;
        _dir = 0;
        _localRank = -1;
        if (dataLst != null)
        {
            dataLst.Clear();
        }
        if (scrollView.panel)
        {
            scrollView.RemoveAll();
            scrollView.panel.clipOffset = new Vector2(0, 0);
            scrollView.transform.localPosition = _dragPanelPos;
        }
        Resources.UnloadUnusedAssets();
    }
}
