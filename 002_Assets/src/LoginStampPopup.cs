/*
 * Fills the login stamp popup from a server status: each day slot, the bonus slot and an event
 * period label.
 */
using UnityEngine;
using System;
        
public class LoginStampPopup : LPCommonPopup
{
    public LoginStampSlot[] _loginStampSlot;
    public LoginStampSlot _bonusSlot;
    public UILabel _eventPeriod;

    public override void OnDestroy()
    {
        base.OnDestroy();
        for (int i = 0; i < _loginStampSlot.Length;i++)
        {
            _loginStampSlot[i] = null;
        }
        _bonusSlot = null;
        _eventPeriod = null;
    }

    public void InitPopup(RES_LoginStampStatus info)
    {
        bool isNotPast = false;

        // Walks backwards: entries after the last received one are FUTURE, the last received one
        // is TODAY, and all earlier ones are PAST. For example, received flags T,T,F,F give slots
        // 3 and 2 FUTURE, slot 1 TODAY and slot 0 PAST. Entries beyond the slot array are skipped.
        for (int i = (info.stampRewords.Count - 1); i > -1; --i)
        {
            Logger.Log("info.stampRewords i = " + i + " info.stampRewords[i].isReceived = " + info.stampRewords[i].isReceived);

            if (i < _loginStampSlot.Length)
            {

                if (!isNotPast)
                {
                    if (!info.stampRewords[i].isReceived)
                    {
                        _loginStampSlot[i].SetStampSlot(info.stampRewords[i], STAMP_TYPE.FUTURE);
                    }
                    else
                    {
                        isNotPast = true;
                        _loginStampSlot[i].SetStampSlot(info.stampRewords[i], STAMP_TYPE.TODAY);
                    }
                }
                else
                {
                    _loginStampSlot[i].SetStampSlot(info.stampRewords[i], STAMP_TYPE.PAST);
                }
            }
        }

        // bonus
        _bonusSlot.SetStampSlot(info.bonusReward, (info.bonusReward.isReceived) ? STAMP_TYPE.PAST : STAMP_TYPE.FUTURE);

        // period
        System.DateTime utcStart = new System.DateTime(1970, 1, 1, 0, 0, 0, 0).AddHours(TimeUtils.gzHour);

        // Times are milliseconds from the Unix epoch shifted by TimeUtils.gzHour hours, e.g.
        // gzHour 8 and a value of 0 give 01.01 08:00 of 1970.
        System.DateTime st = utcStart.AddMilliseconds(info.beginDate);
        System.DateTime et = utcStart.AddMilliseconds(info.endDate);



        Logger.Log("info.beginDate = " + info.beginDate + " st = " + st);
        Logger.Log("info.beginDate = " + info.endDate + " et = " + et);

        // Shows the start as month.day and the end as month.day hour:minute, joined by "~".
        _eventPeriod.text = st.ToString("MM.dd") + "~" + et.ToString("MM.dd HH:mm");
    }
}
