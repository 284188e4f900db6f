/*
 * Shows a text description in a popup. OnOkay plays the close sound, then closes only when no
 * network response is pending; otherwise the click is ignored.
 */
using UnityEngine;

public class WeeklyMissionInfoPopup : LPCommonPopup
{
    public UILabel _descLabel;

    public override void OnDestroy()
    {
        base.OnDestroy();

        _descLabel = null;
    }

    public void SetInfo(string text)
    {
        _descLabel.text = text;
    }

    public void OnOkay()
    {
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_CLOSE);

        if (NetworkController.isWaitingForResponse) {
            return;
        }

        OnClosePopupButtonClicked();
    }
}
