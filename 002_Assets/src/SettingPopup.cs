/*
 * Drives the lobby settings popup. It handles the music, sound-effect and heart-alert toggles,
 * kept in PlayerPrefs as 1/0. It also handles a language sub-view, nickname and avatar editing
 * sent as HTTP requests, and static helpers for shortening names and loading avatars. InitPopup
 * fills labels and toggle states, and the settingState setter swaps between the main view and the
 * language view. A name edit runs through CheckNameLen, IsRepeatName and CheckNameEnd, then a
 * yes/no dialog, then REQ_ModifyUserName. Server results come back through public methods this
 * class never calls itself, such as SetInfoNameTimes, OnReceiveChangeName, OnReceiveChangeIcon and
 * ShowPurchaseInfoPopup.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;

public class SettingPopup : LPCommonPopup {
    /// <summary>
    /// Backing field for settingState. OnSettingCloseButtonClicked reads it directly to choose
    /// between closing the popup and going back to the main view.
    /// </summary>
    private SettingState _settingState;
    public UIButton _BGMOn;
    public UIButton _BGMOff;
    public UIButton _EFFOn;
    public UIButton _EFFOff;
    public UIButton _HeartAlertOn;
    public UIButton _HeartAlertOff;
    public UILabel _clientVersion;
    public UILabel _userNo;
    public GameObject _settingMain;
    public GameObject _couponButton;
    public GameObject _bugButton;
    public GameObject _bindButton;
    public GameObject _swicthUserButton;
    public UISprite _flag;
    public UISprite headIcon;
    public HeadIconPanel headPanel;
    /// <summary>
    /// Objects hidden while the head-icon panel is open: HideMutexObj is passed to headPanel.Show.
    /// They are shown again by HideHeadIconPanel and by OnDisable.
    /// </summary>
    public GameObject[] mutexObjLst;
    public UIInput nameInput;
    public GameObject namePrompt;
    [SerializeField]
    private UITexture _headIconURL;
    [SerializeField]
    private GameObject _iconArrow;
    public GameObject namePutBtn;
    /// <summary>
    /// -1 means no explicit pick, so SendModifyUserImageMsg falls back to LPCommon.HeadID. Both
    /// send methods reset it to -1 after sending.
    /// </summary>
    private int selectedIconIndex = -1;
    /// <summary>
    /// Last nickname-change info from the server. It stays null until SetInfoNameTimes receives a
    /// message, and removeFocus builds a shorter confirmation text while it is null.
    /// </summary>
    private RES_GetModifyNickInfo _nickInfoMsg;
    /// <summary>
    /// True only when the avatar is a built-in sprite (no headUrl). OnChangeHeadClick ignores
    /// clicks while it is false.
    /// </summary>
    private bool _isCanClickIcon;
    public UIGrid grid;


    /// <summary>
    /// Parallel to _languageSelRound and indexed by the integer value of LPLanguage. SelectLanguage
    /// does nothing but log an error if the two lengths differ.
    /// </summary>
    public UISprite[] _languageButtons;
    public GameObject[] _languageSelRound;
    /// <summary>
    /// selectLang is the pending choice and preSelectLang the last committed one. Cancelling the
    /// change dialog copies preSelectLang back into selectLang.
    /// </summary>
    LPLanguage selectLang;
    LPLanguage preSelectLang;

    /// <summary>
    /// Main re-shows the main panel. Language hides it and reloads the button highlights from
    /// PlayerPrefs. Any other value is only stored.
    /// </summary>
    public SettingState settingState {
        get { return _settingState; }
        set {
            _settingState = value;
            if (_settingState == SettingState.Main)
            {
                _settingMain.SetActive(true);
            }
            else if (_settingState == SettingState.Language)
            {
                _settingMain.SetActive(false);
                InitLanguage();
            }
        }
    }

    /// <summary>
    /// Hooks the head panel's icon clicks to OnHeadIconClick before the popup is first shown, so a
    /// pick sends REQ_ModifyUserImage right away.
    /// </summary>
    public override void Awake() {
        base.Awake();

        headPanel.Init();
        headPanel.HeadIconClickHandler = OnHeadIconClick;
        SetMyphoto();
    }

    public override void OnDestroy() {
        base.OnDestroy();

        _BGMOn = null;
        _BGMOff = null;
        _EFFOn = null;
        _EFFOff = null;
        _clientVersion = null;
        _flag = null;
        _userNo = null;
        _nickInfoMsg = null;
    }

    /// <summary>
    /// The version label gets a localized suffix that depends on whether this client's version
    /// equals the lobby info's clientVersion. It is moved left by different amounts to fit each
    /// suffix. With no lobby version, only the raw version is shown at x=27.
    /// </summary>
    void OnEnable() {
        if (_clientVersion && NetworkController.instance) {
            _clientVersion.text = NetworkController.instance._clientVersion;
            if (LPCommon.instance.userStageLobbyInfo.clientVersion != null) {


                if (NetworkController.instance._clientVersion == LPCommon.instance.userStageLobbyInfo.clientVersion) {
                    _clientVersion.text = _clientVersion.text + Localization.Get("lb_zuixinbanben");
                    _clientVersion.transform.localPosition = new Vector3(-40f, -274f, 0f);
                }
                else {
                    _clientVersion.text = _clientVersion.text + Localization.Get("lb_youxinbanben");
                    _clientVersion.transform.localPosition = new Vector3(-50f, -274f, 0f);
                   }
            }
            else {
                _clientVersion.transform.localPosition = new Vector3(27f, -274f, 0f);
            }
        }
        SetMyphoto();
    }

    /// <summary>
    /// Saves prefs and restores the mutex objects. In play mode it also drops the downloaded avatar
    /// texture and cancels any pending download of headUrl into _headIconURL. That cancel is
    /// skipped when there is no URL.
    /// </summary>
    void OnDisable() {
        PlayerPrefs.Save();
        headPanel.Clear();
        ShowMutexObj();

        if (Application.isPlaying) {
            SetDefaultTexture();
            if(string.IsNullOrEmpty(LPCommon.headUrl))
            {
                return ;
            }

            if (DownLoadUrl.instance) {
                DownLoadUrl.instance.CancelDownload(LPCommon.headUrl, _headIconURL);
            }
        }
    }

    /// <summary>
    /// Switch-user needs a bound account and bind needs an unbound one, so the two buttons are
    /// never visible together. Both stay as they are if either reference is missing.
    /// </summary>
    public void UpdateBtnState()
    {
        if(_swicthUserButton == null || _bindButton == null)
        {
            return ;
        }

        _swicthUserButton.SetActive(AbsPlatUtils.instance.GetIsCanSwitchAccount() && AbsPlatUtils.instance.GetHasBound());
        _bindButton.SetActive(AbsPlatUtils.instance.GetIsCanBind() && !AbsPlatUtils.instance.GetHasBound());
    }

    /// <summary>
    /// Must run each time the popup opens. It resets to the main view, requests the rename info and
    /// loads the toggles. It also locks the name field and sets the visibility of the optional
    /// buttons.
    /// </summary>
    public void InitPopup() {
        settingState = SettingState.Main;
        GetNameTimesREQ();
        _userNo.text = Tools.XorUserNo(LPCommon.instance.user._number);
        nameInput.value = LPCommon.Nick;

        // The default of 1 means a first run shows every toggle as on. Convert.ToBoolean treats
        // any nonzero stored value as true.
        bool bValue = Convert.ToBoolean(PlayerPrefs.GetInt("soundEff", 1));
        _EFFOn.gameObject.SetActive(bValue);
        _EFFOff.gameObject.SetActive(!bValue);
        bValue = Convert.ToBoolean(PlayerPrefs.GetInt("soundBGM", 1));
        _BGMOn.gameObject.SetActive(bValue);
        _BGMOff.gameObject.SetActive(!bValue);
        bValue = Convert.ToBoolean(PlayerPrefs.GetInt("heartAlert", 1));
        _HeartAlertOn.gameObject.SetActive(bValue);
        _HeartAlertOff.gameObject.SetActive(!bValue);

        nameInput.enabled = false;
        nameInput.isSelected = false;

        // Both account buttons are hidden first, so they stay hidden when UpdateBtnState returns
        // early.
        _bindButton.SetActive(false);
        _swicthUserButton.SetActive(false);

        UpdateBtnState();

        if (LPCommon.BugOpen) {
            if (_bugButton) {
                _bugButton.SetActive(true);
            }
        }
        else {
            if (_bugButton) {
                _bugButton.SetActive(false);
            }
        }

        if (LPCommon.CDKeyOpen) {
            if (_couponButton) {
                _couponButton.SetActive(true);
            }
        } else {
            if (_couponButton) {
                _couponButton.SetActive(false);
            }
        }

        // Repositions the grid after the bug and coupon buttons have changed visibility.
        if (grid != null) {
            grid.repositionNow = true;
            grid.Reposition();
        }
    }

    /// <summary>
    /// With no headUrl, shows the built-in sprite, allows head changes and shows the arrow only
    /// when the network is reachable. Otherwise it hides the sprite and downloads headUrl into the
    /// texture, passing the user number as a string.
    /// </summary>
    public void SetMyphoto() {
        if (string.IsNullOrEmpty(LPCommon.headUrl)) {
            headIcon.spriteName = LPCommon.GetHeadIDStr(-1);
            headIcon.gameObject.SetActive(true);
            _isCanClickIcon = true;

            _headIconURL.gameObject.SetActive(false);
            if(NetworkProxy.isNetWorkReachable()){
                _iconArrow.SetActive(true);
            }
            else{
                _iconArrow.SetActive(false);
            }
        }
        else {
            _isCanClickIcon = false;
            _iconArrow.SetActive(false);
            headIcon.gameObject.SetActive(false);
            
            _headIconURL.gameObject.SetActive(true);
            DownLoadUrl.instance.Download(_headIconURL, LPCommon.headUrl, LPCommon.instance.user._number.ToString());
        }
    }

    /// <summary>
    /// The handler for the visible Off button turns music on. Each On/Off pair always shows the
    /// current state.
    /// </summary>
    public void OnBGMOffButtonClicked() {
        SetBGM(true);
    }

    public void OnBGMOnButtonClicked() {
        SetBGM(false);
    }

    public void OnEFFOffButtonClicked() {
        SetEFF(true);
    }

    public void OnEFFOnButtonClicked() {
        SetEFF(false);
    }

    /// <summary>
    /// Plays the click sound, swaps the button pair and sets the music volume to DEFAULT_VOLUME or
    /// 0. It stores 1 or 0 under "soundBGM", which InitPopup reads back.
    /// </summary>
    private void SetBGM(bool bOn) {
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        _BGMOn.gameObject.SetActive(bOn);
        _BGMOff.gameObject.SetActive(!bOn);

        Speaker.instance.MusicVolume = bOn ? Speaker.DEFAULT_VOLUME : 0f;
        PlayerPrefs.SetInt("soundBGM", Convert.ToInt32(bOn));
    }

    /// <summary>
    /// Same pattern as SetBGM for effects, stored under "soundEff". The click sound is played
    /// before the new volume is applied.
    /// </summary>
    private void SetEFF(bool bOn) {
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        _EFFOn.gameObject.SetActive(bOn);
        _EFFOff.gameObject.SetActive(!bOn);

        Speaker.instance.EffectVolume = bOn ? Speaker.DEFAULT_VOLUME : 0f;
        PlayerPrefs.SetInt("soundEff", Convert.ToInt32(bOn));

    }

    /// <summary>
    /// Only sends the coin-balance request. The result is displayed through ShowPurchaseInfoPopup.
    /// </summary>
    public void OnPurchaseInfoButtonClicked() {
        Logger.Log("OnPurchaseInfoButtonClicked");
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        
        var req = new REQ_GetCoinBalance();
        req.userNo = LPCommon.instance.user._number;
        NetworkController.instance.HttpAsyncCall(req, true, false, -1, "rest/");
    }

    public void OnNoticeButtonClicked() {
        Logger.Log("OnNoticeButtonClicked");
        HideHeadIconPanel();

        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        if (LobbyUIControl.instance) {
            LobbyUIControl.instance.OnInfoButtonClicked();
        }
    }

	public void OnBingButtonClicked() {
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        // The flag is set before Binding() starts the platform flow.
        LPCommon.IsThirdBindIng = true;
        AbsPlatUtils.instance.Binding();
	}

    public void OnSwicthUserButtonClicked() {

        Debug.Log("OnSwicthUserButtonClicked");
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        AbsPlatUtils.instance.SwitchAccount();

    }

    public void OnHelpButtonClicked() {
        Logger.Log("OnHelpButtonClicked");
        HideHeadIconPanel();

        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
    }

    public void OnCustomerInquiryButtonClicked() {
        Logger.Log("Customer Inquiry Button Clicked");
        HideHeadIconPanel();

        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

        PopupManager.instance.ShowPopup<CustomerInquiryPopup>(null, 0f, false, false);
    }

    public void OnHowToPlayButtonClicked() {
        Logger.Log("OnHowToPlayButtonClicked");
        HideHeadIconPanel();

        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        if (LobbyUIControl.instance) {
            // After the 0.1 s delay, the callback looks up the LevelHelpPopup and adjusts its
            // scroll depth.
            PopupManager.instance.ShowPopup<LevelHelpPopup>(()=>{
                var popup = PopupManager.instance.GetPopup<LevelHelpPopup>();
                popup.ChangeScrollDepth();
            }, 0.1f, false, false);
        }
    }

    public void OnCSButtonClicked() {
        Logger.Log("OnCSButtonClicked");
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
    }

    public void OnLanguageButtonClicked() {
        Logger.Log("OnLanguageButtonClicked");
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

        settingState = SettingState.Language;
    }

    public void ShowPurchaseInfoPopup(RES_GetCoinBalance info)
    {
        var popup = PopupManager.instance.ShowPopup<PurchaseInfoPopup>(null, 0f, false, false);
        popup.SetInfo(info);
    }

    /// <summary>
    /// From the main view this closes the popup. From the language view it plays the close sound
    /// and returns to the main view. Prefs are saved in both cases.
    /// </summary>
    public void OnSettingCloseButtonClicked() {
        Logger.Log("OnSettingCloseButtonClicked(");

        if (_settingState == SettingState.Main) {
            base.OnClosePopupButtonClicked();
        } 
        else {
            Speaker.instance.Play(SoundTags.LB_FX_COMMON_CLOSE);
            settingState = SettingState.Main;
        }
        PlayerPrefs.Save();
    }

    public void InitLanguage() {
        // Defaults to "Chinese". Enum.Parse throws if the stored string is not an LPLanguage name.
        string language = PlayerPrefs.GetString("LPLanguage", "Chinese");
        selectLang = (LPLanguage)System.Enum.Parse(typeof(LPLanguage), language);
        SelectLanguage();
    }

    /// <summary>
    /// Highlights the button whose index equals (int)selectLang: if that value is 2, button 2 gets
    /// set_SelectOn_btn and its round marker, and the rest are turned off. It then commits the
    /// choice to preSelectLang and PlayerPrefs.
    /// </summary>
    void SelectLanguage() {
        if (_languageButtons.Length != _languageSelRound.Length) {
            Logger.LogError("Select Language Error!!!!!");
            return;
        }
        for (int i = 0;i<_languageButtons.Length;i++) {
            if (i == (int)selectLang) {
                _languageButtons[i].spriteName = "set_SelectOn_btn";
                _languageSelRound[i].SetActive(true);
            }
            else {
                _languageButtons[i].spriteName = "set_SelectOff_btn";
                _languageSelRound[i].SetActive(false);
            }
        }
        preSelectLang = selectLang;
        PlayerPrefs.SetString("LPLanguage",selectLang.ToString());
    }

    public void OnSelectLanguageButtonClicked() {
        // Re-picking the current language does nothing. Otherwise, SelectLanguage runs as the
        // confirm callback and the cancel callback restores the previous choice.
        if (selectLang != preSelectLang) 
        {
            if (LobbyUIControl.instance)
            {
                LobbyUIControl.instance.ShowLanguageChangePopup(
                    selectLang,
                    SelectLanguage,
                    () =>
                    {
                        selectLang = preSelectLang;
                    }
                );
            }
        }
    }

    /// <summary>
    /// Each language handler sets the pending language and asks for confirmation. The Taiwan button
    /// maps to LPLanguage.Chinese.
    /// </summary>
    void OnLangJapaneseButtonClicked() {
        Logger.Log("OnLangJapaneseButtonClicked(");

        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

        selectLang = LPLanguage.Japanese;
        OnSelectLanguageButtonClicked();
    }

    void OnLangEnglishButtonClicked() {
        Logger.Log("OnLangEnglishButtonClicked(");

        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

        selectLang = LPLanguage.English;

        OnSelectLanguageButtonClicked();
    }

    void OnLangTaiwanButtonClicked() {
        Logger.Log("OnLangTaiwanButtonClicked(");
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

        selectLang = LPLanguage.Chinese;
        OnSelectLanguageButtonClicked();
    }

    void OnLangThailandButtonClicked() {
        Logger.Log("OnLangThailandButtonClicked(");
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

        selectLang = LPLanguage.Thai;
        OnSelectLanguageButtonClicked();
    }

	void OnLangKoreanButtonClicked() {
		Logger.Log("OnLangKoreanButtonClicked(");
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
		
		selectLang = LPLanguage.Korean;
		OnSelectLanguageButtonClicked();
	}

    public void OnCouponButtonClicked() {

        // When offline, this shows the hint and stops before any sound or popup.
        if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network")) return;

        Logger.Log("OnCouponButtonClicked");
        HideHeadIconPanel();
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

        PopupManager.instance.ShowPopup<CouponInputPopup>(null, 0f, false, false);
    }


    public void OnHeartAlertOffButtonClicked() {
        SetHeartAlert(true);
    }

    public void OnHeartAlertOnButtonClicked() {
        SetHeartAlert(false);
    }

    /// <summary>
    /// Only updates the button pair and the "heartAlert" pref. It changes no volume.
    /// </summary>
    private void SetHeartAlert(bool bOn) {
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        _HeartAlertOn.gameObject.SetActive(bOn);
        _HeartAlertOff.gameObject.SetActive(!bOn);
        PlayerPrefs.SetInt("heartAlert", Convert.ToInt32(bOn));
    }

    public void OnColorBlindnessButtonClicked() {
        Logger.Log("OnColorBlindnessButtonClicked");
        HideHeadIconPanel();

        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        PopupManager.instance.ShowPopup<ColorBlindnessPopup>(null, 0f, false, false).InitPopup();

    }
    public void OnBugButtonClicked() {
        if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network")) return;
        PopupManager.instance.ShowPopup<BugPopup>(null, 0f, false, false).SetInfo();
    }

    /// <summary>
    /// Expects every entry of mutexObjLst to be assigned.
    /// </summary>
    void SetMutexObjVis(bool value) {
        for (int i = 0; i < mutexObjLst.Length; i++) {
            mutexObjLst[i].SetActive(value);
        }
    }

    void ShowMutexObj() {
        SetMutexObjVis(true);
    }

    void HideMutexObj() {
        SetMutexObjVis(false);
    }

    /// <summary>
    /// Needs a network connection and a built-in-sprite avatar. It hides the main view and opens
    /// the head panel, which calls HideMutexObj.
    /// </summary>
    public void OnChangeHeadClick() {

        if (!NetworkProxy.isNetWorkReachable()) {
            LPCommonDialog.ShowOkay(Localization.Get("offline_need_network"));
            return;
        }

        if (!_isCanClickIcon) {
            return;
        }

        _settingMain.SetActive(false);
        headPanel.Show(HideMutexObj);
    }

    /// <summary>
    /// Toggles edit mode. Entering clears the field for fresh input, and leaving puts the current
    /// nickname back.
    /// </summary>
    public void OnChangeNameClick() {
        if (!NetworkProxy.isNetWorkReachable()) {
            LPCommonDialog.ShowOkay(Localization.Get("offline_need_network"));
            return;
        }

        bool isEditable = !nameInput.enabled;
        nameInput.enabled = isEditable;
        nameInput.isSelected = isEditable;
        if (isEditable) {
            nameInput.value = string.Empty;
        } else {
            nameInput.value = LPCommon.Nick;
        }
    }

    /// <summary>
    /// Skipped silently when offline. The reply is expected to arrive through SetInfoNameTimes.
    /// </summary>
    void GetNameTimesREQ() {
        if (!NetworkProxy.isNetWorkReachable()) {
            return;
        }

        var req = new REQ_GetModifyNickInfo();
        req.nUserNo = LPCommon.instance.user._number;
        NetworkController.instance.HttpAsyncCall(req, true, false, -1,"rest/");
    }

    /// <summary>
    /// A null message is ignored and keeps any earlier info. namePrompt is shown only when
    /// modifyTimes is exactly 1.
    /// </summary>
    public void SetInfoNameTimes(RES_GetModifyNickInfo msg)
    {
        if (msg != null)
        {
            _nickInfoMsg = msg;
            if (_nickInfoMsg.modifyTimes == 1)
            {
                namePrompt.SetActive(true);
            }
            else
            {
                namePrompt.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Unlike OnChangeNameClick, this always enters edit mode with an empty field.
    /// </summary>
    public void OnChangeNameClickRepeat() {
        bool isEditable = true;
        nameInput.enabled = isEditable;
        nameInput.isSelected = isEditable;
        nameInput.value = string.Empty;
    }

    void showInputName() {
        if (!LPCommon.HasModify) {
            namePutBtn.SetActive(true);
        }
    }

    /// <summary>
    /// A head-panel pick is sent to the server immediately; there is no confirmation.
    /// </summary>
    public void OnHeadIconClick(int index) {
        selectedIconIndex = index;
        SendModifyUserImageMsg();
    }

    /// <summary>
    /// Applies the accepted name and marks HasModify. It passes !HasModify (now false) to
    /// SetSystemCount, refreshes the rename info and shows a success toast.
    /// </summary>
    public void OnReceiveChangeName() {
        nameInput.value = LPCommon.Nick;
        nameInput.enabled = false;
        nameInput.isSelected = false;
        LPCommon.HasModify = true;
        namePutBtn.SetActive(true);
        LobbyUIControl._instance.SetSystemCount(!LPCommon.HasModify);
        GetNameTimesREQ();
        LPCommonShowItems.instance.SetInfo(Localization.Get("lb_setting_rename_success"));
    }

    /// <summary>
    /// Closes the head panel and refreshes both this sprite and the lobby's HorizontalPhoto, if one
    /// exists.
    /// </summary>
    public void OnReceiveChangeIcon() {
        HideHeadIconPanel();
        headIcon.spriteName = LPCommon.GetHeadIDStr(-1);
        if (LPCommon._myPhoto != null)
        {
            HorizontalPhoto myPhoto = LPCommon._myPhoto.GetComponent<HorizontalPhoto>();
            myPhoto.SetMyHeadIcon(-1);
        }
    }

    public void ReturnOldName() {
        namePutBtn.SetActive(true);
        nameInput.value = LPCommon.Nick;
        nameInput.enabled = false;
        nameInput.isSelected = false;
    }

    /// <summary>
    /// Button handlers call this before opening other popups, so the head panel closes, the mutex
    /// objects return and the main view is visible again.
    /// </summary>
    public void HideHeadIconPanel() {
        headPanel.Hide(null, ShowMutexObj);
        _settingMain.SetActive(true);
    }

    void SendModifyUserNameMsg() {
        var req = new REQ_ModifyUserName();
        req.userNo = LPCommon.instance.user._number;
        // \p{Cs} matches surrogate code units, so characters outside the Basic Multilingual Plane,
        // such as most emoji, are dropped before sending.
        req.name = Regex.Replace(nameInput.value, @"\p{Cs}", string.Empty);
        NetworkController.instance.HttpAsyncCall(req, true, false, -1, "rest/");
        selectedIconIndex = -1;
    }

    void SendModifyUserImageMsg()
    {
        var req = new REQ_ModifyUserImage();
        req.userNo = LPCommon.instance.user._number;
        // The chosen index, or the current HeadID when nothing was picked, is sent as a decimal
        // string in userSpriteUrl.
        req.userSpriteUrl = (selectedIconIndex == -1 ? LPCommon.HeadID : selectedIconIndex).ToString();
        NetworkController.instance.HttpAsyncCall(req, true, false, -1, "rest/");
        selectedIconIndex = -1;
    }

    /// <summary>
    /// Runs on each edit, so the length limit applies while the user is typing.
    /// </summary>
    public void OnNameChange() {
        CheckNameLen();
    }

    /// <summary>
    /// The steps run in order: trim, repeat check, character check. Each failed check shows a
    /// dialog that resets the field and stops here. The confirmation shows the new name and the
    /// absolute modifyCost, with a different text when modifyTimes is 1.
    /// </summary>
    public void removeFocus() {
        CheckNameLen();
        if (IsRepeatName() || CheckNameEnd()) {
            return;
        }
        string changeName = string.Empty;
        if (_nickInfoMsg != null)
        {
            if (_nickInfoMsg.modifyTimes == 1)
            {
                changeName = string.Format(Localization.Get("lb_00035"), nameInput.value, Mathf.Abs(_nickInfoMsg.modifyCost));
            }
            else
            {
                changeName = string.Format(Localization.Get("lb_00035_1"), nameInput.value, Mathf.Abs(_nickInfoMsg.modifyCost));
            }
        }
        else
        {
            changeName = string.Format(Localization.Get("lb_00035"), nameInput.value);

        }

        Logger.Log("txt : " + changeName);
        LPCommonDialog.ShowYesNo(
            changeName,
            delegate { DetermineChangeName(); },
            delegate { CancelNameChange(); },
            "lobby_ok",
            "lobby_cancel",
            0);
    }

    /// <summary>
    /// An empty or unchanged name is treated as a cancel. Only a different, non-empty name is sent.
    /// </summary>
    void DetermineChangeName() {
        if (!string.IsNullOrEmpty(nameInput.value)) {
            Logger.Log("LPCommon.Nick" + LPCommon.Nick + "nameInput : " + nameInput.value);
            if (nameInput.value != LPCommon.Nick) {
                SendModifyUserNameMsg();
            } else {
                Logger.Log("与上次名字相同");
                CancelNameChange();
            }
        } else {
            CancelNameChange();
        }
    }

    /// <summary>
    /// Locks the field again with the current nickname.
    /// </summary>
    void CancelNameChange() {
        nameInput.value = LPCommon.Nick;
        nameInput.enabled = false;
        nameInput.isSelected = false;
        namePutBtn.SetActive(true);
    }

    /// <summary>
    /// Returns true when the name is rejected. A name fails if it contains any surrogate, or if it
    /// is not made entirely of CJK ideographs U+4E00–U+9FA5, underscore, ASCII letters and digits,
    /// Hiragana, Katakana (including phonetic extensions), Hangul compatibility jamo or Hangul
    /// syllables. "ab c" fails on the space, and an empty string fails because of the +.
    /// </summary>
    bool CheckNameEnd() {
        Regex emoji = new Regex(@"\p{Cs}");
        Regex name = new Regex("^[\u4e00-\u9fa5_a-zA-Z0-9\u3040-\u309F\u30A0-\u30FF\u31F0-\u31FF\u3130-\u318F\uAC00-\uD7AF]+$");
        if (emoji.IsMatch(nameInput.value)) {
            LPCommonDialog.ShowOkay(Localization.Get("lb_setting_not_requirements"), () => {
                CancelNameChange();
            });
            return true;
        }
        if (!name.IsMatch(nameInput.value)) {
            LPCommonDialog.ShowOkay(Localization.Get("lb_setting_not_requirements"), () => {
                CancelNameChange();
            });
            return true;
        }
        return false;
    }

    /// <summary>
    /// The comparison is exact and case-sensitive against the current nickname.
    /// </summary>
    bool IsRepeatName() {
        if (nameInput.value.Equals(LPCommon.Nick)) {
            LPCommonDialog.ShowOkay(Localization.Get("lb_setting_rename"), () => {
                CancelNameChange();
            });
            return true;
        }
        return false;
    }

    /// <summary>
    /// Counts characters in U+4E00–U+9FBB as 2 and all others as 1, with a budget of 14. Eight such
    /// ideographs reach 16 at index 7, so only the first 7 are kept. Strings of 7 characters or
    /// fewer are never measured because they cannot exceed 14. Newlines are removed first.
    /// </summary>
    void CheckNameLen() {
        nameInput.value = nameInput.value.Replace("\n", string.Empty);
        string str = nameInput.value;
        if (str.Length > 7) {
            char[] chars = str.ToCharArray();
            int num = 0;
            for (int i = 0; i < chars.Length; i++) {
                if (chars[i] >= 0x4e00 && chars[i] <= 0x9fbb) {
                    num += 2;
                } else {
                    num++;
                }
                if (num > 14) {
                    nameInput.value = str.Substring(0, i);
                    break;
                }
            }
        }
    }

   /// <summary>
   /// Destroys the downloaded texture, including asset data because allowDestroyingAssets is true,
   /// and clears it. It then shows the sprite avatar again while a new download is pending.
   /// </summary>
   public void SetDefaultTexture()
   {
       //把自己的头像设置成默认，等待下载
       
        if (!_headIconURL.mainTexture.IsNullOrDestroyed())
        {
            Texture icon = _headIconURL.mainTexture;
            if (icon)
            {
                DestroyImmediate(icon, true);
                _headIconURL.mainTexture = null;
            }
        }

        if (headIcon)
        {
            headIcon.gameObject.SetActive(true);
        }
   }


   /// <summary>
   /// A null input becomes the localized default name. It uses the same weights as CheckNameLen
   /// with a budget of length*2 and appends "..." when cut. With length 5, "abcdefghijk" passes 10
   /// at index 10 and becomes "abcdefghij...", while "abcdef" (weight 6) comes back unchanged.
   /// </summary>
   public static string CutUotStr(string Str,int length)
   {
		if (Str==null) {
			Str = Localization.Get("lb_default_name");
		}
       string str = Str;
       if (str.Length > length)
       {
           char[] chars = str.ToCharArray();
           int num = 0;
           for (int i = 0; i < chars.Length; i++)
           {
               if (chars[i] >= 0x4e00 && chars[i] <= 0x9fbb)
               {
                   num += 2;
               }
               else
               {
                   num++;
               }
               if (num > length*2)
               {
                   str = str.Substring(0, i) + "...";
                   break;
               }
           }
       }
        return str;
   }
   /// <summary>
   /// A numeric iconUrl is taken as a built-in head ID and shown as a sprite. Anything else is
   /// downloaded into the texture, after cancelling any pending download of the same URL into it. A
   /// null photo or icon is skipped.
   /// </summary>
   public static void DownloadPhoto(UISprite photo, UITexture icon, string iconUrl, long number)
   {
       int headID;
       if (Tools.isNumberic(iconUrl, out headID))
       {
           if (photo != null)
           {
               photo.spriteName = LPCommon.GetHeadIDStr(headID);
               photo.gameObject.SetActive(true);
           }
           if (icon != null)
           {
               icon.gameObject.SetActive(false);
           }
       }
       else
       {
           if (photo != null)
           {
               photo.gameObject.SetActive(false);
           }
           if (icon != null)
           {
               icon.gameObject.SetActive(true);
               DownLoadUrl.instance.CancelDownload(iconUrl, icon);
               DownLoadUrl.instance.Download(icon, iconUrl, number.ToString());
           }
       }
   }

}
