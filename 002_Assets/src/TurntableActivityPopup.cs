/*
 * Drives a prize-wheel activity popup. InitPopupData requests the wheel state, and the
 * RES_GetTurnTableInfo passed to SetInfo supplies the counters, the twelve prizes shown by
 * TurntableAnim and the four task rows built in Awake. The begin button sends a spin request. The
 * RES_ExecuteTurnTable passed to UpdateTurnTableData refreshes the labels and starts the wheel
 * from the position where the previous spin stopped. Task-reward and share responses update single
 * task rows by task id. The other buttons open the exchange, introduction and record popups, and
 * the introduction and record popups read _period and _turnTableId from this one.
 */
using System.Collections.Generic;
using UnityEngine;

public class TurntableActivityPopup : LPCommonPopup
{
    /// <summary>
    /// Number of task rows created in InitTaskDayItem and filled in SetTaskItemData; a task list
    /// shorter than this makes the fill loop throw.
    /// </summary>
    const int TASKITEMCOUNT = 4;
    
    private UIButton closeBtn;

    [SerializeField]
    private UILabel time_lable;
    [SerializeField]
    private UILabel allIntegral_Label;
    [SerializeField]
    private UILabel integral_Label;
    [SerializeField]
    private UILabel theTime_Label;
    [SerializeField]
    private UILabel nextTime_Label;

    [SerializeField]
    private UIButton beginBtn;
    TurntableAnim turntableAni;
    GameObject awardPanel;
    UIGrid grid;
    Transform tempItem;
    [SerializeField]
    private GameObject shareBtn;
    [SerializeField]
    private GameObject recordBtn;

    [SerializeField]
    AwardRecodeListContainer awardRecodeListContainer;
    
    /// <summary>
    /// Public so that TurntableIntroducedPopup and TurntableRecodePanel can copy the period and
    /// wheel id into their own requests.
    /// </summary>
    public int _turnTableId = 0;
    public int _period = 0;
    public int _acceptRewardId = 0;
    int _consumeAmount = 0;
    int _freeCount = 0;
    int _remainingCount = 0;
    public long _remainingIntegral = 0;
    List<IntegralTaskItem> taskItemList = new List<IntegralTaskItem>();
    List<RES_TurnTableTask> trunTableTaskList = new List<RES_TurnTableTask>();
    List<RES_TurnTableItem> turnTableItemList = new List<RES_TurnTableItem>();
    /// <summary>
    /// Starts as an empty response object rather than null, so the null check in
    /// OnBeginRotationClick passes even before SetInfo has run; only OnDestroy sets it to null.
    /// </summary>
    RES_GetTurnTableInfo resGetTurntableInfo = new RES_GetTurnTableInfo();
    /// <summary>
    /// Wheel position where the last spin stopped, used as the starting point of the next spin;
    /// reset to 1 whenever the popup is shown.
    /// </summary>
    private int _lastTime = 1;
    [SerializeField]
    private Transform _bg;
    public override void Awake()
    {
        base.Awake();
        // Children are found by fixed hierarchy paths; if a node is renamed, Find returns null and
        // the GetComponent call throws.
        turntableAni = _popupTrans.Find("Popup/Turntable/TurntablePanel").GetComponent<TurntableAnim>();
        closeBtn = _popupTrans.Find("Popup/Turntable/close_button").GetComponent<UIButton>();
        EventDelegate.Set(closeBtn.onClick, OnClosePopupButtonClicked);
        awardPanel = _popupTrans.Find("Popup/Turntable/AwardPanel").gameObject;
        awardPanel.SetActive(false);
        grid=_popupTrans.Find("Popup/TaskToday/UIGrid").GetComponent<UIGrid>();
        // The grid's first child serves only as a template for the task rows, so it is hidden.
        tempItem = grid.transform.GetChild(0);
        tempItem.gameObject.SetActive(false);
        // Scales the background by the NGUI root's manual height over 1136; for example, a height
        // of 1280 gives a scale of about 1.13.
        float bgScale = UITools.GetNGUIRootManualHeight() / 1136f;
        _bg.localScale = new Vector3(bgScale, bgScale, 1);

        // The rows are created once here, so SetTaskItemData can index them directly later.
        InitTaskDayItem();
    }
    public void InitPopupData()
    {
        REQ_GetTurnTableInfo req = new REQ_GetTurnTableInfo();
        req.nUserNo = LPCommon.instance.user._number;
        NetworkController.instance.HttpAsyncCall(req, true, false);
    }
    public override void ShowPopup(System.Action completed = null, float completedDelay = 0, bool needDayRefresh = false, bool ignoreAnim = false)
    {
        // When sharing is shown, the record button moves left to x = -142 to sit beside it;
        // otherwise it is centred at x = 0.
        Vector3 recordPos = recordBtn.transform.localPosition;
        if(FuncOpenHelper.instance.IsFuncShown(FunctionType.SHARE))
        {
            shareBtn.SetActive(true);
            recordPos.x = -142;
        }
        else
        {
            shareBtn.SetActive(false);
            recordPos.x = 0;
        }
        recordBtn.transform.localPosition = recordPos;
        base.ShowPopup(completed, completedDelay, needDayRefresh, ignoreAnim);
        if (turntableAni != null)
        {
            // Any lit wheel points from an earlier spin are switched off each time the popup
            // opens.
            turntableAni.DisableAllLight();
        }
        _lastTime = 1;
    }
    public void SetInfo(RES_GetTurnTableInfo msg)
    {
        resGetTurntableInfo = msg;
        // Both lists are kept as the same list objects held by the message.
        trunTableTaskList = msg.trunTableTaskList;
        turnTableItemList = msg.turnTableItemList;
        _turnTableId = msg.id;
        _period = msg.period;
        _acceptRewardId = msg.acceptRewardId;
        _freeCount = resGetTurntableInfo.freeLotteryCount;
        _remainingCount = resGetTurntableInfo.lotteryCount;
        _remainingIntegral = resGetTurntableInfo.remainAmount;
        _consumeAmount = resGetTurntableInfo.consumeAmountOnce;
        // TurntableAnim reads the first twelve prize items from this list.
        turntableAni.SetAwardData(turnTableItemList);
        SetTaskItemData(trunTableTaskList);
        // InitTimes reads the fields assigned above, so it has to run after them.
        InitTimes();
    }
    public void InitTimes()
    {
        time_lable.text = _remainingCount.ToString();
        allIntegral_Label.text = _remainingIntegral.ToString();
        integral_Label.text = _consumeAmount.ToString();

        // The end date and next start date are shown exactly as the server sent them.
        theTime_Label.text = resGetTurntableInfo.endDate;
        nextTime_Label.text = resGetTurntableInfo.nextStartDate;
    }
    public void SetTaskItemData(List<RES_TurnTableTask> taskList)
    {
        // A null list leaves the rows as they were; otherwise tasks 0–3 fill rows 0–3 in order and
        // are made visible.
        if (taskList != null)
        {
            for (int i = 0; i < TASKITEMCOUNT; i++)
            {
                taskItemList[i].SetItemData(taskList[i].turnTableTask, resGetTurntableInfo);
                taskItemList[i].gameObject.SetActive(true);
            }
            grid.Reposition();
        }
    }
    public void UpdateShareSucceAfterTaskItem(RES_ShareTurnTableActivity msg)
    {
        // The task id is used as a 1-based row number; for example, id 2 updates row 1.
        int position = msg.turnTableTask.getTurnTableTaskBean().getId();
        taskItemList[position - 1].UpdateShareTaskItemData(msg);
    }
    /// <summary>
    /// 抽奖任务完成后更新显示
    /// </summary>
    /// <param name="msg"></param>
    public void UpdateTaskItemData(RES_AcceptTurnTableTaskReward msg)
    {
        if (msg != null)
        {
            int position = msg.turnTableTask.getTurnTableTaskBean().getId();
            // Ids of 4 and above all land on the last row; for example, id 6 updates row 3, and id
            // 1 updates row 0.
            if (position >= 4)
            {
                taskItemList[4 - 1].UpdateTaskItemData(msg);
            }
            else
            {
                taskItemList[position - 1].UpdateTaskItemData(msg);
            }
           
        }
        // The remaining points come from the reward response, and the labels are redrawn.
        _remainingIntegral = msg.remainAmount;
        InitTimes();
    }
    /// <summary>
    /// 做任务的物体的显示
    /// </summary>
	void InitTaskDayItem()
	{
        if (taskItemList == null)
        {
            taskItemList = new List<IntegralTaskItem>();
        }
        taskItemList.Clear();
        for (int i = 0; i < TASKITEMCOUNT; i++)
        {
            // Each row is a clone of the hidden template placed under the grid; it stays hidden
            // until SetTaskItemData fills it.
            GameObject item = NGUITools.AddChild(grid.gameObject, tempItem.gameObject);
            item.name = "taskItem_" + i;
            item.SetActive(false);
            taskItemList.Add(item.transform.GetComponent<IntegralTaskItem>()); 
        }
        grid.Reposition();
     }
    void ExecuteTurnTable()
    {
        NetworkController.instance.isEnableInGameEscape = false;
        REQ_ExecuteTurnTable req = new REQ_ExecuteTurnTable();
        req.nUserNo = LPCommon.instance.user._number;
        // Period and wheel id come from the stored info response, not from the _period and
        // _turnTableId fields that spins overwrite.
        req.period = resGetTurntableInfo.period;
        req.turnTableId = resGetTurntableInfo.id;
        NetworkController.instance.HttpAsyncCall(req, true, false);
    }

    //点击抽奖转盘 更新显示
    public void UpdateTurnTableData(RES_ExecuteTurnTable msg)
    {
        _turnTableId = msg.turnTableId;
        _period = msg.period;
        _freeCount = msg.freeLotteryCount;
        _remainingCount = msg.lotteryCount;
        _remainingIntegral = msg.remainAmount;
        _consumeAmount = msg.consumeAmount;
        InitTimes();
        // The animation must receive the old stop position before _lastTime is replaced, so the
        // next spin begins where this one ends.
        turntableAni.StartLottery(msg, _lastTime);
        _lastTime = msg.position;
    }
    public void IsShowAwardPanel(bool isShow)
    {
        // TurntableAnim calls this with true when a spin starts and with false when it ends.
        awardPanel.SetActive(isShow);
    }
    public void OnBeginRotationClick()
    {
        NewbieDotController.Send("popup", "touch", GetName(), "play");
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        // When the device is offline, a hint is shown and nothing is sent.
        if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
        {
            return;
        }
        if (resGetTurntableInfo == null)
        {
            return;
        }
        ExecuteTurnTable();
    }
    public void OnShowIntegralExchangePopupClick()
    {
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
        {
            return;
        }
        // The exchange popup is initialised before it is shown.
        IntegralExchangePopup popup = PopupManager.instance.GetPopup<IntegralExchangePopup>();
        popup.InitPopup();
        PopupManager.instance.ShowPopup(popup);
    }
    public void OnShowIntroducePopupClick()
    {
        NewbieDotController.Send("popup", "touch", GetName(), "help");
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
        {
            return;
        }
        TurntableIntroducedPopup popup = PopupManager.instance.GetPopup<TurntableIntroducedPopup>();
        // This popup is not shown here; InitData only sends the notice request.
        popup.InitData();
    }
    public void OnTurntableRecodePopupClick()
    {
        NewbieDotController.Send("popup", "touch", GetName(), "record");
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
        {
            return;
        }
        // The record popup is shown first, and InitData then asks its panel for the first page.
        TurntableRecodePopup popup = PopupManager.instance.ShowPopup<TurntableRecodePopup>();
        popup.InitData();
    }
    public void OnShareClick()
    {
    }
    public void ShareSuccessREQ(int code, string result)
    {
    }
    public override void OnClosePopupButtonClicked()
    {
        base.OnClosePopupButtonClicked();
    }
    /// <summary>
    /// Drops the scene references and lists and resets the counters to their starting values,
    /// including _lastTime back to 1.
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();
        closeBtn = null;
        time_lable = null;
        allIntegral_Label = null;
        integral_Label = null;
        beginBtn = null;
        turntableAni = null;
        awardPanel = null;
        grid = null;
        tempItem = null;
        if (taskItemList != null)
        {
            taskItemList.Clear();
            taskItemList = null;
        }

        awardRecodeListContainer = null;
        if (trunTableTaskList != null)
        {
            trunTableTaskList.Clear();
            trunTableTaskList = null;
        }
        if (turnTableItemList != null)
        {
            turnTableItemList.Clear();
            turnTableItemList = null;
        }
        resGetTurntableInfo = null;
        _turnTableId = 0;
        _period = 0;
        _acceptRewardId = 0;
        _consumeAmount = 0;
        _freeCount = 0;
        _remainingCount = 0;
        _lastTime = 1;
    }
}
