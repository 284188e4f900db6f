/*
 * Keeps one scene-persistent controller that drives login, logout and lobby loading. Awake stores
 * the static instance, Start and OnDestroy add and remove the lobby relay handler, and
 * OnApplicationPause closes the network, pauses music and records pause times.
 * RequestUserVerify_new picks an identity, sends the verify request and stores strMid and
 * strAppId, which RequestUserLogout needs before it sends anything. DownloadResources waits for
 * Intro and LPDownload to finish, then CheckLoadScene adds "NewLobby" and hands off to
 * Intro.LoadLobbyScene.
 */
using System.Text;
using System.Threading;
using System.Collections;
using System.Collections.Generic;

using System;
using System.Security.Cryptography;

using UnityEngine;
using UnityEngine.SceneManagement;

using RENVIVIA;

public partial class LPPopupController : MonoBehaviour {
	public static bool SignShow;
	public LobbyUIControl _lobbyUIControl;

	private Action _action;

	public DateTime _stopTime;
	public static bool isStartUpdateElapsed;
	private Thread _curThread;
	/// <summary>
	/// Runs whatever SetDelegate last stored, and does nothing if no action has been set.
	/// </summary>
	public void DoDelegate() {
		if(_action != null) {
			_action();
		}
	}
	private static LPPopupController _instance;
	static Action sa, sb, sc, se, sf, sg, sh, si, sj, sk, sl, sm, sn, so, sq, sr, st, su, sv, sw, sx, sy, sz, ta, tb, td, te, tg;

	private RES_NoviceRewardInfo noviceVaule = new RES_NoviceRewardInfo();

	void Awake() {
		// The last Awake wins, and DontDestroyOnLoad keeps this object alive across the scene
		// loads done below.
		_instance = this;
		DontDestroyOnLoad (gameObject);

		Intro.instance.SetUserName(null, string.Empty);
	}

	public static LPPopupController instance {
		get { return _instance; }
	}

	public void SetDelegate(Action action) {
		_action = action;
	}

	private string iosNotificationiKey = "iOSNoKey";
	private string _level = "0";

	void OnDestroy() {
		NetworkController.RemoveHandler<RENVIVIA.IMessage[]>(ref NetworkController.instance.OnRelayLobby, OnLobbyRelay);
	}

	void Start() {
		NetworkController.AddHandler<RENVIVIA.IMessage[]>(ref NetworkController.instance.OnRelayLobby, OnLobbyRelay);
	}

	public string reqStrAppid = string.Empty;
	public string reqStrMid = string.Empty;

	public void sendBackgroundLogout(){
		// Logout is sent only after isStartUpdateElapsed is set; sendLog clears the flag
		// afterwards so the same countdown cannot send it twice.
		if (!isStartUpdateElapsed) {
			return;
		}
		RequestUserLogout(0);
	}

	void sendLog() {
		try {
			int count = 0;
			// Each pass sleeps one second and blocks the calling thread; at the 60th pass count
			// becomes -1, so the loop ends after about 60 seconds.
			while (count > -1) {
				count++;
				System.Threading.Thread.Sleep(1000);
				if(count == 60) {
					if (isStartUpdateElapsed)  {
						sendBackgroundLogout();
						isStartUpdateElapsed = false;
					}
					count = -1;
				}
			}
			stropThread();
		} catch {

		}
	}

	private DateTime _pausedTime = DateTime.MaxValue;
	void OnApplicationPause(bool pauseStatus) {
		if (pauseStatus) {
            Application.runInBackground = true;


            if (NetworkProxy.instance) {
				NetworkProxy.instance.CloseNet2();
			}
			// _stopTime uses local time, while _pausedTime is UTC shifted by TimeUtils.gzHour
			// hours; DateTime.MaxValue means no pause has been recorded.
			_stopTime = DateTime.Now;
			_pausedTime = DateTime.UtcNow.AddHours(TimeUtils.gzHour);
			if (Speaker.instance) {
				Speaker.instance.PauseMusic();
			}
		}
	}

    void stropThread() {
		try {
			if(_curThread != null) {
				// Any exception from aborting or clearing the thread is swallowed by the empty
				// catch.
				_curThread.Abort();
				_curThread = null;
			}
		} catch {
			
		}
	}
    string _reserveProductID = string.Empty;

    void ResumeSound() {
		Logger.Log ("ResumeSound");
		if (Speaker.instance) {
			Speaker.instance.ResumeMusic();
		}
	}

	public void DownloadResources() {
		Logger.Log("LPPopupController DownloadResources>>>>>>>>");
		if (Intro.instance)
			Intro.instance.DownloadResources();
		StartCoroutine(CheckDownload ());
	}
	
	IEnumerator CheckDownload() {
		Logger.Log("CheckDownload");
		if(Intro.instance != null) {
			// Yields each frame until Intro reaches the RES step and LPDownload reports done; with
			// no Intro instance the lobby loads at once.
			while(Intro.instance.downloadStep != Intro.DownloadStep.RES || !LPDownload.instance.isDownloaded) {
				yield return null;
			}
		}
		LoadLobbyScene();
	}
	
	public void LoadLobbyScene() {
		Logger.Log("LPPopupController LoadLobbyScene>>>>>>>>");
		StartCoroutine (CheckLoadScene ());
	}
	
	IEnumerator CheckLoadScene() {
		LPCommon._nextScene = "NewLobby";
		SceneManager.LoadScene("NewLobby", LoadSceneMode.Additive);


		Logger.Log("CheckLoadScene");
		// Unity finishes an additive LoadScene on the next frame, so the current-scene bookkeeping
		// runs only after that frame.
		yield return null;
		
		LPCommon._preScene = LPCommon._curScene;
		LPCommon._curScene = LPCommon._nextScene;

		Logger.Log("CheckLoadScene -- 1");
		// Waits frame by frame for Speaker to start and then for LPCommon._loadingScene to clear
		// before Intro loads the lobby.
		while(!Speaker.instance.started)
			yield return null;


		Logger.Log("CheckLoadScene -- 2");
		while(LPCommon._loadingScene)
			yield return null;

		Logger.Log("CheckLoadScene -- 3");
		if(Intro.instance)
			StartCoroutine(Intro.instance.LoadLobbyScene());
	}
	
	public void RequestNewUrl() {
		REQ_GetConnectedUrl_V236 req = new REQ_GetConnectedUrl_V236();
		req.version = NetworkController.instance._clientVersion;
		Logger.Log("RequestNewUrl.version = " + req.version);
		NetworkController.instance.HttpAsyncCall (req,true,false);
	}
	public void RequestUserVerify() {
		Debug.Log("RequestUserVerify");


        // The version request is sent only when the network is reachable.
        if (NetworkProxy.isNetWorkReachable())
            IOSApplyVersion.REQApplyVersion(null);
	}

	public void RequestUserLogout(byte option) {
		// Both values come from a prior RequestUserVerify_new, so logout before any verify sends
		// nothing.
		if (string.IsNullOrEmpty (reqStrMid) || string.IsNullOrEmpty (reqStrAppid)) {
			return;
		}
		
		REQ_UserLogout req = new REQ_UserLogout ();
		
		req.strMid = reqStrMid;
		req.strAppId = reqStrAppid;
		req.option = option;
		NetworkController.instance.HttpAsyncCall(req,true,false);
	}

	public void RequestUserVerify_new() {
		UnityEngine.Debug.Log ("RequestUserVerify_new");
		if (string.IsNullOrEmpty (LPCommon.ThirdLoginId)) {
			LPCommon.ThirdLoginId = PlayerPrefs.GetString("ThirdLoginId");
		}
		if (LPCommon.IsOfflineLogin) {
			UnityEngine.Debug.Log ("LPCommon.IsOfflineLogin:" + LPCommon.IsOfflineLogin);
			long uid = LocalStorage.instance.getLastUserId();
			UnityEngine.Debug.Log ("uid:" + uid);
			// With no stored last user id, offline login sends no request.
			if (uid == 0)
				return;
			LocalStorage.instance.LoadUserConfig(uid);
			LocalStorage.instance.setIsAllResDownloaded(true);
			if (!LocalStorage.instance.getIsAllResDownloaded()) {
				UnityEngine.Debug.Log ("LocalStorage.instance.getLoginClientVersion():" + LocalStorage.instance.getLoginClientVersion());
				UnityEngine.Debug.Log ("NetworkController.instance._clientVersion:" + NetworkController.instance._clientVersion);
				UnityEngine.Debug.Log ("LocalStorage.instance.getIsAllResDownloaded():" + LocalStorage.instance.getIsAllResDownloaded());
			}
		} else if (!LPCommon.CheckUserName() || !LPCommon.CheckThirdLoginResult()) {
			UnityEngine.Debug.Log ("LPCommon.CheckUserName():" + LPCommon.CheckUserName());
			UnityEngine.Debug.Log ("LPCommon.CheckThirdLoginResult()" + LPCommon.CheckThirdLoginResult());
			return;
		}
		REQ_V120_UserVerify req = new REQ_V120_UserVerify ();
		
		req.strAppId = "0";
		// Range with int bounds excludes the maximum, so the icon is "1" to "6".
		req.iconUrl = UnityEngine.Random.Range (1, 7).ToString ();
		req.strNick = Localization.Get ("lb_default_name");

		// The identity is chosen in order: configured user name, then third-party channel
		// credentials, then the device identifier.
		if(GameController.instance.mUseUserName) {
			req.strMid = LPCommon.UserName;
			Logger.Log("user name = "+LPCommon.UserName);
		} else if(LPCommon.ThirdLoginResult) {
			Intro.instance._startButton.gameObject.SetActive(false);
			req.strMid = LPCommon.ThirdLoginId;
			string tmpid = LPCommon.ThirdLoginId;
			Logger.Log("user ThirdLoginId = "+tmpid);

			string tmpAppid = AbsPlatUtils.instance.GetChannelID();
			string tmpMid = AbsPlatUtils.instance.GetUID();
			string tmpToken = AbsPlatUtils.instance.GetToken();
			
			req.strAppId = tmpAppid;
			// The channel UID and token are joined with a bar, so UID "123" and token "abc" give
			// "123|abc".
			req.strMid = tmpMid + "|" + tmpToken;
			
			LPCommon.instance.user._channelId = tmpAppid;
		} else {
			req.strMid = SystemInfo.deviceUniqueIdentifier;
			req.strAppId = "0";
		}
		
		// The country code copies the app id, or "0" when it is null or empty.
		if(req.strAppId == null || string.Empty.Equals(req.strAppId)) {
			req.strCountryCode = "0";
		} else {
			req.strCountryCode = req.strAppId;
		}
		
		LPCommon.instance.osType = 2;
		req.strAccessToken = "Token";
		req.loginType = 1;
		req.osType = LPCommon.instance.osType;
		int _major, _minor, _build;
		NetworkController.instance.GetClientVersion(out _major, out _minor, out _build);
		// Casting to sbyte wraps values above 127, so a build number of 200 is sent as -56.
		req.majorNo = (sbyte)_major;
		req.minorNo = (sbyte)_minor;
		req.buildNo = (sbyte)_build;
		// These are kept so a later RequestUserLogout can name the same user and app.
		reqStrMid = req.strMid;
		reqStrAppid = req.strAppId;
		
		req.strDevice = SystemInfo.deviceModel;
		req.strOs = SystemInfo.operatingSystem;
		
		req.strMac = SystemInfo.deviceUniqueIdentifier;
		
		NetworkController.instance.HttpAsyncCall(req, true,false);
	}
}
