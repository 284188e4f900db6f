/*
 * Drives a resource download through a UDownloadWrap and then serves map data, map prefabs, Lua
 * bytes and asset-bundle assets read from the streaming assets folder. DownloadMUL stores the
 * caller's callbacks, calls DownloadCompleter at once and starts CheckDownload, which polls the
 * wrapper each frame until _isDownloaded is set or the wrapper reports an error. DownloadCompleter
 * and Load share one lazily created LPMapFiles component that answers MAPDATA requests. Loaded
 * bundles go into a permanent or a temporary dictionary keyed by full path, and each dictionary is
 * released by its own unload-all method.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class LPDownload : MonoBehaviour
{
    public enum eResourceType
    {
        CHAPTER,
        MAPDATA,
        LANGUAGE,
        MAP,
        LUA,
        FUNC_OPEN_IMG,
        ACTIVITY,
        XML
    }

    /// <summary>
    /// Singleton reference assigned in Awake, so the most recently awakened instance is the one
    /// returned by instance.
    /// </summary>
    static LPDownload _instance = null;
    LPMapFiles _mapfiles = null;
    UDownloadWrap _downloadwrap = new UDownloadWrap();
    System.Action<WWW> _completer = null;
    System.Action<string> _loader = null;
    System.Action<string, bool> _failer = null;

    const float DOWNLOAD_TIMEOUT = 30f;
    float elapsedTime = 0f;
    /// <summary>
    /// Set to true only by DownloadCompleter. The only assignment of false runs while it is already
    /// false, so once true it stays true for the object's lifetime.
    /// </summary>
    bool _isDownloaded = false;
    static System.Action rm=null;
    static System.Action rn =null;

    /// <summary>
    /// Bundles loaded with dontUnload false, keyed by the full streaming-assets path.
    /// UnloadAllAsset releases them.
    /// </summary>
    Dictionary<string, AssetBundle> _dicTemporaryBundles = new Dictionary<string, AssetBundle>();
    /// <summary>
    /// Bundles loaded with dontUnload true, such as map and map-data bundles. Only
    /// UnloadAllAssetRestar releases them, so UnloadAllAsset leaves them alone.
    /// </summary>
    Dictionary<string, AssetBundle> _dicPermanentBundles = new Dictionary<string, AssetBundle>();
    /// <summary>
    /// Lua file contents keyed by local file path. No method in this class removes entries, so
    /// every file is read from disk once.
    /// </summary>
    Dictionary<string, byte[]> _dicLuaBytes = new Dictionary<string, byte[]>();

    public static LPDownload instance
    {
        get
        {
            return _instance;
        }
    }

    // 是否下载
    public bool isDownloaded
    {
        get
        {
            return _isDownloaded;
        }
    }

    // 下载进度
    public float downloadProgress
    {
        get
        {
            return _downloadwrap.downloadProgress;
        }
    }

    // 当前地图索引编号
    public void SetUserLastUnlockStage(int idx)
    {
        _downloadwrap.SetUserLastUnlockStage(idx);
    }

    public List<UDownloadList.Item> GetLateDownloadList()
    {
        return _downloadwrap.GetLateDownloadList();
    }


    /// <summary>
    /// Configures the wrapper before any download can start. For languages not listed in the
    /// switch, the wrapper's own _timeOut value is left unchanged.
    /// </summary>
    void Awake()
    {
        DontDestroyOnLoad(this);
        _instance = this;

        _downloadwrap._downloadCount = 4;
        _downloadwrap._downloadRetries = 10;

        switch (Application.systemLanguage)
        {
            case SystemLanguage.Japanese:
            case SystemLanguage.Korean:
            case SystemLanguage.English:
                _downloadwrap._timeOut = DOWNLOAD_TIMEOUT;
                break;
            case SystemLanguage.Chinese:
            case SystemLanguage.Thai:
                _downloadwrap._timeOut = 60.0f;
                break;
        }

        _downloadwrap.onSingleWWWErr = OnSingleWWWErr;
    }

    public void DownloadMUL(string path, string mul, System.Action<WWW> completer, System.Action<string> loader, System.Action<string, bool> failer)
    {
        Debug.Log("DownloadMUL");
        // Only the empty string is rejected here.
        if ((path == string.Empty) || (mul == string.Empty))
        {
            Logger.LogError("LPDownload.DownloadUpdate path is empty.");
            return;
        }

        string url = path;

        if (!url.EndsWith(UDownloadList.targetName + '/'))
        {
            url = url + "/AssetBundles/" + UDownloadList.targetName + "/";
        }

        // Cancels pending transfers before the new callbacks replace the previous ones.
        _downloadwrap.CancelDownloads();
        StopCoroutine("CheckDownload");

        _completer = completer;
        _loader = loader;
        _failer = failer;

        string localMULDir = Application.temporaryCachePath + "/Caramel" + Path.DirectorySeparatorChar;

        Debug.Log ("url:"+url);
        Debug.Log ("localMULDir:"+localMULDir);
        // Once a download has completed, a later call only replaces the callbacks and cancels
        // transfers. It does not start a new check.
        if (!_isDownloaded)
        {
            elapsedTime = 0f;
            _isDownloaded = false;

            DownloadCompleter(null);

            StartCoroutine(CheckDownload());
        }
    }

    void DownloadCompleter(WWW www)
    {
        Debug.Log("DownloadCompleter");
        // Proceeds only when the wrapper's LastError equals the empty string. Otherwise nothing
        // happens, and CheckDownload reports the failure.
        if (_downloadwrap.LastError == string.Empty)
        {
            _isDownloaded = true;

            // Loads the map-file prefab only during the RES step and only the first time. The
            // bundle is kept as permanent, so temporary unloads do not touch it.
            if (Intro.instance.downloadStep == Intro.DownloadStep.RES && _mapfiles == null)
            {
                GameObject assetbundle = null;
                assetbundle = LoadCreateBundleFromFile(GetPath(eResourceType.MAPDATA, "LPMapFiles"), true) as GameObject;

                // On failure the dialog sends the user back to login, and _completer is never
                // invoked, even though _isDownloaded is already true.
                if (assetbundle == null)
                {
                    List<string> paths = _downloadwrap.GetAllPath();
                    LPCommonDialog.ShowOkay(Localization.Get("lb_invalid_file"), delegate
                    {
                        LPCommon.instance.GotoLogin();
                    });

                    return;
                }

                GameObject obj = Instantiate(assetbundle) as GameObject;
                _mapfiles = obj.GetComponent<LPMapFiles>();
            }

            if(_completer != null)
                _completer(www);
        }
    }

    void DownloadLoader(string path, object obj)
    {
        if (_loader != null)
            _loader(path);
    }

    /// <summary>
    /// While the download is unfinished, reports lb_download_fail02 with true as the flag, whereas
    /// CheckDownload passes false. It stops the check and returns true. After completion it returns
    /// false and does nothing else.
    /// </summary>
    public bool DiskFull()
    {
        if (!_isDownloaded)
        {
            if (_failer != null)
                _failer(Localization.Get("lb_download_fail02"), true);

            StopCoroutine("CheckDownload");
            return true;
        }

        return false;
    }

    IEnumerator CheckDownload()
    {
        elapsedTime = 0f;
        while( !_isDownloaded ){
            // A false result from UpdateDownload with an empty LastError is not treated as
            // failure, so polling continues on the next frame.
            if (!_downloadwrap.UpdateDownload() )
            {
                if ( _downloadwrap.LastError != string.Empty)
                {
                    if(_failer != null)
                        _failer(Localization.Get("lb_download_fail03"), false);

                    yield break;
                }
            }
            yield return null;
        }

        yield return null;
    }

    /// <summary>
    /// Dispatches by type. MAPDATA is read from the cached LPMapFiles component. MAP returns a new
    /// instantiated copy on each call. LUA returns raw bytes. Every other type returns the main
    /// asset of a temporary bundle.
    /// </summary>
    public object Load(eResourceType type, string strObjectName)
    {
        if (type == eResourceType.MAPDATA)
        {
            // Performs the same lazy creation as DownloadCompleter, so map data is available even
            // when the RES step was skipped.
            if (_mapfiles == null)
            {
                GameObject assetbundle = LoadCreateBundleFromFile(GetPath(type, "LPMapFiles"), true) as GameObject;
                if (assetbundle == null)
                {
                    LPCommonDialog.ShowOkay(Localization.Get("lb_invalid_file"), delegate
                    {
                        LPCommon.instance.GotoLogin();
                    });
                    return null;
                }
                GameObject obj = Instantiate(assetbundle) as GameObject;
                _mapfiles = obj.GetComponent<LPMapFiles>();
            }

            if (_mapfiles != null)
                return _mapfiles.GetMapData(strObjectName);
            return null;
        }

        if (type == eResourceType.MAP)
        {
            GameObject assetbundle = null;
            assetbundle = LoadCreateBundleFromFile(GetPath(type, strObjectName), true) as GameObject;
            if (assetbundle == null)
                return null;
            GameObject obj = Instantiate(assetbundle) as GameObject;
            return obj;
        }

        if (type == eResourceType.LUA)
        {
            return LoadCreateLuaBytesFromFile(GetPath(type, strObjectName));
        }

        if (type == eResourceType.LANGUAGE)
        {
            return LoadCreateBundleFromFile(GetPath(type, strObjectName));
        }

        if (type == eResourceType.XML)
        {
            return LoadCreateBundleFromFile(GetPath(type, strObjectName));
        }

        return LoadCreateBundleFromFile(GetPath(type, strObjectName));
    }

    public void Unload(eResourceType type, string strObjectName)
    {
        UnloadAsset(GetPath(type, strObjectName));
    }

    /// <summary>
    /// LUA paths become file URLs with a .lua extension. All other types become relative .unity3d
    /// paths. Names are lowercased, so GetPath(MAP, "Stage01") gives
    /// "AssetBundles/Android/stage01.unity3d".
    /// </summary>
    string GetPath(eResourceType type, string strObjectName)
    {
        string strPath = string.Empty;

        string root = "AssetBundles/";

        root += "Android/";

        string prefabExt = ".prefab";
        string pngExt = ".png";
        string txtExt = ".txt";
        string luaExt = ".lua";
        string xmlExt = ".xml";
        string bundleExt = ".unity3d";

        if (type == eResourceType.LUA)
            strPath = "file://" + Application.streamingAssetsPath + "/" + root + strObjectName.ToLower() + luaExt;
        else
            strPath = root + strObjectName.ToLower() + bundleExt;
        Debug.Log("GetPath:"+strPath);
        return strPath;
    }

    bool GetCheckPath(string strPath)
    {
        string strCheck = string.Empty;

        int i = strPath.IndexOf("file://");
        Logger.Log("GetCheckPath:"+strPath);
        if (i != -1)
        {
            strCheck = strPath.Substring(i + 7);

            // On the macOS editor, everything up to and including "c:" is also dropped. For
            // example, "/c:/data/a.lua" becomes "/data/a.lua".
            if (Application.platform == RuntimePlatform.OSXEditor)
            {
                i = strCheck.IndexOf("c:");
                if (i != -1)
                {
                    strCheck = strCheck.Substring(i + 2);
                }
            }
            Logger.Log("strCheck:"+strPath);

            if (File.Exists(strCheck))
            {
                Logger.Log("file found");
                return true;
            }
        }

        return false;
    }

    void UnloadAsset(string path)
    {
        string t = "file://";
        if (path.Contains(t))
        {
            path = path.Substring(t.Length);
        }

        AssetBundle _assetBundle = null;
        if (_dicTemporaryBundles.TryGetValue(path, out _assetBundle) == true)
        {
			Logger.Log("LPDownload.UnloadAsset Unloaded");
            _assetBundle.Unload(false);
            _dicTemporaryBundles.Remove(path);
        }
    }

    public void UnloadAllAsset()
    {
        foreach (string path in _dicTemporaryBundles.Keys)
        {
            Logger.Log("path = " + path);
            AssetBundle _bundle = _dicTemporaryBundles[path];
            if (_bundle != null)
            {
                // Unload(true) also destroys objects loaded from the bundle, so references held
                // elsewhere become invalid.
                _bundle.Unload(true);
            }
        }
        _dicTemporaryBundles.Clear();
    }

    public void UnloadAllAssetRestar()
    {
        foreach (string path in _dicPermanentBundles.Keys)
        {
            Logger.Log("path = " + path);
            AssetBundle _bundle = _dicPermanentBundles[path];
            if (_bundle != null)
            {
                _bundle.Unload(true);
            }
        }
        _dicPermanentBundles.Clear();
    }

    public string GetCachedFilePath(string strPath)
    {
        if (!GetCheckPath(strPath))
        {
            Logger.LogWarning("LPDownload.LoadCreateFromFile() GetCheckPath() is failed. path = " + strPath);
            return null;
        }

        string t = "file://";
        if (strPath.Contains(t))
        {
            strPath = strPath.Substring(t.Length);
        }

        return strPath;
    }

    Object LoadCreateBundleFromFile(string strPath, bool dontUnload = false)
    {
        string dir = Application.streamingAssetsPath; 

        // Paths are resolved under streaming assets. The full path is also the dictionary key, so
        // loading the same name again overwrites the earlier entry.
        strPath = dir + "/" + strPath;
        AssetBundle _assetBundle = AssetBundle.LoadFromFile(strPath);

        if (_assetBundle == null || _assetBundle.mainAsset == null)
        {
            // A bundle that fails to load, or that has no main asset, has its path passed to the
            // wrapper's ClearCachePath before null is returned.
            _downloadwrap.ClearCachePath(strPath);
            Logger.Log("LPDownload.LoadCreateFromFile() assetBundle or mainAsset is null");
            return null;
        }

        if (dontUnload)
        {
            _dicPermanentBundles[strPath] = _assetBundle;
        }
        else
        {
            _dicTemporaryBundles[strPath] = _assetBundle;
        }

        return _assetBundle.mainAsset;
    }

    byte[] LoadCreateLuaBytesFromFile(string strPath)
    {
        strPath = GetCachedFilePath(strPath);
        if (strPath == null)
            return null;

        // Only the first read of a path hits the disk. Later calls return the same cached array,
        // even if the file has changed since.
        if (!_dicLuaBytes.ContainsKey(strPath))
        {
            _dicLuaBytes.Add(strPath, File.ReadAllBytes(strPath));
        }

        return _dicLuaBytes[strPath];
    }

    void OnSingleWWWErr(WWW www)
    {
        if (www != null)
        {
        }
    }

}
