/*
 * Wraps the static UDownload state so callers can queue a single URL or a list of downloads and
 * get results through callbacks. Each callback given to UDownload takes a job index, and the
 * wrapper looks that job up in UDownload._jobs to reach its WWW, URL, state and retry count. After
 * each job the wrapper stores the job's state in _lastError. The caller drives the work by calling
 * UpdateDownload, and the progress properties read the first queue entry's list. The cache helpers
 * find earlier downloads through UDownloadList._history.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

public class UDownloadWrap {

    /// <summary>
    /// Written into UDownload._count each time Download or DownloadMUL sees UDownload.justQueued.
    /// </summary>
    public int _downloadCount = 4;
    /// <summary>
    /// Number of failed or cancelled attempts LoadUpdate absorbs for one job before it reports
    /// failure to the loader.
    /// </summary>
    public int _downloadRetries = 3;
    public float _timeOut = 30f; // seconds
    
    public void SetUserLastUnlockStage(int idx)
    {
        UDownload._userLastUnlockStage = idx;
    }

    public List<UDownloadList.Item> GetLateDownloadList()
    {
        return UDownload._lateDownloadList;
    }
    
    private string downloadUrl { get { return UDownload.url; } }

    public const string UpdatesDirectory = "/Caramel";

    private string _lastError = string.Empty;
    public string LastError { get { return _lastError; } }

    /// <summary>
    /// Called with the WWW of a job that ended Failed or Cancelled, after the completer, and on
    /// every failed list attempt, including ones that are retried.
    /// </summary>
    public System.Action<WWW> onSingleWWWErr { get; set; }
    
    public void Download(string url, System.Action<WWW> completer)
    {
        // The default validator accepts a WWW only when its error string is null or empty.
        Download(url, completer, ValidateError, null);
    }

    public void Download(string url, System.Action<WWW> completer, System.Func<WWW, bool> validator)
    {
        Download(url, completer, validator, null);
    }

    public void Download(string url, System.Action<WWW> __completer, System.Func<WWW, bool> __validator, System.Func<string, IEnumerator<bool?>> __finder)
    {
        // The validator and finder are changed from taking a WWW and a URL to taking a job index;
        // when they are null, null is passed on.
        UDownload.Queue(url, job => CompleteDownload(job, __completer), (__validator != null) ? (job => __validator(UDownload._jobs[job]._www)) : null, (__finder != null) ? (job => __finder(UDownload._jobs[job]._url)) : null, null);
        // Count and timeout are written only when UDownload.justQueued is set; otherwise the
        // current values stay.
        if (UDownload.justQueued)
        {
            UDownload._count = _downloadCount;
            UDownload._timeOut = _timeOut;
        }
    }

    private void CompleteDownload(int job, System.Action<WWW> completer)
    {
        var www = UDownload._jobs[job]._www;
        // A success clears any earlier error, so LastError always describes the most recently
        // completed job.
        switch (UDownload._jobs[job]._state)
        {
        case UDownload.State.Failed:
            _lastError = UDownload.State.Failed.ToString();
            break;
        case UDownload.State.Cancelled:
            _lastError = UDownload.State.Cancelled.ToString();
            break;
        default:
            _lastError = string.Empty;
            break;
        }

		// The completer gets the WWW even on failure, so it must check LastError to tell the
		// outcomes apart.
		if (completer != null) completer(www);

        if (_lastError != string.Empty && onSingleWWWErr != null) onSingleWWWErr(www);
    }
    
    public bool UpdateDownload()
    {
        return UDownload.Iterate();
    }
    
    public float downloadProgress
    {
        get
        {
            if (UDownload._queue.Count > 0)
            {
                UDownloadList list = UDownload._queue[0]._list;
                // The cast makes the check use UnityEngine.Object's equality operator, which also
                // treats a destroyed object as null.
                if ((Object)list != null)
                {
                    // Fraction of the first list that is done, for example 3 of 12 downloads gives
                    // 0.25; with no queued list, 1 is returned.
                    return (float)list.downloads / (float)list.count;
                }
            }
            return 1f;
        }
    }

    public int downloadRemains
    {
        get
        {
            if (UDownload._queue.Count <= 0)
            {
                return 0;
            }
            UDownloadList list = UDownload._queue[0]._list;
            if ((Object)list == null)
            {
                return 0;
            }
            return list.remains;
        }
    }

    public int downloadFails
    {
        get
        {
            if (UDownload._queue.Count <= 0)
            {
                return 0;
            }
            UDownloadList list = UDownload._queue[0]._list;
            if ((Object)list == null)
            {
                return 0;
            }
            return list._downloadFails;
        }
    }

    public void DownloadMUL(string url, string mul, System.Action<WWW> completer, string localUrl = null)
    {
        DownloadMUL(url, mul, completer, null, null, localUrl);
    }
    
    public void DownloadMUL(string url, string mul, System.Action<WWW> completer, System.Action<string, object> loader, string localUrl = null)
    {
        DownloadMUL(url, mul, completer, loader, null, localUrl);
    }
    
    public void DownloadMUL(string url, string mul, System.Action<WWW> __completer, System.Action<string, object> __loader, System.Func<string, bool?> evaluator, string localUrl = null)
    {
        // List jobs always use ValidateError. When localUrl is null, C# concatenation gives just
        // mul.
        UDownload.QueueList(url + mul, job => CompleteDownload(job, __completer), job => ValidateError(UDownload._jobs[job]._www), (asset, job) => LoadUpdate(asset, job, __loader), evaluator, localUrl + mul);
        if (UDownload.justQueued)
        {
            // Downloads from a list go under UpdatesDirectory, and this is set only when
            // UDownload.justQueued is set.
            UDownload.DownloadDirectory = UpdatesDirectory;
            UDownload._count = _downloadCount;
            UDownload._timeOut = _timeOut;
        }
    }
    
    /**
     * loader(asset, null)   if completed
     * loader(null, null)    if failed
     */
    private void LoadUpdate(string asset, int job, System.Action<string, object> loader)
    {
        // validation failed (or cancelled) here
        switch (UDownload._jobs[job]._state)
        {
        case UDownload.State.Failed:
        case UDownload.State.Cancelled:
            if (onSingleWWWErr != null) onSingleWWWErr(UDownload._jobs[job]._www);
            // With _downloadRetries at 3, the first three failures raise the count 0→1→2→3 and
            // return without calling the loader; the fourth falls through.
            if (UDownload._jobs[job]._retries < _downloadRetries)
            {
                UDownload._jobs[job]._retries++;
                return;
            }
            // The job's retries are used up, so the loader gets a null value and LastError holds
            // the state name.
            _lastError = UDownload._jobs[job]._state.ToString();
            break;
        // On success the loader gets the job's WWW, or its cache path when the WWW is null; the
        // retry count is then reset to 0.
        default:
            _lastError = string.Empty;
            break;
        }

        // loader or finder received failed|cancelled, expected to log internally
        if (loader != null) loader(asset,
                                    UDownload._jobs[job]._state != UDownload.State.Failed &&
                                    UDownload._jobs[job]._state != UDownload.State.Cancelled
                                    ? ((object)UDownload._jobs[job]._www ??
                                       UDownload._jobs[job]._item._cachePath) : null);

        // on completion, reset retry
        UDownload._jobs[job]._retries = 0;
    }

    public void CancelDownloads()
    {
        UDownload.Cancel();
    }

    // remove all bundles currently residing in temporaryCachePath
    public void ClearDownloads()
    {
        // Searches the whole temporary cache folder tree and deletes any file whose full path
        // contains ".unity3d", then clears Unity's cache.
        foreach(string file in Directory.GetFiles(Application.temporaryCachePath, "*", SearchOption.AllDirectories))
            if(file.Contains(".unity3d")) File.Delete(file);
        Caching.ClearCache();
    }

    public List<string> GetAllPath()
    {
        List<string> paths = new List<string>();

        // Builds a flat list of three strings per history entry: asset key, cache path and bundle
        // kind name. Two entries give six strings.
        foreach(string key in UDownloadList._history.Keys)
        {
            paths.Add(key);
            paths.Add(UDownloadList._history[key]._cachePath);
            paths.Add(System.Enum.GetName( typeof(UDownloadList.Bundle), UDownloadList._history[key]._bundle));
        }

        return paths;
    }

    public string GetCachePath(string asset)
    {
        UDownloadList.Item item;
        if (UDownloadList._history.TryGetValue(asset, out item))
            return item._cachePath;
        // An unknown asset gives an empty string, not null.
        return string.Empty;
    }

    /// <summary>
    /// 특정 캐쉬파일 하나를 삭제한다.
    /// </summary>
    /// <param name="path"></param>
    public void ClearCachePath(string path)
    {
        // Deletes a folder with all of its contents, or a single file; does nothing if the path
        // exists as neither.
        if (Directory.Exists(path))
        {
            Directory.Delete(path, true);
        }
        else if (File.Exists(path))
        {
            File.Delete(path);
        }
    }
    
    // guaranteed to retrieve only cashed files (although a non-null WWW might still indicate an exception)
    public WWW LoadFromCache(string asset)
    {
        UDownloadList.Item item;
        if (UDownloadList._history.TryGetValue(asset, out item))
        {
            switch (item._bundle)
            {
            case UDownloadList.Bundle.CompressedBundle:
            case UDownloadList.Bundle.UncompressedBundle:
            {
                // Bundle kinds go through Unity's versioned cache, keyed by the cache path and the
                // item's version.
                return WWW.LoadFromCacheOrDownload(item._cachePath, item._version);
            }
            case UDownloadList.Bundle.ZippedBundle:
            case UDownloadList.Bundle.ZippedRaw:
            {
                return new WWW("file://" + item._cachePath);
            }
            default:
                break;
            }
        }
        // Unknown assets and other bundle kinds give null.
        return null;
    }
    
    public static bool ValidateError(WWW www)
    {
        return string.IsNullOrEmpty(www.error);
    }
}
