/*
 * Extends NGUI's Localization with a chosen language, a matching font and loading of language text
 * from downloads or local files. The instance getter creates the LPLocalization prefab when no
 * object of that name exists, takes Localization.instance as this type, and then calls InitFont.
 * InitFont sets LPLanguage, whose setter passes the language to Localization.language and saves it
 * in PlayerPrefs, and then loads the UIFont for that language. LoadTextAsset prefers the
 * downloaded language asset once LPDownload reports a finished download. LoadText parses a local
 * key=value file for UpdateTextAssetForTextTool.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System;

/// <summary>
/// 多语言转换
/// </summary>
public class LPLocalization : Localization
{
    /// <summary> 多语言数据 </summary>
    private SystemLanguage _language = SystemLanguage.Unknown;

    private static UIFont _nguiFont = null;

    private static LPLocalization _instance = null;

    public static LPLocalization instance
    {
        get
        {
            if (_instance == null)
            {
                if (GameObject.Find("LPLocalization") == null)
                {
                    Logger.Log("LPLocalization is null");
                    GameObject go = GameObject.Instantiate(Resources.Load("Prefabs/LPLocalization")) as GameObject;
                    go.name = "LPLocalization";
                }

                // _instance is assigned before InitFont, because InitFont sets LPLanguage, whose
                // setter reads instance again.
                _instance = Localization.instance as LPLocalization;
                InitFont();
            }
            return _instance;
        }
    }

    public static SystemLanguage LPLanguage
    {
        get
        {
            if (instance)
            {
                return instance._language;
            }
            else
            {
                // Without an instance, the device language is reported.
                return Application.systemLanguage;
            }
        }
        set
        {
            if (instance)
            {
                instance._language = value;
                Logger.Log("LPLanguage = " + value);
                // The enum name becomes NGUI's language key and is saved under the PlayerPrefs key
                // LPLanguage.
                Localization.language = instance._language.ToString();

                PlayerPrefs.SetString("LPLanguage", Localization.language);
            }
        }
    }

    private void Awake()
    {
        DontDestroyOnLoad(this);
        // Only the first Awake that finds no instance sets it up; later ones just keep their
        // object across scene loads.
        if (_instance == null)
        {
            if (GameObject.Find("LPLocalization") == null)
            {
                GameObject go = Resources.Load("Prefabs/LPLocalization") as GameObject;
                go.name = "LPLocalization";
            }
            _instance = Localization.instance as LPLocalization;
            InitFont();
        }
    }

    public static UIFont nguiFont
    {
        get
        {
            if (_nguiFont == null)
            {
                InitFont();
            }
            return _nguiFont;
        }
    }

    public static void InitFont()
    {
        var given = "Chinese";
        if(given == string.Empty){
            // With no name given, the four supported languages keep the device setting and every
            // other language becomes English.
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Japanese:
                case SystemLanguage.Korean:
                case SystemLanguage.Chinese:
                case SystemLanguage.Thai:
                    LPLanguage = Application.systemLanguage;
                    break;
                default:
                    LPLanguage = SystemLanguage.English;
                    break;
            }
        }else
        {
            // Enum.Parse needs an exact SystemLanguage name, so "Chinese" gives
            // SystemLanguage.Chinese, and an unknown name throws ArgumentException.
            LPLanguage = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), given);
        }

        Logger.Log("LPLocalization.LPLanguage = " + LPLanguage);

        // One font per supported language; English and any other language use rubrik_bold.
        if (LPLanguage == SystemLanguage.Japanese)
        {
            _nguiFont = Resources.Load("Font/fot_seuratpron_b", typeof(UIFont)) as UIFont;
        }
        else if (LPLanguage == SystemLanguage.Korean)
        {
            _nguiFont = Resources.Load("Font/nanum_extra_bold", typeof(UIFont)) as UIFont;
        }
        else if (LPLanguage == SystemLanguage.Thai)
        {
            _nguiFont = Resources.Load("Font/Tahoma_thai", typeof(UIFont)) as UIFont;
        }
        else if (LPLanguage == SystemLanguage.Chinese)
        {
            _nguiFont = Resources.Load("Font/Chinese", typeof(UIFont)) as UIFont;
        }
        else
        {
            _nguiFont = Resources.Load("Font/rubrik_bold", typeof(UIFont)) as UIFont;
        }
    }


    /// <summary>
    /// 更新多语言资源
    /// </summary>
    public static void UpdateTextAsset()
    {
        // The asset name is the enum name, so SystemLanguage.Thai loads the asset named "Thai".
        instance.LoadTextAsset(LPLanguage.ToString());
    }

    /// <summary>
    /// 带动态下载 
    /// </summary>
    public override bool LoadTextAsset(string name)
    {
        // For a downloaded asset, a failed load shows an OK dialog that returns to login and
        // reports false. Otherwise the asset is applied only if its name matches, then unloaded,
        // and true is returned.
        if (LPDownload.instance != null && LPDownload.instance.isDownloaded)
        {
            TextAsset textAsset = LPDownload.instance.Load(LPDownload.eResourceType.LANGUAGE, name) as TextAsset;
            if(textAsset == null)
            {
                LPCommonDialog.ShowOkay(Localization.Get("lb_download_fail04"),
                    () =>
                    {
                        LPCommon.instance.GotoLogin();
                    });
                return false;
            }
            if (textAsset.name == name)
            {
                Localization.Load(textAsset);
            }
            LPDownload.instance.Unload(LPDownload.eResourceType.LANGUAGE, name);
            return true;
        }
        else
        {
            return base.LoadTextAsset(name);
        }
    }

    public static Dictionary<string, string> LoadText(string text)
    {
        // Reads "./<name>.txt" relative to the working directory; File.ReadAllText throws if the
        // file is missing.
        string strJson = File.ReadAllText("./" + text + ".txt");
        var dict = new Dictionary<string, string>();

        string[] strs = strJson.Split('\n');
        foreach (string str in strs)
        {
            if (str.Contains("="))
            {
                // Only the parts before the first and second '=' are kept, so a value holding '='
                // is cut there; Trim also removes a trailing carriage return.
                string[] strtemps = str.Split(new char[] { '=' });
                string key = strtemps[0].Trim();
                string valueTemp = strtemps[1].Trim();

                int valueLen = valueTemp.Length;
                int count = 0;
                char[] chars = valueTemp.ToCharArray();
                string front;
                string back = string.Empty;
                // Turns each literal backslash-n pair into a newline, and count tracks how many
                // characters have been removed so far so that indexes stay valid in the shortened
                // text. Example: a\nb (four characters) at i = 1 gives front "a" and back "b", so
                // the value becomes a, newline, b, with valueLen 3 and count 1.
                for (int i = 0; i < chars.Length - 1; ++i)
                {
                    if (chars[i] == '\\' && chars[i + 1] == 'n')
                    {
                        if (i == 0)
                        {
                            back = valueTemp.Substring(2, valueLen - 2);
                            valueTemp = "\n" + back;
                        }
                        else if (i == valueLen - 2)
                        {
                            front = valueTemp.Substring(0, i - count);
                            valueTemp = front + "\n";
                        }
                        else
                        {
                            front = valueTemp.Substring(0, i - count);
                            back = valueTemp.Substring(i + 2 - count, valueLen - i - 2 + (count));
                            valueTemp = front + "\n" + back;
                        }
                        --valueLen;
                        ++count;
                    }
                }

                // A key that appears again overwrites the earlier value.
                dict[key] = valueTemp;

            }
        }

        return dict;
    }

    public static void UpdateTextAssetForTextTool()
    {
        string text = LPLanguage.ToString();

        Localization.Load(text, LoadText(text));
    }
}
