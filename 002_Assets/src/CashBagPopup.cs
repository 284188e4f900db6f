/*
 * Withdrawal popup: it fills the option items from CashManager, tracks the selected option there
 * and starts account binding once the balance covers the chosen amount.
 */
using UnityEngine;

public class CashBagPopup : LPCommonPopup
{
    public UILabel PointTxt;
    public UILabel CashTxt;
    public CashBagItem[] Items;
    private readonly string CashPointStr = "{0}红包券";
    private readonly string CashStr = "约{0}元";
    private readonly string CashNotEnough = "红包不足！";

    public override void ShowPopup(System.Action completed = null, float completedDelay = 0f, bool needDayRefresh = false, bool ignoreAnim = false)
    {
        base.ShowPopup(completed, completedDelay, needDayRefresh, ignoreAnim);
        this.SetItemInfo();
    }

    /// <summary>
    /// Data entries fill items in order; entries beyond the number of items are ignored. Item 0
    /// ends up selected, and the cash total is shown with two decimals.
    /// </summary>
    public void SetItemInfo()
    {
        CashItemData[] datas = CashManager.Instance.CashDatas;
        if (datas != null)
        {
            int index = 0;
            foreach (CashItemData data in datas)
            {
                if (this.Items != null && this.Items.Length > index)
                {
                    CashBagItem item = this.Items[index];
                    item.SetData(data);
                    this.SelectedItem(0);
                    index++;
                }
            }
        }
        this.PointTxt.text = string.Format(CashPointStr, CashManager.Instance.CashPacket);
        this.CashTxt.text = string.Format(CashStr, CashManager.Instance.Cash.ToString("f2"));
    }

    public void OnEventOpenRecordPopup()
    {
        CashManager.Instance.RequestCashRecord();
    }

    /// <summary>
    /// Checks run in order: network reachable, an option selected, option data present, and enough
    /// packet balance. Only if all of them pass is BindWx called.
    /// </summary>
    public void OnEventCashButtonClicked()
    {
        if (HttpUtils.NoReachable())
        {
            LPCommonDialog.ShowOkay("请链接网络！");
            return;
        }
        if (CashManager.Instance.SelectedItem == null)
        {
            return;
        }
        if (CashManager.Instance.SelectedItem.Data == null)
        {
            return;
        }
        if (CashManager.Instance.CashPacket < CashManager.Instance.SelectedItem.Data.CashPaket)
        {
            LPCommonDialog.ShowOkay(CashNotEnough, () => { });
            return;
        }

        WxLogin.BindWx(); 
    }

    public void OnEventClickItem0()
    {
        this.SelectedItem(0);
    }

    public void OnEventClickItem1()
    {
        this.SelectedItem(1);
    }

    public void OnEventClickItem2()
    {
        this.SelectedItem(2);
    }

    public void OnEventClickItem3()
    {
        this.SelectedItem(3);
    }

    public void OnEventClickItem4()
    {
        this.SelectedItem(4);
    }

    public void OnEventClickItem5()
    {
        this.SelectedItem(5);
    }

    public void OnEventClickItem6()
    {
        this.SelectedItem(6);
    }

    /// <summary>
    /// Marks only the item at index as selected and stores it in CashManager. An index outside the
    /// array unselects every item and leaves the stored selection as it was.
    /// </summary>
    private void SelectedItem(int index)
    {
        for (int i = 0; i < this.Items.Length; i++)
        {
            var item = this.Items[i];
            bool bo = index == i;
            item.Selected(bo);
            if (bo)
            {
                CashManager.Instance.SelectedItem = item;
            }
        }
    }

    /// <summary>
    /// Clears the stored selection so it does not carry over to the next opening.
    /// </summary>
    public override void OnClosePopupButtonClicked()
    {
        base.OnClosePopupButtonClicked();
        CashManager.Instance.SelectedItem = null;
    }
}
