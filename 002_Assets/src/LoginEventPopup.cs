/*
 * Shows a login event message on top of LPCommonPopup. Its OK button either closes the popup
 * directly with its own scale effect or, when no attendance event exists, queues the next startup
 * popup check and closes through the normal close path.
 */
using UnityEngine;
using System;

public class LoginEventPopup : LPCommonPopup
{
    public UILabel _message;
    public GameObject _loginEvtTitle;
    public GameObject _attentEvtTitle;

    public override void OnDestroy()
    {
        base.OnDestroy();
        _message = null;
        _loginEvtTitle = null;
        _attentEvtTitle = null;
    }

    /// <summary>
    /// Activates and centres the object directly rather than through ShowPopup, always shows the
    /// attendance title, and adds next to the close delegate.
    /// </summary>
    public void InitPopup(string msg, System.Action next, LOGIN_EVT type)
    {
        gameObject.SetActive(true);
        gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);

        _loginEvtTitle.SetActive(false);
        _attentEvtTitle.SetActive(true);

        SetDelegate(next);
        _message.text = msg;
    }
    public void OnOkay()
    {
        if (LPCommon.instance.attendEvent != null)
        {
            // Closes only once per activation, using the inherited close flag.
            if (!gameObject.activeSelf || close) return;
            Speaker.instance.Play(SoundTags.LB_FX_COMMON_CLOSE);

            close = true;

            if (_scaleEff)
            {
                // Squeezes to 0.98 over 0.1 s, then shrinks to zero over 0.35 s, then deactivates,
                // unregisters and runs the delegate.
                AnimateScale.Do(_popup, EZAnimation.ANIM_MODE.FromTo, Vector3.one, new Vector3(0.98f, 0.98f, 0.98f), EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.SpringIn), 0.1f, 0f, null,
                    delegate (EZAnimation anim)
                    {
                        AnimateScale.Do(_popup, EZAnimation.ANIM_MODE.FromTo, _popup.transform.localScale, new Vector3(0f, 0f, 0f), EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.CircEaseOut), 0.35f, 0f, null,
                            delegate (EZAnimation anim2)
                            {
                                // Close action
                                gameObject.SetActive(false);
                                PopupManager.instance.RemoveEnablePopup(this);
                                DoDelegate();            // delegate
                            }
                        );
                    }
                );
            }
            else
            {
                // Close action
                gameObject.SetActive(false);
                PopupManager.instance.RemoveEnablePopup(this);
                DoDelegate();            // delegate
            }

        }
        else
        {
            // Adds the check to the close delegate so it runs after the ordinary close finishes.
            SetDelegate(() => { LPCommon.instance.CheckNextPopupOnStart(); });
            OnClosePopupButtonClicked();
        }

    }
}
