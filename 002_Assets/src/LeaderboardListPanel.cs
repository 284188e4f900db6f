/*
 * Shows a paged leaderboard list that grows as the player scrolls. ReqData either shows an offline
 * message or requests the next page. Each response reaches SetPanelData through
 * OnReceiveServerRankList; it appends rows to dataLst, then builds or extends the scroll view and
 * stores the page counters and the player's own rank. While dragging, the scroll view asks
 * OnCheckPaging whether to load more and calls OnpageHandler to send the request. Setting
 * CurrState to WaitingData locks scrolling and shows the loading label until data arrives.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using RENVIVIA;


public class LeaderboardListPanel : BasePanel
{

    public const int PageCount = 30;

    #region ui

    public GameObject noDataObj;

    public GameObject nomalObj;

    public UIDragPanelWithPaging scrollView;

    public UILabel noDataDesc;

    /// <summary>
    /// Local position of the scroll view captured in Init and restored each time the list is
    /// rebuilt from empty.
    /// </summary>
    Vector3 _dragPanelPos;

    public UILabel loadingLabel;

    /// <summary>
    /// 我的排名
    /// </summary>
    public UILabel myRankLabel;

    #endregion


    List<RES_LevelRankListData> dataLst;

    /// <summary>
    /// Last page number returned by the server; 0 means nothing has loaded yet, so the next request
    /// asks for page 1.
    /// </summary>
    int currPage;

    /// <summary>
    /// Total page count from the last response; starting at 1 lets OnCheckPaging allow paging
    /// before any response has set it.
    /// </summary>
    int maxPage = 1;

    UIPanel _panel;


    /// <summary>
    /// Must run before ReqData or SetPanelData, because it creates dataLst and connects the scroll
    /// view's paging callbacks to this panel.
    /// </summary>
    public override void Init(object panel)
    {
        base.Init(panel);
        myRankLabel.gameObject.SetActive(false);
        dataLst = new List<RES_LevelRankListData>();
        _dragPanelPos = scrollView.transform.localPosition;
        _panel = (UIPanel)panel;
        scrollView.OnCheckPagingHandler = OnCheckPaging;
        scrollView.OnPagingHandler = OnpageHandler;
    }



    /// <summary>
    /// Enters WaitingData first, which disables the scroll view and shows the loading label, and
    /// then asks for the page after currPage. For example, once page 2 has loaded it asks for page
    /// 3. The reply arrives asynchronously through OnReceiveServerRankList.
    /// </summary>
    void OnpageHandler()
    {
        CurrState = Enum_PanelState.WaitingData;
        print("Ranking list panel request page data currPage = " + currPage);
        REQ_GetLevelRankList req = new REQ_GetLevelRankList();
        req.userNo = LPCommon.instance.user._number;
        req.currPage = (short)(currPage + 1);
        NetworkController.instance.HttpAsyncCall(req, true);
    }


    /// <summary>
    /// Takes the data index of the edge item in the drag direction: the last item in mList when
    /// isFront is set, otherwise the first. More data is loaded only when that item shows the last
    /// loaded row and pages remain. For example, with 30 rows, currPage 1 and maxPage 3, index 29
    /// returns true. Expects mList to hold at least one item.
    /// </summary>
    bool OnCheckPaging()
    {
        int childCount = scrollView.mList.Count;
        int len = -1;

        if (scrollView.isFront)
        {
            len = scrollView.mList[childCount - 1].Index;
        }
        else
        {
            len = scrollView.mList[0].Index;
        }

        if (len == dataLst.Count - 1 && currPage < maxPage)
        {
            return true;
        }

        return false;
    }






    #region External Interface

    //请求数据
    public override void ReqData()
    {
        base.ReqData();

        // When offline, the list is hidden and the no-data object shows a network message, and no
        // request is sent.
        if (!NetworkProxy.isNetWorkReachable())
        {
            SetObjVisible(false);
            noDataDesc.text = Localization.Get("lb_haoyouqingqiumeiwang");
        }
        else
        {
            OnpageHandler();
        }
    }


    //-------Main-------
    public override void SetPanelData(params object[] params_)
    {
        base.SetPanelData(params_);



        // params_[0] must be a RES_GetLevelRankList, or the cast throws.
        RES_GetLevelRankList rank = (RES_GetLevelRankList)params_[0];

        // Rows are appended, so the pages add up in order. Only Clear empties the list again.
        dataLst.AddRange(rank.lst);

        int len = dataLst.Count;

        if (len == 0)
        {
            SetObjVisible(false);
            noDataDesc.text = Localization.Get("lb_00017");
        }
        else
        {
            SetObjVisible(true);
            // Existing items mean this is a later page, so the item count is grown in place and
            // the current scroll position is kept.
            if (scrollView.mList.Count > 0)
            {
                StartCoroutine(_updateItem());
            }
            else
            {
                // First page: the panel is reset to its original clip and position and drawn one
                // depth above the host panel. The item callback fills each item from the dataLst
                // row at its index.
                scrollView.RemoveAll();
                scrollView.panel.clipOffset = new Vector2(0, 0);
                scrollView.transform.localPosition = _dragPanelPos;
                scrollView.panel.depth = _panel.depth + 1;
                scrollView.Init(dataLst.Count, (item, index) =>
                {
                    var friendItem = item as LeaderboardListItem;
                    friendItem.SetInfo(dataLst[index]);
                },null,true);

                scrollView.ResetPosition();

                if (!scrollView.enabled)
                {
                    scrollView.DisableSpring();
                }
            }
        }

        // The page counters are stored after the view update, and OnCheckPaging reads them on the
        // next drag.
        currPage = rank.currPage;
        maxPage = rank.maxPage;

        // A rank below 1 means the player is unranked: the rank slot is left empty and the
        // not-on-the-list text is added.
        if (rank.myRank < 1)
        {
            myRankLabel.text = string.Format(Localization.Get("lb_wodepaiming"), string.Empty) + Localization.Get("lb_not_serverlist") + " " + Localization.Get("lb_quanfu_refreshtime");
        }
        else
        {
            myRankLabel.text = string.Format(Localization.Get("lb_wodepaiming"), rank.myRank) + " " + Localization.Get("lb_quanfu_refreshtime");
        }
        myRankLabel.gameObject.SetActive(true);
    }

    /// <summary>
    /// Grows the item count to match dataLst, waits one frame, then moves the list 2 units along y.
    /// </summary>
    IEnumerator _updateItem()
    {
        scrollView.UpdateItem(dataLst.Count);
        yield return null;
        scrollView.MoveRelative(new Vector3(0, 2));
    }

    /// <summary>
    /// The normal list and the no-data object are always shown in opposite states.
    /// </summary>
    void SetObjVisible(bool value)
    {
        nomalObj.SetActive(value);
        noDataObj.SetActive(!value);
    }


    /// <summary>
    /// Resetting currPage to 0 makes the next ReqData start again at page 1. maxPage stays as it
    /// was until the next response overwrites it. Items are removed only if the scroll view still
    /// has a panel.
    /// </summary>
    public override void Clear()
    {
        base.Clear();
        dataLst.Clear();
        myRankLabel.gameObject.SetActive(false);
        currPage = 0;
        if (scrollView.panel)
        {
            scrollView.RemoveAll();
        }
    }

    /// <summary>
    /// The base setter stores the value, and the switch reads the stored _currState. Already,
    /// Initialize and Unavailable enable scrolling and hide the loading label. WaitingData and any
    /// other state disable scrolling and show it.
    /// </summary>
    public override Enum_PanelState CurrState
    {
        get
        {
            return base.CurrState;
        }

        set
        {
			base.CurrState = value;		//防止bug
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
    /// 添加好友
    /// </summary>
    /// <param name="msg"></param>
    public void OnReceiveSendAddFriend(RES_SendAddFriend msg)
    {
        for (int i = 0; i < dataLst.Count; i++)
        {
            if (dataLst[i].number.Equals(msg.friendNo))
            {
                for (int j = 0; j < scrollView.mList.Count; j++)
                {
                    if (scrollView.mList[j].Index == i)
                    {
                        break;
                    }
                }
                break;
            }
        }
    }

    /// <summary>
    /// 添加爱心
    /// </summary>
    /// <param name="msg"></param>
    public void OnRecieveAskForHeartMsg(RES_AskForHeart msg)
    {
        int dataCount = dataLst.Count;
        for (int i = 0; i < dataCount; i++)
        {
            if (dataLst[i].number.Equals(msg.friendNo) && !dataLst[i].number.Equals(LPCommon.instance.user._number))
            {
                int itemListCount = scrollView.mList.Count;
                for (int j = 0; j < itemListCount; j++)
                {
                    if (scrollView.mList[j].Index == i)
                    {
                        break;
                    }
                }
                break;
            }
        }
    }

    /// <summary>
    /// Entry point for a rank-list response; it goes straight to SetPanelData.
    /// </summary>
    public void OnReceiveServerRankList(RES_GetLevelRankList msg)
    {
        SetPanelData(msg);
    }
}
