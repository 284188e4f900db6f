/*
 * One selectable withdrawal option that shows its amount and how many times it can still be used.
 */
using UnityEngine;

public class CashBagItem : MonoBehaviour
{
    public UILabel CashTxt1;
    public UILabel CashTxt2;
    public UILabel RemainTxt;
    public GameObject SelectedObj;
    public CashItemData Data;

    private const string REMAIN_TXT = "剩余{0}次";
    private const string CASH_TXT = "{0}元";

    public void SetData(CashItemData data)
    {
        this.Data = data;
        this.SetRemainText(data.RemainTimes);
        // CashPaket is divided by 100 for display. For example, 150 is shown as 1.5.
        this.SetCashText(data.CashPaket / 100f);
    }

    private void SetCashText(float count)
    {
        // Both amount labels get the same formatted text.
        string value = string.Format(CASH_TXT, count);
        this.CashTxt1.text = value;
        this.CashTxt2.text = value;
    }

    private void SetRemainText(int count)
    {
        this.RemainTxt.text = string.Format(REMAIN_TXT, count);
    }

    public void Selected(bool bo)
    {
        this.SelectedObj.SetActive(bo);
    }
}
