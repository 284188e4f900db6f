/*
 * Pages the prize record list inside a paging drag panel. Init hooks OnCheckPaging and
 * OnpageHandler into the scroll view, and ReqData sends the first request. SetPanelData merges
 * each returned page into _dataList and tracks the lowest and highest loaded pages. OnCheckPaging
 * asks for another page when the view reaches the first or last loaded record and more pages exist
 * on that side, with _dir telling OnpageHandler which page to fetch. Init must run before ReqData,
 * since it creates _dataList and marks the panel as having no page yet.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TurntableRecodePanel : BasePanel
{
    [SerializeField]
    private UIDragPanelWithPaging scrollView;
    public UILabel loadingLabel;
    public const int PageCount = 30;
    Vector3 _dragPanelPos;
    private RES_GetLevelRankList _rankData;
    List<RES_LevelRankListData> dataLst;
    RES_GetTurnTableMaterialRewardRecords _rewardRecordsData;
    List<RES_TurnTableMaterialRewardRecord> _dataList;
    /// <summary>
    /// -1 means no page has arrived since Init, Clear or ClearCurrentStage.
    /// </summary>
    int currPage;
    /// <summary>
    /// Page number of the previous response, used to choose between replacing, prepending and
    /// appending in SetPanelData.
    /// </summary>
    short beforeCurrentIndex;
    int maxPage = 1;
    int _pageCount = 4;
    /// <summary>
    /// Row height used by GoToPosition to turn a row index into a y offset.
    /// </summary>
    float _cellHeight = 32f;
    UIPanel _panel;
    int _curMinPage;
    int _curMaxPage;
    /// <summary>
    /// 1 fetches the page after _curMaxPage, -1 the page before _curMinPage, and 0 requests page 0.
    /// </summary>
    int _dir = 0;

    public override void Init(object panel)
    {
        base.Init(panel);
        currPage = -1;
        _dataList = new List<RES_TurnTableMaterialRewardRecord>();
        _dragPanelPos = scrollView.transform.localPosition;
        this._panel = (UIPanel)panel;
        scrollView.OnCheckPagingHandler = OnCheckPaging;
        scrollView.OnPagingHandler = OnpageHandler;
    }

    void Start()
    {
        scrollView.ResetPosition();
    }
    bool OnCheckPaging()
    {
        int count = scrollView.mList.Count;
        int curindex = -1;
        // The sign of the constraint's y picks which end of the visible items to test: negative
        // checks the last item, otherwise the first.
        float direY = scrollView._constraintTemp.y;
        if (direY < 0)
        {
            curindex = scrollView.mList[count - 1].Index;
        }
        else
        {
            curindex = scrollView.mList[0].Index;
        }
        // Reaching the last loaded record asks for more only while pages above _curMaxPage exist;
        // reaching the first record asks only while _curMinPage is above 1.
        if (curindex == _dataList.Count - 1)
        {
            if (_curMaxPage < maxPage)
            {
                _dir = 1;
                return true;
            }
        }
        else if (curindex == 0)
        {
            if (_curMinPage > 1)
            {
                _dir = -1;
                return true;
            }
        }
        return false;
    }
    void OnpageHandler()
    {
        // While waiting, scrolling is disabled and the loading label is shown.
        CurrState = Enum_PanelState.WaitingData;
        REQ_GetTurnTableMaterialRewardRecords req = new REQ_GetTurnTableMaterialRewardRecords();
        req.nUserNo = LPCommon.instance.user._number;
        TurntableActivityPopup popup = PopupManager.instance.GetPopup<TurntableActivityPopup>();
        req.period = popup._period;
        req.turnTableId = popup._turnTableId;
        if (_dir == 1)
        {
            // For example, with pages 2 to 3 loaded, scrolling down asks for page 4 and scrolling
            // up asks for page 1.
            req.page = (short)(_curMaxPage + 1);
        }
        else if (_dir == -1)
        {
            req.page = (short)(_curMinPage - 1);
        }
        else if (_dir == 0)
        {
            req.page = 0;
        }
        NetworkController.instance.HttpAsyncCall(req, true, false);
    }
    public override void ReqData()
    {
        base.ReqData();
        // With no reachable network, no request is sent.
        if (!NetworkProxy.isNetWorkReachable())
        {
            return;
        }
        OnpageHandler();
    }

    public override void SetPanelData(params object[] params_)
    {
        base.SetPanelData(params_);
        RES_GetTurnTableMaterialRewardRecords data = (RES_GetTurnTableMaterialRewardRecords)params_[0];
        _rewardRecordsData = data;
        // A response for the same page replaces the whole list, a lower page is inserted in front
        // and a higher page is appended; for example, page 2 after page 3 goes to the front.
        if (beforeCurrentIndex == data.curPage)
        {
            // The list becomes the response's own list object rather than a copy.
            _dataList = data.turnTableRewardRecordList;
        }
        else if (beforeCurrentIndex > data.curPage)
        {
            _dataList.InsertRange(0, data.turnTableRewardRecordList);
        }
        else
        {
            _dataList.AddRange(data.turnTableRewardRecordList);
        }
        beforeCurrentIndex = data.curPage;
        // The first response sets both bounds to its page; later responses only widen the range.
        if (currPage == -1)
        {
            _curMinPage = data.curPage;
            _curMaxPage = data.curPage;
        }
        else
        {
            if (data.curPage <= _curMinPage)
            {
                _curMinPage = data.curPage;
            }
            if (data.curPage >= _curMaxPage)
            {
                _curMaxPage = data.curPage;
            }
        }
        int count = _dataList.Count;
        if (count > 0)
        {
            // If items already exist, they are refreshed in place; otherwise the scroll view is
            // rebuilt from its saved start position.
            if (scrollView.mList.Count > 0)
            {
                StartCoroutine(_updateItem());
            }
            else
            {
                scrollView.RemoveAll();
                scrollView.panel.clipOffset = new Vector2(0, 0);
                scrollView.transform.localPosition = _dragPanelPos;
                // The scroll panel is drawn one depth above the hosting panel.
                scrollView.panel.depth = this._panel.depth + 1;
                scrollView.Init(_dataList.Count, (item, index) =>
                {
                    TurntableAwardeRecodeItem obj = (item as TurntableAwardeRecodeItem);
                    obj.SetInfo(_dataList[index], index);
                    Logger.Log(" index  = " + index + "    _dataList[index] =   " + _dataList[index].materialRewardRecord.getUserName());
                }, null, true, 0, 0);
                scrollView.ResetPosition();
                if (!scrollView.enabled)
                {
                    scrollView.DisableSpring();
                }
            }
        }
        // Only on the first response does the view spring to row 0 with strength 20.
        if (_dataList.Count > 0 && currPage == -1)
        {
            GoToPosition(0, 20, null);
        }
        // currPage is updated last, so the -1 checks above still recognise the first response.
        currPage = data.curPage;
        maxPage = data.maxPage;
    }
    IEnumerator _updateItem()
    {
        // After refreshing the item count, the coroutine waits one frame and then applies a zero
        // move to the scroll view.
        scrollView.UpdateItem(_dataList.Count, false);
        yield return null;
        scrollView.MoveRelative(new Vector3(0, 0, 0));
    }
    void GoToPosition(float index, float strength, System.Action next = null)
    {
        scrollView.DisableSpring();
        Vector3 pos = scrollView.transform.localPosition;
        // The target y is the start y plus 32 per row; for example, index 2 is 64 above the start,
        // rounded to whole units.
        pos.y = _cellHeight * index + _dragPanelPos.y;
        pos.x = Mathf.Round(pos.x);
        pos.y = Mathf.Round(pos.y);
        SpringPanel.Begin(scrollView.gameObject, pos, strength, delegate
            {
                UpdatePosition();
                if (next != null)
                {
                    next();
                }
                // The callback is cleared after use, so it runs only once.
                next = null;
            }, null);
    }
    void UpdatePosition()
    {
        scrollView.UpdateCurrentPosition();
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
            // Only WaitingData shows the loading label; an unlisted state disables scrolling and
            // leaves the label as it was.
            switch (this._currState)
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
                    break;
            }
        }
    }
    public override void Clear()
    {
        base.Clear();
        if (dataLst != null)
        {
            dataLst.Clear();
        }
        if (_dataList != null)
        {
            _dataList.Clear();
        }
        currPage = -1;
        maxPage = 1;
        _curMaxPage = 0;
        _curMinPage = 0;
        _dir = 0;
        // The scroll view is emptied and moved back to its start position only when it still has a
        // panel.
        if (scrollView.panel)
        {
            scrollView.RemoveAll();
            scrollView.panel.clipOffset = new Vector2(0, 0);
            scrollView.transform.localPosition = _dragPanelPos;
        }
    }
    public void ClearCurrentStage()
    {
        currPage = -1;
        maxPage = 1;
        _curMaxPage = 0;
        _curMinPage = 0;
        _dir = 0;
        // With an empty list, only the counters are reset and the scroll view is left untouched.
        if (_dataList == null || _dataList.Count == 0)
        {
            return;
        }
        _dataList.Clear();

        if (scrollView.panel)
        {
            scrollView.RemoveAll();
            scrollView.panel.clipOffset = new Vector2(0, 0);
            scrollView.transform.localPosition = _dragPanelPos;
        }
    }
}
