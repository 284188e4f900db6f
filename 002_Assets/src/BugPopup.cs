/*
 * Feedback popup that sends a bug report or a suggestion to the server. Submitting disables the
 * input until OnReceiveBug clears it, enables it again and shows the result.
 */
using UnityEngine;
using System.Text.RegularExpressions;


public class BugPopup : LPCommonPopup {
    public UIInput bugInput;
    public UIToggle bugToggle;
    public UIToggle adviceToggle;
    private byte type;

    public void SetInfo()
    {
        bugInput.value = string.Empty;
    }

    /// <summary>
    /// Submission needs a network connection and at least 10 characters. The type is 0 when the bug
    /// toggle is on, and 1 otherwise.
    /// </summary>
    public void OnClickSubmitBtn()
    {
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

        if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
        {
            return;
        }

        if (bugInput.value.Length < 10)
        {
            Logger.Log("short in length");
            LPCommonShowItems.instance.SetInfo(Localization.Get("lb_bug_shortlength"));
            return;
        }

        REQ_Advice reqd = new REQ_Advice();
        reqd.userNo = LPCommon.instance.user._number;
        if (bugToggle.value)
        {
            reqd.type = 0;
        }
        else
        {
            reqd.type = 1;
        }
        // \p{Cs} matches UTF-16 surrogate code units, so characters outside the Basic Multilingual
        // Plane, such as emoji, are removed before sending.
        reqd.data = System.Text.RegularExpressions.Regex.Replace(bugInput.value, @"\p{Cs}", string.Empty);
        NetworkController.instance.HttpAsyncCall(reqd);

        // The input is locked while the request is in flight, which blocks edits and double
        // submits.
        bugInput.enabled = false;
        bugInput.isSelected = false;

        Logger.Log("req advice : type" + reqd.type + "data :" + reqd.data);
    }

    public void OnChangeInputClick()
    {
        bool changeStatus = !bugInput.enabled;
        bugInput.enabled = changeStatus;
        bugInput.isSelected = changeStatus;
    }

    /// <summary>
    /// Error codes other than the three listed show no message. The input is cleared and enabled
    /// again in every case.
    /// </summary>
    public void OnReceiveBug(RES_Advice msg)
    {
        bugInput.value = string.Empty;
        bugInput.enabled = true;
        if (msg.error != 0)
        {
            switch ((LINEPOP2_ERROR_CODE)msg.error)
            {
                case LINEPOP2_ERROR_CODE.ERR_TODAY_ADVICE_MAX_NUM:
                    LPCommonDialog.ShowOkay(Localization.Get("lb_bug_reachlimit"));
                    break;
                case LINEPOP2_ERROR_CODE.ERR_ADVICE_FREQUENT:
                    LPCommonDialog.ShowOkay(Localization.Get("lb_bug_frequent"));
                    break;
                case LINEPOP2_ERROR_CODE.ERR_ADVICE_CLOSE:
                    LPCommonShowItems.instance.SetInfo(Localization.Get("lb_bug_close"));
                    break;
            }
        }
        else
        {
            LPCommonDialog.ShowOkay(Localization.Get("lb_bug_submit_complete"));
        }
    }

    public void SubmitInputBugVaule()
    {

    }

    /// <summary>
    /// Strips surrogate code units on every edit, as the submit path does.
    /// </summary>
    public void OnChange(){
        bugInput.value = System.Text.RegularExpressions.Regex.Replace(bugInput.value, @"\p{Cs}", string.Empty);
    }

    public void OnClickClosePopup()
    {
        OnClosePopupButtonClicked ();
    }

    public void ChangeBugType(){
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

        type = 0;
        Logger.Log("ChangeBugType :" + bugToggle.value);
    }

    public void ChangAdviceType(){
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

        type = 1;
        Logger.Log("ChangAdviceType :" + adviceToggle.value);
    }
}
