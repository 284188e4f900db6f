/*
 * Fills one withdrawal record row with its amount, state text and time.
 */
using UnityEngine;

public class CashRecordItem : MonoBehaviour {
    public UILabel CashLabel;
    public UILabel StateLabel;
    public UILabel TimeLabel;

    private readonly string State_Color1 = "#3D3D3D";
    private readonly string State_Color2 = "#9C6309";

    private readonly string CashInfo = "提现金额：{0}元";

    public void SetData(CashRecordData data) {
        // RealMoney is divided by 100 and shown with two decimals, so 1234 becomes 12.34.
        CashLabel.text = string.Format(CashInfo, (1.0f * data.RealMoney/100).ToString("f2"));
        TimeLabel.text = data.Time;
        StateLabel.text = data.StateDesc;
    }

    public void SetActive(bool bo) {
        gameObject.SetActive(bo);
    }
}
