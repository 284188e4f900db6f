// Stand-in for WudiSdk (the Android ad, analytics and WeChat sign-in SDK of the Chinese release):
// no device, so sign-in fails (no login callback is ever sent) and the ad reports are not sent.
using UnityEngine;

public static class WudiSdk
{
    static bool initialized;

    public static void Init()
    {
        initialized = true;
        Debug.Log("WudiSdk: initialised (no device: sign-in and reports unavailable)");
    }

    /// <summary>Sign-in fails: there is no SDK account service, so no login callback follows.</summary>
    public static void login()
    {
        Debug.Log(initialized ? "WudiSdk: login failed (no sign-in service)" : "WudiSdk: login failed (not initialised)");
    }

    /// <summary>Binding to WeChat fails like sign-in.</summary>
    public static void BindWechat(string userName)
    {
        Debug.Log("WudiSdk: BindWechat(" + userName + ") failed (no sign-in service)");
    }

    /// <summary>The ad-impression report is not sent (no network to the SDK's servers).</summary>
    public static void ReportImpression(string adInfo)
    {
        Debug.Log("WudiSdk: ReportImpression not sent: " + adInfo);
    }

    /// <summary>The ad-click report is not sent (no network to the SDK's servers).</summary>
    public static void ReportClickAD(string adInfo)
    {
        Debug.Log("WudiSdk: ReportClickAD not sent: " + adInfo);
    }
}
