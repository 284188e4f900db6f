/*
 * Shows the coin-consumption leaderboard: the top three players in fixed slots, a paged,
 * scrollable list of everyone else, and the player's own rank. ReqData sends the initial rank
 * request, and its response comes in through OnReceiveServerRankList and SetPanelData.
 * SetPanelData fills the podium, seeds dataLst and the loaded page range, and builds the scroll
 * view. When the user drags to either end of the loaded rows, OnCheckPaging decides whether
 * another page exists and OnpageHandler requests it; SetItemsData then merges that page into
 * dataLst. Init must run first, since it captures the host panel, the scroll view's start position
 * and the paging callbacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using com.galrobex.utils;

public class ConsumeCoinRankContainer : BasePanel
{
    /// <summary>
    /// Estimated rank shown when the server gives the player no rank (myRank below 1). -1 means
    /// none has been estimated yet, and the last-page tail rows for the player are only added and
    /// rendered while it is not -1.
    /// </summary>
    public int _localRank = -1;


    /// <summary> 1페이지 로드 갯수 </summary>
    public const int PageCount = 30;

    /// <summary>
    /// 1위
    /// </summary>
    [SerializeField]
    UIButton _firstPlayerButton;

    [SerializeField]
    UISprite _firstPlayerIcon;

    [SerializeField]
    UITexture _firstPhotoURL;

    [SerializeField]
    UILabel _firstPlayerName;

    [SerializeField]
    UILabel _firstPlayerRank;

    /// <summary>
    /// 2위
    /// </summary>
    [SerializeField]
    UIButton _secondPlayerButton;

    [SerializeField]
    UISprite _secondPlayerIcon;

    [SerializeField]
    UILabel _secondPlayerName;

    [SerializeField]
    UITexture _secondPhotoURL;

    [SerializeField]
    UILabel _secondPlayerRank;

    /// <summary>
    /// 3위
    /// </summary>
    [SerializeField]
    UIButton _thirdPlayerButton;

    [SerializeField]
    UISprite _thirdPlayerIcon;

    [SerializeField]
    UILabel _thirdPlayerName;

    [SerializeField]
    UITexture _thirdPhotoURL;

    [SerializeField]
    UILabel _thirdPlayerRank;

    /// <summary>
    /// 내순위 Lable
    /// </summary>
    [SerializeField]
    UILabel myRankLabel;

    /// <summary>
    /// 로딩중 Lable
    /// </summary>
    [SerializeField]
    UILabel loadingLabel;

    /// <summary> 랭킹이 나오는 부분 </summary>
    [SerializeField]
    GameObject nomalObj;

    /// <summary> 지역 또는 평점에 대한 설명 </summary>
    [SerializeField]
    UILabel _tipLabel;

    /// <summary>
    /// UIDragPanel
    /// </summary>
    [SerializeField]
    UIDragPanelWithPaging scrollView;

    /// <summary>
    /// All rank rows loaded so far, in display order, covering pages _firstPage to _lastPage;
    /// scroll item indices index straight into it.
    /// </summary>
    List<RankData> dataLst;
    /// <summary>
    /// Page of the latest response, or -1 before any data or after a reset; compared with maxPage
    /// to decide whether the tail rows get the last-page rendering.
    /// </summary>
    int currPage;
    /// <summary>
    /// Page number of the previous response, used to decide whether the next page replaces, is put
    /// in front of, or is appended to dataLst.
    /// </summary>
    short beforeCurrentIndex;

    UIPanel _panel;
    /// <summary>
    /// Paging direction chosen by OnCheckPaging and read by OnpageHandler: 1 for the next page, -1
    /// for the previous one, 0 to request page 0.
    /// </summary>
    int _dir;
    /// <summary>
    /// _firstPage and _lastPage bound the pages currently held in dataLst.
    /// </summary>
    int _firstPage;
    int _lastPage;

    /// <summary>
    /// Last page number reported by the server; forward paging stops once _lastPage reaches it.
    /// </summary>
    int maxPage = 1;

    int _myRankValue;

    /// <summary>
    /// Index threshold for auto-scroll: the list moves to the player's row only when that row is at
    /// index 7 or later.
    /// </summary>
    int _pageCount = 7;

    /// <summary>
    /// Row height used to turn a row index into a scroll offset in GoToPosition.
    /// </summary>
    float _cellHeight = 84f;

    /// <summary>
    /// rankValue of the first row in dataLst, or 1 when there is none usable; serves as the scale
    /// for estimating the local rank.
    /// </summary>
    int _lastRankValue = -1;


    /// <summary>
    /// Scroll view's starting local position, restored whenever the list is rebuilt or cleared and
    /// used as the base of GoToPosition offsets.
    /// </summary>
    Vector3 _dragPanelPos;

    /// <summary>
    /// Captures the host panel and the scroll view's start position, then hooks the scroll view's
    /// edge check and page-load callbacks. dataLst starts empty and currPage at -1.
    /// </summary>
    public override void Init(object panel)
    {
        base.Init(panel);
        currPage = -1;

        myRankLabel.gameObject.SetActive(false);
        dataLst = new List<RankData>();

        _dragPanelPos = scrollView.transform.localPosition;
        _panel = (UIPanel)panel;

        scrollView.OnCheckPagingHandler = new UIDragPanelWithPaging.ActionPage(OnCheckPaging);
        scrollView.OnPagingHandler = new SpringPanel.OnFinished(OnpageHandler);
    }

    /// <summary>
    /// Called by the scroll view to ask whether a new page should load. With a negative y
    /// constraint the last live item is checked, otherwise the first. If the final loaded row is
    /// reached with pages left, _dir becomes 1; if row 0 is reached while _firstPage is above 1,
    /// _dir becomes -1. Example: with maxPage 3 and pages 1 to 2 loaded, landing on the last row
    /// returns true with _dir 1.
    /// </summary>
    private bool OnCheckPaging()
    {
        var count = scrollView.mList.Count;
        int lastIndex = -1;
        if (scrollView._constraintTemp.y < 0)
        {
            lastIndex = scrollView.mList[count - 1].Index;
        }
        else
        {
            lastIndex = scrollView.mList[0].Index;
        }

        if (lastIndex == dataLst.Count - 1)
        {
            if (_lastPage < maxPage)
            {
                _dir = 1;
                return true;
            }
        }
        else if (lastIndex == 0)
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
    /// Requests the page next to the loaded range in the _dir direction: _lastPage + 1 forward,
    /// _firstPage - 1 back, or 0 when _dir is 0. The reply is handled by SetItemsData.
    /// </summary>
    private void OnpageHandler()
    {
        REQ_GetRankList req = new REQ_GetRankList();
        req.rankType = (byte)RankType.RT_COINRANK;  //현재 요청한 랭킹 타입 지정  

        //현재 페이지 설정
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



    /// <summary>
    /// Latest initial response; later pages read the player's server rank from its myRank.
    /// </summary>
    private RES_GetInitRankList _rankData;

    #region Set Rank Page
    /// <summary> 데이터를 받고 item에 데이터를 넣어준다 </summary>
    public void SetItemsData(RES_GetRankList msg)
    {
        //이전 페이지와 동일하면 캐쉬 생략
        if (beforeCurrentIndex == msg.curPage)
        {
            // The same page number as before: its rows replace dataLst and the loaded range
            // collapses to that single page.
            dataLst = msg.rankList;
            _firstPage = _lastPage = msg.curPage;
        }
        else
        {
            //이전 페이지 이후면 정방향 추가
            if (beforeCurrentIndex > msg.curPage)
            {
                // A lower page number than before goes in front of the rows and lowers _firstPage.
                dataLst.InsertRange(0, msg.rankList);
                _firstPage = msg.curPage;
            }
            else//이전 페이지 이전이면 역방향 추가
            {
                // Any higher page number is appended and raises _lastPage.
                _lastPage = msg.curPage;
                // On the last page, once a rank is estimated, the page's tail is reshaped so it
                // ends with an empty RankData followed by the player's row, carrying the estimated
                // rank and own value. If the row three from the end has the RT_RANDOM_RANK rank,
                // the last two rows are overwritten. If the row two from the end has it, the last
                // row is overwritten and the player row is added. Otherwise both rows are
                // appended, so a 30-row page becomes 32 rows.
                if (msg.curPage >= maxPage && _localRank != -1)
                {
                    if (msg.rankList.Count >= 3 && msg.rankList[msg.rankList.Count - 3].rank == (int)RankType.RT_RANDOM_RANK)
                    {
                        msg.rankList[msg.rankList.Count - 2] = new RankData();
                        RankData rankData = new RankData();
                        rankData.headUrl = LPCommon.headUrl;
                        rankData.userNum = LPCommon.instance.user._number;
                        rankData.rank = _localRank;
                        rankData.rankValue = _myRankValue;
                        msg.rankList[msg.rankList.Count - 1] = rankData;
                    }
                    else if (msg.rankList.Count >= 2 && msg.rankList[msg.rankList.Count - 2].rank == (int)RankType.RT_RANDOM_RANK)
                    {
                        msg.rankList[msg.rankList.Count - 1] = new RankData();
                        RankData rankData = new RankData();
                        rankData.headUrl = LPCommon.headUrl;
                        rankData.userNum = LPCommon.instance.user._number;
                        rankData.rank = _localRank;
                        rankData.rankValue = _myRankValue;
                        msg.rankList.Add(rankData);
                    }
                    else
                    {
                        msg.rankList.Add(new RankData());
                        RankData rankData = new RankData();
                        rankData.headUrl = LPCommon.headUrl;
                        rankData.userNum = LPCommon.instance.user._number;
                        rankData.rank = _localRank;
                        rankData.rankValue = _myRankValue;
                        msg.rankList.Add(rankData);
                    }
                }
                dataLst.AddRange(msg.rankList);
            }
        }

        //현재 캐쉬된 페이지 정보를 설정
        beforeCurrentIndex = msg.curPage;


        int count = dataLst.Count;




        // No rows at all: the list is hidden and the tip label shows a localized message instead.
        if (count == 0)
        {
            SetObjVisible(false);
            _tipLabel.text = Localization.Get("lb_00017");
        }
        else
        {
            SetObjVisible(true);
            // Existing items are refreshed in place for the new count; with none, the scroll view
            // is reset to its start and built from scratch.
            if (scrollView.mList.Count > 0)
            {
                StartCoroutine(_updateItem());
            }
            else
            {
                scrollView.RemoveAll();
                scrollView.panel.clipOffset = new Vector2(0f, 0f);
                scrollView.transform.localPosition = _dragPanelPos;
                // Keeps the list one depth above the host panel.
                scrollView.panel.depth = _panel.depth + 1;
                // Row binder, run per visible item. Outside the last-page case every row shows its
                // data. On the last page with an estimated rank, the second-to-last row (the empty
                // one added for this) calls showShengluehao instead, and the last row shows the
                // player's own entry.
                scrollView.Init(dataLst.Count, (item, index) =>
                {
                    var targetItem = (ConsumeCoinRankItem)item;
                    if (currPage < maxPage || _localRank == -1)
                    {
                        targetItem.SetInfo(dataLst[index]);
                    }
                    else
                    {
                        if (index < dataLst.Count - 2)
                        {
                            targetItem.SetInfo(dataLst[index]);
                        }
                        else if (index == dataLst.Count - 2)
                        {
                            targetItem.showShengluehao();
                        }
                        else
                        {
                            targetItem.SetInfo(dataLst[index]);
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

        // Auto-scroll here only runs for a server-ranked player and only while currPage is still
        // -1. If no row matches, pos stays 0, which is below the threshold, so nothing moves.
        if (_rankData.myRank >= 1)
        {
            if (currPage == -1)
            {
                int pos = 0;
                for (int i = 0; i < dataLst.Count; i++)
                {
                    if (dataLst[i].rank == _rankData.myRank)
                    {
                        pos = i;
                        break;
                    }
                }

                if (pos >= _pageCount)
                {
                    GoToPosition(pos, 20);
                }
            }
        }

        // Set last, so the row binder and the next response see this page.
        currPage = msg.curPage;
    }
    #endregion

    /// <summary>
    /// With no network reachability the list is hidden and a localized tip is shown; otherwise the
    /// initial request goes out.
    /// </summary>
    public override void ReqData()
    {
        base.ReqData();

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

    #region Req Rank List
    void OnInitReqContainer()//상단에 있는 지역랭킹 or 평점 버튼을 누르면 해당 메뉴에서 사용되는 헤더에 대해 네트워크 요청
    {
        // WaitingData disables scrolling and shows the loading label until the response arrives
        // and changes the state.
        CurrState = Enum_PanelState.WaitingData;

        // 타입 종류 - RT_AREARANK = 1, RT_RATINGRANK = 2, RT_HOTRANK = 3, RT_COINRANK = 4, RT_FRIENDRANK = 20,
        REQ_GetInitRankList req = new REQ_GetInitRankList();
        req.rankType = (byte)RankType.RT_COINRANK;  //현재 요청한 랭킹 타입 지정
        NetworkController.instance.HttpAsyncCall(req, true, false, -1, "rest/");
    }
    #endregion

    private void SetObjVisible(bool value)
    {
        nomalObj.SetActive(value);
        _tipLabel.gameObject.SetActive(!value);
    }

    #region 수신 아이이템 지역랭킹 or 평점 처리
    /// <summary>
    /// Network entry point for the initial response; it only forwards to SetPanelData.
    /// </summary>
    public void OnReceiveServerRankList(RES_GetInitRankList msg)
    {
        this.SetPanelData(msg);
    }

    /// <summary>
    /// Expects a RES_GetInitRankList as the first argument. It fills the three top slots and merges
    /// the rows with the same page rules as SetItemsData. It then resets the loaded range to this
    /// page, records maxPage and the player's value, and estimates a rank if the server gave none.
    /// Finally it rebuilds or refreshes the list, writes the own-rank label and scrolls to the
    /// player's row.
    /// </summary>
    public override void SetPanelData(params object[] params_)
    {
        base.SetPanelData(params_);

        RES_GetInitRankList msg = (RES_GetInitRankList)params_[0];

        _rankData = msg;
        // The first two slots are filled only when their entry has a userId, the third only when
        // the entry itself is not null. Names go through CutUotStr with 5, and values are
        // formatted into a localized template.
        if (_rankData.firstList[0].userId != null)
        {
            SettingPopup.DownloadPhoto(_firstPlayerIcon, _firstPhotoURL, _rankData.firstList[0].headUrl, _rankData.firstList[0].userNum);
            _firstPlayerName.text = SettingPopup.CutUotStr(_rankData.firstList[0].userName, 5);
            string rankStr = string.Format(Localization.Get("lb_leadboard_xiaohaobaoshi"), _rankData.firstList[0].rankValue);
            _firstPlayerRank.text = rankStr;
        }
        if (_rankData.firstList[1].userId != null)
        {
            SettingPopup.DownloadPhoto(_secondPlayerIcon, _secondPhotoURL, _rankData.firstList[1].headUrl, _rankData.firstList[1].userNum);
            _secondPlayerName.text = SettingPopup.CutUotStr(_rankData.firstList[1].userName, 5);
            string rankStr = string.Format(Localization.Get("lb_leadboard_xiaohaobaoshi"), _rankData.firstList[1].rankValue);
            _secondPlayerRank.text = rankStr;
        }
        if (_rankData.firstList[2] != null)
        {
            SettingPopup.DownloadPhoto(_thirdPlayerIcon, _thirdPhotoURL, _rankData.firstList[2].headUrl, _rankData.firstList[2].userNum);
            _thirdPlayerName.text = SettingPopup.CutUotStr(_rankData.firstList[2].userName, 5);
            string rankStr = string.Format(Localization.Get("lb_leadboard_xiaohaobaoshi"), _rankData.firstList[2].rankValue);
            _thirdPlayerRank.text = rankStr;
        }

        //이전 페이지와 동일하면 캐쉬 생략
        if (beforeCurrentIndex == msg.curPage)
        {
            dataLst = msg.rankList;
        }
        else
        {
            //이전 페이지 이후면 정방향 추가
            if (beforeCurrentIndex > msg.curPage)
            {
                dataLst.InsertRange(0, msg.rankList);
            }
            else//이전 페이지 이전이면 역방향 추가
            {
                dataLst.AddRange(msg.rankList);
            }
        }

        // The loaded range collapses to this one page even if rows were put in front or appended
        // above.
        currPage = msg.curPage;
        _firstPage = _lastPage = msg.curPage;

        maxPage = msg.maxPage;
        // The player's own value is stored on LPCommon.instance.consumeCoin and mirrored into
        // _myRankValue for the estimate and the player row.
        LPCommon.instance.consumeCoin = msg.myRankValue;
        _myRankValue = LPCommon.instance.consumeCoin;
        // A value of 1 here, from an empty list or a zero first value, sends the estimate to the
        // purely random branch below.
        _lastRankValue = dataLst.Count == 0 || dataLst[0].rankValue == 0 ? 1 : dataLst[0].rankValue;

        // An unranked player is estimated only once; while _localRank is already set, both the
        // estimate and the tail rows are left alone.
        if (msg.myRank < 1)
        {
            if (_localRank == -1)
            {
                // The shared offset, 0 to 499, is drawn only while LPCommon.RANK_RANDOM is -1, so
                // later estimates reuse it.
                if (LPCommon.RANK_RANDOM == -1)
                {
                    LPCommon.RANK_RANDOM = UnityEngine.Random.Range(0, 500);
                }
                if (_lastRankValue > 1)
                {
                    // Integer arithmetic: 100 + registeredUsers / firstValue * max(0, firstValue -
                    // myValue - 1) + offset. With 10000 users, first value 500, own value 100 and
                    // offset 37: 10000 / 500 = 20, 500 - 100 - 1 = 399, 20 * 399 = 7980, giving
                    // 8117. An own value of at least firstValue - 1 yields just 100 + offset.
                    _localRank = 100 + LPCommon.instance._key_registered_user_count / _lastRankValue * (_lastRankValue - _myRankValue - 1 < 0 ? 0 : _lastRankValue - _myRankValue - 1) + LPCommon.RANK_RANDOM;
                }
                else
                {
                    // Without a usable scale the estimate is 100 plus a random number from 0 up
                    // to, but not including, the registered user count.
                    _localRank = 100 + UnityEngine.Random.Range(0, LPCommon.instance._key_registered_user_count);
                }
                // Applies the same tail reshaping as SetItemsData, to the whole list, when this
                // response is the last page.
                if (currPage == maxPage)
                {
                    if (dataLst.Count >= 3 && dataLst[dataLst.Count - 3].rank == (int)RankType.RT_RANDOM_RANK)
                    {
                        dataLst[dataLst.Count - 2] = new RankData();
                        RankData rankData = new RankData();
                        rankData.headUrl = LPCommon.headUrl;
                        rankData.userNum = LPCommon.instance.user._number;
                        rankData.rank = _localRank;
                        rankData.rankValue = _myRankValue;
                        dataLst[dataLst.Count - 1] = rankData;
                    }
                    else if (dataLst.Count >= 2 && dataLst[dataLst.Count - 2].rank == (int)RankType.RT_RANDOM_RANK)
                    {
                        dataLst[dataLst.Count - 1] = new RankData();
                        RankData rankData = new RankData();
                        rankData.headUrl = LPCommon.headUrl;
                        rankData.userNum = LPCommon.instance.user._number;
                        rankData.rank = _localRank;
                        rankData.rankValue = _myRankValue;
                        dataLst.Add(rankData);
                    }
                    else
                    {
                        dataLst.Add(new RankData());
                        RankData rankData = new RankData();
                        rankData.headUrl = LPCommon.headUrl;
                        rankData.userNum = LPCommon.instance.user._number;
                        rankData.rank = _localRank;
                        rankData.rankValue = _myRankValue;
                        dataLst.Add(rankData);
                    }
                }
            }
        }

        //현재 캐쉬된 페이지 정보를 설정
        beforeCurrentIndex = msg.curPage;


        int count = dataLst.Count;

        if (count == 0)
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
                scrollView.panel.clipOffset = new Vector2(0f, 0f);
                scrollView.transform.localPosition = _dragPanelPos;
                scrollView.panel.depth = _panel.depth + 1;
                scrollView.Init(dataLst.Count, (item, index) =>
                {
                    var targetItem = (ConsumeCoinRankItem)item;
                    if (currPage < maxPage || _localRank == -1)
                    {
                        targetItem.SetInfo(dataLst[index]);
                    }
                    else
                    {
                        if (index < dataLst.Count - 2)
                        {
                            targetItem.SetInfo(dataLst[index]);
                        }
                        else if (index == dataLst.Count - 2)
                        {
                            targetItem.showShengluehao();
                        }
                        else
                        {
                            targetItem.SetInfo(dataLst[index]);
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

        if (msg.myRank < 1)
        {
            // An estimate above 9999 is replaced by a localized text instead of the number.
            myRankLabel.text = string.Format(Localization.Get("lb_wodepaiming"), (_localRank > 9999 ? Localization.Get("lb_not_serverlist") : _localRank.ToString())) + " " + Localization.Get("lb_quanfu_refreshtime");
        }
        else
        {
            // Server-ranked player: the label shows myRank, and the list scrolls to the matching
            // row when that row is at index 7 or later.
            myRankLabel.text = string.Format(Localization.Get("lb_wodepaiming"), msg.myRank) + " " + Localization.Get("lb_quanfu_refreshtime");
            int pos = 0;
            for (int i = 0; i < dataLst.Count; i++)
            {
                if (dataLst[i].rank == _rankData.myRank)
                {
                    pos = i;
                    break;
                }
            }

            if (pos >= _pageCount)
            {
                GoToPosition(pos, 20);
            }
        }

       
        // The label stays hidden after Init or Clear until data has been applied here.
        myRankLabel.gameObject.SetActive(true);

    }

    /// <summary>
    /// Springs the scroll view so row index sits near the panel's middle: y = 84 * index + start y
    /// - panel height / 2. For index 20, start y 0 and a 600-high panel, y = 1680 - 300 = 1380.
    /// Within the last three rows the target instead lines the list's end up with the panel's
    /// bottom (84 * count + start y - height). When the spring finishes, it refreshes the scroll
    /// view's current position, then runs next once.
    /// </summary>
    void GoToPosition(float index, float strength, Action next = null)
    {
        scrollView.DisableSpring();
        Vector3 p = scrollView.transform.localPosition;
        p.y = _cellHeight * index + _dragPanelPos.y - scrollView.panel.height / 2;

        if (index >= dataLst.Count - 3)
        {
            p.y = _cellHeight * dataLst.Count + _dragPanelPos.y - scrollView.panel.height;
        }
        p.x = Mathf.Round(p.x);
        p.y = Mathf.Round(p.y);
        SpringPanel.Begin(scrollView.gameObject, p, strength, () =>
        {
            UpdatePosition();
            if (next != null)
                next();
            next = null;
        }, null);
    }

    void UpdatePosition()
    {
        scrollView.UpdateCurrentPosition();
    }
    #endregion

    /// <summary>
    /// Refreshes the existing items for the new row count without a reset, then on the next frame
    /// shifts the view by 2 units along y.
    /// </summary>
    IEnumerator _updateItem()
    {
        scrollView.UpdateItem(dataLst.Count, false);
        yield return null;
        scrollView.MoveRelative(new Vector3(0, 2, 0));
    }


    #region Panel State
    /// <summary>
    /// Setting the state also drives the UI. WaitingData and any state not listed disable scrolling
    /// and show the loading label. Unavailable, Initialize and Already enable scrolling and hide
    /// the label.
    /// </summary>
    public override Enum_PanelState CurrState
    {
        get
        {
            return base.CurrState;
        }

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
    #endregion

    #region Related Delegate

    /// <summary>
    /// Resets paging and the estimate, empties the rows and hides the own-rank label. If the scroll
    /// view still has a panel, it is returned to its start. Finally Unity is asked to unload unused
    /// assets. beforeCurrentIndex, _firstPage and _lastPage keep their values.
    /// </summary>
    public override void Clear()
    {
        base.Clear();
        if (dataLst != null)
            dataLst.Clear();
        myRankLabel.gameObject.SetActive(false);
        currPage = -1;
        maxPage = 1;
        _localRank = -1;
        if (scrollView.panel)
        {
            scrollView.RemoveAll();
            scrollView.panel.clipOffset = new Vector2(0f, 0f);
            scrollView.transform.localPosition = _dragPanelPos;
        }
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Does the same reset as Clear, except that it also sets _dir to 0 and leaves the own-rank
    /// label and the base panel clear untouched.
    /// </summary>
    public void ClearCurrentStage()
    {
        currPage = -1;
        maxPage = 1;
        _dir = 0;
        _localRank = -1;
        if (dataLst != null)
            dataLst.Clear();
        if (scrollView.panel)
        {
            scrollView.RemoveAll();
            scrollView.panel.clipOffset = new Vector2(0f, 0f);
            scrollView.transform.localPosition = _dragPanelPos;
        }
        Resources.UnloadUnusedAssets();
    }
    #endregion
}
