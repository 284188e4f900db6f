/*
 * Popup listing the rank reward brackets plus a final participation entry, taken from the
 * daily-level reply and shown as EveryDayRewardItem rows in a draggable list.
 */
using UnityEngine;
using System.Collections.Generic;

public class EveryDayRewardInfoPopup : LPCommonPopup
{    
    [SerializeField]
    private UIDraggablePanel2 _dragPanel;
    public RES_V244_OpenDailyLevel _data;
    private List<DailyLevelRewardInfoBean> _dataList = new List<DailyLevelRewardInfoBean>();
    private Vector3 _dragPanelPos;    

    #region UNITY_CALLBACK

    void Start()
    {
        // Keeps the starting list position so each SetInfo can scroll back to it.
        _dragPanelPos = _dragPanel.transform.localPosition;
    }

    #endregion

    public override void ShowPopup(System.Action completed = null, float completedDelay = 0f, bool needDayRefresh = false, bool ignoreAnim = false)
    {
        base.ShowPopup(completed, completedDelay, needDayRefresh, ignoreAnim);
    }

    public void SetInfo(RES_V244_OpenDailyLevel msg)
    {
        _data = msg;
        _dataList.Clear();
        _dataList = new List<DailyLevelRewardInfoBean>(_data.rewardRankList);
        DailyLevelRewardInfoBean mPartake = new DailyLevelRewardInfoBean();
        // min -1 marks the participation entry, which EveryDayRewardItem labels with its own text.
        mPartake.min = -1;
        mPartake.rewardList.Add(_data.partakeReward);
        _dataList.Add(mPartake);

        _dragPanel.transform.localPosition = _dragPanelPos;
        _dragPanel.panel.clipOffset = new Vector2(0.0f, 0.0f);
        _dragPanel.RemoveAll();
        // Rows are filled by index as the list asks for them, and out-of-range indexes are
        // ignored.
        _dragPanel.Init(_dataList.Count, (item, index) => {
            if (index < 0 || _dataList.Count <= index)
                return;
            EveryDayRewardItem mItem = (EveryDayRewardItem)item;
            mItem.SetInfo(_dataList[index]);
        });
        _dragPanel.ResetPosition();
    }

    #region UNITY_CALLBACK

    public override void OnDestroy()
    {
    }


    #endregion

}
