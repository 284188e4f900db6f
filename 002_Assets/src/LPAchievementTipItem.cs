/*
 * Fills one achievement tip cell with its text, moves it left, holds it there, then moves it back
 * right by the same distance.
 */
using UnityEngine;

public class LPAchievementTipItem : LPUIListItem
{
    [SerializeField]
    private UILabel _message;

    public void SetInfo(string msg)
    {
        gameObject.SetActive(true);
        _message.text = msg;

        float xValue = 1.19f;

        if (UITools.isIphoneX)
        {
            // On iPhone X the move distance is scaled by 1136 over the NGUI root height. For
            // example, a height of 1280 gives 1.19 × 0.8875 ≈ 1.06.
            float magnification = (1136f / UITools.GetNGUIRootManualHeight());
            xValue *= magnification;
        }

        iTween.MoveBy(gameObject, iTween.Hash("x", -xValue, "easeType", "easeInOutExpo", "loopType", "none", "delay", 0.1, "time", 1));
        // Starts at 4 seconds, well after the first move ends at 1.1 seconds, and reverses it.
        iTween.MoveBy(gameObject, iTween.Hash("x", xValue, "easeType", "easeInOutExpo", "loopType", "none", "delay", 4, "time", 1));
    }
}
