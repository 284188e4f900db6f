/*
 * Closes the popup on okay after the close sound, unless a network response is pending.
 */
using UnityEngine;

public class JamesGiftPopup : LPCommonPopup
{
    public void OnOkay()
    {
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_CLOSE);

        if (NetworkController.isWaitingForResponse)
            return;

        OnClosePopupButtonClicked();
    }
}
