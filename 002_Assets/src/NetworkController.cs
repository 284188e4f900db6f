/*
 * Sends game requests to a server over HTTP and turns the replies into message objects; it also
 * handles the back key, crash reports and a small delegate-list helper. At startup Awake resolves
 * the type names in _lstProtocol into a map from message ID to message type. HttpAsyncCall hands a
 * request to the NetworkProxy component, and SendRequest starts the Send coroutine. Send
 * serializes the message into a JSON envelope, compresses and encrypts it, posts it with retries
 * and timeouts, then decodes the reply through that map and passes the messages to
 * proxy.OnResponse. waitingCount tracks blocking requests in flight, and zone-indexed tables of
 * addresses, ports and URIs give the endpoint DefaultException posts crash reports to.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.IO;
using System.Text;
using System.Linq.Expressions;
using System.Reflection;
using RENVIVIA.Translator;
using UnityEngine.Networking;

public class NetworkController : MonoBehaviour
{
    /// <summary>
    /// Prefix of every request URL. Send appends the route type and then the message type name with
    /// no separator, so the value must already end with whatever separator the server path needs.
    /// </summary>
    public string serverUrl = string.Empty;
    /// <summary>
    /// Count of Send coroutines started with blockInput that have not finished yet. Send increments
    /// it on entry and decrements it again before it finishes, and isWaitingForResponse reads it.
    /// </summary>
    public static int waitingCount = 0;
    public string serverName = "POP2";
    /// <summary>
    /// Must have the form "major.minor.build" with integer parts, e.g. "1.0.0" gives 1, 0, 0. Send
    /// casts each part to sbyte, so a part is sent unchanged only while it stays within 0..127.
    /// </summary>
    public string _clientVersion = "1.0.0";
    /// <summary>
    /// Generates transaction ids when a caller passes -1. It is created in Awake, so Send relies on
    /// Awake having already run.
    /// </summary>
    private System.Random random;
    /// <summary>
    /// Seconds of summed frame time an attempt may spend once the upload shows progress.
    /// </summary>
    private const float DOWNLOAD_TIMEOUT = 30.0f;
    /// <summary>
    /// Maximum attempts per Send. It also serves as a marker: setting curCount to it ends the retry
    /// loop and routes execution into the failure branch.
    /// </summary>
    private const int RETRY_COUNT = 4;
    /// <summary>
    /// Maps each message's static nMsgID to its type. AddProtocol fills it, and Send reads it to
    /// pick the type for each received stream.
    /// </summary>
    Dictionary<int, Type> _protocols = new Dictionary<int, Type>();

    [HideInInspector]
    public List<string> _lstProtocol = new List<string>();
    private NetworkProxy _proxy;
    /// <summary>
    /// Returns the cached component, or on first use looks for a root-level GameObject named
    /// NetworkController and takes its component. It returns null when neither exists.
    /// </summary>
    public static NetworkController instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = GameObject.Find("/NetworkController");
                if (go)
                {
                    _instance = go.GetComponent<NetworkController>();
                }
            }

            return _instance;
        }
    }

    public static bool isWaitingForResponse
    {
        get
        {
            Logger.Log("isWaitingForResponse : waitingCount = " + waitingCount);
            return waitingCount > 0;
        }
    }

    /// <summary>
    /// Throws if _clientVersion has fewer than three dot-separated parts or a non-numeric part. Any
    /// parts after the third are ignored.
    /// </summary>
    public void GetClientVersion(out int major, out int minor, out int build)
    {
        Logger.Log("client Version = " + _clientVersion);
        string[] strParam = _clientVersion.Split('.');
        major = int.Parse(strParam[0]);
        minor = int.Parse(strParam[1]);
        build = int.Parse(strParam[2]);
        Logger.Log("client Version major = " + major + ", minor = " + minor + " build = " + build);
    }


    public Dictionary<int, Type> protocols
    {
        get
        {
            return _protocols;
        }
    }

    /// <summary>
    /// Adds a NetworkProxy to this same GameObject on first access and reuses it afterwards.
    /// Unity's overloaded null check means a destroyed proxy is replaced on the next read.
    /// </summary>
    private NetworkProxy proxy
    {
        get
        {
            if (_proxy == null)
            {
                _proxy = gameObject.AddComponent<NetworkProxy>();
            }
            return _proxy;
        }
    }

    private static NetworkController _instance = null;




    private void setServerUrl()
    {
        
    }

    /// <summary>
    /// _instance is set before the protocol loop because AddProtocol writes through the static
    /// instance. DontDestroyOnLoad keeps this object, and with it the protocol map, across scene
    /// loads.
    /// </summary>
    private void Awake()
    {
        setServerUrl();
        DontDestroyOnLoad(this);
        _instance = this;

        // Fills slots 2 and 3 of _bugReports, which DefaultException sends as os_version and
        // model_name.
        _bugReports[2] = SystemInfo.operatingSystem;
        _bugReports[3] = SystemInfo.deviceModel;
        foreach (string v in _lstProtocol)
        {

            Type type = null;
            int end1 = v.IndexOf(',');
            string protocolName = v.Substring(0, end1);

            int end2 = v.IndexOf(',', end1 + 1);
            string temp = v.Substring(end2);
            // The type is looked up first in the firstpass assembly and then in the main script
            // assembly, keeping the trailing parts of the entry.
            type = Type.GetType(protocolName + ", Assembly-CSharp-firstpass" + temp);

            if (type == null)
            {
                type = Type.GetType(protocolName + ", Assembly-CSharp" + temp);
            }

            // Names that resolve in neither assembly are logged and skipped, so the loop continues
            // with the remaining entries.
            if (type == null)
            {
                Logger.LogError("ProtocolNotFound name: " + protocolName);
                continue;
            }
            AddProtocol(type);
            Logger.Log("Successfully loaded protocol," + protocolName);
        }
        random = new System.Random();
    }

    void Update()
    {
        // Releasing Escape quits through the platform helper. Pressing the up arrow sends the game
        // back to the login flow.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            Logger.Log("Input.GetKeyUp(KeyCode.KeypadEnter)");
            HandleEscape();
        }
        else if ( Input.GetKeyDown(KeyCode.UpArrow ))
        {
            LPCommon.instance.GotoLogin();
        }
    }
    void HandleEscape()
    {
        Logger.Log("HandleEscape!!!!!!");
        AbsPlatUtils.instance.Quit();
    }

    /// <summary>
    /// Gate for HandleInGameEscape. It is false by default, so in-game escape does nothing until
    /// something sets it.
    /// </summary>
    private bool mIsEnableInGameEscape = false;
    public bool isEnableInGameEscape
    {
        set { mIsEnableInGameEscape = value; }
        get { return mIsEnableInGameEscape; }
    }

    /// <summary>
    /// Checks run in priority order, and only the first that applies acts. The press is ignored
    /// while escape is disabled, lobby input is blocked, a scene is loading, or a tutorial step is
    /// active. Otherwise the top popup is closed, or the Stage opens settings, or the lobby's
    /// advance panel exits. Only when none of these apply is the quit confirmation shown.
    /// </summary>
    public void HandleInGameEscape()
    {
        if (isEnableInGameEscape == false)
        {
            return;
        }
        if (LobbyUIControl.instance && LobbyUIControl.instance.GetInputEnabled() == false)
        {
            return;
        }
        if (LPCommon._loadingScene || TutorialManager.instance.control.tutorialStep > 0)
        {
            return;
        }

        if (PopupManager.instance.enabledPopupsCount > 0)
        {
            LPCommonPopup popup = PopupManager.instance.GetTop();
            if (!popup.ignoreEscape)
            {
                // A common dialog is answered with OnDeny, as if "no" had been chosen. Every other
                // popup uses its own close-button handler.
                if (popup.GetName() == "LPCommonDialog")
                {
                    (popup as LPCommonDialog).OnDeny();
                }
                else
                {
                    popup.OnClosePopupButtonClicked();
                }
            }

            // Returns even when the top popup ignores escape, so the press is consumed and never
            // reaches the scene checks below.
            return;
        }

        if (LPCommon._curScene == "Stage")
        {
            GameUIControl.instance.OnButtonSetting();
            return;
        }
        else if (LPCommon._curScene == "NewLobby" && LPCommon._advancePanelIsShow)
        {
            BeerParkController.instance.Exit();
            return;
        }

        string message = string.Empty;
        string ok = string.Empty;
        string cancel = string.Empty;

        // With hearts left, the message names the count, e.g. heartCount 3 fills {0} with 3, and
        // the button labels change with it.
        if (LPCommon.instance.heartCount >= 1)
        {
            message = string.Format(Localization.Get("lb_exit_msg_heart"), LPCommon.instance.heartCount);
            ok = Localization.Get("lb_cruel_exit_heart");
            cancel = Localization.Get("lb_cancel_exit_heart");
        }
        else
        {
            message = Localization.Get("lb_exit_game_msg");
            ok = Localization.Get("lb_cruel_exit");
            cancel = Localization.Get("lb_cancel_exit");
        }

        // Time-based hearts replace only the message text. The ok and cancel labels chosen above
        // are kept.
        if (LPCommon.instance.isTimeBaseHeartEnabled)
        {
            message = Localization.Get("lb_exit_game_msg_hour");
            LPCommonDialog.ShowYesNo(message, delegate ()
            {
                // ok
                Application.Quit();
                LPPopupController.instance.RequestUserLogout(1);
            }, delegate ()
            {
                // cancel
                if (TutorialManager.instance.isOnGoing)
                    TutorialManager.instance.gameObject.SetActive(true);  // enable tutorial upon 'cancel'
            }, ok, cancel);
        }
        else
        {
            LPCommonDialog.ShowYesNo(message, delegate ()
            {
                // ok
                Application.Quit();
                LPPopupController.instance.RequestUserLogout(1);
            }, delegate ()
            {
                // cancel
                if (TutorialManager.instance.isOnGoing)
                    TutorialManager.instance.gameObject.SetActive(true);  // enable tutorial upon 'cancel'
            }, ok, cancel);
        }
    }

    /// <summary>
    /// silent feeds both ignoreFailure and hideLoading, while forcedRequest and gotoLogin are
    /// always false here. For example, HttpAsyncCall(msg, true, true) sends the request with no
    /// error dialog and no loading indicator.
    /// </summary>
    public void HttpAsyncCall(RENVIVIA.IMessage msg, bool blockInput = true, bool silent = false, long txId = -1, string type = "rest/")
    {
        HttpAsyncCall(msg, txId, type, silent, false, false, silent, blockInput);
    }

    /// <summary>
    /// Every retry path in Send calls back through this overload with the original flags, so a
    /// retried request behaves like the first try.
    /// </summary>
    void HttpAsyncCall(RENVIVIA.IMessage reqMessage, long txid, string type, bool ignoreFailure = false, bool forcedRequest = false, bool gotoLogin = false, bool hideLoading = false, bool blockInput = true)
    {
        proxy.SendRequest(reqMessage, ignoreFailure, forcedRequest, gotoLogin, type, hideLoading, txid, blockInput);
    }

    /// <summary>
    /// The coroutine runs on this MonoBehaviour, so Unity stops it if this object is deactivated or
    /// destroyed.
    /// </summary>
    public void SendRequest(RENVIVIA.IMessage reqMessage, bool ignoreFailure, bool forcedRequest, bool gotoLogin, bool hideLoading, long txid, bool blockInput, string type)
    {
        StartCoroutine(Send(reqMessage, ignoreFailure, forcedRequest, gotoLogin, hideLoading, txid, blockInput, type));
    }


    /// <summary>
    /// req json msg 생성
    /// url 에 전송
    /// </summary>
    IEnumerator Send(RENVIVIA.IMessage reqMessage, bool ignoreFailure, bool forcedRequest, bool gotoLogin, bool hideLoading, long txid, bool blockInput, string type)
    {
        Logger.Log("--------------SendJsonData = " + reqMessage.GetID());

        // Every increment here must be matched by a decrement on each way out of this coroutine,
        // or isWaitingForResponse stays true.
        if (blockInput)
        {
            waitingCount++;
        }


        string zone = _serverZone == ServerZone.DEV ? "http://" : "https://";
        // Concatenating a Type uses its full name, e.g. serverUrl + "rest/" + "NS.LoginReq".
        string url = serverUrl + type + reqMessage.GetType();

        

        string jsonData = string.Empty;
        Dictionary<string, string> dic = new Dictionary<string, string>();
        MemoryStream ms = new MemoryStream();
        BinaryWriter bw = new BinaryWriter(ms);

        byte[] _byte = null;

        bool bError = false;
        try
        {
            // The message writes its binary form into ms. Rewinding to 0 before reading copies
            // everything written into the payload bytes.
            reqMessage.Save(bw);
            bw.Flush();

            ms.Position = 0;
            byte[] bytes = new byte[ms.Length];
            ms.Read(bytes, 0, bytes.Length);

            // Envelope carrying the type name, OS, client version, channel id, user number,
            // payload bytes and transaction id.
            RENVIVIA.RequestModel reqM = new RENVIVIA.RequestModel();
            reqM.id = reqMessage.GetType().ToString();

            // Sets the shared osType on LPCommon to 2 before copying it into the envelope.
            LPCommon.instance.osType = 2;
            reqM.os = LPCommon.instance.osType;
            int major, minor, build;
            GetClientVersion(out major, out minor, out build);
            reqM.major = (sbyte)major;
            reqM.minor = (sbyte)minor;
            reqM.build = (sbyte)build;
            reqM.countryCode = AbsPlatUtils.instance.GetChannelID();
            reqM.userNo = LPCommon.instance.user._number;

            // The listed IDs may be sent while userNo is still 0. Any other ID with userNo 0 only
            // logs an error and is still sent.
            switch (reqMessage.GetID())
            {
                case 10660:
                case 10810:
                case 6158202:
                case 11110: // 월드
                case 11120: // 스테이지
                case 11100: // 개인전
                case 11160: // 퀘스트
                    break;
                default:
                    {
                        if (reqM.userNo == 0)
                        {
                            Logger.LogError(reqMessage.GetName() + "  userNo:0");
                        }
                    }
                    break;
            }
            reqM.streams = bytes;
            // Retries pass the original txid argument. A request started with -1 therefore gets a
            // new random id in [0, 100000000) on every retry, while an explicit id is reused.
            reqM.txid = (txid == -1) ? random.Next(0, 100000000) : txid;
            Logger.Log("reqtxId >>>>>>>>>>>>>>>> " + reqM.txid);


            jsonData = Newtonsoft.Json.JsonConvert.SerializeObject(reqM);

            System.Text.Encoding encoding = new System.Text.UTF8Encoding();
            Logger.Log(jsonData);

            dic.Add("Content-Type", "application/json; charset=utf-8");
            // The JSON is compressed and encrypted into a string, and that string's UTF-8 bytes
            // become the POST body.
            string compString = Zipper.CompressAndEncrypt128String(jsonData);

            Logger.Log(compString);
            dic.Add("Content-Length", compString.Length.ToString());
            _byte = encoding.GetBytes(compString);

        }
        catch (Exception ex)
        {
            // If building the request fails, loading is hidden and, unless ignoreFailure is set, a
            // retry dialog appears. Declining it while in Stage returns to the lobby.
            Logger.Log("SendJsonData catch 1");
            Logger.LogError(url + " Create Request jsonData Exception:" + ex.Message);
            bError = true;
            dic.Clear();
            LPLoading.HideLoading();
            if (!ignoreFailure)
            {
                LPCommonDialog.ShowYesNo(Localization.Get("lb_data_sync_err"), delegate ()
                {
                    HttpAsyncCall(reqMessage, txid, type, ignoreFailure, forcedRequest, gotoLogin, hideLoading, blockInput);
                }, delegate ()
                {
                    if (LPCommon._curScene == "Stage")
                    {
                        LPCommon.instance.GotoLobby();
                    }
                }, "msg_btn_yes", "msg_btn_no");
            }
        }

        // Balances the increment made on entry before the early exit.
        if (bError)
        {
            if (blockInput)
            {
                waitingCount--;
            }
            yield break;
        }

        // Seconds allowed while upload progress stays 0. It grows by one after each failed attempt
        // and is reset after the third, so the four attempts get 15, 16, 17 and 15 seconds.
        int uploadTimeout = 15;
        int curCount = 0;
        UnityWebRequest www = default(UnityWebRequest);
        while (curCount < RETRY_COUNT)
        {
            // When the network is unreachable, no attempt is made; curCount jumps to the limit and
            // the failure branch runs.
            if (NetworkProxy.isNetWorkReachable())
            {
                Logger.Log(" www retry count = " + curCount);
                if (blockInput)
                {
                    LobbyUIControl.instance.SetInputEnabled(false, false);
                }
                // A new request is built for each attempt, with the same body bytes.
                www = new UnityWebRequest(url, UnityWebRequest.kHttpVerbPOST);
                www.uploadHandler = (UploadHandler)new UploadHandlerRaw(_byte);
                www.downloadHandler = new DownloadHandlerBuffer();
                www.SetRequestHeader("Content-Type", "application/json");

                float sum = 0.0f;
                float downloadSum = 0.0f;
                // Starts the request. The loop below polls it once per frame until it completes,
                // reports an error, or times out.
                var opt = www.Send();
                while (!opt.isDone && String.IsNullOrEmpty(www.error))
                {
                    // Losing connectivity mid-request ends this attempt and all remaining ones.
                    if (!NetworkProxy.isNetWorkReachable())
                    {
                        www.Dispose();
                        www = default(UnityWebRequest);
                        curCount = RETRY_COUNT;
                        break;
                    }

                    // Before any upload progress, the time goes into sum against uploadTimeout;
                    // after that, it goes into downloadSum against DOWNLOAD_TIMEOUT. The loading
                    // indicator appears once both sums together reach 1 second, unless hideLoading
                    // is set.
                    if (www.uploadProgress == 0)
                    {
                        if (sum < uploadTimeout)
                        {
                            // 0 : 로비로 돌아가지 못하도록 하기 위하여 움직이지 말라고 한다.
                            sum += Time.deltaTime;
                            if (downloadSum + sum >= 1f && !hideLoading)
                            {
                                LPLoading.ShowLoaing();
                            }
                            yield return 0;
                        }
                        else
                        {
                            // A timeout sets curCount to the limit. The increment below then
                            // pushes it past the limit, and the >= check after the loop still
                            // holds.
                            Logger.Log(" www.progress = 0 break;");
                            www.Dispose();
                            www = default(UnityWebRequest);
                            curCount = RETRY_COUNT;
                            break;

                        }
                    }
                    else
                    {
                        if (downloadSum + sum >= 1f && !hideLoading)
                        {
                            LPLoading.ShowLoaing();
                        }
                        if (downloadSum < DOWNLOAD_TIMEOUT)
                        {
                            downloadSum += Time.deltaTime;
                            yield return 0;
                        }
                        else
                        {
                            Logger.Log(" www.progress = 1 break;");
                            www.Dispose();
                            www = default(UnityWebRequest);
                            curCount = RETRY_COUNT;
                            break;
                        }
                    }
                }

                // Input is re-enabled after every attempt, whether or not blockInput was set.
                LobbyUIControl.instance.SetInputEnabled(true, false);
                if (www != null)
                {

                    if (!www.isDone && string.IsNullOrEmpty(www.error))
                    {
                        Logger.Log(" www.isDone 1 = false");
                    }
                    else
                    {
                        Logger.Log(" www.isDone 1 = true");
                    }
                }
                
                // A completed request with no error leaves the loop while curCount is still below
                // the limit, and www is kept for reading.
                if (www != null && www.isDone)
                {
                    if (www.error == null || www.error == string.Empty)
                    {
                        Logger.Log(" www.isDone 2 = true, error = " + www.error);
                        break;
                    }
                }


                if (www != null)
                {
                    Logger.Log(" www.isDone 2 = false, error = " + www.error);
                }
                else
                {
                    Logger.Log(" www == null");
                }


                curCount++;
                uploadTimeout++;



                // The loading indicator is forced on as the third attempt begins, unless failures
                // are ignored or loading is hidden.
                if (curCount == 2 && !ignoreFailure && !hideLoading)
                {
                    LPLoading.ShowLoaing();
                }
                else if (curCount == 3)
                {
                    uploadTimeout = 15;
                }
            }
            else
            {
                curCount = RETRY_COUNT;
                break;
            }
        }

        LPLoading.HideLoading();
        LobbyUIControl.instance.SetInputEnabled(true, false);


        // On failure, unless ignoreFailure is set, the connection is closed and the same request
        // is sent again at once, with no dialog. The request therefore keeps being resent until an
        // attempt succeeds. This coroutine then disposes the request and balances the counter.
        if (curCount >= RETRY_COUNT)
        {
            if (www == null || !www.isDone || !string.IsNullOrEmpty(www.error))
            {
                if (!ignoreFailure)
                {
                    var mn = reqMessage.GetName();
                    Logger.Log("HttpRequest error TIMEOUT...MessageName is " + mn);
                    NetworkProxy.instance.CloseNet();
                    instance.HttpAsyncCall(reqMessage, txid, type, ignoreFailure, forcedRequest, gotoLogin, hideLoading, blockInput);
                }

                if (www != null)
                {
                    www.Dispose();
                }
                

                dic.Clear();
                if (blockInput)
                {
                    waitingCount--;
                }
                yield break;
            }
        }
        // The result is copied out before Dispose, because the download handler's text cannot be
        // read after disposal.
        bool isDone = www.isDone;
        string error = www.error;
        string data = www.downloadHandler.text;
        dic.Clear();
        www.Dispose();
        www = null;
        // Decremented before the response is handled, so isWaitingForResponse is already false
        // while OnResponse runs.
        if (blockInput)
        {
            waitingCount--;
        }


        if (isDone && string.IsNullOrEmpty(error))
        {
            try
            {
                // The reply is decrypted and decompressed, then parsed. Each arrStream entry
                // starts with an int message ID, which selects a registered type; that type is
                // created through its public parameterless constructor and then filled from the
                // rest of the stream.
                RENVIVIA.ResponseModel resM = new RENVIVIA.ResponseModel();

                Logger.Log("---------------SendJsonData catch------1--- " + reqMessage.GetName());
                Logger.Log("length = " + data.Length + ", text = " + data);
                string decStr = Zipper.Decrypt128AndDeCompressString(data);
                Logger.Log("length = " + decStr.Length + ", text = " + decStr);
                resM = Newtonsoft.Json.JsonConvert.DeserializeObject<RENVIVIA.ResponseModel>(decStr);

                List<RENVIVIA.IMessage> messages = new List<RENVIVIA.IMessage>();

                foreach (var stream in resM.arrStream)
                {
                    MemoryStream msgStream = new MemoryStream();
                    msgStream.Write(stream, 0, stream.Length);
                    msgStream.Position = 0;
                    BinaryReader br = new BinaryReader(msgStream);

                    int id = Serializer.LoadInt(br);

                    Type msgType = null;
                    if (protocols.TryGetValue(id, out msgType))
                    {
                        RENVIVIA.IMessage recvMessage = (RENVIVIA.IMessage)(msgType.InvokeMember(
                            null,
                            System.Reflection.BindingFlags.Public
                                | System.Reflection.BindingFlags.CreateInstance,
                            null,
                            null,
                            null));

                        try
                        {
                            Serializer.LoadMessage(br, recvMessage);
                            msgStream.Close();
                            br.Close();
                            msgStream.Dispose();
                            Logger.Log("httpWebResponse message = " + recvMessage.GetName());
                            messages.Add(recvMessage);
                        }
                        catch (System.Exception expressionException)
                        {
                            Logger.LogError(expressionException.Message);
                            // A load failure is rethrown and caught by the outer catch. No
                            // messages are delivered and the retry dialog is shown.
                            throw new Exception(recvMessage.GetName() + "Load Error");
                        }
                    }
                    else
                    {
                        // An unknown ID marks the response as failed, but the messages that did
                        // decode are still passed to OnResponse.
                        Logger.LogError("ProtocolNotFound : " + id.ToString() + "nMsgID=" + id);
                        bError = true;
                    }
                }

                // Moves the first message with ID 11025 to the end so it is handled after the
                // others, e.g. [A, 11025, B] becomes [A, B, 11025]. Any later occurrences are not
                // moved.
                int cnt = messages.Count;
                for (int i = 0; i < cnt; i++)
                {
                    RENVIVIA.IMessage msg = messages[i];
                    if (msg.GetID() == 11025) // LOBBY_STATE_OUTCOME (일반 로비)
                    {
                        messages.RemoveAt(i);
                        messages.Add(msg);
                        break;
                    }
                }

                // An empty arrStream shows the retry dialog, and execution still continues to
                // OnResponse with an empty array.
                if (resM.arrStream.Count == 0)
                {
                    bError = true;
                    LPCommonDialog.ShowYesNo(Localization.Get("lb_data_sync_err"), delegate ()
                    {
                        HttpAsyncCall(reqMessage, txid, type, ignoreFailure, forcedRequest, gotoLogin, hideLoading, blockInput);
                    }, null, "msg_btn_yes", "msg_btn_no");
                }
                else
                {
                    Logger.Log("----------OFFLINE_SUPPORT-----SendJsonData catch------1--- " + reqMessage.GetName());
                }

                try
                {
                    // Errors from OnResponse are rethrown with the request name and land in the
                    // outer catch, which offers a retry.
                    proxy.OnResponse(messages.ToArray());
                }
                catch (Exception expressionException)
                {
                    Logger.LogError(expressionException.Message);
                    throw new Exception(reqMessage.GetName() + " proxy.OnResponse Error");
                }

            }
            catch (Exception ex)
            {
                Logger.LogError(url + " Exception:" + ex.Message);
                Logger.Log("SendJsonData catch 2 >> " + reqMessage.GetName());
                bError = true;

                if (!ignoreFailure)
                {
                    LPCommonDialog.ShowYesNo(Localization.Get("lb_data_sync_err"), delegate ()
                    {
                        HttpAsyncCall(reqMessage, txid, type, ignoreFailure, forcedRequest, gotoLogin, hideLoading, blockInput);
                    }, null, "msg_btn_yes", "msg_btn_no");
                }
            }
            if (bError)
            {
                yield break;
            }
        }
        else
        {
            // On an error result, "yes" retries. "No" also retries when forcedRequest is set, so
            // the dialog cannot be dismissed. Otherwise "no" returns to login during the intro if
            // gotoLogin is set, or to the lobby from Stage.
            Logger.LogError(url + " error : " + error);
            if (!ignoreFailure)
            {
                Action retryHttpAsyncCall = delegate ()
                {
                    HttpAsyncCall(reqMessage, txid, type, ignoreFailure, forcedRequest, gotoLogin, hideLoading, blockInput);
                };
                Action onNo = forcedRequest ? retryHttpAsyncCall : delegate ()
                {
                    if (Intro.instance && gotoLogin)
                    {
                        LPCommon.instance.GotoLogin();
                    }
                    else // 디스패치 로그인이지만 최초 로그인이 아닌경우,==> 실패시 TItle Scene으로 갈 필요가 없으므로. 그냥 Lobby로 이동.
                    if (LPCommon._curScene == "Stage")
                    {
                        LPCommon.instance.GotoLobby();
                    }
                };



                // When the network is unreachable, the request is resent directly without asking.
                if (!NetworkProxy.isNetWorkReachable())
                {
                    HttpAsyncCall(reqMessage, txid, type, ignoreFailure, forcedRequest, gotoLogin, hideLoading, blockInput);
                    Logger.Log("HttpRequest NetworkReachability.NotReachable--2");
                }
                else
                {
                    Logger.Log("HttpRequest error");
                    LPCommonDialog.ShowYesNo(Localization.Get("lb_data_sync_err"), retryHttpAsyncCall, onNo, "msg_btn_yes", "msg_btn_no");
                }
            }
        }
        yield return 0;
    }

    /// <summary>
    /// Only types that derive from IMessage are registered; IsSubclassOf does not count IMessage
    /// itself. The key is read by reflection from a public static nMsgID field, which must hold an
    /// int. A later type with the same ID overwrites the earlier one. The static instance must
    /// already exist.
    /// </summary>
    public static void AddProtocol(Type type)
    {
        if (!type.IsSubclassOf(typeof(RENVIVIA.IMessage)))
        {
            return;
        }

        Logger.Log("AddProtocol type = " + type);
        instance.protocols[(int)type.InvokeMember("nMsgID", System.Reflection.BindingFlags.Public
                                                                                | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.GetField, null, null, null)] = type;
    }


    /// <summary>
    /// Each signature has one shared no-op default instance. Handler fields start at that default,
    /// so they can be invoked without a null check, and IsEmptyHandler recognises the default by
    /// reference.
    /// </summary>
    public delegate void Handler();

    public class HandlerTraits
    {
        public static Handler _default = delegate { };
    }

    public delegate void Handler<TArg>(TArg arg);

    public class HandlerTraits<TArg>
    {
        public static Handler<TArg> _default = delegate { };
    }

    public delegate void Handler<TArg0, TArg1>(TArg0 arg0, TArg1 arg1);

    public class HandlerTraits<TArg0, TArg1>
    {
        public static Handler<TArg0, TArg1> _default = delegate { };
    }

    public Handler<RENVIVIA.IMessage[]> OnRelayLobby = HandlerTraits<RENVIVIA.IMessage[]>._default;

    public Handler<int> OnAlert = HandlerTraits<int>._default;

    public Handler OnUpdate = HandlerTraits._default;

    /// <summary>
    /// A default handler is replaced outright, so the no-op is dropped. Otherwise newHandler is
    /// removed and then appended, which leaves it in the list once and at the end, e.g. [A, B] plus
    /// A gives [B, A].
    /// </summary>
    public static void AddHandler(ref Handler handler, Handler newHandler)
    {
        if (IsEmptyHandler(handler))
        {
            handler = newHandler;
        }
        else
        {
            handler = (Handler)Delegate.Remove(handler, newHandler);
            handler = (Handler)Delegate.Combine(handler, newHandler);
        }
    }

    public static void AddHandler<TArg>(ref Handler<TArg> handler, Handler<TArg> newHandler)
    {
        if (IsEmptyHandler(handler))
        {
            handler = newHandler;
        }
        else
        {
            handler = (Handler<TArg>)Delegate.Remove(handler, newHandler);
            handler = (Handler<TArg>)Delegate.Combine(handler, newHandler);
        }
    }

    public static void AddHandler<TArg0, TArg1>(ref Handler<TArg0, TArg1> handler, Handler<TArg0, TArg1> newHandler)
    {
        if (IsEmptyHandler(handler))
        {
            handler = newHandler;
        }
        else
        {
            handler = (Handler<TArg0, TArg1>)Delegate.Remove(handler, newHandler);
            handler = (Handler<TArg0, TArg1>)Delegate.Combine(handler, newHandler);
        }
    }

    /// <summary>
    /// Falls back to matching wrappers whose private __wrappedHandler field equals oldHandler.
    /// </summary>
    public static void RemoveHandler(ref Handler handler, Handler oldHandler)
    {
        RemoveHandler(ref handler, oldHandler, "__wrappedHandler", oldHandler);
    }

    /// <summary>
    /// An exact entry in the invocation list is removed and the method returns at once. Otherwise
    /// each target is checked for a private instance field named fieldName equal to fieldValue, and
    /// every match is removed. If nothing remains after that scan, the handler is reset to the
    /// shared default.
    /// </summary>
    public static void RemoveHandler(ref Handler handler, Handler oldHandler, string fieldName, object fieldValue)
    {
        Delegate[] invocationList = handler.GetInvocationList();
        if (oldHandler != null && Array.IndexOf(invocationList, oldHandler) >= 0)
        {
            handler = (Handler)Delegate.Remove(handler, oldHandler);
            return;
        }
        foreach (Delegate invocation in invocationList)
        {
            object target = invocation.Target;
            if (target != null)
            {
                FieldInfo field = target.GetType().GetField(fieldName, BindingFlags.NonPublic | BindingFlags.Instance);
                if (field != null && fieldValue.Equals(field.GetValue(target)))
                {
                    handler = (Handler)Delegate.Remove(handler, (Handler)invocation);
                }
            }
        }
        if (handler == null)
        {
            handler = DefaultHandler();
        }
    }

    public static void RemoveHandler<TArg>(ref Handler<TArg> handler, Handler<TArg> oldHandler)
    {
        RemoveHandler(ref handler, oldHandler, "__wrappedHandler", oldHandler);
    }

    /// <summary>
    /// Same lookup as the non-generic version. If the scan removes every entry, the handler resets
    /// to the default for this argument type.
    /// </summary>
    public static void RemoveHandler<TArg>(ref Handler<TArg> handler, Handler<TArg> oldHandler, string fieldName, object fieldValue)
    {
        Delegate[] invocationList = handler.GetInvocationList();
        if (oldHandler != null && Array.IndexOf(invocationList, oldHandler) >= 0)
        {
            handler = (Handler<TArg>)Delegate.Remove(handler, oldHandler);
            return;
        }
        foreach (Delegate invocation in invocationList)
        {
            object target = invocation.Target;
            if (target != null)
            {
                FieldInfo field = target.GetType().GetField(fieldName, BindingFlags.NonPublic | BindingFlags.Instance);
                if (field != null && fieldValue.Equals(field.GetValue(target)))
                {
                    handler = (Handler<TArg>)Delegate.Remove(handler, (Handler<TArg>)invocation);
                }
            }
        }
        if (handler == null)
        {
            handler = DefaultHandler<TArg>();
        }
    }

    public static void RemoveHandler<TArg0, TArg1>(ref Handler<TArg0, TArg1> handler, Handler<TArg0, TArg1> oldHandler)
    {
        RemoveHandler(ref handler, oldHandler, "__wrappedHandler", oldHandler);
    }

    /// <summary>
    /// Same lookup as the non-generic version. If the scan removes every entry, the handler resets
    /// to the default for this pair of argument types.
    /// </summary>
    public static void RemoveHandler<TArg0, TArg1>(ref Handler<TArg0, TArg1> handler, Handler<TArg0, TArg1> oldHandler, string fieldName, object fieldValue)
    {
        Delegate[] invocationList = handler.GetInvocationList();
        if (oldHandler != null && Array.IndexOf(invocationList, oldHandler) >= 0)
        {
            handler = (Handler<TArg0, TArg1>)Delegate.Remove(handler, oldHandler);
            return;
        }
        foreach (Delegate invocation in invocationList)
        {
            object target = invocation.Target;
            if (target != null)
            {
                FieldInfo field = target.GetType().GetField(fieldName, BindingFlags.NonPublic | BindingFlags.Instance);
                if (field != null && fieldValue.Equals(field.GetValue(target)))
                {
                    handler = (Handler<TArg0, TArg1>)Delegate.Remove(handler, (Handler<TArg0, TArg1>)invocation);
                }
            }
        }
        if (handler == null)
        {
            handler = DefaultHandler<TArg0, TArg1>();
        }
    }

    /// <summary>
    /// Compares by reference, so an equivalent but separately created no-op does not count as
    /// empty.
    /// </summary>
    public static bool IsEmptyHandler(Handler handler)
    {
        return handler == HandlerTraits._default;
    }

    public static bool IsEmptyHandler<TArg>(Handler<TArg> handler)
    {
        return handler == HandlerTraits<TArg>._default;
    }

    public static bool IsEmptyHandler<TArg0, TArg1>(Handler<TArg0, TArg1> handler)
    {
        return handler == HandlerTraits<TArg0, TArg1>._default;
    }

    public static Handler DefaultHandler()
    {
        return HandlerTraits._default;
    }

    public static Handler<TArg> DefaultHandler<TArg>()
    {
        return HandlerTraits<TArg>._default;
    }

    public static Handler<TArg0, TArg1> DefaultHandler<TArg0, TArg1>()
    {
        return HandlerTraits<TArg0, TArg1>._default;
    }
    /// <summary>
    /// Slots are project, subject, os_version and model_name, in the order DefaultException sends
    /// them. Awake overwrites slots 2 and 3.
    /// </summary>
    [HideInInspector]
    public string[] _bugReports = new string[]{
        "SampleTest", "SampleException", "SampleOS", "SampleModel"
    };

    /// <summary>
    /// Nine entries, three per zone in zone order (REAL, ALPHA, DEV), each three in Server, Launch,
    /// Bug order, as AddressIndex expects.
    /// </summary>
    [HideInInspector]
    public string[] _addresses = new string[]{
        "10.77.29.68", "launcher.example", "203.0.113.10", // 0: REAL
        "10.77.29.68", "203.0.113.20", "203.0.113.10", // 1: ALPHA
        "10.77.29.68", "203.0.113.20", "203.0.113.10"  // 2: DEV
    };

    /// <summary>
    /// Same zone-major layout as _addresses.
    /// </summary>
    [HideInInspector]
    public int[] _ports = new int[]{
        10043, 10080, 10000, // 0: REAL
        8443, 10080, 10000, // 1: ALPHA
        10080, 10080, 10000  // 2: DEV
    };

    /// <summary>
    /// Same zone-major layout as _addresses.
    /// </summary>
    [HideInInspector]
    public string[] _uris = new string[]{
        "", "/hsp/lnc/", "/post.php", // 0: REAL
        "", "/hsp/lnc/", "/post.php", // 1: ALPHA
        "", "/hsp/lnc/", "/post.php"  // 2: DEV
    };

    /// <summary>
    /// Chooses which three-entry row the address, port and URI maps read.
    /// </summary>
    [HideInInspector]
    public ServerZone _serverZone = ServerZone.REAL;

    public enum ServerZone
    {
        REAL, ALPHA, DEV
    }

    public string serverZone
    {
        get
        {
            return _serverZone.ToString();
        }
    }

    public enum Address
    {
        Server, Launch, Bug
    }

    /// <summary>
    /// Index is (number of Address values) * zone + address. With three values, DEV (2) and Bug (2)
    /// give 3 * 2 + 2 = 8.
    /// </summary>
    public static int AddressIndex(ServerZone zone, Address index)
    {
        return System.Enum.GetValues(typeof(Address)).Length * (int)zone + (int)index;
    }

    public AddressMap addresses
    {
        get
        {
            return new AddressMap(_serverZone, _addresses);
        }
    }

    public PortMap ports
    {
        get
        {
            return new PortMap(_serverZone, _ports);
        }
    }

    public UriMap uris
    {
        get
        {
            return new UriMap(_serverZone, _uris);
        }
    }

    /// <summary>
    /// Keeps a reference to the controller's array rather than a copy, so the setter writes into
    /// it. The zone is fixed when the map is built, so a later change to _serverZone does not
    /// affect an existing map.
    /// </summary>
    public class AddressMap
    {
        private ServerZone _zone;
        private string[] _addresses;

        public AddressMap(ServerZone zone, string[] addresses)
        {
            _zone = zone;
            _addresses = addresses;
        }

        public string this[Address index]
        {
            get
            {
                return _addresses[AddressIndex(_zone, index)];
            }
            set
            {
                _addresses[AddressIndex(_zone, index)] = value;
            }
        }
    }

    /// <summary>
    /// Same indexing and sharing as AddressMap, over the port array.
    /// </summary>
    public class PortMap
    {
        private ServerZone _zone;
        private int[] _ports;

        public PortMap(ServerZone zone, int[] ports)
        {
            _zone = zone;
            _ports = ports;
        }

        public int this[Address index]
        {
            get
            {
                return _ports[AddressIndex(_zone, index)];
            }
            set
            {
                _ports[AddressIndex(_zone, index)] = value;
            }
        }
    }

    /// <summary>
    /// Same indexing and sharing as AddressMap, over the URI array.
    /// </summary>
    public class UriMap
    {
        private ServerZone _zone;
        private string[] _uris;

        public UriMap(ServerZone zone, string[] uris)
        {
            _zone = zone;
            _uris = uris;
        }

        public string this[Address index]
        {
            get
            {
                return _uris[AddressIndex(_zone, index)];
            }
            set
            {
                _uris[AddressIndex(_zone, index)] = value;
            }
        }
    }

    /// <summary>
    /// The constants are prefixes matched against the exception text. A message field left null
    /// makes DefaultException treat that exception as unmatched, so no alert handler is added.
    /// </summary>
    public class Report
    {
        public const string IOException = "IOException";
        public static string Message_IO;
        public const string UnauthorizedAccessException = "UnauthorizedAccessException";
        public static string Message_UnauthorizedAccess;
        public static string Title;
        public static string Button;
    }

    /// <summary>
    /// Non-null while a crash report upload is in progress. DefaultException ignores further
    /// exceptions until UpdateReport clears it.
    /// </summary>
    WWW _reportWWW;
    /// <summary>
    /// When true, UpdateReport leaves quitting to AlertReport.
    /// </summary>
    bool _quitOnAlert;

    public void DefaultException(string condition, string stack, LogType type)
    {
        bool ignore = false;
        if (type != LogType.Exception)
        {
            return;
        }
        if (condition.Contains("Disk full"))
        {
            if (LPDownload.instance)
            {
                ignore = LPDownload.instance.DiskFull();
            }
        }
        if (ignore || _reportWWW != null)
        {
            return;
        }
        Logger.Log("DefaultException,condition=" + condition);
        string text;
        if (condition.StartsWith(Report.IOException))
        {
            text = Report.Message_IO;
        }
        else if (condition.StartsWith(Report.UnauthorizedAccessException))
        {
            text = Report.Message_UnauthorizedAccess;
        }
        else
        {
            text = null;
        }
        // A recognised I/O or access exception adds AlertReport, which quits when any button is
        // pressed.
        if (text != null)
        {
            AddHandler(ref OnAlert, AlertReport);
            _quitOnAlert = true;
        }
        WWWForm form = new WWWForm();
        form.AddField("project", _bugReports[0]);
        form.AddField("subject", _bugReports[1]);
        form.AddField("version", _clientVersion);
        form.AddField("os_version", _bugReports[2]);
        form.AddField("model_name", _bugReports[3]);
        form.AddField("exception", condition);
        form.AddField("callstack", stack);
        _reportWWW = new WWW("http://"
                + addresses[Address.Bug] + ":"
                + ports[Address.Bug] + uris[Address.Bug],
            form);
        AddHandler(ref OnUpdate, UpdateReport);
    }
    /// <summary>
    /// Does nothing until the upload finishes. Then it frees the request, removes itself from
    /// OnUpdate, and quits unless an alert is pending.
    /// </summary>
    void UpdateReport()
    {
        if (_reportWWW == null || !_reportWWW.isDone)
        {
            return;
        }
        Logger.Log("UpdateReport,error=" + _reportWWW.error + ','
                + _reportWWW.url);
        _reportWWW.Dispose();
        _reportWWW = null;
        RemoveHandler(ref OnUpdate, UpdateReport);
        if (!_quitOnAlert)
        {
            Application.Quit();
        }
    }
    /// <summary>
    /// Quits whichever button index is passed.
    /// </summary>
    void AlertReport(int button)
    {
        Application.Quit();
    }
}
