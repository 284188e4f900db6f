/*
 * Shows one shared message popup in one of three layouts: a single OK button, a yes/no pair, or a
 * yes/no pair with a separate tip text. Each static Show method switches the layout GameObjects on
 * the singleton, fills button labels from localization keys, then calls ShowDialog or
 * ShowTipDialog. Those show the popup and store the message and both callbacks in fields, so a
 * second Show before the first is answered replaces the pending callbacks. OnOkay and OnDeny hide
 * the popup before running the stored callback, so a callback that opens the dialog again is not
 * followed by a hide.
 */
using System;
using UnityEngine;

public class LPCommonDialog : LPCommonPopup
{
    /// <summary>
    /// Cached popup reference, filled lazily by the instance getter.
    /// </summary>
    private static LPCommonDialog _instance;
    public UILabel _message;

    public GameObject _okStyle;
    public GameObject _yesnoStyle;
    public GameObject _customButtonStyle;
    public GameObject _longYesNoStyle;
    public GameObject _yesnoTipStyle;
    
    public GameObject _closeBtn;
    public UILabel _tipMsgLabel;
    public UILabel _tipTipLabel;
    public UILabel _yesTipLabel;
    public UILabel _noTipLabel;
    public UILabel _yesLabel;
    public UILabel _noLabel;
    public UILabel _longyesLabel;
    public UILabel _longnoLabel;
    public UILabel _customButtonLabel;
    public UISprite _customButtonImage;
    public BoxCollider _customButtonCollider;
    public GameObject _bg;
    /// <summary>
    /// Callbacks for the current showing; every ShowDialog or ShowTipDialog call overwrites both,
    /// with null where the caller gave none.
    /// </summary>
    private Action _okay;
    private Action _deny;
    /// <summary>
    /// Holds the forceOkay argument, which is true only when the dialog comes from ShowOkay.
    /// </summary>
    private bool _forceOkay;
    private string _msg;

    /// <summary>
    /// Unity's overloaded == also treats a destroyed object as null, so the popup is fetched again
    /// from PopupManager if the cached one was destroyed.
    /// </summary>
    public static LPCommonDialog instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = PopupManager.instance.GetPopup<LPCommonDialog>();	
            }
            
            return _instance;
        }
    }

    public override void Awake()
    {
        // GameObject.Find returns null when no active object matches this path, and every Show
        // method calls SetActive on _bg.
        _bg = GameObject.Find("Popup/bg");

        base.Awake ();
    }

    void Start()
    {
    }

    public static void ShowOkay( string msg, Action okay = null )
    {
        Debug.Log("ShowOkay");
        // Only the OK layout is enabled; _closeBtn is left as it was, and OnDeny checks its state.
        instance._okStyle.SetActive(true);
        instance._yesnoStyle.SetActive(false);
        instance._longYesNoStyle.SetActive(false);
        instance._customButtonStyle.SetActive (false);
        instance._yesnoTipStyle.SetActive(false);
        instance._bg.SetActive(true);

        instance._message.gameObject.SetActive(true);
        
        // No deny callback is passed, and forceOkay is true, which sets ignoreEscape.
        instance.ShowDialog( msg, okay, null, true );
    }

    public static void ShowYesNo( string msg, Action yes, Action no = null, string yesKey = "msg_btn_yes", string noKey = "msg_btn_no", int loginType = 0)
    {
        Debug.Log("ShowYesNo");
        instance._okStyle.SetActive(false);
        instance._yesnoStyle.SetActive(true);
        instance._longYesNoStyle.SetActive(false);
        instance._customButtonStyle.SetActive (false);

        // With the close button hidden, OnDeny's early return still cannot fire because the OK
        // layout is off here.
        instance._closeBtn.SetActive(false);
        instance._bg.SetActive(true);

        instance._message.gameObject.SetActive(true);
        
        instance._yesnoTipStyle.SetActive(false);

        // Applies the given keys to the yes/no labels; callers that pass none get the default
        // keys.
        SetYesNoLebal(yesKey, noKey);

        instance.ShowDialog( msg, yes, no, false );
    }

    public static void SetYesNoLebal( string yesKey = "msg_btn_yes", string noKey = "msg_btn_no" )
    {
        Debug.Log("SetYesNoLebal");
        instance._yesLabel.text = Localization.Get(yesKey);
        instance._noLabel.text = Localization.Get(noKey);
    }

    public static void ShowYesNoTip(string msg, string tip, Action yes, Action no = null, string yesKey = "lobby_ok", string noKey = "lobby_cancel", int loginType = 0)
    {
        Debug.Log("ShowYesNoTip");
        instance._okStyle.SetActive(false);
        instance._yesnoStyle.SetActive(false);
        instance._longYesNoStyle.SetActive (false);
        instance._customButtonStyle.SetActive (false);

        instance._closeBtn.SetActive(false);
        instance._bg.SetActive(true);

        // The tip layout has its own message label, so the shared _message is hidden and
        // ShowTipDialog writes to _tipMsgLabel.
        instance._message.gameObject.SetActive(false);

        instance._yesnoTipStyle.SetActive(true);
        instance._yesTipLabel.text = Localization.Get(yesKey);
        instance._noTipLabel.text = Localization.Get(noKey);

        instance.ShowTipDialog( msg, tip, yes, no, false );
    }

    private void ShowDialog( string msg, Action okay, Action deny, bool forceOkay )
    {
        Debug.Log("ShowDialog");
        // Reports the show event with the popup name and message before the popup is displayed.
        NewbieDotController.Send("popup", "show", GetName(), msg);

        PopupManager.instance.ShowPopup( this, null);

        _msg = msg;
        _okay = okay;
        _deny = deny;
        _message.text = msg;
        _forceOkay = forceOkay;

        // ignoreEscape mirrors forceOkay, so it is true only for the OK-only layout.
        ignoreEscape = forceOkay;
    }

    private void ShowTipDialog( string msg, string tip, Action okay, Action deny, bool forceOkay )
    {
        Debug.Log("ShowTipDialog");
        NewbieDotController.Send("popup", "show", GetName(), msg);

        PopupManager.instance.ShowPopup( this, null);

        _msg = msg;
        _okay = okay;
        _deny = deny;
        _tipMsgLabel.text = msg;
        _tipTipLabel.text = tip;
        _forceOkay = forceOkay;

        ignoreEscape = forceOkay;
    }

    public void OnDeny()
    {
        // In the OK layout with no visible close button there is nothing to deny, so the call
        // returns without sound, hide or _deny; with the close button shown it continues.
        if (_okStyle.activeSelf && !_closeBtn.activeSelf) {
            return;
        }

        NewbieDotController.Send("popup", "touch", GetName(), "no");

        Speaker.instance.Play(SoundTags.LB_FX_COMMON_CLOSE);

        // Hiding comes before the callback, so a callback that shows another dialog keeps it
        // visible.
        PopupManager.instance.HidePopup( this );

        if( _deny != null )
            _deny();
    }
    
    public void OnOkay()
    {
        NewbieDotController.Send("popup", "touch", GetName(), "yes");

        Speaker.instance.Play(SoundTags.LB_FX_COMMON_CLOSE);

        PopupManager.instance.HidePopup(this);

        if( _okay != null )
            _okay();
    }
}
