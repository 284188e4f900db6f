using UnityEngine;
using RENVIVIA;

public class ShareCommonPopup : LPCommonPopup
{


    /// <summary>
    /// 回调
    /// </summary>
    public delegate void onCallBack(int code, string result);
    /// <summary>
    /// The _on result.
    /// </summary>
    ShareCommonPopup.onCallBack _onResult;
    /// <summary>
    /// The type of the _share.
    /// </summary>
    SHAREWEIXINTYPE _shareType;
    /// <summary>
    /// The _image smart.
    /// </summary>
    string _imageSmart;
    /// <summary>
    /// The _image max.
    /// </summary>
    string _imageMax;


    /// <summary>
    /// 初始化各种数据
    /// </summary>
    /// <param name="type">Type.</param>
    /// <param name="OnResult">On result.</param>
    public void InitData(SHAREWEIXINTYPE type, ShareCommonPopup.onCallBack OnResult)
    {
        _shareType = type;
        _onResult = OnResult;

        // TURNTABLE uses the "1" thumbnail and share image path 1. LEVEL and every other type use
        // path 0. Intro._shareImagePath needs at least two entries.
        switch (type)
        {
            case SHAREWEIXINTYPE.TURNTABLE:
                _imageSmart = "WechatSharethumb1.jpg";
                _imageMax = Intro._shareImagePath[1];
                break;
            case SHAREWEIXINTYPE.LEVEL:
                _imageSmart = "WechatSharethumb.jpg";
                _imageMax = Intro._shareImagePath[0];
                break;
            default:
                _imageSmart = "WechatSharethumb.jpg";
                _imageMax = Intro._shareImagePath[0];
                break;
        }
    }

    /// <summary>
    /// On share button callback
    /// </summary>
    public void OnShareCircleButtonOnClick()
    {
        Logger.Log("Unity OnShareButtonOnClick");
        // Without a network connection, a dialog is shown and nothing else happens.
        if (!NetworkProxy.isNetWorkReachable())
        {
            LPCommonDialog.ShowOkay(Localization.Get("offline_need_network"), null);
            return;
        }
    }

    /// <summary>
    /// Raises the share friend button on click event.
    /// </summary>
    public void OnShareFriendButtonOnClick()
    {

    }

    /// <summary>
    /// Shares the result.
    /// </summary>
    /// <param name="code">Code.</param>
    /// <param name="result">Result.</param>
    public void shareResult(int code, string result)
    {
        Logger.Log("Unity shareResult code : " + code + " result : " + result);

        // Code 0 counts as success and any other code as failure. The popup closes either way.
        if (code == 0)
        {
            Logger.Log("share successful");
            LPCommonShowItems.instance.SetInfo(Localization.Get("lp_share_successe"));
        }
        else
        {
            LPCommonShowItems.instance.SetInfo(Localization.Get("lp_share_failed"));
        }

        OnClosePopupButtonClicked();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        _onResult = null;
        // Destroy resets the share type to NONE and drops the callback and image names.
        _shareType = SHAREWEIXINTYPE.NONE;
        _imageSmart = null;
        _imageMax = null;
    }

}
