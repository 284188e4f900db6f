/*
 * Level-pass popup that grants a cash packet either directly or after a rewarded ad, then switches
 * from the ad panel to the result panel.
 */
using UnityEngine;

public class CashLevelPassPopup : LPCommonPopup
{
    public GameObject LevelResultObj;
    public GameObject LevelPassAdObj;
    public GameObject AdBtnObj;
    public GameObject NormalBtnObj;
    private bool hasAD;

    public void OnEventOKButtonClicked()
    {
        // With an ad, the packet is requested only when the ad reports success. The panel switch
        // happens either way.
        if (hasAD)
        {
            ADManager.PlayReward((bool result) =>
            {
                if (result)
                {
                    CashManager.Instance.RequestCashPacket();
                    this.OnEventCloseAdPopup();
                }
                else
                {
                    this.OnEventCloseAdPopup();
                }
            }, "1");
        }
        else
        {
            CashManager.Instance.RequestCashPacket();
            this.OnEventCloseAdPopup();
        }
    }

    public void OnEventCloseAdPopup()
    {
        this.LevelPassAdObj.SetActive(false);
        this.LevelResultObj.SetActive(true);
    }

    /// <summary>
    /// Shows the ad button or the normal button, never both.
    /// </summary>
    public void SetCashInfo(bool hasAD)
    {
        this.hasAD = hasAD;
        this.NormalBtnObj.SetActive(!hasAD);
        this.AdBtnObj.SetActive(hasAD);
    }
}
