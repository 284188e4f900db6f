/*
 * List cell that passes its click index to the reward panel's ItemClicked.
 */
using UnityEngine;

public class EveryDayLevelRewardNull : LPUIListItem
{
    public void onClick()
    {
        PopupManager.instance.GetPopup<EveryDayLevelPopup>()._everyDayRewardPanel.ItemClicked(Index);
    }
}
