/*
 * Lets the player choose a language. Each language handler stores the choice and calls
 * OnSelectLanguageButtonClicked, which highlights the matching button and opens the confirm popup
 * 0.2 seconds later. Confirming saves the enum name under "LPLanguage", runs the close delegate
 * once and hides the popup after 0.2 seconds. Denying resets the choice to None and redraws the
 * highlights.
 */
using UnityEngine;

public class LanguageSettingPopup : MonoBehaviour
{

    public UISprite[] _languageButtons;

    public GameObject[] _languageSelRound;

    public LanguageConfirmPopup _confirmPopup;

    protected System.Action _closed;

    private LPLanguage selectLang = LPLanguage.None;

    void Start()
    {
        _confirmPopup.gameObject.SetActive(false);
    }
    public void SetDelegate(System.Action closed)
    {
        _closed = closed;
    }

    void SelectLanguage()
    {
        // Both arrays are indexed by (int)selectLang, so they need the same length and the enum's
        // order. If the lengths differ, the method logs and leaves the highlights as they were.
        if (_languageButtons.Length != _languageSelRound.Length)
        {
            Logger.LogError("Select Language Error!!!!!");
            return;
        }

        for (int i = 0; i < _languageButtons.Length; i++)
        {
            // The button at the chosen index gets the "on" sprite and its ring; every other button
            // is turned off.
            if (i == (int)selectLang)
            {
                _languageButtons[i].spriteName = "set_SelectOn_btn";
                _languageSelRound[i].SetActive(true);
            }
            else
            {
                _languageButtons[i].spriteName = "set_SelectOff_btn";
                _languageSelRound[i].SetActive(false);
            }
        }
    }

    void ShowLanguageConfirmPopup()
    {
        _confirmPopup.ShowLanguageConfirmPopup(
            selectLang
            , () =>
            {
                OnCloseButtonClicked();
            }
            , () =>
            {
                selectLang = LPLanguage.None;
                SelectLanguage();
            }
        );
    }

    public void OnSelectLanguageButtonClicked()
    {
        SelectLanguage();
        // Invoke looks the method up by name, so ShowLanguageConfirmPopup must keep that exact
        // name.
        Invoke("ShowLanguageConfirmPopup", 0.2f);
    }

    void OnLangJapaneseButtonClicked()
    {
        Logger.Log("OnLangJapaneseButtonClicked");
        selectLang = LPLanguage.Japanese;
        OnSelectLanguageButtonClicked();
    }

    void OnLangEnglishButtonClicked()
    {
        Logger.Log("OnLangEnglishButtonClicked");
        selectLang = LPLanguage.English;
        OnSelectLanguageButtonClicked();
    }

    void OnLangTaiwanButtonClicked()
    {
        Logger.Log("OnLangTaiwanButtonClicked");
        selectLang = LPLanguage.Chinese;
        OnSelectLanguageButtonClicked();
    }

    void OnLangThailandButtonClicked()
    {
        Logger.Log("OnLangThailandButtonClicked");
        selectLang = LPLanguage.Thai;
        OnSelectLanguageButtonClicked();
    }

    void OnLangKoreanButtonClicked()
    {
        Logger.Log("OnLangKoreanButtonClicked");
        selectLang = LPLanguage.Korean;
        OnSelectLanguageButtonClicked();
    }

    public void OnCloseButtonClicked()
    {
        // Saved before the delegate runs, because Intro's delegate reads "LPLanguage" back from
        // PlayerPrefs.
        PlayerPrefs.SetString("LPLanguage", selectLang.ToString());

        if (_closed != null)
        {
            _closed();
            // Cleared so that a second close does not start loading again.
            _closed = null;
        }
        PlayerPrefs.Save();
        // Invoke by name; HidePopup must keep that name.
        Invoke("HidePopup", 0.2f);
    }

    public void HidePopup()
    {
        this.gameObject.SetActive(false);
    }
}
