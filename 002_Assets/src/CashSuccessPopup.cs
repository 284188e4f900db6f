/*
 * Popup that puts the text it is given into its description label; here that text is the status
 * string from a withdrawal reply.
 */
using UnityEngine;
using RENVIVIA;

public class CashSuccessPopup : LPCommonPopup {
    public UILabel DescLabel;

    private readonly string DescTxt = "{0}元已提现至微信，请在微信钱包中\n注意查收";

    public void SetPointTx(string str) {
        DescLabel.text = str;
    }
}
