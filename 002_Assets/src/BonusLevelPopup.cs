/*
 * Shows a bonus reward popup with the amount prefixed by "x", so a reward of 3 shows "x3", and
 * closes it with a sound when OnOkay is pressed.
 */
using System;
using UnityEngine;

public class BonusLevelPopup : LPCommonPopup
{
    public UILabel _reward;

    Action _okay;

    public void InitPopup(int reward, Action next = null)
    {
        if (LobbyUIControl.instance)
        {
            gameObject.SetActive(true);
        }
        gameObject.transform.localPosition = Vector3.zero;
        SetDelegate(next, false);
        _reward.text = "x" + reward.ToString();
    }

    public void OnOkay()
    {
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_CLOSE);
        OnClosePopupButtonClicked();
    }
}
