/*
 * Drives the login and loading screen. Start either resets the popup root for login or sets the
 * verifying state. StartLoad adds the Common scene, and the login paths (WxLogin, GuestLogin,
 * SetUserName) load the stored user, merge server data and ask LPPopupController for online or
 * offline verification. Resource download runs from startDownLoad through DownloadRes into
 * LPDownload, whose completion, progress and failure callbacks update the bar, retry or finish
 * setup. LoadLobbyScene waits for the lobby and the network, then starts the first tutorial level
 * or fades out and destroys this object. Progress is shared with other objects through
 * LPCommon.loadingState and LPCommon's scene fields.
 */
using System.Collections;
using UnityEngine;
using System.IO;
using UnityEngine.SceneManagement;
using System;
using RENVIVIA;

public class Intro : MonoBehaviour
{
    /// <summary>
    /// Chooses how DownloadLoader maps LPDownload progress onto the bar: SCRIPTS fills 0 to 0.3 and
    /// RES fills 0.3 to 1.0. With NONE the bar value is left unchanged.
    /// </summary>
    public enum DownloadStep
    {
        NONE,
        SCRIPTS,
        RES
    }
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so Intro.instance is null outside this object's
    /// lifetime.
    /// </summary>
    private static Intro _instance = null;
    public UISprite _verifying;
    public UISprite _connectingServer;
    public UISprite _download;
    public UISprite _loadingData;
    public GameObject _startButton;
    public GameObject _loadingBG;
    public UISlider _progress;
    public UILabel _progressLabel;

    public UIFont uiFont;
    public GameObject inputObj;
    private UIInput nameInput;
    /// <summary>
    /// True while the name field shows the placeholder inputValue rather than typed text; Update
    /// switches it.
    /// </summary>
    private bool isInitialState = true;
    private string inputValue = "请输入名字";
    public Camera camera;
    public GameObject Anchor;
    public GameObject copyrightImg;
    public GameObject _wxButton;
    public GameObject _guestButton;

    public DownloadStep downloadStep = DownloadStep.NONE;
    private string mDownloadBaseUrl;
    private string _strMulName = "intro.mul";
    private string _strDownloadAddress = string.Empty;
    private string _strDownloadUris = string.Empty;
    private string _shareImageAddress = null;
    /// <summary>
    /// Base names of the share images. Each becomes name_version.jpg, both under
    /// /AssetBundles/share/ in the download URL and in the temporary cache folder.
    /// </summary>
    private string[] _shareImageName = { "WechatShareMain", "WechatShareMain1" };
    /// <summary>
    /// Filled by DownloadShareImage with one cache path per entry of _shareImageName, so both
    /// arrays must have the same length.
    /// </summary>
    public static string[] _shareImagePath = new string[2];
    private int _strDownloadPort;
    public DateTime _startDownloadMul = new DateTime();
    private Action<string> _shareResult = null;
    /// <summary>
    /// _downCount counts DownloadFailer calls and _ShareImgCount counts share-image retries.
    /// Neither is reset, so both limits apply over this object's whole lifetime.
    /// </summary>
    private int _iConnectCount = 0;
    private int _downCount = 0;
    private int _ShareImgCount = 0;
    /// <summary>
    /// Numeric forms of dotted versions with the dots removed, set by UpdateVersion; for example
    /// "1.2.3" becomes 123.
    /// </summary>
    private int _loaclVersion = 0;
    private int _serVersion = 0;
    /// <summary>
    /// Last response passed to startDownLoad. DownloadResources reuses it on retry instead of
    /// requesting a new URL.
    /// </summary>
    private RES_GetConnectedUrl_V236 _resVerStatus = null;
    private string _version = null;

    public static Intro instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        // Assigned first so that other objects' Start methods can already use Intro.instance.
        _instance = this;
        setCamera();
        StartCoroutine(RequestCharactersInTexture());

        // Update reads nameInput every frame, so inputObj needs a child "inputfield" with a
        // UIInput.
        nameInput = inputObj.transform.Find("inputfield").GetComponent<UIInput>();
        TutorialManager tutorialManager = TutorialManager.instance;
        _startButton.SetActive(false);
        Input.multiTouchEnabled = false;

        _strDownloadAddress = Application.streamingAssetsPath;
        // A nonzero stored user id means an earlier login, so both login choice buttons are
        // hidden.
        if (LocalStorage.instance.getLastUserId() != 0)
        {
            _wxButton.SetActive(false);
            _guestButton.SetActive(false);
        }
        AndroidJavaObject javaClass = new AndroidJavaClass("com.milemex.haoyun.ADManager");
        javaClass.CallStatic("SetUserId", SystemInfo.deviceUniqueIdentifier);
		WudiSdk.Init ();
		}

    public void WxLogin () {
        AndroidJavaObject javaClass = new AndroidJavaClass("com.milemex.haoyun.WxManager");
        // If the Java check returns false, an OK dialog is shown and the login call is skipped.
        bool bInstalled = javaClass.CallStatic<bool>("isWeixinAvilible");
        if (!bInstalled)
        {
            LPCommonDialog.ShowOkay("没有安装微信", null);
            return;
        }
        javaClass.CallStatic("WxLogin");
    }
    public void GuestLogin () {
        // The guest id is the string hash of the device identifier. A hash of 0 would make
        // SetUserName return before logging in.
        LocalStorage.instance.saveLastUserId(SystemInfo.deviceUniqueIdentifier.GetHashCode());
        Intro.instance.SetUserName();
    }
    public IEnumerator offlineLogin()
    {
        // Acts only when the network is unreachable: it waits 1 second and then starts offline
        // verification. Otherwise the coroutine ends without doing anything.
        if (!NetworkProxy.isNetWorkReachable())
        {
            Debug.Log("start offlineLogin");
            yield return new WaitForSeconds(1f);
            LPPopupController.instance.RequestUserVerify_new();
        }
    }
    public void setCamera()
    {
		Anchor.transform.localScale = new Vector3(1f, 1f, 1f);
    }

    IEnumerator RequestCharactersInTexture()
    {
        yield return null;
    }

    void Start()
    {
        // An existing object named UI_Popup leads straight to the login reset. Otherwise a stored
        // "Japanese" preference switches the loading sprites to "jp", and the state becomes
        // VERIFYING.
        if (GameObject.Find("UI_Popup"))
        {
            ShowLoginButton();
        }
        else
        {
            string strLanguage = PlayerPrefs.GetString("LPLanguage", string.Empty);
            if (strLanguage == SystemLanguage.Japanese.ToString())
            {
                SetLoadingMessage("jp");
            }
            LPCommon.loadingState = LOADING_STATE.VERIFYING;
        }
    }

    void Update()
    {
        // Placeholder handling: selecting the field while it shows the placeholder clears it, and
        // leaving it unselected and empty puts the placeholder back.
        if (isInitialState && nameInput.isSelected)
        {
            isInitialState = false;
            nameInput.value = string.Empty;
        }
        if (!isInitialState && !nameInput.isSelected && nameInput.value == string.Empty)
        {
            isInitialState = true;
            nameInput.value = inputValue;
        }
    }

    // 初始化界面
    public void InitLoginScene()
    {
        // With strLanguage fixed to "Chinese", the else branch runs. "Chinese" does not equal
        // "Japanese", so country stays "en" before StartLoad starts.
        string strLanguage = "Chinese";
        string country = "en";
        if (strLanguage == string.Empty)
        {
            if (Application.systemLanguage == SystemLanguage.Japanese)
            {
                country = "jp";
            }
            SetLoadingMessage(country);
            ShowLanguageSettingPopup();
        }
        else
        {
            if (strLanguage == SystemLanguage.Japanese.ToString())
            {
                country = "jp";
            }
            SetLoadingMessage(country);
            StartCoroutine(StartLoad());
        }
    }

    // 设置加载信息
    private void SetLoadingMessage(string country)
    {
        // Each sprite name is a prefix plus the country code; for example, "jp" gives
        // "text_verifying_jp". The atlas needs every prefix for each code passed in.
        string strVerifying = "text_verifying_";
        string strConnServ = "text_connectingserver_";
        string strLoadingData = "text_loadingdata_";
        string strLoadingMapFile = "text_loadingmapfile_";
        _verifying.spriteName = strVerifying + country;
        _verifying.MakePixelPerfect();
        _connectingServer.spriteName = strConnServ + country;
        _connectingServer.MakePixelPerfect();
        _loadingData.spriteName = strLoadingData + country;
        _loadingData.MakePixelPerfect();
        _download.spriteName = strLoadingMapFile + country; 
        _download.MakePixelPerfect();
    }

    // Shut down resources.
    void OnDestroy()
    {
        // Drops the UI references and the static instance, then unloads assets that are no longer
        // referenced and forces a collection.
        _verifying = null;
        _connectingServer = null;
        _loadingData = null;
        _download = null;
        _startButton = null;
        _loadingBG = null;
        _progress = null;
        _progressLabel = null;
        _instance = null;
        isInitialState = true;

        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    // 显示语言设置弹出窗
    private void ShowLanguageSettingPopup()
    {
        LPCommon.loadingState = LOADING_STATE.VERIFYING;
        // If the prefab is missing or fails to instantiate, the method logs and returns without
        // StartLoad, so loading does not continue.
        UnityEngine.Object prefab = Resources.Load("Prefabs/Popup/LanguageSettingPopup");
        if (prefab == null)
        {
            Logger.Log("File is not found. : Prefabs/Popup/LanguageSettingPopup");
            return;
        }
        GameObject go = Instantiate(prefab) as GameObject;
        if (go == null)
        {
            Logger.Log("Instantiating a prefab is failed. : " + prefab.name);
            prefab = null;
            return;
        }
        go.name = prefab.name;
        go.transform.parent = this.gameObject.transform;
        go.transform.localScale = Vector3.one;
        LanguageSettingPopup popup = go.GetComponent<LanguageSettingPopup>();
        // Runs when the popup's close handler fires, after it has saved "LPLanguage". Only
        // "Japanese" gives "jp"; every other value gives "en".
        popup.SetDelegate(() =>
        {
            string strLanguage = PlayerPrefs.GetString("LPLanguage", string.Empty);
            string country = "en";
            if (strLanguage == SystemLanguage.Japanese.ToString())
            {
                country = "jp";
            }
            SetLoadingMessage(country);
            StartCoroutine(StartLoad());
        });
    }

    public IEnumerator SetLoadingState()
    {
        _loadingData.gameObject.SetActive(false);
        _connectingServer.gameObject.SetActive(false);
        _verifying.gameObject.SetActive(false);
        _download.gameObject.SetActive(false);
        yield return null;
    }

    public void ShowLoginButton()
    {
        // Sets the state to NONE and resets the popup root so the login choice can be shown.
        LPCommon.loadingState = LOADING_STATE.NONE;
        if (LPPopupController.instance)
        {
            LPPopupController.instance.ResetRoot(true);
        }
    }

    public void OnLoginButtonClicked()
    {
        LPCommon.loadingState = LOADING_STATE.VERIFYING;
        StartCoroutine(Reentrant());
    }

    /// <summary>
    /// Adds the lobby scene only when no UI_HLobby object exists. Unity finishes a LoadScene call
    /// in the next frame, so the one-frame yield comes before the scene bookkeeping.
    /// </summary>
    public IEnumerator Reentrant()
    {
        // 确保Lobby场景处于加载状态
        if (!GameObject.Find("UI_HLobby"))
        {
            LPCommon._loadingScene = true;
            LPCommon._nextScene = "NewLobby";
            SceneManager.LoadScene("NewLobby", LoadSceneMode.Additive);
            yield return null;
            // Shifts the scene record: the current scene becomes previous and the loaded scene
            // becomes current. _loadingScene stays true across the wait.
            LPCommon._preScene = LPCommon._curScene;
            LPCommon._curScene = LPCommon._nextScene;
            Debug.Log("_curScene:" + LPCommon._curScene);
            LPCommon._loadingScene = false;
        }

        if (LPPopupController.instance)
        {
            LPPopupController.instance.RequestUserVerify();
        }
    }

    public void SetUserName (GameObject btn = null,  string openid = "")
    {
        UIInput input = inputObj.transform.Find("inputfield").GetComponent<UIInput>();
        // Overwrites the field with the device identifier and stores it URL-escaped as PlayerName,
        // whatever the user typed.
        input.value = SystemInfo.deviceUniqueIdentifier;
        PlayerPrefs.SetString("PlayerName", WWW.EscapeURL(input.value));
        LPCommon.loadingState = LOADING_STATE.VERIFYING;
        long nUserNo = LocalStorage.instance.getLastUserId();
        // With no saved user id, the method returns after only setting VERIFYING; no loading
        // indicator is shown.
        if (nUserNo == 0)
        {
            return;
        }

        LPLoading.ShowLoaing();
        try
        {
            // The finally block hides the indicator as soon as GetUserDataFromServer returns. The
            // catch covers exceptions thrown before then, including from the callback only if it
            // runs synchronously.
            Debug.Log("SetUserName");
            LocalStorage.instance.LoadUserConfig(nUserNo);
            SyncUserDataHandler.Instance.GetUserDataFromServer((strUserData) =>
            {
                Debug.Log("GetUserDataFromServer");
                // Server data is used only when it is longer than 100 characters. Local data is
                // replaced only when ServerMapStage exceeds the number of local mapStage keys; for
                // example, 12 against 10 keys syncs the data and reloads the config.
                if (!string.IsNullOrEmpty(strUserData) && strUserData.Length > 100)
                {
                    Debug.Log("GetUserDataFromServer:"+ strUserData);
                    LocalStorage.instance._userFile.updateServerData(strUserData);
                    // 更新本地数据
                    if (LocalStorage.instance._userFile.ServerMapStage > LocalStorage.instance._userFile.mapStage.Keys.Count)
                    {
                        Debug.Log("GetUserDataFromServer:更新本地数据");
                        LocalStorage.instance._userFile.SyncServerData(strUserData);
                        LocalStorage.instance.LoadUserConfig(nUserNo);
                    }
                }
                if (LPPopupController.instance)
                                {
                                    // Reachability chooses online or offline verification and
                                    // records the choice in IsOfflineLogin.
                                    if (NetworkProxy.isNetWorkReachable ())
                                    {
                                        LPCommon.IsOfflineLogin = false;
                                        LPPopupController.instance.RequestUserVerify();
                                    }
                                    else
                                    {
                                        LPCommon.IsOfflineLogin = true;
                                        LPPopupController.instance.RequestUserVerify_new();
                                    }
                                }
                WudiSdk.login();
            }, openid);
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
        }
        finally
        {
            LPLoading.HideLoading();
        }
    }

    public IEnumerator StartLoad()
    {
        // Same pattern as Reentrant, but for the Common scene. After the one-frame wait the popup
        // root is reset, the scene record is shifted and login synchronisation is enabled.
        LPCommon.loadingState = LOADING_STATE.VERIFYING;
        LPCommon._loadingScene = true;
        LPCommon._nextScene = "Common";
        SceneManager.LoadScene("Common", LoadSceneMode.Additive);
        yield return null;
        if (LPPopupController.instance)
        {
            LPPopupController.instance.ResetRoot(true);
        }
        LPCommon._preScene = LPCommon._curScene;
        LPCommon._curScene = LPCommon._nextScene;
        LPCommon._loadingScene = false;
        LPRefreshController.instance.isLoginSynchronize = true;
    }

    // 加载大厅场景
    public IEnumerator LoadLobbyScene()
    {
        Logger.Log("LoadLobbyScene");

        // Each wait loop yields one frame per pass and has no timeout. Lobby activation must
        // report isAllReady, and no response may be pending, before game data sync is requested.
        LPCommon.loadingState = LOADING_STATE.LOADINGDATA;
        LPCommon._firstConnect = true;
        Logger.Log("LoadLobbyScene -- 1");

        if (NewLobbyControl.instance)
        {
            Logger.Log("GameObject.Find(UI_HLobby)");
            NewLobbyControl.instance.NewLobbyActivate();
            while(!NewLobbyControl.instance.isAllReady)
            {
                yield return null;
            }
        }
        Logger.Log("LoadLobbyScene -- 2");

        if (LPPopupController.instance)
        {
            while (NetworkController.isWaitingForResponse)
            {
                yield return null;
            }
            LPPopupController.instance.RequestGameDataSync();
        }
        Logger.Log("LoadLobbyScene -- 3");

        Logger.Log("ScreenFade.Fade >>> 1!!!");

        int clickLevel = LPCommon.instance.clickedLevel;
        int lstLevel = LPCommon.instance.lastLevel;
        // The tutorial branch runs only when the last level is 1 and at least one heart remains.
        // Otherwise in-game escape is disabled, the screen fades to black over 0.4 seconds and
        // SelfDestruction runs.
        if (lstLevel == 1 && LPCommon.instance.heartCount > 0)
        {
            LPCommon.instance.clickedLevel = 1;
            LPCommon.instance.StartTutorialLevel1();
			NetworkController.instance.isEnableInGameEscape = true;
        }
        else
        {
            NetworkController.instance.isEnableInGameEscape = false;
            ScreenFade.Fade(Color.black, 0, 1, 0.4f, 0, false, SelfDestruction);
        }
    }

    // 关闭新登录界面
    public void SelfDestruction()
    {
        // Fades back in over 0.8 seconds. The object is destroyed right away, not after the fade,
        // so the fade callback touches only NetworkController, which re-enables escape.
        ScreenFade.Fade(Color.black, 1, 0, 0.8f, 0, false, delegate ()
        {
            NetworkController.instance.isEnableInGameEscape = true;
        });
        if (this.gameObject != null)
        {
            Destroy(this.gameObject);
        }
    }
    public void DownloadResources()
    {
        // Retry path: a cached response restarts the download directly; otherwise a new URL is
        // requested from the popup controller.
        if (_resVerStatus != null)
        {
            startDownLoad(this._resVerStatus);
        }
        else
        {
            LPPopupController.instance.RequestNewUrl();
        }
    }
    // 开始下载
    public void startDownLoad(RES_GetConnectedUrl_V236 msg)
    {
        Debug.Log("startDownLoad");
        // msg.url acts as a version string. It is stored as the CDN version and in PlayerPrefs,
        // and it becomes part of the MUL file name and the share-image names.
        this._resVerStatus = msg;
        this._version = msg.url;
        NetworkProxy.instance.storage.setCDNVersion(this._version);
        NetworkProxy.instance.storage.setLuaScriptsVersion(msg.luaVersion);
        NetworkProxy.instance.storage.setSharepoolUrl(msg.sharePoorUrl);
        LPCommon.instance.sharePoolURL = msg.sharePoorUrl;
        PlayerPrefs.SetString("local_assets_cdn_version", msg.url);
        PlayerPrefs.SetString("local_luascripts_cdn_version", msg.luaVersion);
        // The bar is hidden and reset here; DownloadLoader shows it again on the first progress
        // report.
        _progress.gameObject.SetActive(false);
        _progress.value = 0f;
        _progressLabel.text = string.Empty;
        LPCommon.loadingState = LOADING_STATE.DOWNLOAD;

        // Downloads read from streamingAssetsPath, copied into _strDownloadAddress in Awake.
        mDownloadBaseUrl = _strDownloadAddress;
        _shareImageAddress = mDownloadBaseUrl;
        DownloadRes();
    }

    private void DownloadRes()
    {
        Debug.Log("DownloadRes");
        NewbieDotController.Send("scene", "stamp", "download", "res");
        this.downloadStep = DownloadStep.RES;
        // For example, _version "2.1" gives "intro_2.1.mul".
        string resMulName = string.Format("{0}{1}.{2}", "intro_", this._version, "mul");
        // The last unlocked stage passed on is at least 1.
        LPDownload.instance.SetUserLastUnlockStage(Mathf.Max(NetworkProxy.instance.storage._userFile.getLastUnlockStage(), 1));
        LPDownload.instance.DownloadMUL(mDownloadBaseUrl, resMulName
            , DownloadCompleter, DownloadLoader, DownloadFailer
        );
    }
    private void DownShareResult(string errStr)
    {
        // Only errors come back here, because DownloadImage calls the result only on failure. Each
        // error repeats the whole share-image check, up to 3 retries.
        if (!string.IsNullOrEmpty(errStr) && _ShareImgCount < 3)
        {
            this._ShareImgCount++;
            this.DownloadShareImage(DownShareResult);
        }

    }

    private void UpdateVersion()
    {
        string strVersion = string.Empty;
        strVersion = PlayerPrefs.GetString("Img_version");
        // Removes the dots and parses the result; for example, "1.2.10" becomes "1210", which is
        // 1210. A part that is not numeric makes int.Parse throw FormatException.
        this._serVersion = int.Parse(string.Concat(this._version.Split('.')));
        if (string.IsNullOrEmpty(strVersion))
        {
            this._loaclVersion = 0;
        }
        else
        {
            this._loaclVersion = int.Parse(string.Concat(strVersion.Split('.')));
        }
    }

    private void DownloadShareImage(System.Action<string> result)
    {
        bool bDownload = true;
        string strPath = string.Empty;
        UpdateVersion();
        this._shareResult = result;
        this._shareImageAddress = string.Empty;
        // 分享图
        int shareNum = this._shareImageName.Length;
        for (int n = 0; n < shareNum; n++)
        {
            string strShareImgName = string.Empty;
            string strImgVersion = string.Empty;
            // The URL starts from _shareImageAddress, which was just emptied, so it begins with
            // "/AssetBundles/share/".
            strShareImgName = string.Format("{0}{1}{2}{3}{4}{5}", this._shareImageAddress, "/AssetBundles/share/", this._shareImageName[n], "_", this._version, ".jpg");
            _shareImagePath[n] = string.Format("{0}{1}{2}{3}{4}{5}", Application.temporaryCachePath, "/", this._shareImageName[n], "_", this._version, ".jpg");

            // Path of the previously cached image. With no stored version, the version part is
            // empty and the name ends in "_.jpg".
            if (this._loaclVersion == 0)
            {
                strPath = string.Format("{0}{1}{2}{3}{4}{5}", Application.temporaryCachePath, "/", this._shareImageName[n], "_", string.Empty, ".jpg");
            }
            else
            {
                strImgVersion = PlayerPrefs.GetString("Img_version");
                strPath = string.Format("{0}{1}{2}{3}{4}{5}", Application.temporaryCachePath, "/", this._shareImageName[n], "_", strImgVersion, ".jpg");
            }

            // If the versions are equal or the local one is newer, nothing is downloaded. If the
            // local one is older, the old file is deleted and the image is downloaded.
            if (this._loaclVersion == this._serVersion)
            {
                bDownload = false;
            }
            else if (this._loaclVersion < this._serVersion)
            {
                bDownload = true;
                if (File.Exists(strPath))
                {
                    File.Delete(strPath);
                }
            }
            else
            {
                bDownload = false;
            }
            // A missing current-version file is downloaded even when the versions match.
            if (bDownload || !File.Exists(_shareImagePath[n]))
            {
                StartCoroutine(DownloadImage(strShareImgName, _shareImagePath[n]));
            }
        }
    }

    private IEnumerator DownloadImage(string url, string localPath)
    {
        WWW www = new WWW(url);
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            Texture2D tex = www.texture;
            byte[] bytes = tex.EncodeToJPG();
            File.WriteAllBytes(localPath, bytes);
            www.Dispose();
            // Written after every successful image. One success among the two therefore marks the
            // version as current, and later runs rely on the file-exists check above.
            PlayerPrefs.SetString("Img_version", this._version);
        }
        else
        {
            if (this._shareResult != null)
            {
                this._shareResult(www.error);
            }
        }
    }

    // 静态资源下载完成回调
    void DownloadCompleter(WWW www)
    {
        // The WWW result is ignored; completion always leads to the same setup.
        OnAllResDownloaded();
    }
    public void OnAllResDownloaded()
    {
        NewbieDotController.Send("scene", "stamp", "downloadcomplete", "res");
        // Order of setup: the late-download list goes to LPSimpleDownload, the bar is set full and
        // the HTTP check starts. Localization and tutorial data are reloaded from the new files
        // before the downloaded flag is set.
        LPSimpleDownload.instance.totalItems = LPDownload.instance.GetLateDownloadList();
        _progress.value = 1f;
        NetworkProxy.instance.StartHttpCheck();
        LPLocalization.UpdateTextAsset();
        TutorialManager.instance.control.LoadTutorialData();
        NetworkProxy.instance.storage.setIsAllResDownloaded(true);
    }

    void DownloadLoader(string path)
    {
        if (_progress == null)
        {
            return;
        }
        if (!_progress.gameObject.activeSelf)
        {
            _progress.gameObject.SetActive(true);
        }

        // For example, in RES with downloadProgress 0.5 the bar is 0.3 + 0.35 = 0.65, and the
        // label below shows "65%". The int cast truncates the value.
        if (LPDownload.instance != null)
        {
            if (downloadStep == DownloadStep.SCRIPTS)
            {
                _progress.value = LPDownload.instance.downloadProgress * 0.3f;
            }
            else if (downloadStep == DownloadStep.RES)
            {
                _progress.value = 0.3f + LPDownload.instance.downloadProgress * 0.7f;
            }
        }
        if (_progressLabel != null)
        {
            _progressLabel.text = ((int)(_progress.value * 100f)).ToString() + "%";
        }
    }

    // 静态资源下载失败回调
    void DownloadFailer(string desc, bool isDiskFull)
    {
        // The first six failures (_downCount 0 to 5) retry without notice. From the seventh, a
        // dialog shows desc, and OK either quits on a full disk or retries again.
        if (_downCount >= 6)
        {
            LPCommonDialog.ShowOkay(desc, () => {
                if (isDiskFull)
                {
                    Application.Quit();
                }
                else
                {
                    DownloadResources();
                }
            });
        }
        else
        {
            DownloadResources();
        }
        // Incremented after the branch, so the check above sees the count before this failure.
        _downCount++;
    }
}
