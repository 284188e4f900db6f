// Stand-in for NGUI (Tasharen Entertainment), the game's modified Localization: a MonoBehaviour
// with a static instance and a virtual LoadTextAsset. The text of a language is a Resources
// TextAsset named after the language ("Chinese", "English" ...), one `key = value` a line, `\n`
// in a value standing for a line break. Get answers the key itself when it has no text.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Localization : MonoBehaviour
{
    const string DefaultLanguage = "Chinese";

    static Localization mInstance;
    static Dictionary<string, string> mDictionary = new Dictionary<string, string>();
    static string mLanguage;
    static string mLoadedFor;

    /// <summary>The Localization of the loaded scenes (a subclass too), else a new one.</summary>
    public static Localization instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = FindObjectOfType<Localization>();
                if (mInstance == null)
                {
                    var go = new GameObject("Localization");
                    DontDestroyOnLoad(go);
                    mInstance = go.AddComponent<Localization>();
                }
            }
            return mInstance;
        }
    }

    /// <summary>The current language; a new one is read on the next Get (or by LoadTextAsset).</summary>
    public static string language
    {
        get
        {
            if (string.IsNullOrEmpty(mLanguage)) mLanguage = PlayerPrefs.GetString("Language", DefaultLanguage);
            return mLanguage;
        }
        set
        {
            if (mLanguage == value) return;
            mLanguage = value;
            PlayerPrefs.SetString("Language", value);
            mLoadedFor = null;
        }
    }

    void Awake()
    {
        if (mInstance == null) mInstance = this;
    }

    /// <summary>Reads the language file of that name from Resources; false when there is none.</summary>
    public virtual bool LoadTextAsset(string name)
    {
        TextAsset asset = Resources.Load<TextAsset>(name);
        if (asset == null) return false;
        asset.name = name;
        Load(asset);
        return true;
    }

    public static void Load(TextAsset asset)
    {
        Load(asset.name, Parse(asset.text));
    }

    /// <summary>Takes these texts as the language of that name and relabels the UILocalize labels.</summary>
    public static void Load(string name, Dictionary<string, string> dictionary)
    {
        mLanguage = name;
        mLoadedFor = name;
        mDictionary = dictionary ?? new Dictionary<string, string>();
        foreach (UILocalize localize in FindObjectsOfType<UILocalize>()) localize.OnLocalize();
    }

    public static string Get(string key)
    {
        if (string.IsNullOrEmpty(key)) return key;
        EnsureLoaded();
        string value;
        return mDictionary.TryGetValue(key, out value) ? value : key;
    }

    /// <summary>The keys of the loaded language, or null while none is loaded.</summary>
    public static List<string> GetKeys()
    {
        EnsureLoaded();
        return mDictionary.Count == 0 ? null : mDictionary.Keys.ToList();
    }

    static void EnsureLoaded()
    {
        string lang = language;
        if (mLoadedFor == lang) return;
        mLoadedFor = lang;
        Localization loader = mInstance != null ? mInstance : FindObjectOfType<Localization>();
        if (loader != null)
        {
            loader.LoadTextAsset(lang);
            return;
        }
        TextAsset asset = Resources.Load<TextAsset>(lang);
        if (asset != null) Load(lang, Parse(asset.text));
    }

    static Dictionary<string, string> Parse(string text)
    {
        var dict = new Dictionary<string, string>();
        foreach (string raw in text.Split('\n'))
        {
            string line = raw.TrimEnd('\r');
            int eq = line.IndexOf('=');
            if (eq <= 0 || line.StartsWith("//")) continue;
            string key = line.Substring(0, eq).Trim();
            if (key.Length == 0) continue;
            dict[key] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
        }
        return dict;
    }
}

/// <summary>Sets the UILabel of its object to the text of its key.</summary>
public class UILocalize : MonoBehaviour
{
    public string key;

    bool started;

    void OnEnable()
    {
        if (started) OnLocalize();
    }

    void Start()
    {
        started = true;
        OnLocalize();
    }

    internal void OnLocalize()
    {
        UILabel label = GetComponent<UILabel>();
        if (label == null) return;
        if (string.IsNullOrEmpty(key)) key = label.text;
        if (!string.IsNullOrEmpty(key)) label.text = Localization.Get(key);
    }
}
