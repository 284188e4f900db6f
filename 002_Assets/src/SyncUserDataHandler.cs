/*
 * Talks to a sync server with form-encoded JSON POSTs: fetching and saving user data, login,
 * WeChat binding, and ad-reward checks. Each public method fills a BaseData subtype with an
 * opType, ids and the device identifier and passes it to the sendMsgToServer coroutine. That
 * coroutine runs a blocking HTTP exchange, either inline or on a thread-pool worker, and invokes
 * the caller's handler from the coroutine once the exchange ends. Update saves the user data at
 * most once per 30 seconds, and only after dataChanged has been set. The single instance is
 * created on first access and kept across scene loads.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using UnityEngine;

public class SyncUserDataHandler : MonoBehaviour
{
    /// <summary>
    /// Real time of the last automatic sync. 0 means it has not been initialized yet.
    /// </summary>
    private float lastSyncTime;
    private static SyncUserDataHandler _instance;
    public bool dataChanged;

    private HttpWebRequest request;
    private Stream reqstream;
    private HttpWebResponse response;
    private Stream streamReceive;
    /// <summary>
    /// Serializes sends, because every exchange reuses the shared request and stream fields.
    /// </summary>
    private readonly object sendLock = new object();


    private string Url = "https://sync-api.example/release/login_wx";

    void Start()
    {
        DontDestroyOnLoad(transform.gameObject);
    }

    void Update()
    {
        // The first frame only records the time, so the first automatic sync comes at least 30
        // seconds later.
        if (this.lastSyncTime == 0)
        {
            this.lastSyncTime = Time.realtimeSinceStartup;
        }

        if (Time.realtimeSinceStartup - this.lastSyncTime > 30f && this.dataChanged)
        {
            // The flag is cleared before the sync is attempted. A sync that returns early because
            // the user file is not loaded is not retried until dataChanged is set again.
            this.dataChanged = false;
            this.lastSyncTime = Time.realtimeSinceStartup;
            this.SyncGameDataAndUserData();
        }
    }

    /// <summary>
    /// Creates a GameObject carrying the component on first access. Its Start keeps it alive across
    /// scene loads.
    /// </summary>
    public static SyncUserDataHandler Instance
    {
        get
        {
            if (_instance == null)
            {
                var syncObj = new GameObject("SyncUserDataHandler");
                _instance = syncObj.AddComponent<SyncUserDataHandler>();
            }

            return _instance;
        }
    }

    // 获得当前用户
    public void GetUserDataFromServer(Action<String> handler, string openId)
    {
        // With no openId given, the stored nickName is sent as the openId, with null turned into
        // an empty string.
        var baseData = new BaseData();
        baseData.opType = "getUserData";
        if (string.IsNullOrEmpty(openId))
        {
            baseData.openId = string.IsNullOrEmpty(LocalStorage.instance._userFile.nickName)
                ? string.Empty : LocalStorage.instance._userFile.nickName;
        }
        else
        {
            baseData.openId = openId;
        }
        
        baseData.deviceId = SystemInfo.deviceUniqueIdentifier;
        StartCoroutine(sendMsgToServer(baseData, (retValue) =>
        {
            if (handler != null)
            {
                handler(retValue);
            }
        }));
    }

    // 从我们服务器获得id
    public void WxLogin(string openId, string union_id, Action<String> handler)
    {
        var baseData = new UserLoginData();
        baseData.opType = "wxLogin";
        baseData.openId = openId;
        baseData.union_id = union_id;
        baseData.deviceId = SystemInfo.deviceUniqueIdentifier;
        // Sends the first IPv4 unicast address this device reports, or an empty string if none is
        // found.
        baseData.register_ip = GetIP(ADDRESSFAM.IPv4);
        StartCoroutine(sendMsgToServer(baseData, (retValue) =>
        {
            if (handler != null)
            {
                handler(retValue);
            }
        }));
    }
    
    // 从我们服务器获得id
    public void GetOpenId(Action<String> handler)
    {
        var baseData = new BaseData();
        baseData.opType = "getOpenId";
        baseData.deviceId = SystemInfo.deviceUniqueIdentifier;
        StartCoroutine(sendMsgToServer(baseData, (retValue) =>
        {
            if (handler != null)
            {
                handler(retValue);
            }
        }));
    }

    public void BindWechat(string OpenID, string union_id, Action<String> handler)
    {
        var baseData = new UserLoginData();
        baseData.opType = "bindWechat";
        baseData.openId = OpenID;
        baseData.deviceId = SystemInfo.deviceUniqueIdentifier;
        baseData.union_id = union_id;
        baseData.register_ip = GetIP(ADDRESSFAM.IPv4);
        StartCoroutine(sendMsgToServer(baseData, (retValue) =>
        {
            if (handler != null)
            {
                handler(retValue);
            }
        }));
    }

    // 上传广告奖励信息
    public void UploadRewardInfo(string worth, Action<String> handler)
    {
        var baseData = new RewardInfoData();
        baseData.opType = "uploadRewardInfo";
        baseData.openId = string.IsNullOrEmpty(LocalStorage.instance._userFile.nickName)
            ? string.Empty : LocalStorage.instance._userFile.nickName;
        baseData.deviceId = SystemInfo.deviceUniqueIdentifier;
        // af_id repeats the device identifier, and extra_id carries the ad extra data from the
        // last ad sync.
        baseData.af_id = baseData.deviceId;
        baseData.extra_id = ADManager.lastSyncExtraData;
        baseData.worth = worth;
        StartCoroutine(sendMsgToServer(baseData, (retValue) =>
        {
            if (handler != null)
            {
                handler(retValue);
            }
        }));
    }

    // 检测广告是否能给奖励
    public void RewardValid(Action<String> handler)
    {
        var baseData = new RewardInfoData();
        baseData.opType = "rewardValid";
        baseData.openId = string.IsNullOrEmpty(LocalStorage.instance._userFile.nickName)
            ? string.Empty : LocalStorage.instance._userFile.nickName;
        baseData.deviceId = SystemInfo.deviceUniqueIdentifier;
        baseData.af_id = baseData.deviceId;
        baseData.extra_id = ADManager.lastSyncExtraData;
        StartCoroutine(sendMsgToServer(baseData, (retValue) =>
        {
            if (handler != null)
            {
                handler(retValue);
            }
        }));
    }

    // 物品变化就会触发游戏数据同步
    public void SyncGameDataAndUserData(Action<String> handler = null)
    {
        // Nothing is sent until the user file exists and has finished loading. The handler is then
        // never called.
        if (LocalStorage.instance._userFile == null || !LocalStorage.instance.isUserFileLoaded())
        {
            return;
        }

        var baseData = new UserInfoData();
        baseData.opType = "saveUserData";
        baseData.openId = LocalStorage.instance._userFile.nickName;
        baseData.deviceId = SystemInfo.deviceUniqueIdentifier;

        var objFileStrem = LocalStorage.instance._userFile.GetServerStream();
        // The user file's server stream is sent as Base64 text in the userData field.
        baseData.userData = Convert.ToBase64String(objFileStrem);

        // Passing true runs the blocking HTTP exchange on a thread-pool worker, so saving does not
        // stall the frame.
        StartCoroutine(sendMsgToServer(baseData,
            (retValue) =>
            {
                if (handler != null)
                {
                    handler(retValue);
                }
            }, true));
    }

    // 发送信息到服务器
    private IEnumerator sendMsgToServer(BaseData baseData, Action<string> handler, bool background = false)
    {
        // The caller's handler is kept in callback. handler is then replaced by a lambda that only
        // records the result, so the network code, possibly on a worker thread, never runs caller
        // code. callback runs later from this coroutine.
        var callback = handler;
        string result = null;
        var called = false;
        var done = false;
        handler = (r) => { result = r; called = true; };
        WaitCallback send = _ =>
        {
        // One exchange at a time: a second send waits here until the first has closed its streams.
        lock (this.sendLock)
        {
        try
        {
            this.request = (HttpWebRequest) WebRequest.Create(this.Url);
            this.request.Method = "POST";
            this.request.KeepAlive = true;
            this.request.ContentType = "application/x-www-form-urlencoded";
            // JsonUtility writes the public fields of the passed object, so subtype fields such as
            // userData or worth are included. The text is encoded to bytes, and ContentLength is
            // set to that byte count.
            var send_data = JsonUtility.ToJson(baseData);
            var bt_data = Encoding.ASCII.GetBytes(send_data);
            this.request.ContentLength = bt_data.Length;
            this.reqstream = this.request.GetRequestStream();
            this.reqstream.Write(bt_data, 0, bt_data.Length);
            this.reqstream.Close();
            this.request.Timeout = 10000;
            this.request.Headers.Set("paramaters", "no-cache");

            this.response = (HttpWebResponse) this.request.GetResponse();
            this.streamReceive = this.response.GetResponseStream();
            var encoding = Encoding.UTF8;
            var streamReader = new StreamReader(this.streamReceive, encoding);
            var strResult = streamReader.ReadToEnd();
            // An empty body is passed on as is. Otherwise strResult is overwritten with each
            // token's value, so a body holding one JSON string comes out as that string's
            // contents.
            if (!string.IsNullOrEmpty(strResult))
            {
                JsonReader jsonReader = new JsonTextReader(new StringReader(strResult));
                while (jsonReader.Read())
                {
                    strResult = jsonReader.Value.ToString();
                }

                jsonReader.Close();
            }

            this.streamReceive.Close();
            streamReader.Dispose();
            if (handler != null)
            {
                handler(strResult);
            }
        }
        catch (WebException)
        {
            // A WebException, such as a timeout or an error status, reaches the handler as an
            // empty string.
            if (handler != null)
            {
                handler(String.Empty);
            }
        }
        finally
        {
            if (this.reqstream != null)
            {
                this.reqstream.Close();
            }

            if (this.streamReceive != null)
            {
                this.streamReceive.Close();
            }

            if (this.response != null)
            {
                this.response.Close();
            }


            if (this.request != null)
            {
                this.request.Abort();
            }

            // Set in finally, so the waiting loop ends whether the exchange succeeded or failed.
            done = true;
        }
        }
        };
        // Without the background flag, the exchange runs synchronously in this frame, and done is
        // already true before the loop.
        if (background)
        {
            ThreadPool.QueueUserWorkItem(send);
        }
        else
        {
            send(null);
        }

        // Yields a frame at a time until the worker finishes.
        while (!done)
        {
            yield return null;
        }

        // Only reached when a result was recorded, so the caller sees either the reply text or an
        // empty string.
        if (called && callback != null)
        {
            callback(result);
        }

        yield return null;
    }

    // Convert an int value to byte array.
    public static byte[] intToBytes(int value)
    {
        // Writes the bytes least significant first. 258 becomes {2, 1, 0, 0}.
        var src = new byte[4];
        src[3] = (byte) ((value >> 24) & 0xFF);
        src[2] = (byte) ((value >> 16) & 0xFF);
        src[1] = (byte) ((value >> 8) & 0xFF);
        src[0] = (byte) (value & 0xFF);
        return src;
    }

    // Returns ip address.
    public string GetIP(ADDRESSFAM Addfam)
    {
        // Returns null when IPv6 is requested but the OS does not support it.
        if (Addfam == ADDRESSFAM.IPv6 && !Socket.OSSupportsIPv6)
        {
            return null;
        }

        var output = string.Empty;
        foreach (var item in NetworkInterface.GetAllNetworkInterfaces())
        {
            foreach (var ip in item.GetIPProperties().UnicastAddresses)
            {
                // An ADDRESSFAM value of 0 keeps IPv4 addresses.
                if ((int) Addfam == 0)
                {
                    if (ip.Address.AddressFamily == AddressFamily.InterNetwork)
                    {
                        output = ip.Address.ToString();
                    }
                }
                else if (Addfam == ADDRESSFAM.IPv6)
                {
                    if (ip.Address.AddressFamily == AddressFamily.InterNetworkV6)
                    {
                        output = ip.Address.ToString();
                    }
                }
            }
        }

        // Every matching address overwrites the previous one, so the result is the last match
        // across all interfaces, or an empty string if there is none.
        return output;
    }
}

/// <summary>
/// Request payloads serialized by JsonUtility. Field names become the JSON keys the server
/// receives, so renaming a field changes the request.
/// </summary>
[Serializable]
public class BaseData
{
    public string opType; // 操作类型
    public string openId;
    public string deviceId;
}

[Serializable]
public class UserInfoData : BaseData
{
    public string userData; // 用户存档数据
}

[Serializable]
public class UserLoginData : BaseData
{
    public string union_id;
    public string register_ip;
}

[Serializable]
public class RewardInfoData : BaseData
{
    public string af_id; // 设备ID
    public string extra_id; // 广告ID
    public string worth; // 奖励物品 
}
