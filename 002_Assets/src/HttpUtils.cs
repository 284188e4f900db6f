/*
 * Sends POST requests whose body is the caller's dictionary serialized to JSON, run as coroutines
 * on one lazily created component that persists across scenes. POST checks reachability first;
 * when offline it only shows a dialog. Otherwise _POST adds identity fields, writes the body, then
 * waits for the request stream and the response by polling once per frame against a deadline. It
 * parses the reply, and only a Success code reaches the handler; other codes show the server's
 * error text, if present, in a dialog.
 */
using MiniJSON;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using UnityEngine;

public class HttpUtils : MonoBehaviour
{

    public class HttpCode
    {
        public const int Success = 0;

        public const int NET_Error = 10000;

        public const int Unknown = 10005;
    }

    public class HttpDataResult
    {
        public int Code
        {
            get;
            set;
        }

        public Dictionary<string, object> Data
        {
            get;
            set;
        }
    }

    private static HttpUtils _instance;

    public const string NET_Error_Str = "请链接网络！";

    /// <summary>
    /// When offline nothing is sent and handler is never invoked; the user only sees the
    /// NET_Error_Str dialog.
    /// </summary>
    public void POST(string url, Dictionary<string, object> content, Action<HttpDataResult> handler )
    {
        if (HttpUtils.NoReachable())
        {
            HttpDataResult result = new HttpDataResult();
            result.Code = HttpCode.NET_Error;
            LPCommonDialog.ShowOkay(NET_Error_Str, null);
            return;
        }
        StartCoroutine(_POST(url, content, handler));
    }

    private IEnumerator _POST(string url, Dictionary<string, object> content ,Action<HttpDataResult>handler ) 
    {
        string defaultNick = string.Empty;
        // Dictionary.Add throws if the caller's dictionary already holds openId or deviceId, and
        // both keys remain in that dictionary after the call.
        content.Add("openId", string.IsNullOrEmpty(LocalStorage.instance._userFile.nickName) ? defaultNick : LocalStorage.instance._userFile.nickName);
        content.Add("deviceId", SystemInfo.deviceUniqueIdentifier);
        HttpWebRequest request=(HttpWebRequest)WebRequest.Create(url);
        request.Method = "POST";
        request.KeepAlive = true;
        request.ContentType = "application/x-www-form-urlencoded";
        string strJson = MiniJSON.Json.Serialize(content);
        Debug.Log(strJson);
        byte[] bs=Encoding.ASCII.GetBytes(strJson);
        request.ContentLength = bs.Length;
        // Timeout is in milliseconds, so dividing by 1000f gives seconds on the
        // realtimeSinceStartup clock; yielding null each frame keeps the main thread running while
        // the async call completes.
        float deadline = Time.realtimeSinceStartup + request.Timeout / 1000f;
        IAsyncResult reqAsync = request.BeginGetRequestStream(null, null);
        while (!reqAsync.IsCompleted && Time.realtimeSinceStartup < deadline)
            yield return null;
        if (!reqAsync.IsCompleted)
            request.Abort();
        Stream reqstream=request.EndGetRequestStream(reqAsync);
        reqstream.Write(bs,0,bs.Length);
        reqstream.Close();
        request.Timeout = 10000;
        request.Headers.Set("paramaters", "no-cache");
        // Timeout was just set to 10000, so 10000 / 1000f puts the response deadline 10 seconds
        // from now.
        deadline = Time.realtimeSinceStartup + request.Timeout / 1000f;
        IAsyncResult respAsync = request.BeginGetResponse(null, null);
        while (!respAsync.IsCompleted && Time.realtimeSinceStartup < deadline)
            yield return null;
        if (!respAsync.IsCompleted)
            request.Abort();
        HttpWebResponse response=(HttpWebResponse)request.EndGetResponse(respAsync);
        Stream streamReceive=response.GetResponseStream();
        Encoding encoding=Encoding.UTF8;
        StreamReader streamReader=new StreamReader(streamReceive,encoding);
        string strResult=streamReader.ReadToEnd();
        JsonReader readerJson = new JsonTextReader(new StringReader(strResult));
        // Each token read overwrites strResult with that token's value, so the string handed to
        // MiniJSON below is the value of the last token in the body.
        while (readerJson.Read())
        {
            strResult = readerJson.Value.ToString();
        }
        readerJson.Close();
        streamReceive.Close();
        streamReader.Dispose();
        Debug.Log("server:" + strResult);
        HttpDataResult result = new HttpDataResult();
        result.Code = HttpCode.Success;
        Dictionary<string, object> dict = MiniJSON.Json.Deserialize(strResult) as Dictionary<string, object>;
        if (dict.ContainsKey("code"))
        {
            // A code field replaces the default Success; a body with code 0 keeps Success, and any
            // other number takes the error branch without calling handler.
            result.Code = int.Parse(dict["code"].ToString());
        }
        if(result.Code != HttpCode.Success)
        {
            if (dict.ContainsKey("error"))
            {
                string errorCode = System.Convert.ToString(dict["error"]);
                LPCommonDialog.ShowOkay(errorCode, null);
            }
        }
        else {
            result.Data = dict;
            if(handler!=null)
                handler(result);
        }
        yield return null;
    }


    public static bool NoReachable()
    {
        return (Application.internetReachability == NetworkReachability.NotReachable);
    }

    private void Start()
    {
        DontDestroyOnLoad(gameObject.transform.gameObject);
    }

    /// <summary>
    /// Creates a GameObject named HttpUtils on first access; its Start marks it DontDestroyOnLoad,
    /// so later calls reuse the same component across scene loads.
    /// </summary>
    public static HttpUtils Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("HttpUtils");
                _instance = go.AddComponent<HttpUtils>();

            }
            return _instance;
        }
    }

}
