// Stand-in for WxLogin (the WeChat sign-in bridge of the Android build): no device and no WeChat,
// so binding fails and the success callback (AndroidCallback.BindWxSuccess) is never sent.
using UnityEngine;

public static class WxLogin
{
    /// <summary>Binding the account to WeChat fails: nothing is called back.</summary>
    public static void BindWx()
    {
        Debug.Log("WxLogin: BindWx failed (no WeChat sign-in service)");
    }
}
