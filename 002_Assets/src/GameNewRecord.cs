/*
 * Popup listing friends' scores for a level after a new record. ShowNewRecord fills the scroll
 * list from the result message, scrolls to the player's row when it lies beyond the first page,
 * and closes itself after 8 seconds. GoToPosition springs the panel to a row index.
 * ChangeMyPosition and ChangeSamePagePostion animate the player's row from the old rank to the new
 * one, using _myOlddata, _myNewdata and the _pageCount worked out in ShowNewRecord. Ranks are
 * 1-based, while row indexes are 0-based.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GameNewRecord : LPCommonPopup
{
    [SerializeField]
    private UIDraggablePanel2 _scrollView;
    [SerializeField]
    private Transform _itemprefab;

    public RES_V200_PlayLevelResult _resultData;
    
    private Vector3 _dragPanelPos;
    private List<FRIEND_LEVEL_SCORE_RANKINGINFO> _friendDataList;
    private FRIEND_LEVEL_SCORE_RANKINGINFO _myNewdata;
    private FRIEND_LEVEL_SCORE_RANKINGINFO _myOlddata;
    private int _pageCount;

    public override void OnDestroy ()
    {
        base.OnDestroy ();
        _resultData = null;
        _scrollView = null;
        _friendDataList = null;
        _myNewdata = null;
        _myOlddata = null;
    }
    
    public void ShowNewRecord (RES_V200_PlayLevelResult msg)
    {
        _itemprefab.gameObject.SetActive (false);
        _friendDataList = new List<FRIEND_LEVEL_SCORE_RANKINGINFO> ();
        _dragPanelPos = _scrollView.transform.localPosition;
        _resultData = msg;
        _scrollView.RemoveAll ();
        _scrollView.panel.clipOffset = new Vector2 (0, 0);
        _scrollView.panel.depth = (this.panel.depth + 1);
        _friendDataList = msg.lstFriendLevelScoreRanking;
        // Ends as the last row that matches the player's user number, or 0 if no row matches.
        int myidx = 0;
        for (int i = 0;i < _friendDataList.Count;i++)
        {
            if (_friendDataList[i].userNo == LPCommon.instance.user._number)
                myidx = i;
        }
        
        _scrollView.Init (_friendDataList.Count, (item, index) => {
            GameNewRecordItem tempItem = item as GameNewRecordItem;
            tempItem.SetInfo (_friendDataList [index]);
        });
        
        _scrollView.ResetPosition ();
        // 每頁顯示數量
        UIPanel tempPanel = _scrollView.GetComponent<UIPanel> ();
        // Rows per page: a view height of 500 with a cell height of 100 gives 5. If the player is
        // at index 7, 8 > 5, so the list scrolls.
        _pageCount = Convert.ToInt32 (Math.Ceiling (tempPanel.GetViewSize ().y / _scrollView.CellHeight));
        // The panel's starting offset, so scroll targets line up with its initial position.
        float mh = -_dragPanelPos.y;
        if (myidx + 1 > _pageCount)
        {
            GoToPosition (myidx, 260f, mh);
        }

        // Auto-closes after 8 seconds; OnCloseSelf cancels this pending call so a manual close
        // does not close twice.
        Invoke ("OnCloseSelf", 8f);
    }
    
    /// <summary>
    /// Target y is CellHeight × index − moveHeight, rounded; for example 100 × 7 − 50 = 650. When
    /// the spring finishes, it refreshes the list position and then runs next once.
    /// </summary>
    private void GoToPosition (float index, float strength, float moveHeight = 0f, System.Action next = null)
    {
        _scrollView.DisableSpring ();
        Vector3 newPos = _scrollView.transform.localPosition;
        newPos.y = _scrollView.CellHeight * index - moveHeight;
        newPos.x = Mathf.Round (newPos.x);
        newPos.y = Mathf.Round (newPos.y);
        
        SpringPanel.Begin (_scrollView.gameObject, newPos, strength, () => {
            UpdatePosition ();
            
            if (next != null)
            {
                next ();
            }
            
            next = null;
        }, null);
    }
    
    /// <summary>
    /// 撥放動畫結束後將容器修正位置
    /// </summary>
    private void UpdatePosition ()
    {
        _scrollView.UpdateCurrentPosition ();
    }
    
    public void OnCloseSelf ()
    {
        CancelInvoke ("OnCloseSelf");
        OnClosePopupButtonClicked ();
    }
    
    public void ShowResultPop ()
    {
        GameUIControl.instance.ShowNormalLevelResultPopup (_resultData);
    }

    /// <summary>
    /// Only runs when the rank improved, meaning the old rank number is larger. On the same page
    /// the existing old row is moved; otherwise the template item, filled with the new data, stands
    /// in. Its move time is 0.8 s × min(2, ranks gained), so going from 5 to 2 takes 1.6 s. Rows
    /// from the new index up to the old index each gain one rank and slide down one cell.
    /// </summary>
    private void ChangeSamePagePostion(bool samepage = true)
    {
        if (_myOlddata.nRank > _myNewdata.nRank)
        {
            GameNewRecordItem tempOldItem = null;
            if (samepage)
            {
                // 抓原本舊的資料
                tempOldItem = getItem(_myOlddata.nRank - 1);
            }
            else
            {
                tempOldItem = _itemprefab.GetComponent<GameNewRecordItem>();
                tempOldItem.SetInfo(_myNewdata);
                
            }
            // 更新資料
            tempOldItem.SetRank(_myNewdata.nRank);
            
            float target1 = getItem(_myNewdata.nRank - 1).gameObject.transform.localPosition.y;
            iTween.MoveTo(tempOldItem.gameObject, iTween.Hash( "y", target1, "islocal", true, "time", 0.8f * Math.Min(2,_myOlddata .nRank - _myNewdata.nRank), "easetype",iTween.EaseType.easeOutBack));

            for (int i = _myNewdata.nRank - 1; i < _myOlddata.nRank - 1; i++)
            {
                GameNewRecordItem oldItem = getItem(i);
                if (oldItem == null)
                {
                    continue;
                }
                
                oldItem.RankAdd();
                
                var target2 = oldItem.gameObject.transform.localPosition.y - _scrollView.CellHeight;
                iTween.MoveTo(oldItem.gameObject, iTween.Hash( "y", target2, "islocal", true, "time", 0.8f, "easetype",iTween.EaseType.easeOutBack));
            }
            
            _friendDataList.Clear();
            _friendDataList = _resultData.lstFriendLevelScoreRanking;
        }
    }

    private void ChangeMyPosition()
    {
        // Pages are 1-based: rank 6 with 5 rows per page is on page 2.
        int nowPage = (int)Math.Ceiling(_myOlddata.nRank * 1.0f / _pageCount);
        int newPage = (int)Math.Ceiling(_myNewdata.nRank * 1.0f / _pageCount);

        if (newPage != nowPage)
        {
            // Across pages, the template is shown and the old row hidden before scrolling to the
            // old row; the move animation starts when that scroll ends.
            _itemprefab.gameObject.SetActive(true);

            if (getItem(_myOlddata.nRank - 1))
            {
                getItem(_myOlddata.nRank - 1).transform.gameObject.SetActive(false);
            }

            GoToPosition(_myOlddata.nRank - 1, 20f, -_dragPanelPos.y, () =>
            {
                ChangeSamePagePostion(false);
            });
        }
        else
        {
            ChangeSamePagePostion(true);
        }
    }


    /// <summary>
    /// Linear search of the scroll view's item list by Index; returns null when no listed item has
    /// that index.
    /// </summary>
    private GameNewRecordItem getItem(int idx)
    {
        for (int i = 0; i < _scrollView.mList.Count; i++)
        {
            var temp = _scrollView.mList[i] as GameNewRecordItem;
            if (temp.Index == idx)
            {
                return temp;
            }
        }

        return null;
    }
}
