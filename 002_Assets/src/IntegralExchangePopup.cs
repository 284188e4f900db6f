using System.Collections.Generic;
using UnityEngine;
using RENVIVIA;

/// <summary>
/// Popup listing ITEMCOUNT exchangeable rewards: the _itemMain item plus four copies of
/// _itemCommon.
/// </summary>
public class IntegralExchangePopup : LPCommonPopup
{
    /// <summary>
    /// The _label.
    /// </summary>
    [SerializeField]
    private UILabel _label;
    /// <summary>
    /// The _item main.
    /// </summary>
    [SerializeField]
    private Transform _itemMain;
    /// <summary>
    /// The _item common.
    /// </summary>
    [SerializeField]
    private Transform _itemCommon;
    /// <summary>
    /// The _grid.
    /// </summary>
    [SerializeField]
    private UIGrid _grid;
    /// <summary>
    /// The ITEMCOUNT.
    /// </summary>
    const int ITEMCOUNT = 5;
    /// <summary>
    /// The _award item.
    /// </summary>
    List<AwardItem> _awardItem = new List<AwardItem>();
    /// <summary>
    /// Awake this instance.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        // Items are built in Awake so SetInfo can index them straight away.
        InitAwardItem();
    }

    /// <summary>
    /// Inits the popup.
    /// </summary>
    public void InitPopup()
    {
        REQ_GetAcceptedMaterialRewards request = new REQ_GetAcceptedMaterialRewards();
        request.nUserNo = LPCommon.instance.user._number;
        var activityPop = PopupManager.instance.GetPopup<TurntableActivityPopup>();
        // The request reuses the period, turntable and batch ids held by TurntableActivityPopup.
        request.period = activityPop._period;
        request.turnTableId = activityPop._turnTableId;
        request.acceptRewardId = activityPop._acceptRewardId;

        NetworkController.instance.HttpAsyncCall(request, true);
    }


    /// <summary>
    /// Sets the info.
    /// </summary>
    /// <param name="msg">Message.</param>
    public void SetInfo(RES_GetAcceptedMaterialRewards msg)
    {
        Logger.Log("IntegralExchangePopup  str ");
        SetItemData(msg);
        SetRemainAmount((int)PopupManager.instance.GetPopup<TurntableActivityPopup>()._remainingIntegral);
    }

    /// <summary>
    /// Sets the item data.
    /// </summary>
    /// <param name="msg">Message.</param>
    public void SetItemData( RES_GetAcceptedMaterialRewards msg)
    {

        // turnTableMaterialRewardList must have at least ITEMCOUNT entries. Item i shows entry i.
        for (int i = 0; i < ITEMCOUNT; i++)
        {
            _awardItem[i].SetInfo(msg.turnTableMaterialRewardList[i], msg);
            _awardItem[i].gameObject.SetActive(true);
        }
        _grid.Reposition();
    }

    /// <summary>
    /// Sets the remain amount.
    /// </summary>
    /// <param name="amount">Amount.</param>
    public void SetRemainAmount(int amount)
    {
        _label.text = amount.ToString();
    }

    /// <summary>
    /// Updates the item data.
    /// </summary>
    /// <param name="msg">Message.</param>
    public void UpdateItemData(RES_AcceptMaterialReward msg)
    {
        if(msg != null)
        {
            int id = msg.turnTableMaterialReward.turnTableMaterialReward.getTurnTableMaterialRewardBean().getId();
            // Reward ids map to slots one below them, so id 3 updates _awardItem[2].
            _awardItem[id -1].UpdateAwardItemData(msg);
        }
    }

    /// <summary>
    /// Inits the award item.
    /// </summary>
    void InitAwardItem()
    {
        if (_awardItem == null)
        {
            _awardItem = new List<AwardItem>();
        }

        _awardItem.Clear();
        // _itemMain stays first in the list and is hidden until data arrives. Together with the
        // four copies (awardItem_0 to awardItem_3), this gives ITEMCOUNT items.
        _awardItem.Add(_itemMain.GetComponent<AwardItem>());
        _itemMain.gameObject.SetActive(false);
        for (int i = 0; i < 4; i++)
        {
            GameObject awardItem = NGUITools.AddChild(_grid.gameObject, _itemCommon.gameObject);
            awardItem.name = "awardItem_" + i;
            awardItem.SetActive(false);
            _awardItem.Add(awardItem.transform.GetComponent<AwardItem>());
        }
        _grid.Reposition();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        _label = null;
        _itemMain = null;
        _itemCommon = null;
        _grid = null;
        if(_awardItem != null)
        {
            _awardItem.Clear();
        }      
    }
}
