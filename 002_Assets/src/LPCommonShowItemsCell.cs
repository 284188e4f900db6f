/*
 * Sets a floating message cell's label, either from a plain string or from a mail reward, choosing
 * a localized text by reward type.
 */
using UnityEngine;

public class LPCommonShowItemsCell : LPUIListItem
{
    public UILabel message;
    public void SetMessage(MailRewardData msg)
    {
        string str = string.Empty;
        // Both time-based free heart rewards use one format key, filled with 1 or 2 hours; the two
        // move buffs use separate keys with no number.
        if (msg.nRewardType == CommonRewardType.CRT_TIMEBASE_FREEHEART_1HOUR)
        {
            str = string.Format(Localization.Get("lb_heart_timebase_equipped"), 1);
        }
        else if (msg.nRewardType == CommonRewardType.CRT_TIMEBASE_FREEHEART_2HOUR)
        {
            str = string.Format(Localization.Get("lb_heart_timebase_equipped"), 2);
        }
        else if (msg.nRewardType == CommonRewardType.CRT_MOVE_BUFF_FREE_1HOUR)
        {
            str = Localization.Get("lb_movebuff_equipped");
        }
        else if (msg.nRewardType == CommonRewardType.CRT_MOVE_BUFF_FREE_2HOUR)
        {
            str = Localization.Get("lb_movebuff_equipped_2h");
        }
        else if (msg.nRewardType == CommonRewardType.CRT_HEART)
        {
            // Example: amount 5 gives the localized text followed by "x5".
            str = Localization.Get("lb_msg_accept_heart") + "x" + msg.nRewardAmount;
        }
        else
        {
            // Every other reward type formats its item name and amount into one generic text.
            str = string.Format(Localization.Get("lb_msg_accept_admin_reward"), ItemUtils.GetItemName(msg.nRewardType), msg.nRewardAmount);
        }
        message.text = str;
    }

    public void SetMessage(string msg)
    {
        message.text = msg;
    }

}
