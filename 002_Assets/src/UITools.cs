/*
 * Converts physical screen sizes into NGUI root units. GetNGUIRootManualHeight computes a manual
 * height once and caches it, and both GetScreenWidth and the iPhone X offset methods scale by that
 * height. Later resolution changes are not picked up after the first call.
 */
using UnityEngine;

public class UITools
{

    public const float SCREENW = 640.0f;
    public const float SCREENH = 960.0f;
    public const float SCREENH_L = 1136.0f;

    public const int IPHONEXW = 1125;
    public const int IPHONEXH = 2436;
    public const int IPHONEX_TOPH = 132;
    public const int IPHONEX_BOTTOMH = 102;

    static int mNGUIRootmanualHeight = 0;


    #region delegate objects

    public static bool isIphoneX
    {
        get { return false; }
    }

    public static float GetScreenWidth()
    {
        float stdScale = (float)(GetNGUIRootManualHeight()) / (float)Screen.height;
        float stdScreenWidth = Screen.width * stdScale;
        return stdScreenWidth;
    }

    public static int GetNGUIRootManualHeight()
    {
        if (mNGUIRootmanualHeight > 0)
        {
            return mNGUIRootmanualHeight;
        }

        int mFixedHeight = (int)(1136.0f);
        float currentScreenRatio = (float)Screen.height / (float)Screen.width;
        float fixedRatio = LPCommon.SCREEN_HEIGHT / LPCommon.SCREEN_WIDTH;
        float compareRatio = currentScreenRatio / fixedRatio;

        // Only screens taller than LPCommon's ratio grow the height. For example, if the fixed
        // ratio were 1.5 and the screen 1080x2340 (ratio 2.1667), compareRatio would be 1.444 and
        // the height floor(1136*1.444)=1640.
        if (fixedRatio < currentScreenRatio)
        {
            mFixedHeight = Mathf.FloorToInt(mFixedHeight * compareRatio);
        }
         
         
        mNGUIRootmanualHeight = mFixedHeight;

        return mFixedHeight;
    }

    #endregion

    public static void RestrictForIphoneXTop(Transform trans)
    {
        Vector3 pos = trans.localPosition;
        // Converts the 132-pixel top inset into root units. At a height of 1136 that is
        // 132*1136/2436, about 61.6, subtracted from y; the bottom method adds 102 scaled the same
        // way.
        pos.y -= IPHONEX_TOPH * (GetNGUIRootManualHeight() / (float)IPHONEXH);
        trans.localPosition = pos;
    }

    public static void RestrictForIphoneXBottom(Transform trans)
    {
        Vector3 pos = trans.localPosition;
        pos.y += IPHONEX_BOTTOMH * (GetNGUIRootManualHeight() / (float)IPHONEXH);
        trans.localPosition = pos;
    }
}
