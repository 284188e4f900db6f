/// <summary>
/// Sends the client version in a request and, on the response, switches the network controller's
/// server URL to the returned one if it is non-empty. The callback stored by REQApplyVersion then
/// runs once; with no callback, the version status is requested next.
/// </summary>
public class IOSApplyVersion
{
    public delegate void resCallBack();
    public static resCallBack curResCallBack = null;
    public static void REQApplyVersion(resCallBack _resCallback = null)
    {
        curResCallBack = _resCallback;
        REQ_GetReviewVersionUrl req = new REQ_GetReviewVersionUrl();
        req.version = NetworkController.instance._clientVersion;
        NetworkController.instance.HttpAsyncCall(req, true, false, -1, "rest/");
    }

    public static void ApplyVersionRES(RES_GetReviewVersionUrl msg)
    {
        if (!string.IsNullOrEmpty(msg.url))
        {
            NetworkController.instance.serverUrl = msg.url;
        }
        if (curResCallBack != null)
        {
            curResCallBack();
            // Cleared after running, so a later response with no new stored callback goes on to
            // REQVersionStatus.
            curResCallBack = null;
        }
        else
        {
            REQVersionStatus();
        }
    }
    public static void REQVersionStatus()
    {
        REQ_GetVersionStatus req = new REQ_GetVersionStatus();
        req.version = NetworkController.instance._clientVersion;
        NetworkController.instance.HttpAsyncCall(req, true, false, -1, "rest/");
    }
}
