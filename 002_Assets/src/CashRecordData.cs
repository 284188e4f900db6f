/*
 * Data for one withdrawal record entry.
 */
using UnityEngine;

public class CashRecordData
{
    public int RealMoney;
    public string Time = string.Empty;
    public string StateDesc = string.Empty;
}
