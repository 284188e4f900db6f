/*
 * Lets the player choose a color-blindness mode from the UIToggles in group 1 and saves it under
 * the PlayerPrefs key "ColorBlind". InitPopup turns on the toggle that matches the saved value, or
 * "Normal" when none is saved. OnSelectToggle tracks the active toggle, and OnOkay saves the
 * choice and closes the popup.
 */
using System;
using System.Text;
using UnityEngine;

public class ColorBlindnessPopup : LPCommonPopup
{
    string _type = string.Empty;

    public void InitPopup()
    {
        _type = PlayerPrefs.GetString("ColorBlind");

        if (!string.IsNullOrEmpty(_type))
        {
            SelectToggle(_type);
        }
        else
        {
            SelectToggle("Normal");
        }
    }

    private void SelectToggle(string name)
    {
        foreach (UIToggle toggle in UIToggle.list)
        {
            // Toggles match by the end of their object name, and the first match wins.
            if (toggle.group == 1 && toggle.gameObject.name.EndsWith(name))
            {
                toggle.value = true;
                break;
            }
        }
    }

    private string GetSeletedToggleName(int group)
    {
        UIToggle toggle = UIToggle.GetActiveToggle(group);
        if (toggle == null)
            return string.Empty;

        string name = toggle.gameObject.name;
        // Takes the text after "For" in the toggle's name, so "ToggleForNormal" gives "Normal". If
        // there is no "For", IndexOf returns -1 and only the first two characters are cut off.
        int index = name.IndexOf("For") + 3;
        name = name.Substring(index);

        return name;
    }

    public void OnSelectToggle()
    {
        _type = GetSeletedToggleName(1);
        Logger.Log("OnSelectToggle " + _type);
    }

    public void OnOkay()
    {
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_CLOSE);

        if (!string.IsNullOrEmpty(_type))
        {
            PlayerPrefs.SetString("ColorBlind", GetSeletedToggleName(1));
        }
        else
        {
            PlayerPrefs.SetString("ColorBlind", "Normal");
        }

        OnClosePopupButtonClicked();
    }
}
