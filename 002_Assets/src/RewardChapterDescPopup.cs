/*
 * Popup whose only behavior is filling its label with the localized reward chapter description on
 * Start.
 */
using UnityEngine;

public class RewardChapterDescPopup : LPCommonPopup
{
    public UILabel label;

    void Start()
    {
        label.text = Localization.Get("lb_rewardchapter_desc");
    }
}
