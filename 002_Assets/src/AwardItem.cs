/*
 * Shows one exchange reward of a turntable. SetInfo stores the reward and the batch ids from the
 * list response and reads the remaining points from TurntableActivityPopup. InitItemInfo then
 * draws the name, stock, icon, cost, discount badge and button state. A click checks the network
 * and the points, then sends an accept request that carries the stored turntable, period, batch
 * and reward ids. UpdateAwardItemData applies the accept response, pushes the new point balance to
 * IntegralExchangePopup and TurntableActivityPopup, and redraws.
 */
using UnityEngine;
using RENVIVIA;
/// <summary>
/// Award item.
/// </summary>
public class AwardItem : MonoBehaviour
{
    #region UI Const
    [SerializeField]
    private UILabel _name_label;//名称
    [SerializeField]
    private UILabel _count_Label;//次数统计
    [SerializeField]
    private UILabel _surplusNum_Label;//剩余
    [SerializeField]
    private UISprite _icon;//图标
    [SerializeField]
    private UIButton _get_btn;//兑换按钮
    [SerializeField]
    private UIButton _noCan_btn;//不可兑换按钮
    /// <summary>
    /// The _consume_ label.
    /// </summary>
    [SerializeField]
    private UILabel _consume_Label;//消耗积分
    /// <summary>
    /// The _mask.
    /// </summary>
    [SerializeField]
    private Transform _mask;
    [SerializeField]
    private UILabel _angle_Label;
    #endregion


    /// <summary>
    /// The _turn table identifier.
    /// 转盘ID
    /// </summary>
    public int _turnTableId;
    /// <summary>
    /// The _period.
    /// 运行时间段
    /// </summary>
    public int _period;
    /// <summary>
    /// The _accept reward identifier.
    /// 接受的奖励返回时的批次ID
    /// </summary>
    public int _acceptRewardId;
    /// <summary>
    /// The _remain amount.
    /// 转盘还剩余积分
    /// </summary>
    public long _remainAmount;
    /// <summary>
    /// The _award item data.
    /// </summary>
    RES_TurnTableMaterialReward _awardItemData = new RES_TurnTableMaterialReward();

    /// <summary>
    /// 按鈕狀態
    /// </summary>
    public enum STATUSBTN
    {
       /// <summary>
       /// Values are matched by cast against getStatus(): 0 not picked up, 1 cannot, 2 can, 3
       /// received; any other number goes to the default branch.
       /// </summary>
       NOTPICKUP,//未领取
       CANNOT,//不能领取
       CAN,//能领取
       HAVERECEIVE//已领取
    }

    /// <summary>
    /// 析构
    /// </summary>
    private void OnDestory()
    {
        _name_label = null;
        _count_Label = null;
        _surplusNum_Label = null;
        _icon = null;
        _get_btn = null;
        _consume_Label = null;
        _noCan_btn = null;
        _mask = null;
        _awardItemData = null;
        _turnTableId = 0;
        _period = 0;
        _acceptRewardId = 0;
        _remainAmount = 0;
        _angle_Label = null;

    }
    /// <summary>
    /// Sets the info.
    /// </summary>
    /// <param name="msg">Message.</param>
    /// <param name="rewardmsg">Reward message.</param>
    public void SetInfo(RES_TurnTableMaterialReward msg, RES_GetAcceptedMaterialRewards rewardmsg)
    {
        _awardItemData = msg;
        // These ids come from the list response, not from the reward, and ExchangeAwardItem sends
        // them back unchanged.
        _turnTableId = rewardmsg.turnTableId;
        _period = rewardmsg.period;
        _acceptRewardId = rewardmsg.acceptRewardId;
        // The balance is copied from the turntable popup, so that popup must exist; later changes
        // there are not seen until SetInfo or UpdateAwardItemData runs again.
        _remainAmount = PopupManager.instance.GetPopup<TurntableActivityPopup>()._remainingIntegral;
        InitItemInfo();
    }

    /// <summary>
    /// Inits the item info.
    /// </summary>
    private void InitItemInfo()
    {
        if(_awardItemData != null)
        {
            _name_label.text = _awardItemData.turnTableMaterialReward.getTurnTableMaterialRewardBean().getName();
            _surplusNum_Label.text = _awardItemData.turnTableMaterialReward.getRemainAmount().ToString();
            _icon.spriteName = "TurntableAwarde_" + _awardItemData.turnTableMaterialReward.getTurnTableMaterialRewardBean().getType();
            // The label's existing text serves as the format template for the limit.
            _count_Label.text = string.Format(_count_Label.text, _awardItemData.turnTableMaterialReward.getTurnTableMaterialRewardBean().getLimit());
            var discount = _awardItemData.turnTableMaterialReward.getTurnTableMaterialRewardBean().getDiscount();
            var consumedAmount = 0;
            // Discount 0 means full price. Otherwise the cost is scaled by discount tenths and
            // truncated: a cost of 95 at discount 7 gives (int)(95*7*0.1) = (int)66.5 = 66.
            if(discount == 0)
            {
                consumedAmount = _awardItemData.turnTableMaterialReward.getTurnTableMaterialRewardBean().getConsumedAmount();
            }else
            {
                consumedAmount = (int)(_awardItemData.turnTableMaterialReward.getTurnTableMaterialRewardBean().getConsumedAmount() * discount * 0.1);
            }
            _consume_Label.text = consumedAmount.ToString();

            _angle_Label.text = discount.ToString();
            // The badge that holds the discount label shows only for discounts 1 to 9; 0 or 10 and
            // above hide it.
            if (discount >= 1 && discount <= 9)
            {
                _angle_Label.transform.parent.gameObject.SetActive(true);
            }else
            {
                _angle_Label.transform.parent.gameObject.SetActive(false);
            }


            // NOTPICKUP and CANNOT look the same: disabled button, no mask. HAVERECEIVE shows the
            // mask over the get button, and unknown values look like CAN.
            switch ((STATUSBTN)_awardItemData.turnTableMaterialReward.getStatus())
            {
                case STATUSBTN.NOTPICKUP://未领取
                    _mask.gameObject.SetActive(false);
                    _get_btn.gameObject.SetActive(false);
                    _noCan_btn.gameObject.SetActive(true);
                    break;
                case STATUSBTN.CANNOT://不能领取

                    _mask.gameObject.SetActive(false);
                    _get_btn.gameObject.SetActive(false);
                    _noCan_btn.gameObject.SetActive(true);
                    break;
                case STATUSBTN.CAN://能领取                   
                    _mask.gameObject.SetActive(false);
                    _get_btn.gameObject.SetActive(true);
                    _noCan_btn.gameObject.SetActive(false);
                    break;
                case STATUSBTN.HAVERECEIVE://已领取                     
                    _mask.gameObject.SetActive(true);
                    _get_btn.gameObject.SetActive(true);
                    _noCan_btn.gameObject.SetActive(false);
                    break;
                default:                   
                    _mask.gameObject.SetActive(false);
                    _get_btn.gameObject.SetActive(true);
                    _noCan_btn.gameObject.SetActive(false);
                    break;
            }

        }
    }

    /// <summary>
    /// Exchanges the award item.
    /// </summary>
    private void ExchangeAwardItem()
    {
        // The request reuses the ids stored by SetInfo or UpdateAwardItemData; the reward id comes
        // from the reward's bean.
        REQ_AcceptMaterialReward request = new REQ_AcceptMaterialReward();
        request.nUserNo = LPCommon.instance.user._number;
        request.turnTableId = _turnTableId;
        request.period = _period;
        request.acceptRewardId = _acceptRewardId;
        request.id = _awardItemData.turnTableMaterialReward.getTurnTableMaterialRewardBean().getId();
        NetworkController.instance.HttpAsyncCall(request, true);
    }

    /// <summary>
    /// Updates the award item data.
    /// </summary>
    /// <param name="msg">Message.</param>
    public void UpdateAwardItemData(RES_AcceptMaterialReward msg)
    {
        _awardItemData = msg.turnTableMaterialReward;
        _turnTableId = msg.turnTableId;
        _period = msg.period;
        // The batch id is taken from the returned reward's bean rather than from the message
        // fields.
        _acceptRewardId = msg.turnTableMaterialReward.turnTableMaterialReward.getTurnTableMaterialRewardBean().getAcceptRewardId();
        // Both popups get the new balance cast to int, and the turntable popup then recomputes
        // through InitTimes; both popups must exist at this point.
        PopupManager.instance.GetPopup<IntegralExchangePopup>().SetRemainAmount((int)msg.remainAmount);

        TurntableActivityPopup activityPop = PopupManager.instance.GetPopup<TurntableActivityPopup>();
        activityPop._remainingIntegral = (int)msg.remainAmount;
        activityPop.InitTimes();

        // The local balance keeps the long value for the next cost check in OnGetBtnClick.
        _remainAmount = msg.remainAmount;
        LobbyUIControl._instance.ShowExchangeAwardInfo(msg);
        InitItemInfo();
    }

    /// <summary>
    /// Raises the get button click event.
    /// </summary>
    public void OnGetBtnClick()
    {
		Logger.Log("OnGetBtnClick ");
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

        // 先判断是否断网
        if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network")) {
            return;
        }

        if (_awardItemData != null)
        {
            // Uses the same cost rule as InitItemInfo. If the stored balance is below the cost, a
            // hint is shown and no request goes out.
            var discount = _awardItemData.turnTableMaterialReward.getTurnTableMaterialRewardBean().getDiscount();
            var consumedAmount = 0;
            if (discount == 0)
            {
                consumedAmount = _awardItemData.turnTableMaterialReward.getTurnTableMaterialRewardBean().getConsumedAmount();
            }
            else
            {
                consumedAmount = (int)(_awardItemData.turnTableMaterialReward.getTurnTableMaterialRewardBean().getConsumedAmount() * discount * 0.1);
            }

            if (_remainAmount < consumedAmount)
            {
                LPCommonShowItems.instance.SetInfo(Localization.Get("lb_err_turn_inte_lack"));
                return;
            }
        }
        
        ExchangeAwardItem();
    }
}
