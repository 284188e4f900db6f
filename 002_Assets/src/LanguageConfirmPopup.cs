/*
 * Shows a confirmation panel whose text sprites match the chosen language. The OK and deny
 * callbacks given when the panel is shown are forwarded to the buttons, and each is cleared after
 * use before the panel hides.
 */
using UnityEngine;
using System;

public class LanguageConfirmPopup : MonoBehaviour
{

    public UISprite _langText;
    public UISprite _OKText;

    private Action _deny = null;
    private Action _ok = null;

    void Destroy()
    {
        _langText = null;
        _OKText = null;
    }
    public void ShowLanguageConfirmPopup(LPLanguage lang, Action ok = null, Action deny = null)
    {
        _ok = ok;
        _deny = deny;
        this.gameObject.SetActive(true);

        string strLanguageText = "text_start_language_";
        string strOKText = "text_ok_";
        string country = "en";

        // Mapping to the sprite suffix: Japanese gives "jp", Korean "kr", Chinese "tw" and Thai
        // "th". Any other value, English included, keeps "en"; for example, Korean gives
        // "text_ok_kr".
        if (lang == LPLanguage.Japanese)
        {
            country = "jp";
        }
        else if (lang == LPLanguage.Korean)
        {
            country = "kr";
        }
        else if (lang == LPLanguage.Chinese)
        {
            country = "tw";
        }
        else if (lang == LPLanguage.Thai)
        {
            country = "th";
        }

        _langText.spriteName = strLanguageText + country;
        _langText.MakePixelPerfect();

        _OKText.spriteName = strOKText + country;
        _OKText.MakePixelPerfect();
    }

    public void OnOKButtonClicked()
    {
        if (_ok != null)
        {
            _ok();
        }
        // Only _ok is cleared here; _deny keeps its value until the next ShowLanguageConfirmPopup
        // call replaces it.
        _ok = null;
        this.gameObject.SetActive(false);
    }

    public void OnDenyButtonClicked()
    {
        if (_deny != null)
        {
            _deny();
        }
        _deny = null;
        this.gameObject.SetActive(false);
    }

}
