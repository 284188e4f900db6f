/*
 * Sets the sprite name of the UISprite on the same object from per-language entries, at Awake or
 * whenever UpdateGlobalSprite is called again. The language comes from the device when
 * _accordingToDevice is set or when no object named LPLocalization is in the scene; otherwise it
 * comes from LPLocalization.LPLanguage. Languages without an entry of their own, and empty
 * entries, fall back to the English name.
 */
using UnityEngine;
/// <summary>
/// 根据设备或多语言处理全局图
/// </summary>
public class LPGlobalSprite : MonoBehaviour {

    [HideInInspector]
    [SerializeField] string mJP;
    [HideInInspector]
    [SerializeField] string mEN;
    [HideInInspector]
    [SerializeField] string mTW;
    [HideInInspector]
    [SerializeField] string mTH;
    [HideInInspector]
    [SerializeField] string mKR;

    [HideInInspector]
    public UISprite _sprite;

    [SerializeField]
    bool _accordingToDevice;

    void Awake()
    {
        UpdateGlobalSprite();
    }

    /// <summary>
    /// 更新图片
    /// </summary>
    public void UpdateGlobalSprite()
    {
        bool myError = false;
        // When the object is missing, the ternary below takes the device language and never reads
        // LPLanguage, whose getter would create the LPLocalization object.
        if (GameObject.Find("LPLocalization") == null)
        {
            myError = true;
            Logger.Log("can't LPLocalization.instance");
        }
        _sprite = gameObject.GetComponent<UISprite>();
        if (_sprite != null)
        {
            string spr = string.Empty;
            SystemLanguage language = _accordingToDevice || myError ? Application.systemLanguage : LPLocalization.LPLanguage;
            switch (language)
            {
                case SystemLanguage.Japanese:
                    spr = mJP;
                    break;
                // Chinese uses the mTW entry.
                case SystemLanguage.Chinese:
                    spr = mTW;
                    break;
                case SystemLanguage.Thai:
                    spr = mTH;
                    break;
                case SystemLanguage.Korean:
                    spr = mKR;
                    break;
                case SystemLanguage.English:
                    spr = mEN;
                    break;
                default:
                    spr = mEN;
                    break;
            }

            // An empty entry falls back to mEN; if mEN is also empty, an error is logged and the
            // sprite keeps its current name.
            if (spr == string.Empty)
            {
                spr = mEN;
            }

            if (spr != string.Empty)
            {
                _sprite.spriteName = spr;
                // Resizes the widget to the new sprite's native pixel size.
                _sprite.MakePixelPerfect();
            }
            else
            {
                Logger.LogError("can't find spriteName");
            }
        }
    }
}
