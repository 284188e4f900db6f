using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Net;
using UnityEngine;

public static class UDownloadExtra {
    /// <summary>
    /// The result depends only on whether a directory exists at the item's cache path.
    /// ExtraZipFileToLocal creates such a directory for cache paths ending in ".unity3d" or
    /// ".bytes".
    /// </summary>
    public static bool IsCached(this UDownloadList.Item item, UDownload.Node node, string url) {
        if(Directory.Exists(item._cachePath))
            return true;
        return false;
    }

    /// <summary>
    /// Picks the next item for this job and sets the job's _item and _url, or leaves _item null
    /// when nothing is left. The scan starts past the failure count plus node._items, which counts
    /// items already handed to this node's jobs. Items the evaluator rejects are counted as
    /// failures and skipped. Some items already present in node._caches are settled without any
    /// request.
    /// </summary>
    public static void NextItem(this UDownloadList list, int job) {
        UDownload.Node node = UDownload._jobs[job]._node;
        for(int i = list._downloadFails + node._items; i < list._items.Count; ) {
            UDownloadList.Item item = list._items[i];
            bool? evaluated = node.Evaluator(item._path);
            // A null evaluation pauses the whole node, and Iterate then leaves its jobs waiting.
            if(evaluated == null) {
                node._paused = true;
                UDownload._jobs[job]._item = null;
                return;
            }
            if(evaluated.Value == false) {
                // Raising _downloadFails moves the start of later scans as well, so the rejected
                // item stays in _items but is not offered again.
                list._downloadFails++;
                i++;
                continue;
            }
            UDownload._jobs[job]._item = item;
            if(item._bundle == UDownloadList.Bundle.ZippedBundle || item._bundle == UDownloadList.Bundle.ZippedRaw) {
                UDownload._jobs[job]._url = node._path + Path.GetFileName(item._cachePath) + UDownloadList.ZipExtension + UDownloadList.BundleExtension;
                if(node._caches.ContainsKey(item._cachePath)) {
                    int[] cache = node._caches[item._cachePath];
                    // Rebuilds the path of the single cached file from the two numbers ListCaches
                    // parsed out of its name. For example, key ".../abc.unity3d" with {7, 1234}
                    // becomes ".../abc.unity3d/1234.7", which the loader then receives.
                    item._cachePath = item._cachePath + "/" + cache[1] + '.' + cache[0];
                    node.Loader(item._path, job);
                    RemoveDownloaded(list, item);
                    // continue does not advance i, because RemoveDownloaded took the item out of
                    // _items and index i now holds the following item.
                    continue;
                }
            }
            else {
                // Non-zipped items were given their full remote URL as _cachePath by IterateList.
                UDownload._jobs[job]._url = item._cachePath;
                // A cached non-zipped item is skipped only when no loader is set to receive it.
                if(node._loader == null && node._caches.ContainsKey(item._cachePath)) {
                    RemoveDownloaded(list, item);
                    continue;
                }
            }
            return;
        }
        UDownload._jobs[job]._item = null;
    }

    /// <summary>
    /// True while items remain past the failed ones and the ones in flight. For example, 10 items
    /// with 2 failures and 3 in flight gives true; with 8 in flight it gives false.
    /// </summary>
    public static bool Remains(this UDownloadList list, int items) {
        return list._items.Count > list._downloadFails + items;
    }

    /// <summary>
    /// Removes the item by reference, unlike the instance overload, and records it in the static
    /// _history under its path, replacing any earlier entry for that path.
    /// </summary>
    public static void RemoveDownloaded(this UDownloadList list, UDownloadList.Item item) {
        UDownloadList._history[item._path] = item;
        list._items.Remove(item);
        list._downloadSucceeds++;
    }
}

public class UDownload {
    public const string HttpScheme = "http://";
    public const string HttpsScheme = "https://";
    public const string FileScheme = "file://";
    public const string TextureExtension = ".png";
    public static string DownloadDirectory = string.Empty;

    //-------------------------------Queue-------------------------------
    public class Node {
        public string _url;
        public string _localUrl;
        public Action<int> _completer;
        public Func<int, bool> _validator;
        public Func<int, IEnumerator<bool?>> _finder;
        public UDownloadList _list;
        /// <summary>
        /// Number of list items this node has handed to jobs that are not yet finished; NextItem
        /// and Remains skip this many items after the failures.
        /// </summary>
        public int _items;
        /// <summary>
        /// Set by IterateList. It maps the cache directory of an unpacked item to the two numbers
        /// taken from the name of its single file.
        /// </summary>
        public Dictionary<string, int[]> _caches;
        public Action<string, int> _loader;
        public Func<string, bool?> _evaluator;
        /// <summary>
        /// The manifest URL up to and including its last '/', used as the base for item URLs.
        /// </summary>
        public string _path;
        /// <summary>
        /// Set when the evaluator returns null; while it is set, Iterate leaves this node's jobs
        /// waiting.
        /// </summary>
        public bool _paused;

        /// <summary>
        /// Each wrapper falls back to a default when its delegate is null: no call, a passing
        /// validation, no finder, or an evaluation of true.
        /// </summary>
        public void Completer(int job) {
            if(_completer != null)
                _completer(job);
        }
        public bool Validator(int job) {
            if(_validator != null)
                return _validator(job);
            return true;
        }
        public IEnumerator<bool?> Finder(int job) {
            return _finder != null ? _finder(job) : null;
        }
        public void Loader(string asset, int job) {
            if(_loader != null)
                _loader(asset, job);
        }
        public bool? Evaluator(string asset) {
            if(_evaluator != null)
                return _evaluator(asset);
            return true;
        }
    }
    /// <summary>
    /// Nodes that are waiting or in progress. A node is removed once no job holds it and its list
    /// has nothing left.
    /// </summary>
    public static List<Node> _queue = new List<Node>();
    //-------------------------------------------------------------------

    public static string ToString(byte[] bytes) {
        // Lower-case hex with two digits per byte; for example, {0x0A, 0xFF} gives "0aff".
        StringBuilder sb = new StringBuilder();
        foreach(byte bt in bytes)
            sb.Append(bt.ToString("x2"));
        return sb.ToString();
    }
    
    /// <summary>
    /// When a manifest loads, chapter and map items numbered above this value plus 4 are moved to
    /// _lateDownloadList.
    /// </summary>
    public static int _userLastUnlockStage = 0;
    /// <summary>
    /// Replaced by a new list on each manifest load. It holds clones of deferred items, with
    /// _priority set to their number.
    /// </summary>
    public static List<UDownloadList.Item> _lateDownloadList = new List<UDownloadList.Item>();


    /// <summary>
    /// Bundle of the last zipped item. It stays loaded until the next zipped item or an extraction
    /// unloads it together with its objects.
    /// </summary>
    private static AssetBundle _zippedBundle = null;

    /// <summary>
    /// Writes to disk the entry returned by a single ReadLocal call on the zip archive held in
    /// zipAsset.
    /// </summary>
    public static void ExtraZipFileToLocal(TextAsset zipAsset, UDownloadList.Item item, AssetBundle zippedBundle = null) {
        // The bytes are read before the previous zipped bundle is unloaded with its objects,
        // because that bundle can be the one holding zipAsset, as it is when IterateList calls
        // this method.
        byte[] bytes = zipAsset.bytes;
        if(_zippedBundle != null) {
            _zippedBundle.Unload(true);
            _zippedBundle = null;
        }
        UZip.Archive archive = new UZip.Archive(bytes);
        UZip.Entry entry = archive.ReadLocal();
        // A cache path ending in either extension becomes a directory holding one file named
        // size.version; for example, entry size 1234 and version 7 give ".../abc.unity3d/1234.7",
        // the shape ListCaches reads back. Any other path is written directly as a file.
        if(item._cachePath.EndsWith(UDownloadList.BundleExtension) || item._cachePath.EndsWith(UDownloadList.ZipExtension)) {
            Directory.CreateDirectory(item._cachePath);
            item._cachePath = item._cachePath + "/" + entry.Size + '.' + item._version;
        }
        // FileMode.Create replaces any existing file at that path.
        using(FileStream fs = new FileStream(item._cachePath, FileMode.Create))
            archive.ExtractLocal(entry, fs);
    }


    /// <summary>
    /// One slot of the parallel download pool. Job is a struct, so its methods change state only
    /// when called on the _jobs element itself, as Iterate does; calling them on a local copy would
    /// not carry the changes back.
    /// </summary>
    public struct Job {
        public State _state;
        public string _url;
        public WWW _www;
        public float _progress;
        public float _time;
        public Node _node;
        public IEnumerator<bool?> _finding;
        public UDownloadList.Item _item;
        public int _retries;

        /// <summary>
        /// With resuming true, an existing _www is reused instead of replaced. With no item, or for
        /// an immediate list, a plain request is made; otherwise the request goes through Unity's
        /// cache, keyed by the item's version.
        /// </summary>
        public void Start(bool resuming) {
            _state = State.Downloading;
            if(resuming == false || _www == null) {
                if(_item == null)
                    _www = new WWW(_url);
                else {
                    if(_node._list._immediate)
                        _www = new WWW(_url);
                    else
                        _www = WWW.LoadFromCacheOrDownload(_url, _item._version);
                }
            }
            _progress = 0;
            // Start of the stall timer that Progress reads.
            _time = Time.realtimeSinceStartup;
        }
        /// <summary>
        /// Returns false once progress has risen above zero and then stayed unchanged for more than
        /// _timeOut seconds. For example, with _timeOut 5, progress stuck at 0.3 since t=10 fails
        /// at t=15.1. A request that is still at zero never times out here.
        /// </summary>
        public bool Progress() {
            if(_progress != _www.progress) {
                _progress = _www.progress;
                _time = Time.realtimeSinceStartup;
            }
            else if(_progress > 0 && Time.realtimeSinceStartup - _time > _timeOut)
                return false;
            return true;
        }
        /// <summary>
        /// Resets the slot for reuse. Cancel, by contrast, hands unfinished requests back without
        /// disposing them.
        /// </summary>
        public void Stop() {
            _state = State.Initial;
            if(_www != null) {
                _www.Dispose();
                _www = null;
            }
        }
    }

    /// <summary>
    /// True when exactly one node is queued.
    /// </summary>
    public static bool justQueued {
        get {return _queue.Count == 1;}
    }

    /// <summary>
    /// URL of the first queued node, or empty when the queue is empty.
    /// </summary>
    public static string url {
        get {return _queue.Count > 0 ? _queue[0]._url : string.Empty;}
    }

//-------------------------------Methods-------------------------------

    public static void Queue(string url, 
                             Action<int>                    completer,
                             Func<int, bool>                validator,
                             Func<int, IEnumerator<bool?>>  finder, 
                             string                         localUrl = null) {
        // The node has no list, so Iterate downloads its URL once and passes the result to
        // completer.
        Node n = new Node();
        n._url = url;
        n._localUrl = localUrl;
        n._completer = completer;
        n._validator = validator;
        n._finder = finder;
        _queue.Add(n);
    }

    public static void QueueList(string url,
                                 Action<int>       __completer,
                                 Func<int, bool>   validator,
                                 Action<string, int>                          loader, 
                                 Func<string, bool?> evaluator,
                                 string            localUrl = null) {
        // The node's completer becomes IterateList, which reads the downloaded manifest into
        // node._list and later sends item results to loader. __completer runs when the manifest
        // fails and once after the last item.
        Queue(url, 
              job => IterateList(job, __completer), 
              validator, 
              null, 
              localUrl);
        // The node just appended is last in _queue, so loader and evaluator are set on it after
        // Queue returns.
        Node n = _queue[_queue.Count - 1];
        n._loader = loader;
        n._evaluator = evaluator;
    }
    
    /// <summary>
    /// Empties the queue and resets every job. Finished requests are disposed, while unfinished
    /// ones are returned so the caller decides what to do with them.
    /// </summary>
    public static WWW[] Cancel() {
        List<WWW> wwws = new List<WWW>();
        for(int i = 0; i < _queue.Count; i++) {
            // Passing true lets DestroyImmediate also destroy lists that are assets.
            if(_queue[i]._list != null)
                GameObject.DestroyImmediate(_queue[i]._list, true);
        }
        _queue.Clear();
        if(_jobs != null) {
            for(int i = 0; i < _jobs.Length; i++) {
                _jobs[i]._state = State.Initial;
                _jobs[i]._url = null;
                if(_jobs[i]._www != null) {
                    if(_jobs[i]._www.isDone == false)
                        wwws.Add(_jobs[i]._www);
                    else
                        _jobs[i]._www.Dispose();
                    _jobs[i]._www = null;
                }
                _jobs[i]._node = null;
                _jobs[i]._finding = null;
                _jobs[i]._item = null;
                _jobs[i]._retries = 0;
            }
        }
        return wwws.ToArray();
    }

    /// <summary>
    /// Sums the Content-Length of a HEAD request for every item of every loaded list, sending the
    /// requests one after another and blocking on each, with the same URL rule as NextItem. A
    /// response whose header does not parse as an int adds nothing, and exceptions from GetResponse
    /// are not caught here.
    /// </summary>
    public static long CalculateDownloadSize() {
        long result = 0;
        foreach(var node in _queue) {
            if(node == null || node._list == null || node._list._items == null) continue;
            foreach (var item in node._list._items) {
                string filepath = (item._bundle == UDownloadList.Bundle.ZippedBundle || item._bundle == UDownloadList.Bundle.ZippedRaw)
                    ? node._path + Path.GetFileName(item._cachePath) + UDownloadList.ZipExtension + UDownloadList.BundleExtension
                    : item._cachePath;
                var req = WebRequest.Create(filepath);
                req.Method = "HEAD";
                using (var res = req.GetResponse()) {
                  int contentLength;
                  if (int.TryParse(res.Headers.Get("Content-Length"), out contentLength)) {
                      result += contentLength;
                  }
                }
            }
        }
        return result;
    }
    
    /// <summary>
    /// Seconds a started download may stall before Progress reports failure.
    /// </summary>
    public static float _timeOut = 5;
    /// <summary>
    /// Size of the job pool. Iterate resizes _jobs to this on every call and keeps the existing
    /// slots.
    /// </summary>
    public static int _count = 4;
    public static Job[] _jobs;

    /// <summary>
    /// Advances every job as far as it can go in one call and returns true if any job had to wait:
    /// a download in progress, a finder yielding null, or a paused node. i advances only when a job
    /// must wait or has no node, so one job can pass through several states in a single call, for
    /// example finishing a download, returning to Initial and starting the next item. Returns early
    /// once the queue is empty.
    /// </summary>
    public static bool Iterate() {
        const bool bPause = true;
        bool bTempPause = false;
        // New slots get default values: Initial state and no node.
        Array.Resize(ref _jobs, _count);
        for(int i = 0; i < _count; ) {
            Node node = _jobs[i]._node;
            switch(_jobs[i]._state) {
            case State.Initial:
                if(_queue.Count <= 0)
                    return bTempPause;
                if(node == null) {
                    // A free job takes the first node that no job holds yet, or whose list still
                    // has unassigned items, so several jobs can share one list.
                    node = _queue.Find(n => 
                        (Array.FindIndex(_jobs, j => j._node == n) < 0) || (n._list != null && n._list.Remains(n._items))
                    );
                    _jobs[i]._node = node;
                }
                if(node == null || node._paused) {
                    i++;
                    break;
                }
                if(node._list == null) {
                    // The local URL is used only when it is a file URL; otherwise the node's
                    // remote URL is fetched.
                    if(!string.IsNullOrEmpty(node._localUrl) && node._localUrl.StartsWith("file:///")) {
                        _jobs[i]._url = node._localUrl;
                    } else {
                        _jobs[i]._url = node._url;
                    }
                    _jobs[i]._finding = node.Finder(i);
                }
                else if(_jobs[i]._item == null) {
                    _jobs[i]._node._list.NextItem(i);
                    if(node._paused) {
                        bTempPause |= bPause;
                        i++;
                        break;
                    }
                    // No item is left for this job. The node's completer runs, the job lets go of
                    // the node, and the node is dropped once no other job holds it. break without
                    // i++ lets this job look for another node.
                    if(_jobs[i]._item == null) {
                        node.Completer(i);
                        _jobs[i]._node = null;
                        if(Array.FindIndex(_jobs, j => j._node == node) < 0) {
                            GameObject.DestroyImmediate(node._list, true);
                            _queue.Remove(node);
                        }
                        break;
                    }
                    // Counts the item as in flight; IterateList lowers the count again when the
                    // item is done.
                    node._items++;
                    _jobs[i]._finding = node.Finder(i);
                }
                // Without a finder the download starts at once. In either case the same job is
                // processed again in its new state.
                if(_jobs[i]._finding != null)
                    _jobs[i]._state = State.Finding;
                else
                    _jobs[i].Start(false);
                break;
            case State.Finding:
                // A finder yielding null means wait. Yielding true, or reaching the end of the
                // sequence, starts the download with resuming true.
                bool cont = _jobs[i]._finding.MoveNext();
                if(cont) {
                    if(_jobs[i]._finding.Current == null) {
                        bTempPause |= bPause;
                        i++;
                        break;
                    }
                }
                if(cont == false || _jobs[i]._finding.Current.Value == true) {
                    _jobs[i]._finding = null;
                    _jobs[i].Start(true);
                }
                else {
                    // Reaching this branch means the finder yielded false, so the state set is
                    // Failed, which the completer sees.
                    _jobs[i]._state = (_jobs[i]._finding.Current == null ? State.Cancelled : State.Failed);
                    node.Completer(i);
                    _jobs[i]._finding = null;
                    _jobs[i]._node = null;
                    if(node._list == null || node._list.Remains(node._items) == false) {
                        if(Array.FindIndex(_jobs, j => j._node == node) < 0) {
                            if(node._list != null)
                                GameObject.DestroyImmediate(node._list, true);
                            _queue.Remove(node);
                        }
                    }
                    // The job returns to Initial after the completer has seen the failure state.
                    _jobs[i]._state = State.Initial;
                }
                break;
            case State.Downloading:
                // A stalled request becomes Cancelled. A finished request that fails validation
                // becomes Failed when there is no WWW error and Cancelled when there is one. A
                // successful download stays Downloading, which IterateList treats as success.
                if(_jobs[i]._www.isDone == false) {
                    if(_jobs[i].Progress()) {
                        bTempPause |= bPause;
                        i++;
                        break;
                    }
                    _jobs[i]._state = State.Cancelled;
                }
                else if(node.Validator(i) == false)
                    _jobs[i]._state = (string.IsNullOrEmpty(_jobs[i]._www.error) ? State.Failed : State.Cancelled);
                node.Completer(i);
                // A paused node keeps the job and its request as they are, to be revisited on
                // later calls.
                if(node == null || node._paused) {
                    bTempPause |= bPause;
                    i++;
                }
                else {
                    // With retries left, _item is kept so the Initial pass requests the same item
                    // again. Otherwise the node is released once its list has nothing left.
                    _jobs[i].Stop();
                    if(_jobs[i]._retries <= 0) {
                        _jobs[i]._item = null;
                        if(node._list == null || node._list.Remains(node._items) == false) {
                            _jobs[i]._node = null;
                            if(Array.FindIndex(_jobs, j => j._node == node) < 0) {
                                if(node._list != null)
                                    GameObject.DestroyImmediate(node._list, true);
                                _queue.Remove(node);
                            }
                        }
                    }
                }
                break;
            }
        }
        return bTempPause;
    }

    /// <summary>
    /// Completer of QueueList nodes, called by Iterate after each of the node's downloads. While
    /// there is no list yet, the download is the manifest: its item paths are resolved and late
    /// items are deferred. Once there is a list, the download is an item and goes to the loader.
    /// When nothing is in flight or left, completer gets one final call.
    /// </summary>
    private static void IterateList(int job, Action<int> completer) {
        Node node = _jobs[job]._node;
        UDownloadList list = node._list;
        UDownloadList.Item item = _jobs[job]._item;
        if(list == null) {
            if(_jobs[job]._state == State.Failed || _jobs[job]._state == State.Cancelled) {
                if(completer != null)
                    completer(job);
                return;
            }
            AssetBundle bundle = _jobs[job]._www.assetBundle;
            if(bundle == null) {
                _jobs[job]._state = State.Failed;
                if(completer != null)
                    completer(job);
                return;
            }
            UnityEngine.Object asset = bundle.mainAsset;
            if(asset is GameObject) {
                // Unpacked items are cached under the temporary cache path plus DownloadDirectory.
                string localdir = Application.temporaryCachePath + DownloadDirectory;
                if (!Directory.Exists(localdir)) {
                    Directory.CreateDirectory(localdir);
                }
                string lastDownload = "local_assets_cdn_version";
                string lastLuascript = "local_luascripts_cdn_version";

                // The names are built from versions kept in PlayerPrefs. When the job's URL
                // contains one of them after its first character, the raw manifest bytes are saved
                // under that name.
                string introasset = "intro_" + PlayerPrefs.GetString(lastDownload) + ".mul";
                string scriptasset = "scripts_" + PlayerPrefs.GetString(lastLuascript) + ".mul";

                bool isIntro = (_jobs[job]._url.IndexOf(introasset) > 0);
                bool isScripts = (_jobs[job]._url.IndexOf(scriptasset) > 0);
                               
                if (isIntro) {
                    File.WriteAllBytes(localdir + Path.DirectorySeparatorChar + introasset, _jobs[job]._www.bytes);
                } else if(isScripts) {
                    File.WriteAllBytes(localdir + Path.DirectorySeparatorChar + scriptasset, _jobs[job]._www.bytes);
                }
                
                list = ((GameObject)asset).GetComponent<UDownloadList>();
                node._caches = new Dictionary<string, int[]>();
                // For an immediate list, each subdirectory of the cache holding exactly one file
                // named "a.b" with two integer parts counts as cached: the key is the directory
                // and the value is {b, a}. For example, ".../abc.unity3d/1234.7" gives {7, 1234}.
                if(list._immediate) {
                    Directory.CreateDirectory(localdir);
                    List<string> caches = ListCaches(localdir);
                    foreach(string cache in caches) {
                        int k = cache.LastIndexOf(Path.DirectorySeparatorChar);
                        int time, version;
                        string[] tv = cache.Substring(k + 1).Split('.');
                        if(tv.Length <= 1)
                            continue;
                        if(int.TryParse(tv[1], out time) && int.TryParse(tv[0], out version))
                            node._caches[cache.Substring(0, k)] = new int[]{time, version};
                    }
                }
                node._path = node._url.Substring(0, node._url.LastIndexOf('/') + 1);

                // Zipped items are cached locally under their md5, with ".unity3d" added for
                // ZippedBundle. Other items get their remote URL, which NextItem uses as it is.
                foreach(var item0 in list._items) {
                    string md5 = item0.md5Str;
                    if(item0._bundle == UDownloadList.Bundle.ZippedBundle || item0._bundle == UDownloadList.Bundle.ZippedRaw) {
                        item0._cachePath = localdir + Path.DirectorySeparatorChar + md5;
                        if(item0._bundle == UDownloadList.Bundle.ZippedBundle)
                            item0._cachePath += UDownloadList.BundleExtension;
                    }

                    else {
                        item0._cachePath = node._path + md5 + UDownloadList.BundleExtension;
                    }
                    item0._baseUrl = node._path;
                }
                _lateDownloadList = new List<UDownloadList.Item>();
                // Cached items stay in the list. A chapter or map item is moved as a clone to
                // _lateDownloadList when its three digits right after the prefix (indexes 33 and
                // 24 are the prefix lengths) exceed _userLastUnlockStage + 4. For example, with
                // stage 3, "...Lock_Chapter012" gives 12 > 7 and is deferred. j and i are lowered
                // after each removal so no item is skipped. int.Parse throws if those characters
                // are not digits.
                for(int i = list._items.Count, j = 0; j < i; j++) {
                    if(node._caches.ContainsKey(list._items[j]._cachePath))
                        continue;
                    string path = list._items[j]._path;
                    if(path.IndexOf("AssetBundles/Chapter/Lock_Chapter") == 0) {
                        int pathIndex = 33;
                        int chapter = int.Parse(path.Substring(pathIndex, 3));
                        if(chapter > _userLastUnlockStage + 4) {
                            UDownloadList.Item lazyItem = list._items[j].Clone();
                            lazyItem._priority = chapter;
                            _lateDownloadList.Add(lazyItem);
                            list._items.RemoveAt(j);
                            j--; i--;
                        }
                    }
                    else if(path.IndexOf("AssetBundles/Map/out_map") == 0) {
                        int pathIndex = 24;
                        int chapter = int.Parse(path.Substring(pathIndex, 3));
                        if(chapter > _userLastUnlockStage + 4) {
                            UDownloadList.Item lazyItem = list._items[j].Clone();
                            lazyItem._priority = chapter;
                            _lateDownloadList.Add(lazyItem);
                            list._items.RemoveAt(j);
                            j--; i--;
                        }
                    }
                }
                node._list = list;
                // Unload(false) frees the bundle data but keeps loaded objects such as the list's
                // GameObject. The manifest request moves to list._www so that Iterate's Stop does
                // not dispose it; it is handed to completer at the end.
                bundle.Unload(false);
                list._www = _jobs[job]._www;
                _jobs[job]._www = null;
            }
            else {
                // A main asset that is not a GameObject fails the node, and the bundle is unloaded
                // together with its objects.
                _jobs[job]._state = State.Failed;
                if(completer != null)
                    completer(job);
                bundle.Unload(true);
                return;
            }
        }
        else if(_jobs[job]._state == State.Failed || _jobs[job]._state == State.Cancelled) {
            // A failed item still goes to the loader, which can read the job's state. With no
            // retries left, it counts as a failure.
            node.Loader(item._path, job);
            if(_jobs[job]._retries <= 0)
                list._downloadFails++;
        }
        else if(node._paused == false && item != null) {
            switch(item._bundle) {
            case UDownloadList.Bundle.CompressedBundle:
            case UDownloadList.Bundle.UncompressedBundle:
                node.Loader(item._path, job);
                node._items--;
                _jobs[job]._node._list.RemoveDownloaded(item);
                break;
            case UDownloadList.Bundle.ZippedBundle:
            case UDownloadList.Bundle.ZippedRaw:
                // The state is saved because a failed extraction sets Failed for the loader to
                // see. It is restored afterwards, and with no retries left the item counts as
                // downloaded either way.
                var state = _jobs[job]._state;
                    
                if(_zippedBundle != null)
                    _zippedBundle.Unload(true);
                _zippedBundle = _jobs[job]._www.assetBundle;
                if(_zippedBundle != null && _zippedBundle.mainAsset is TextAsset) {
                    TextAsset zipAsset = (TextAsset)_zippedBundle.mainAsset;
                    if(zipAsset != null) {
                        ExtraZipFileToLocal(zipAsset, item, _zippedBundle);
                    }else {
                        if(_zippedBundle != null) {
                            _zippedBundle.Unload(true);
                            _zippedBundle = null;
                        }
                        _jobs[job]._state = State.Failed;
                    }
                }
                else {
                    if(_zippedBundle != null) {
                        _zippedBundle.Unload(true);
                        _zippedBundle = null;
                    }
                    _jobs[job]._state = State.Failed;
                }
                node.Loader(item._path, job);
                _jobs[job]._state = state;
                if(_jobs[job]._retries <= 0) {
                    node._items--;
                    list.RemoveDownloaded(item);
                }
                break;
            }
        }
        // When the node is not paused and nothing is in flight or left, completer runs once with
        // the job's _www swapped for the manifest request. The job's own request is then restored
        // and the manifest request disposed.
        if(node._paused == false && node._items == 0 && list.Remains(node._items) == false) {
            if(completer != null) {
                WWW clone = _jobs[job]._www;
                _jobs[job]._www = list._www;
                completer(job);
                _jobs[job]._www = clone;
            }
            if(list._www != null) {
                list._www.Dispose();
                list._www = null;
            }
        }
    }

    /// <summary>
    /// Returns the single file of each direct subdirectory that holds exactly one file; deeper
    /// levels are not searched.
    /// </summary>
    private static List<string> ListCaches(string path) {
        List<string> cacheds = new List<string>();
        var subDirs = Directory.GetDirectories(path, "*");
        foreach(var subDir in subDirs) {
            var files = Directory.GetFiles(subDir, "*.*");
            if(files.Length == 1)
                cacheds.Add(files[0]);
        }
        return cacheds;
    }

    /// <summary>
    /// Ready and Progress are aliases of Initial and Downloading.
    /// </summary>
    public enum State {
        Initial,
        Finding,
        Downloading,
        Failed,
        Cancelled,
        Ready = Initial,
        Progress = Downloading,
    }
}

/// <summary>
/// Manifest component carried by a downloaded bundle. _items shrinks as items succeed, and the
/// counters below are not serialized.
/// </summary>
public class UDownloadList : MonoBehaviour {
    public bool _immediate;
    public List<Item> _items;
    public const int iOS = 0;
    public const int Android = 1;
    public const int OSX = 2;
    public const int Windows = 3;
    public static RuntimePlatform[] TargetPlatforms = new RuntimePlatform[Windows + 1] { RuntimePlatform.IPhonePlayer, RuntimePlatform.Android, RuntimePlatform.OSXPlayer, RuntimePlatform.WindowsPlayer };
    public static string[] TargetNames = new string[4] { "ios", "android", "os", "windows" };
    public static int targetPlatform {
        get {
            // A platform missing from the table gives index -1, which is clamped to 0, so it is
            // treated like iOS.
            return Mathf.Min(Mathf.Max(Array.IndexOf(TargetPlatforms, Application.platform), 0), TargetPlatforms.Length - 1);
        }
    }
    public static string targetName {
        get {
            return TargetNames[targetPlatform];
        }
    }
    public Item item {
        get {
            // The first item past the failure count, or null when there is none.
            return _downloadFails < _items.Count ? _items[_downloadFails] : null;
        }
    }
    public int count {
        // Items still listed plus those already removed as downloaded.
        get {return _items.Count + _downloadSucceeds;}
    }
    public int remains {
        get {return _items.Count - _downloadFails;}
    }
    public int downloads {
        get {return _downloadSucceeds + _downloadFails;}
    }
    [NonSerialized] public int _downloadSucceeds;
    [NonSerialized] public int _downloadFails;
    [NonSerialized] public WWW _www;

    /// <summary>
    /// Shared by all lists; the last item recorded under a path replaces earlier ones.
    /// </summary>
    public static Dictionary<string,Item> _history = new Dictionary<string,Item>();
    public const string ZipExtension = ".bytes";
    public const string BundleExtension = ".unity3d";

    [Serializable]
    public class Item {
        public string _path;
        public int _version;
        public Bundle _bundle;
        public string md5Str;
        /// <summary>
        /// Set by IterateList at runtime, so not serialized.
        /// </summary>
        [NonSerialized] public string _cachePath;
        [NonSerialized] public string _baseUrl;
        [NonSerialized] public int _priority;

        public Item(string path, int version, Bundle bundle) {
            _path = path;
            _version = version;
            _bundle = bundle;
        }

        public Item Clone(){
            // Also copies the runtime-only fields, which the constructor does not set.
            return new Item( _path,  _version,  _bundle){md5Str= md5Str, _cachePath = _cachePath,_baseUrl = _baseUrl, _priority =_priority};
        }
    }

    public enum Bundle {
        CompressedBundle,
        UncompressedBundle,
        ZippedBundle,
        ZippedRaw,
    }

    public void RemoveDownloaded() {
        // Removes the item at index _downloadFails, the one the item property returns, so _items
        // must hold more than _downloadFails entries.
        Item item = _items[_downloadFails];
        _history[item._path] = item;
        _items.RemoveAt(_downloadFails);
        _downloadSucceeds++;
    }

    public Item FindPath(string path) {
        // The first item with exactly this path, or null.
        return _items.Find(i => i._path == path);
    }

    public void AddPath(string path, int version, Bundle bundle) {
        _items.Add(new Item(path, version, bundle));
    }
}
