/*
 * Confirmation popup for switching language. InitPopup picks the message and okay-button sprites
 * for the chosen language and stores two callbacks, and the okay and close buttons each run their
 * callback before closing. If InitPopup has not run, both buttons only play their sound and close.
 */
using System;
using UnityEngine;

public class LanguageChangePopup : LPCommonPopup
{
    public UISprite _message;
    public UISprite _okMessage;

    System.Action _okay;
    System.Action _deny;

    public void InitPopup(LPLanguage selectLang, System.Action okay, System.Action deny)
    {
        base.gameObject.transform.localPosition = Vector3.zero;

        // Only these five languages set sprites. Any other value keeps whatever sprites the popup
        // already shows.
        switch (selectLang)
        {
            case LPLanguage.Japanese:
                _message.spriteName = "text_changelanguage_jp";
                _okMessage.spriteName = "text_ok_jp";
                break;

            case LPLanguage.English:
                _message.spriteName = "text_changelanguage_en";
                _okMessage.spriteName = "text_ok_en";
                break;

            case LPLanguage.Chinese:
                _message.spriteName = "text_changelanguage_tw";
                _okMessage.spriteName = "text_ok_tw";
                break;

            case LPLanguage.Thai:
                _message.spriteName = "text_changelanguage_th";
                _okMessage.spriteName = "text_ok_th";
                break;

            case LPLanguage.Korean:
                _message.spriteName = "text_changelanguage_kr";
                _okMessage.spriteName = "text_ok_kr";
                break;
        }

        // Resizes each sprite to the pixel size of its newly chosen image.
        _message.MakePixelPerfect();
        _okMessage.MakePixelPerfect();

        _okay = okay;
        _deny = deny;
    }

    public void OnOkay()
    {
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        if (_okay != null)
        {
            // The callback runs before the popup closes, while the popup is still open.
            _okay();
        }

        OnClosePopupButtonClicked();
    }

    public void OnClose()
    {
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_CLOSE);
        if (_deny != null)
        {
            _deny();
        }

        OnClosePopupButtonClicked();
    }
}
