using UnityEngine;
using RENVIVIA;

/// <summary>
/// 积分任务项
/// </summary>
public class IntegralTaskItem : MonoBehaviour
{
    /// <summary>
    /// The _get button.
    /// </summary>
    [SerializeField]
    private UIButton _getBtn;
    /// <summary>
    /// The _have button.
    /// </summary>
    [SerializeField]
    private UIButton _haveBtn;
    /// <summary>
    /// The _slider.
    /// </summary>
    [SerializeField]
    private UISlider _slider;
    /// <summary>
    /// The _ progress label.
    /// </summary>
    [SerializeField]
    private UILabel _ProgressLabel;
    /// <summary>
    /// The _title label.
    /// </summary>
    [SerializeField]
    private UILabel _titleLabel;
    /// <summary>
    /// The _des label.
    /// </summary>
    [SerializeField]
    private UILabel _desLabel;
    /// <summary>
    /// The _integral num lable.
    /// </summary>
    [SerializeField]
    private UILabel _integralNumLable;
    /// <summary>
    /// The _mask.
    /// </summary>
    [SerializeField]
    private Transform _mask;
    /// <summary>
    /// The _bgitem.
    /// </summary>
    [SerializeField]
    private UISprite _bgitem;
    /// <summary>
    /// The _breath.
    /// </summary>
    [SerializeField]
    private GameObject _breath;
    /// <summary>
    /// The _task bean data.
    /// </summary>
    TurnTableTaskBean _taskBeanData;
    /// <summary>
    /// The _task data.
    /// </summary>
    TurnTableTask _taskData;
    /// <summary>
    /// The _turn table identifier.
    /// </summary>
    private int _turnTableId;
    /// <summary>
    /// The _period.
    /// </summary>
    private int _period;
    /// <summary>
    /// The identifier.
    /// </summary>
    private int id = -1;
    /// <summary>
    /// The type.
    /// </summary>
    private int type = 1;//1活动分享；2奖池分享；


    /// <summary>
    /// Sets the item data.
    /// </summary>
    /// <param name="taskData">Task data.</param>
    /// <param name="msg">Message.</param>
    public void SetItemData(TurnTableTask taskData, RES_GetTurnTableInfo msg)
    {
        // All three entry points store the task, its bean and the turntable ids, then redraw. Init
        // needs both task and bean to be non-null.
        _taskData = taskData;
        _taskBeanData = taskData.getTurnTableTaskBean();
        _period = msg.period;
        _turnTableId = msg.id;
        Init();
    }

    /// <summary>
    /// Updates the task item data.
    /// </summary>
    /// <param name="msg">Message.</param>
    public void UpdateTaskItemData(RES_AcceptTurnTableTaskReward msg)
    {
        _taskData = msg.turnTableTask;
        _taskBeanData = msg.turnTableTask.getTurnTableTaskBean();
        _period = msg.period;
        _turnTableId = msg.turnTableId;
        Init();
    }

    /// <summary>
    /// Updates the share task item data.
    /// </summary>
    /// <param name="msg">Message.</param>
    public void UpdateShareTaskItemData(RES_ShareTurnTableActivity msg)
    {
        _taskData = msg.turnTableTask;
        _taskBeanData = msg.turnTableTask.getTurnTableTaskBean();
        _period = msg.period;
        _turnTableId = msg.turnTableId;
        Init();
    }

    /// <summary>
    /// Init this instance.
    /// </summary>
    void Init()
    {
        _titleLabel.text = _taskBeanData.getName();
        _desLabel.text = _taskBeanData.getDesc();
        _integralNumLable.text = _taskBeanData.getRewardAmount().ToString();
        // The slider gets progress divided by goal, so 3 of 5 gives 0.6. The label shows the raw
        // "3/5".
        _slider.value = ((float)_taskData.getProgress() / (float)_taskBeanData.getGoal());
        _ProgressLabel.text = _taskData.getProgress()+"/"+_taskBeanData.getGoal();
        // Completed and unclaimed shows the highlighted background, the get button and the
        // animation. Claimed shows the have button under the mask. Unfinished shows the have
        // button without the mask.
        if (_taskData.isCompleted())//完成了
        {
            if (_taskData.isReceived())//奖励已领取
            {
                SwitchBg(false);
                _getBtn.gameObject.SetActive(false);
                _haveBtn.gameObject.SetActive(true);
                _mask.gameObject.SetActive(true);
                _breath.GetComponent<Animator>().enabled = false;
            }else//未领取
            {
                SwitchBg(true);
                _getBtn.gameObject.SetActive(true);
                _haveBtn.gameObject.SetActive(false);
                _mask.gameObject.SetActive(false);
                _breath.GetComponent<Animator>().enabled = true;
            }
        }else//未完成
        {
            SwitchBg(false);
            _getBtn.gameObject.SetActive(false);
            _haveBtn.gameObject.SetActive(true);
            _mask.gameObject.SetActive(false);
            _breath.GetComponent<Animator>().enabled = false;
        }
    }

    /// <summary>
    /// Switches the background.
    /// </summary>
    private void SwitchBg(bool isse)
    {
        if(_bgitem != null)
        {
            // The background swap is skipped when no sprite is assigned.
            _bgitem.spriteName = isse ? "TaskItem_bg1" : "TaskItem_bg"; ;
        }
    }

    /// <summary>
    /// Raises the get click event.
    /// </summary>
    public void OnGetClick()
    {
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

        // 先判断是否断网
        if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network")) {
            return;
        }

        // A request is sent only for completed, unclaimed tasks, matching when the get button is
        // visible.
        if (_taskData.isCompleted() && !_taskData.isReceived())
        {
            REQ_AcceptTurnTableTaskReward request = new REQ_AcceptTurnTableTaskReward();
            request.nUserNo = LPCommon.instance.user._number;
            request.taskId = _taskBeanData.getId();
            request.turnTableId = _turnTableId;
            request.period = _period;
            NetworkController.instance.HttpAsyncCall(request, true);

        }
    }

    private void OnDestroy()
    {
        id = -1;
        type = 1;
        _getBtn = null;
        _haveBtn = null;
        _slider = null;
        _ProgressLabel = null;
        _titleLabel = null;
        _desLabel = null;
        _integralNumLable = null;
        _mask = null;
        _taskBeanData = null;
        _taskData = null;

        _turnTableId = 0;
        _period = 0;
        _breath = null;

    }
}
