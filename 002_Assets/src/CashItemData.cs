/*
 * Data for one withdrawal option: ID, amount, and remaining uses.
 */
using UnityEngine;

public class CashItemData
{
    public int ID;
    public int CashPaket;
    public int RemainTimes = 10;
}
