/*
 * Drives the gold-medal ranking panel. ReqData sends REQ_GetInitRankList, or shows a tip when
 * there is no network. SetPanelData fills the three podium slots, loads the first page into
 * dataLst and records maxPage. When the server has no rank for the user, it computes _localRank
 * and appends a blank row and the user's own row on the last page. At either end of the loaded
 * rows, OnCheckPaging sets _dir and OnpageHandler requests the adjacent page. SetItemsData merges
 * that page. Clear and ClearCurrentStage reset this state for the next load.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using com.galrobex.utils;
//金牌列表
public class GoldMedalRankContainer : BasePanel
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
    /// <summary>
    /// This is the scroll view's starting local position, captured in Init. It is restored on every
    /// rebuild or clear, and GoToPosition measures its targets from it.
    /// </summary>
    private Vector3 _dragPanelPos;
    /// <summary>
    /// This holds the last initial response. SetItemsData reads its myRank, so SetPanelData must
    /// have run before any page is merged.
    /// </summary>
    private RES_GetInitRankList _rankData;

    private List<RankData> dataLst;
    private int maxPage = 1;
    /// <summary>
    /// The fill delegate compares this with maxPage to tell whether the last page, with its added
    /// rows, is on screen.
    /// </summary>
    private int currPage;//初始化为-1，让界面打开时修改
    /// <summary>
    /// The list scrolls to the user's row only when that row's index is 7 or more.
    /// </summary>
    private int _pageCount = 7;
    /// <summary>
    /// This is the page number of the last merged response. A new response with the same page
    /// replaces dataLst, a lower page is prepended and a higher page is appended.
    /// </summary>
    private short beforeCurrentIndex;
    private UIPanel _panel;
    /// <summary>
    /// 1 asks for the page after _lastPage and -1 for the page before _firstPage. ClearCurrentStage
    /// sets it to 0, which requests page 0.
    /// </summary>
    private int _dir;
    /// <summary>
    /// _firstPage and _lastPage are the range of pages currently held in dataLst; OnCheckPaging
    /// compares them with 1 and maxPage.
    /// </summary>
    private int _firstPage;
    private int _lastPage;
    private float _cellHeight = 84f;
    private int _lastRankValue = -1;//第一名的排名分数
    private int _myRankValue = 0;//自己的排名分数
    public int _localRank = -1;//我的假数据排名（本地）

    /// <summary>
    /// Must run before any data arrives. It creates dataLst, stores the scroll position, keeps the
    /// panel as a UIPanel for depth ordering, and hooks the two paging callbacks into the scroll
    /// view.
    /// </summary>
    public override void Init(object panel)
    {
        base.Init(panel);
        currPage = -1;
        myRankLabel.gameObject.SetActive(false);
        dataLst = new List<RankData>();
        _dragPanelPos = scrollView.transform.localPosition;
        _panel = (UIPanel)panel;
        scrollView.OnCheckPagingHandler = OnCheckPaging;
        scrollView.OnPagingHandler = OnpageHandler;
    }

    /// <summary>
    /// Reads the edge row in the drag direction: the last live item when _constraintTemp.y is
    /// negative, otherwise the first. For example, with 60 rows from pages 1–2 of maxPage 5, a last
    /// Index of 59 sets _dir to 1 and returns true. A first Index of 0 with _firstPage 1 returns
    /// false.
    /// </summary>
    private bool OnCheckPaging()
    {
        int count = scrollView.mList.Count;
        int index = -1;
        if (scrollView._constraintTemp.y < 0)
        {
            index = scrollView.mList[count - 1].Index;
        }
        else
        {
            index = scrollView.mList[0].Index;
        }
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
    /// Entering WaitingData disables dragging and shows the loading label until the response is
    /// handled.
    /// </summary>
    private void OnInitReqContainer()
    {
        CurrState = Enum_PanelState.WaitingData;
        REQ_GetInitRankList nInitMsg = new REQ_GetInitRankList();
        nInitMsg.rankType = 2;
        NetworkController.instance.HttpAsyncCall(nInitMsg, true, false, -1, "rest/");
    }

    /// <summary>
    /// The page number is cast to short, and any _dir other than 1, -1 or 0 leaves curPage at its
    /// default.
    /// </summary>
    private void OnpageHandler()
    {
        REQ_GetRankList nMsg = new REQ_GetRankList();
        nMsg.rankType = 2;
        if (_dir == 1)
        {
            nMsg.curPage = (short)(_lastPage + 1);
        }
        else if (_dir == -1)
        {
            nMsg.curPage = (short)(_firstPage - 1);
        }
        else if (_dir == 0)
        {
            nMsg.curPage = 0;
        }
        NetworkController.instance.HttpAsyncCall(nMsg, true, false, -1, "rest/");
    }



    public override void ReqData()
    {
        base.ReqData();


        // With no network nothing is sent; the rows are hidden and the tip label shows the
        // localized message.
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
    // 设置排行榜无网络状态显示
    private void SetObjVisible(bool value)
    {
        nomalObj.SetActive(value);
        _tipLabel.gameObject.SetActive(!value);
    }

    /// <summary>
    /// The response is wrapped in an array because SetPanelData takes params and casts element 0
    /// back.
    /// </summary>
    public void OnReceiveServerRankList(RES_GetInitRankList msg)
    {
        SetPanelData(new object[] { msg });
    }
    /// <summary>
    /// For example, with beforeCurrentIndex 2, page 3 is appended and becomes _lastPage, and page 1
    /// is prepended and becomes _firstPage. Page 2 again replaces the list and sets both bounds to
    /// 2.
    /// </summary>
    public void SetItemsData(RES_GetRankList msg)
    {
        if (this.beforeCurrentIndex == msg.curPage)
        {
            this.dataLst = msg.rankList;
            _firstPage = _lastPage = msg.curPage;
        }
        else
        if (this.beforeCurrentIndex > msg.curPage)
        {
            this.dataLst.InsertRange(0, msg.rankList);
            _firstPage = msg.curPage;
        }
        else
        {
            _lastPage = msg.curPage;
            // The user's own row is added only on the last page, and only after SetPanelData has
            // computed a local rank.
            if (msg.curPage >= maxPage)
            {
                if (_localRank != -1)
                {
                    // Each branch leaves the list ending with a blank RankData followed by the
                    // user's row. If the third row from the end has rank 98, the last two rows are
                    // overwritten. If the second from the end has it, the last row is blanked and
                    // the user's row is appended. Otherwise both rows are appended, so a 30-row
                    // page grows to 32.
                    if (msg.rankList.Count >= 3 && msg.rankList[msg.rankList.Count - 3].rank == 98)
                    {
                        msg.rankList[msg.rankList.Count - 2] = new RankData();
                        RankData rankData = new RankData();
                        rankData.headUrl = LPCommon.headUrl;
                        rankData.userNum = LPCommon.instance.user._number;
                        rankData.rank = _localRank;
                        rankData.rankValue = _myRankValue;
                        msg.rankList[msg.rankList.Count - 1] = rankData;
                    }
                    else if (msg.rankList.Count >= 2 && msg.rankList[msg.rankList.Count - 2].rank == 98)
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
            }
            this.dataLst.AddRange(msg.rankList);
        }
        this.beforeCurrentIndex = msg.curPage;
        int num = this.dataLst.Count;
        // An empty result hides the rows and shows the localized empty-list tip instead.
        if (num == 0)
        {
            SetObjVisible(false);
            _tipLabel.text = Localization.Get("lb_00017");
        }
        else
        {
            SetObjVisible(true);
            // When items already exist they are only resized to the new count; otherwise the list
            // is rebuilt from its start position.
            if (scrollView.mList.Count > 0)
            {
                StartCoroutine(_updateItem());
            }
            else
            {
                //注意顺序，否则特效挂点会错
                scrollView.RemoveAll();
                scrollView.panel.clipOffset = new Vector2(0, 0);
                scrollView.transform.localPosition = _dragPanelPos;

                scrollView.panel.depth = _panel.depth + 1;
                // The delegate reads currPage, maxPage and _localRank each time an item is filled.
                // On the last page with a local rank, index Count-2 (the blank row) takes the
                // _shengluehao layout and Count-1 shows the user's row.
                scrollView.Init(dataLst.Count, delegate (LPUIListItem item, int index)
                {
                    GoldMedalRankItem item1 = item as GoldMedalRankItem;
                    
                    if (currPage < maxPage)
                    {
                        item1.SetInfo(dataLst[index]);
                    }
                    else
                    {
                        if (_localRank == -1)
                        {
                            item1.SetInfo(dataLst[index]);
                        }
                        else
                        {
                            if (index < dataLst.Count - 2)
                            {
                                item1.SetInfo(dataLst[index]);
                            }
                            else if (index == dataLst.Count - 2)
                            {
                                item1.showShengluehao();
                            }
                            else
                            {
                                item1.SetInfo(dataLst[index]);
                            }
                        }

                    }

                });

                scrollView.ResetPosition();
                // A disabled scroll view, as in WaitingData, also has its spring turned off.
                if (!scrollView.enabled)
                {
                    scrollView.DisableSpring();
                }
            }
        }

        // The jump to the user's row happens only while currPage is still -1, which the assignment
        // at the end of this method ends. A rank not found in dataLst leaves index at 0, so the
        // list does not scroll.
        if (_rankData.myRank >= 1)
        {
            if (currPage == -1)
            {
                int index = 0;
                for (int i = 0; i < dataLst.Count; i++)
                {
                    if (dataLst[i].rank == _rankData.myRank)
                    {
                        index = i;
                        break;
                    }
                }
                if (index >= _pageCount)
                {
                    GoToPosition(index, 20, null);
                }
            }
        }
        myRankLabel.gameObject.SetActive(true);
        currPage = msg.curPage;
    }


    /// <summary>
    /// Indexes 0 to 2 of firstList are read directly, so it must hold at least three entries. A
    /// slot whose entry has a null userId keeps its previous contents.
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
            string msgTip = string.Format(Localization.Get("lb_leadboard_jinpai"), _rankData.firstList[0].rankValue);
            _firstPlayerRank.text = msgTip;
        }
        
        if (_rankData.firstList[1].userId != null)
        {
            SettingPopup.DownloadPhoto(_secondPlayerIcon, _secondPhotoURL, _rankData.firstList[1].headUrl, _rankData.firstList[1].userNum);
            _secondPlayerName.text = SettingPopup.CutUotStr(_rankData.firstList[1].userName, 5);
            string msgTip = string.Format(Localization.Get("lb_leadboard_jinpai"), _rankData.firstList[1].rankValue);
            _secondPlayerRank.text = msgTip;
        }

        if (_rankData.firstList[2] != null && _rankData.firstList[2].userId != null)
        {
            SettingPopup.DownloadPhoto(_thirdPlayerIcon, _thirdPhotoURL, _rankData.firstList[2].headUrl, _rankData.firstList[2].userNum);
            _thirdPlayerName.text = SettingPopup.CutUotStr(_rankData.firstList[2].userName, 5);
            string msgTip = string.Format(Localization.Get("lb_leadboard_jinpai"), _rankData.firstList[2].rankValue);
            _thirdPlayerRank.text = msgTip;
        }

        // Pages merge by the same comparison as in SetItemsData, but both page bounds are then set
        // to this page.
        if (this.beforeCurrentIndex == msg.curPage)
        {
            this.dataLst = msg.rankList;
        }
        else
        if (this.beforeCurrentIndex > msg.curPage)
        {
            this.dataLst.InsertRange(0, msg.rankList);
        }
        else
        {
            this.dataLst.AddRange(msg.rankList);
        }
        currPage = msg.curPage;
        _firstPage = _lastPage = msg.curPage;
        maxPage = msg.maxPage;

        _myRankValue = LPCommon.instance.goldMedal;
        if (dataLst.Count > 0)
        {
            // The top row's score becomes the divisor in the rank formula, so a zero score is
            // stored as 1. An empty list uses the user's own goldMedal score plus 50 instead.
            _lastRankValue = dataLst[0].rankValue == 0 ? 1 : dataLst[0].rankValue;
        }
        else
        {
            _lastRankValue = _myRankValue + 50;
        }
        
        // A local rank is computed only when the server gives none and none is held yet. Both
        // clear methods set _localRank back to -1, so the next load computes it again.
        if (msg.myRank < 1 && _localRank == -1)
        {
            // The random offset, in 0 to 499, is drawn once and kept on LPCommon, so later loads
            // reuse the same value.
            if (LPCommon.RANK_RANDOM == -1)
            {
                LPCommon.RANK_RANDOM = UnityEngine.Random.Range(0, 500);
            }
            // For example, with 10000 registered users, a top score of 200, an own score of 50 and
            // a random offset of 123: 10000/200 = 50, times (200-50-1) = 149 gives 7450, plus 100
            // and 123 gives 7673. An own score at or above the top score zeroes the middle term.
            _localRank = 100 + ((int)(LPCommon.instance._key_registered_user_count / _lastRankValue) * ((_lastRankValue - _myRankValue - 1) < 0 ? 0 : (_lastRankValue - _myRankValue - 1))) + LPCommon.RANK_RANDOM;//排名算法
            // The rows are added here only when the initial response is already the last page;
            // later last pages are handled in SetItemsData.
            if (currPage == maxPage)
            {
                if (dataLst.Count >= 3 && dataLst[dataLst.Count - 3].rank == 98)
                {
                    dataLst[dataLst.Count - 2] = new RankData();
                    RankData rankData = new RankData();
                    rankData.headUrl = LPCommon.headUrl;
                    rankData.userNum = LPCommon.instance.user._number;
                    rankData.rank = _localRank;
                    rankData.rankValue = _myRankValue;
                    dataLst[dataLst.Count - 1] = rankData;
                }
                else if (dataLst.Count >= 2 && dataLst[dataLst.Count - 2].rank == 98)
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
        this.beforeCurrentIndex = msg.curPage;
        int num = this.dataLst.Count;
        if (num == 0)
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
                //注意顺序，否则特效挂点会错
                scrollView.RemoveAll();
                scrollView.panel.clipOffset = new Vector2(0, 0);
                scrollView.transform.localPosition = _dragPanelPos;

                scrollView.panel.depth = _panel.depth + 1;
                scrollView.Init(dataLst.Count, delegate (LPUIListItem item, int index)
                {
                    GoldMedalRankItem item1 = item as GoldMedalRankItem;

                    if (currPage < maxPage)
                    {
                        item1.SetInfo(dataLst[index]);
                    }
                    else
                    {
                        if (_localRank == -1)
                        {
                            item1.SetInfo(dataLst[index]);
                        }
                        else
                        {
                            if (index < dataLst.Count - 2)
                            {
                                item1.SetInfo(dataLst[index]);
                            }
                            else if (index == dataLst.Count - 2)
                            {
                                item1.showShengluehao();
                            }
                            else
                            {
                                item1.SetInfo(dataLst[index]);
                            }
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

        // Without a server rank, the label shows _localRank, or the lb_not_serverlist text above
        // 9999. With one, it shows myRank and scrolls to that row when its index is _pageCount or
        // more.
        if (msg.myRank < 1)
        {
            myRankLabel.text = string.Format(Localization.Get("lb_wodepaiming"), _localRank > 9999 ? Localization.Get("lb_not_serverlist") : _localRank.ToString()) + " " + Localization.Get("lb_quanfu_refreshtime");
        }
        else
        {
            myRankLabel.text = string.Format(Localization.Get("lb_wodepaiming"), msg.myRank ) + " " + Localization.Get("lb_quanfu_refreshtime");
            int index = 0;
            for (int i = 0; i < dataLst.Count; i++)
            {
                if (dataLst[i].rank == _rankData.myRank)
                {
                    index = i;
                    break;
                }
            }
            if (index >= _pageCount)
            {
                GoToPosition(index, 20, null);
            }
        }
        myRankLabel.gameObject.SetActive(true);
    }


    //注意该函数逻辑中包含了读存档的过程
    //不要在回调中直接调用
    public static int GetGoldMedalSum()
    {
        int sum = 0;
        var stageData = HorizontalStageController.instance._listItems;
        int stageEnd = stageData.Count - 1;
        Dictionary<short, LEVEL_PLAYINFO> levelPlay = LPCommon.instance.userStageLobbyInfo.levelPlayInfo;

        // Walks from index Count-2 down to 0, so the final entry of _listItems is not counted.
        // Each range includes both startLevel and endLevel, and levels missing from levelPlayInfo
        // add nothing. An empty or one-entry list returns 0.
        for (int i = 0; i < stageEnd; ++i)
        {
            var item = stageData[stageEnd - i - 1];
            for (short j = (short)item.startLevel; j <= (short)item.endLevel; ++j)
            {
                if (levelPlay.ContainsKey(j) && levelPlay[j].nMedals == 3)
                {
                    ++sum;
                }
            }
        }
        return sum;
    }
    /// <summary>
    /// Centres the row at index in the panel. For example, with 40 rows, index 10, _dragPanelPos.y
    /// 0 and height 600, the target is 840-300 = 540. For the last three rows it aligns to the
    /// bottom instead: 12 rows give 1008-600 = 408. When the SpringPanel move ends, the position is
    /// updated and next runs once.
    /// </summary>
    private void GoToPosition(float index, float strength, System.Action next = null)
    {
        scrollView.DisableSpring();
        // 滚动到指定位置
        Vector3 endPos = scrollView.transform.localPosition;
        endPos.y = _cellHeight * index + _dragPanelPos.y - scrollView.panel.height / 2;

        // 滚动到底部
        if (index >= dataLst.Count - 3)
        {
            endPos.y = _cellHeight * (dataLst.Count) + _dragPanelPos.y - scrollView.panel.height;

        }
        endPos.x = Mathf.Round(endPos.x);
        endPos.y = Mathf.Round(endPos.y);

        SpringPanel.Begin(scrollView.gameObject, endPos, strength, delegate ()
        {
            UpdatePosition();

            if (next != null)
            {
                next();
            }
            next = null;
        }, null);
    }
    private void UpdatePosition()
    {
        scrollView.UpdateCurrentPosition();
    }

    /// <summary>
    /// Resizes the live items to the new dataLst.Count, waits one frame, then moves the panel 2
    /// units up on y.
    /// </summary>
    IEnumerator _updateItem()
    {
        scrollView.UpdateItem(dataLst.Count, false);
        yield return null;
        scrollView.MoveRelative(new Vector3(0, 2, 0));
    }
    /// <summary>
    /// Only WaitingData and states outside the four listed disable dragging and show the loading
    /// label; the other three re-enable dragging.
    /// </summary>
    public override Enum_PanelState CurrState
    {
        get { return base.CurrState; }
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
    /// Empties dataLst, hides the rank label and resets the page and local-rank state. The scroll
    /// view is reset only while its panel exists, then unused assets are unloaded.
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
    /// Resets the same state as Clear and also sets _dir to 0, but skips base.Clear and leaves the
    /// rank label as it is.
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
