/*
 * Runs the inventory popup. InitData takes the paged item lists from ItemDataManage and rebuilds
 * the horizontal scroll view, with one InventoryListGridItem per page, and the page dots. After a
 * drag, OnDrageFinished snaps the view to the neighbouring page. Item cells call ShowTipInfo and
 * HideTipInfo for a tip with name, description and an optional use button. The tip is hidden by a
 * drag, by the eight-tick countdown, or after a use. OnUseBtnClick sends the selected item through
 * BuffItemUseTips, which shows a notice, asks for confirmation or sends the use request.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 背包界面
/// </summary>
public class InventoryPopup : LPCommonPopup
{
    [SerializeField] Transform _tips;
    [SerializeField] UILabel _tipsdesLable;
    [SerializeField] UILabel _tipsNameLable;
    [SerializeField] UISprite _tipsbg;
    [SerializeField] UIButton _tipsUsebtn;
    //背包中的道具
    [SerializeField] UIDraggablePanel2 _scrollview;
    [SerializeField] Transform NoMeassge;
    [SerializeField] InventoryPoint _inventoryPoint;
    /// <summary>
    /// Holds the page the view is snapped to. It is kept between InitData calls and clamped in
    /// GoToPosition.
    /// </summary>
    int _curIndex;
    /// <summary>
    /// Distance between page origins in the scroll view's local units. GoToPosition multiplies it
    /// by the page index, so page 2 sits at x = -880.
    /// </summary>
    float _pageWidth = 10.0f * 44.0f; // 背包面板宽度 横向10个格子
    List<List<ItemInventory>> _pageItemList = new List<List<ItemInventory>>();
    private ItemInventory _tipsItemdata;
    public override void OnDestroy()
    {
        _tipsItemdata = null;
        if(_pageItemList != null)
        {
            _pageItemList.Clear();
            _pageItemList = null;
        }
    }
    void Start()
    {
        _scrollview.onDragFinished = OnDrageFinished;
        // Starts a repeating one-second tick, beginning after one second, that drives the tip
        // countdown.
        InvokeRepeating("UpdateTimer", 1, 1);
    }
    /// <summary>
    /// Ticks left before HideTips runs. ShowTipInfo resets it to 8, so a tip stays up for about
    /// eight ticks after it was last shown. At 0, HideTips runs whether or not a tip is visible,
    /// and the count starts again at 8.
    /// </summary>
    float timer = 8;
    void UpdateTimer()
    {
        timer--;
        if (timer <= 0)
        {
            HideTips();
            timer = 8;
        }
    }

    void Update()
    {
        // Checked every frame, so the tip disappears as soon as the pages are being dragged.
        if (_scrollview.isDragging)
        {
            HideTips();
        }
    }
    private void HideTips()
    {
        HideTipInfo();
    }
    public void REQData()
    {
        var req = new REQ_UserInven();
        // Sends the user inventory request asynchronously. The view is not refreshed here.
        NetworkController.instance.HttpAsyncCall(req, true, false);
    }

    public void UpdateAllData()
    {
        InitData();
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    public void InitData()
    {
        // Takes the list object owned by ItemDataManage, not a copy. Its pages must already be
        // built by ItemDataManage.InitInventoryData.
        _pageItemList = ItemDataManage.instance.GetPageItemList();
        InitScrollView();
        _scrollview.enabled = true;
    }
    /// <summary>
    /// 初始化ScrollView
    /// </summary>
    void InitScrollView()
    {
        if (_pageItemList.Count == 0)
        {
            NoMeassge.gameObject.SetActive(true);
        }
        else
        {
            NoMeassge.gameObject.SetActive(false);
        }
        // Rebuilds the dots for the current page count before the list items are filled.
        _inventoryPoint.InitPoint(_pageItemList.Count);
        _scrollview.RemoveAll();
        // Puts the scroll view's panel one depth above the popup's panel, so the pages draw over
        // it.
        _scrollview.panel.depth = this.panel.depth + 1;
        // Fills each list item through this callback. The index check skips any item beyond the
        // page list. With one page the dots are hidden; with two or more they are shown.
        _scrollview.Init(_pageItemList.Count, delegate (LPUIListItem item, int index)
        {
            if (index >= 0 && _pageItemList.Count > index)
            {
                InventoryListGridItem grid = (InventoryListGridItem)item;
                grid.SetInfo(_pageItemList[index]);
                grid.gameObject.name = "InventoryListGridItem" + index;
                if (_pageItemList.Count <= 1)
                {
                    _inventoryPoint.IsShowGrid(false);
                }
                else
                {
                    _inventoryPoint.IsShowGrid(true);
                }
            }
        }
        );
        // Lights the dot for the remembered _curIndex.
        _inventoryPoint.UpdateItem(_curIndex);

        // Puts the view back at its start: the position and the clip offset are both zeroed, which
        // shows page 0.
        _scrollview.ResetPosition();
        _scrollview.transform.localPosition = Vector3.zero;
        _scrollview.panel.clipOffset = new Vector2(0, 0);
    }

    /// <summary>
    /// 当拖动结束 回调
    /// </summary>
    /// <param name="isAutoScroll"></param>
    private void OnDrageFinished(bool isAutoScroll)
    {
        // The horizontal momentum at release picks the direction. Negative moves to the next page,
        // positive to the previous one, and zero keeps the page.
        float velocity = this._scrollview.currentMomentum.x;
        ///强制归0 否则会产生残留
        this._scrollview.currentMomentum = Vector3.zero;
        if (velocity < 0)
        {
            this._curIndex++;
        }
        else if (velocity > 0)
        {
            this._curIndex--;
        }
        _inventoryPoint.UpdateItem(_curIndex);
        // Springs to the chosen page with strength 20.
        GoToPosition(20);
    }
    /// <summary>
    ///根据index位置回弹到相应位置
    /// </summary>
    /// <param name="strength"></param>
    /// <param name="next"></param>
    private void GoToPosition(float strength, Action next = null)
    {
        // Keeps the index within the page range. For example, dragging past the last of 3 pages
        // leaves it at 2.
        _curIndex = Mathf.Clamp(this._curIndex, 0, _pageItemList.Count - 1);
        this._scrollview.DisableSpring();
        Vector3 pos = _scrollview.transform.localPosition;
        pos.x = -_pageWidth * _curIndex;
        // Rounds the target to whole units before the spring starts.
        pos.x = Mathf.Round(pos.x);
        pos.y = Mathf.Round(pos.y);
        // When the spring ends, the scroll view's current position is refreshed and the optional
        // continuation runs once.
        SpringPanel.Begin(_scrollview.gameObject, pos, strength, delegate
        {
            UpdateLablePosition();
            if (next != null) next();
            next = null;
        }
        , null);
    }
    public void UpdateLablePosition()
    {
        _scrollview.UpdateCurrentPosition();
    }
    /// <summary>
    /// 显示道具信息
    /// </summary>
    /// <param name="itemdata"></param>
    /// <param name="parent"></param>
    public void ShowTipInfo(ItemInventory itemdata, Transform parent)
    {
        _tips.gameObject.SetActive(false);
        _tipsItemdata = itemdata;
        // Gives the tip's panel the same depth as the scroll view panel set in InitScrollView.
        _tips.transform.GetComponent<UIPanel>().depth = this.panel.depth + 1;
        // Places the tip at the world position of the clicked cell.
        _tips.position = parent.position;
        // A usable item gets the use button and the taller background; any other item gets the
        // shorter background without the button.
        if (itemdata.isCanUse)
        {
            _tipsbg.height = 186;
            _tipsUsebtn.gameObject.SetActive(true);
        }
        else
        {
            _tipsUsebtn.gameObject.SetActive(false);
            _tipsbg.height = 142;
        }
        _tipsNameLable.text = itemdata.itemName;
        _tipsdesLable.text = itemdata.itemDse;
        _tips.gameObject.SetActive(true);
        // Restarts the auto-hide countdown for the new tip.
        timer = 8;
    }
    /// <summary>
    /// 隐藏信息
    /// </summary>
    public void HideTipInfo()
    {
        // Acts only while the tip is visible, and blanks both labels as it hides it.
        if (_tips.gameObject.activeSelf)
        {
            _tips.gameObject.SetActive(false);
            _tipsNameLable.text = string.Empty;
            _tipsdesLable.text = string.Empty;
        }
    }

    public void OnUseBtnClick()
    {
        // _tipsItemdata keeps the last shown item after the tip hides; only OnDestroy clears it.
        if (_tipsItemdata != null)
        {
            BuffItemUseTips();
            HideTipInfo();
        }
    }
    private void BuffItemUseTips()
    {
        // One-hour move buff: if the buff UI still has at least 0.1 of remaining time, only a
        // notice is shown. Otherwise a yes/no dialog asks before UseItem runs.
        if (_tipsItemdata.itemId == CommonRewardType.CRT_MOVE_BUFF_FREE_1HOUR)
        {
            if (NewLobbyControl.instance._buffUI.remainTime >= 0.1f)
            {
                LPCommonShowItems.instance.SetInfo(Localization.Get("lb_movebuff_using"));
            }
            else
            {
                LPCommonDialog.ShowYesNo(Localization.Get("lb_movebuff_alert"), () => {
                    UseItem();
                });
            }
            return;
        }
        else if (_tipsItemdata.itemId == CommonRewardType.CRT_MOVE_BUFF_FREE_2HOUR)
        {
            // Same check and dialogs as the one-hour move buff.
            if (NewLobbyControl.instance._buffUI.remainTime >= 0.1f)
            {
                LPCommonShowItems.instance.SetInfo(Localization.Get("lb_movebuff_using"));
            }
            else
            {
                LPCommonDialog.ShowYesNo(Localization.Get("lb_movebuff_alert"), () => {
                    UseItem();
                });
            }
            return;
        }
        else if (_tipsItemdata.itemId == CommonRewardType.CRT_TIMEBASE_FREEHEART_1HOUR)
        {
            // The item counts as already running only while heart time remains and time-based
            // hearts are enabled. Otherwise an OK/Cancel dialog confirms the use.
            if (LPCommon.instance.remainingForHeart >= 0.1f && LPCommon.instance.isTimeBaseHeartEnabled)
            {
                LPCommonShowItems.instance.SetInfo(Localization.Get("lb_heart_item_using"));
            }
            else
            {
                LPCommonDialog.ShowYesNo(Localization.Get("lb_heart_timebase_receive"), () => {
                    UseItem();
                }, () => {}
                , Localization.Get("lobby_ok"), Localization.Get("lobby_cancel"), 0);
            }
            return;
        }
        else if (_tipsItemdata.itemId == CommonRewardType.CRT_TIMEBASE_FREEHEART_2HOUR)
        {
            // Both branches ask before using and then return. Five or more hearts selects a
            // different prompt text.
            if (LPCommon.instance.heartCount >= 5)
            {
                LPCommonDialog.ShowYesNo(Localization.Get("lb_love_1hour_tips"), () => {
                    UseItem();
                }, () => {}, "msg_btn_yes", "msg_btn_no", 0);
                return;
            }
            else
            {
                LPCommonDialog.ShowYesNo(Localization.Get("lb_heart_timebase_receive_2h"), () => {
                    UseItem();
                }, null, "msg_btn_yes", "msg_btn_no", 0);
                return;
            }
            if (LPCommon.instance.remainingForHeart >= 0.1f)
            {
                LPCommonShowItems.instance.SetInfo(Localization.Get("lb_heart_item_using"));
            }
            else
            {
                LPCommonDialog.ShowYesNo(Localization.Get("lb_heart_timebase_receive_2h"), () => {
                    UseItem();
                });
            }
            return;
        }
        else if (_tipsItemdata.itemId == CommonRewardType.CRT_HEART)
        {
            // A plain heart is used at once below five hearts. At five or more, only an okay
            // dialog appears and nothing is used.
            if (LPCommon.instance.heartCount >= 5)
            {
                LPCommonDialog.ShowOkay(Localization.Get("lb_love_man_tips"));
            }
            else
            {
                UseItem();
            }
            return;
        }
        else
        {
            // Any other item type is used without a prompt.
            UseItem();
        }
    }

    private void UseItem()
    {
        // Sends a request to use one unit and plays the sound at once, without waiting for the
        // reply.
        _tipsItemdata.Use();
        Speaker.instance.Play(SoundTags.BlockDown);
    }

    public void OnClose()
    {
        // Removes the page items and hides the tip before the popup's own close handling runs.
        _scrollview.RemoveAll();
        HideTipInfo();
        OnClosePopupButtonClicked();
    }
}
