/*
 * Shows a mail's message and time in a popup, with special handling for text marked with [copy]
 * tokens. SetData stores the raw message and date string and must come before SetInfo. SetInfo
 * either uses the plain OK layout with the caller's callbacks or the copy/close layout, whose
 * confirm action copies a marked part of the text through CopyLabelController. Show fills the
 * labels, places the second label and the copy button below the first label, and turns scrolling
 * on only when the text is taller than the panel's view. OnOkey and OnDeny close the popup and run
 * the stored callbacks, while OnCopy runs the confirm callback and leaves the popup open.
 */
using UnityEngine;

public class LPMailDialog : LPCommonPopup
{
    public UILabel _message;
    public UILabel _message1;

    public UIScrollView _scrollView;

    public UILabel _dateTime;

    private System.Action _okay;
    private System.Action _deny;

    public GameObject _copycloseStyle;
    public GameObject _okStyle;

    public GameObject copyBtn;

    public UISlider _scrollBar;

    private string msgData;
    private string dtData;
    public static string CopyVaule = "[copy]";

    private string _msg = string.Empty;
    private string _time = string.Empty;

    public void SetData(string msg, string dt)
    {
        msgData = msg;
        dtData = dt;
    }

    public void SetInfo(System.Action okay, System.Action deny)
    {
        if (msgData.Contains(CopyVaule))
        {
            this._msg = msgData;
            string msgStr = msgData.Replace(CopyVaule, string.Empty);
            // In the copy layout the date string is parsed with Convert.ToDateTime and reformatted
            // as year-month-day hours:minutes; the plain layout shows dtData unchanged.
            this._time = string.Format("{0:yyyy-MM-dd HH:mm}", System.Convert.ToDateTime(dtData));

            this._copycloseStyle.SetActive(true);
            this._okStyle.SetActive(false);

            string[] sArray = msgData.Split(new string[] { CopyVaule }, System.StringSplitOptions.RemoveEmptyEntries);

            int mCopyLen = CopyVaule.Length;
            // Counts the markers from the characters removed: "A[copy]B[copy]" has length 14 and
            // "AB" has length 2, so (14 - 2) / 6 = 2.
            int mALen = (msgData.Length - msgStr.Length) / mCopyLen;
            // With fewer than two markers, the plain layout shows the raw text, markers included.
            if (mALen >= 2)
            {
                Logger.Log("[copy] L > = 2"
                         + "[sArray] L == " + sArray.Length
                         + "msg ==> " + msgData);
                // One piece, as in "[copy]code[copy]": the whole text is shown and copied.
                if (sArray.Length == 1)
                {
                    this.Show(msgStr, string.Empty, () =>
                    {
                        CopyLabelController.CopyTextMothed(msgStr);
                    }, () =>
                    {
                        return;
                    });
                }
                else if (sArray.Length == 2)
                {
                    // Adding 6, the marker length, tests whether the text ends with a marker.
                    // "Note [copy]code[copy]" splits into "Note " and "code", shows them joined
                    // and copies "code". "[copy]code[copy] tail" shows "code" in the main label
                    // and " tail" in the second label, and copies "code".
                    if (msgData.LastIndexOf(CopyVaule) + 6 == msgData.Length)
                    {
                        string tempStr = sArray[0] + sArray[1];
                        this.Show(tempStr, string.Empty, () =>
                        {
                            CopyLabelController.CopyTextMothed(sArray[1]);
                        }, () =>
                        {
                            return;
                        });
                    }
                    else
                    {
                        this.Show(sArray[0], sArray[1], () =>
                        {
                            CopyLabelController.CopyTextMothed(sArray[0]);
                        }, () =>
                        {
                            return;
                        });
                    }
                }
                else if (sArray.Length == 3)
                {
                    // Example: "Note [copy]code[copy] tail" shows "Note code" in the main label
                    // and " tail" in the second label, and copies "code".
                    string txt = sArray[1];
                    string temp = sArray[0] + sArray[1];
                    string txt2 = sArray[2];
                    this.Show(temp.Replace(CopyVaule, string.Empty), txt2, () =>
                    {
                        CopyLabelController.CopyTextMothed(txt);
                    }, () =>
                    {
                        return;
                    });
                }

            }
            else
            {
                this._okStyle.SetActive(true);
                this._copycloseStyle.SetActive(false);
                this._msg = msgData;
                this._time = dtData;
                this.Show(msgData, null, okay, deny);
            }
        }
        else
        {
            this._okStyle.SetActive(true);
            this._copycloseStyle.SetActive(false);
            this._msg = msgData;
            this._time = dtData;
            this.Show(msgData, null, okay, deny);
        }
    }

    private void Show(string msg, string msg2, System.Action okay, System.Action deny)
    {
        _okay = okay;
        _deny = deny;

        this.gameObject.SetActive(true);

        _scrollBar.value = 0;
        // Any non-null msg2, including the empty string the copy layouts pass, takes the two-label
        // layout with the copy button; the plain layout passes null.
        if (msg2 != null || msg2 == string.Empty)
        {
            _message1.gameObject.SetActive(true);
            this.copyBtn.SetActive(true);
            this._message.text = msg;
            this._message1.text = msg2;
            // Puts the second label just below the first: x -150, y 100 minus the first label's
            // height.
            this._message1.transform.localPosition = new Vector3(-150, 100 - _message.height, 0.0f);
            // Reparenting makes the button's position relative to the message label: 380 to the
            // right and 21 above that label's bottom edge.
            this.copyBtn.transform.parent = this._message.transform;
            this.copyBtn.transform.localPosition = new Vector3(380, -_message.height + 21, 0f);
        }
        else
        {
            this.copyBtn.SetActive(false);
            _message1.gameObject.SetActive(false);
            this._message.gameObject.SetActive(true);
            this._message.text = msg;
            this._message1.transform.localPosition = new Vector3(-150, 100, 0.0f);
        }
        _dateTime.text = _time;

        float scrollH = _scrollView.GetComponent<UIPanel>().GetViewSize().y;
        // Sums both labels' printed heights, so scrolling stays off when all the text fits the
        // view.
        float mailDialogH = _message.printedSize.y + _message1.printedSize.y;
        if (scrollH > mailDialogH)
        {
            _scrollView.GetComponent<UIScrollView>().enabled = false;
        }
        else
        {
            _scrollView.GetComponent<UIScrollView>().enabled = true;
        }
        // Showing is done by moving the popup to the local origin after it is activated.
        this.gameObject.transform.localPosition = Vector3.zero;
    }

    public void OnDeny()
    {
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_CLOSE);
        this.gameObject.SetActive(false);
        if (_deny != null)
            _deny();
    }

    public void OnOkey()
    {
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_CLOSE);
        this.gameObject.SetActive(false);
        if (_okay != null)
            _okay();
    }

    /// <summary>
    /// In the copy layouts _okay holds the copy action, so copying leaves the dialog open.
    /// </summary>
    public void OnCopy()
    {
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_CLOSE);
        if (_okay != null)
            _okay();
    }
}
