// Stand-in for Unity's WWW, WWWForm and Caching (Unity engine). There is no network: a WWW reads
// file:// URLs and speaks HTTP to this machine only (127.0.0.1, localhost, ::1), on a background
// task that the frame loop polls; any other address fails at once as with no network.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>One transfer: a file read, a loopback HTTP exchange, or an immediate failure.</summary>
    internal sealed class WebTransfer
    {
        static readonly HttpClient client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = true }) { Timeout = TimeSpan.FromSeconds(60) };

        readonly object gate = new object();
        volatile bool done, sent;
        long received, expected = -1;

        public byte[] data = new byte[0];
        public string error;
        public bool networkError;
        public long responseCode;
        public readonly Dictionary<string, string> responseHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public bool isDone { get { return done; } }
        public float uploadProgress { get { return sent || done ? 1f : 0f; } }

        public float downloadProgress
        {
            get
            {
                if (done) return 1f;
                lock (gate) return expected > 0 ? Math.Min(0.99f, (float)received / expected) : 0f;
            }
        }

        public static WebTransfer Start(string url, string method, byte[] body, IDictionary<string, string> headers)
        {
            var t = new WebTransfer();
            if (!Uri.TryCreate(url ?? string.Empty, UriKind.Absolute, out Uri uri))
            {
                t.Fail("<url> malformed", true);
            }
            else if (uri.IsFile)
            {
                t.ReadFile(uri.LocalPath);
            }
            else if ((uri.Scheme == "http" || uri.Scheme == "https") && uri.IsLoopback)
            {
                Task.Run(() => t.Exchange(uri, method, body, headers));
            }
            else
            {
                t.Fail("Cannot resolve destination host", true);
            }
            return t;
        }

        void Fail(string message, bool network)
        {
            error = message;
            networkError = network;
            done = true;
        }

        void ReadFile(string path)
        {
            if (!File.Exists(path))
            {
                Fail("Cannot connect to destination host", true);
                return;
            }
            data = File.ReadAllBytes(path);
            received = expected = data.Length;
            responseCode = 0;
            sent = done = true;
        }

        async Task Exchange(Uri uri, string method, byte[] body, IDictionary<string, string> headers)
        {
            try
            {
                var request = new HttpRequestMessage(new HttpMethod(method ?? "GET"), uri);
                string contentType = null;
                if (headers != null)
                {
                    foreach (var h in headers)
                    {
                        if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) contentType = h.Value;
                        else request.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                }
                if (body != null)
                {
                    request.Content = new ByteArrayContent(body);
                    if (contentType != null) request.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
                }
                using (HttpResponseMessage response = await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead))
                {
                    sent = true;
                    responseCode = (long)response.StatusCode;
                    foreach (var h in response.Headers.Concat(response.Content.Headers)) responseHeaders[h.Key] = string.Join(", ", h.Value);
                    responseHeaders["STATUS"] = "HTTP/" + response.Version + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
                    lock (gate) expected = response.Content.Headers.ContentLength ?? -1;
                    var buffer = new MemoryStream();
                    using (Stream stream = await response.Content.ReadAsStreamAsync())
                    {
                        var chunk = new byte[16384];
                        int n;
                        while ((n = await stream.ReadAsync(chunk, 0, chunk.Length)) > 0)
                        {
                            buffer.Write(chunk, 0, n);
                            lock (gate) received += n;
                        }
                    }
                    data = buffer.ToArray();
                    if (responseCode >= 400) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (OperationCanceledException)
            {
                error = "Request timeout";
                networkError = true;
            }
            catch (Exception)
            {
                error = "Cannot connect to destination host";
                networkError = true;
            }
            done = true;
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly WebTransfer transfer;
        readonly string cacheFile;
        bool disposed;
        Texture2D tex;
        AssetBundle bundle;

        public WWW(string url) : this(url, null, null, null) {}

        public WWW(string url, WWWForm form) : this(url, form.data, form.headers, null) {}

        WWW(string url, byte[] postData, Dictionary<string, string> headers, string cacheFile)
        {
            this.url = url;
            this.cacheFile = cacheFile;
            if (cacheFile != null && File.Exists(cacheFile)) url = new Uri(cacheFile).AbsoluteUri;
            transfer = WebTransfer.Start(url, postData != null ? "POST" : "GET", postData, headers);
        }

        /// <summary>An asset bundle by URL and version: from the cache when that version is there, else downloaded and cached.</summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url, null, null, Caching.FileFor(url, version)); }

        public string url { get; private set; }
        public bool isDone { get { return transfer.isDone; } }
        public override bool keepWaiting { get { return !disposed && !transfer.isDone; } }
        public float progress { get { return transfer.downloadProgress; } }
        public float uploadProgress { get { return transfer.uploadProgress; } }

        /// <summary>Null while running or when it worked; else what went wrong.</summary>
        public string error
        {
            get
            {
                if (disposed) return "WWW was disposed";
                return transfer.isDone ? transfer.error : null;
            }
        }

        public byte[] bytes
        {
            get
            {
                if (!transfer.isDone || disposed) return new byte[0];
                StoreInCache();
                return transfer.data;
            }
        }

        /// <summary>The downloaded image (an 8 x 8 texture when the bytes are no image).</summary>
        public Texture2D texture
        {
            get
            {
                // Unity creates a new Texture2D each time texture is read. This stub builds one on
                // the first read and returns that same object afterwards, so changes made to it
                // show up on later reads.
                if (tex == null)
                {
                    tex = new Texture2D(8, 8, TextureFormat.RGBA32, true);
                    tex.LoadImage(bytes);
                }
                return tex;
            }
        }

        /// <summary>The bundle the downloaded bytes stand for.</summary>
        public AssetBundle assetBundle
        {
            get
            {
                if (bundle == null && transfer.isDone && transfer.error == null) bundle = AssetBundle.LoadFromMemory(bytes);
                return bundle;
            }
        }

        void StoreInCache()
        {
            if (cacheFile == null || transfer.error != null || File.Exists(cacheFile)) return;
            Directory.CreateDirectory(Path.GetDirectoryName(cacheFile));
            File.WriteAllBytes(cacheFile, transfer.data);
        }

        /// <summary>
        /// Unity's Dispose aborts a download in progress. Here it only sets the flag, so
        /// keepWaiting turns false and error reports the disposal at once, while a loopback
        /// exchange that has already started keeps running on its background task.
        /// </summary>
        public void Dispose() { disposed = true; }

        public static string EscapeURL(string s) { return WebUtility.UrlEncode(s ?? string.Empty); }
    }

    public class WWWForm
    {
        readonly List<KeyValuePair<string, byte[]>> fields = new List<KeyValuePair<string, byte[]>>();
        readonly List<string> fileNames = new List<string>();
        readonly List<string> mimeTypes = new List<string>();
        readonly string boundary = "----UnityFormBoundary" + Guid.NewGuid().ToString("N").Substring(0, 16);
        /// <summary>
        /// Nothing in this stub sets this flag, so data is always url-encoded. Unity's WWWForm
        /// switches to multipart once binary data is added with AddBinaryData.
        /// </summary>
        bool multipart;

        public void AddField(string fieldName, string value) { AddField(fieldName, value, Encoding.UTF8); }

        public void AddField(string fieldName, string value, Encoding e)
        {
            fields.Add(new KeyValuePair<string, byte[]>(fieldName, e.GetBytes(value ?? string.Empty)));
            fileNames.Add(null);
            mimeTypes.Add(null);
        }

        public Dictionary<string, string> headers
        {
            get
            {
                return new Dictionary<string, string>
                {
                    { "Content-Type", multipart ? "multipart/form-data; boundary=\"" + boundary + "\"" : "application/x-www-form-urlencoded" },
                };
            }
        }

        /// <summary>The body: url-encoded fields, or multipart when binary data was added.</summary>
        public byte[] data
        {
            get
            {
                if (!multipart)
                {
                    string body = string.Join("&", fields.Select(f => WWW.EscapeURL(f.Key) + "=" + WWW.EscapeURL(Encoding.UTF8.GetString(f.Value))));
                    return Encoding.UTF8.GetBytes(body);
                }
                var s = new MemoryStream();
                for (int i = 0; i < fields.Count; i++)
                {
                    string head = "--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + fields[i].Key + "\"";
                    if (fileNames[i] != null) head += "; filename=\"" + fileNames[i] + "\"\r\nContent-Type: " + mimeTypes[i];
                    else head += "\r\nContent-Type: text/plain; charset=\"utf-8\"";
                    byte[] h = Encoding.UTF8.GetBytes(head + "\r\n\r\n");
                    s.Write(h, 0, h.Length);
                    s.Write(fields[i].Value, 0, fields[i].Value.Length);
                    s.Write(Encoding.UTF8.GetBytes("\r\n"), 0, 2);
                }
                byte[] end = Encoding.UTF8.GetBytes("--" + boundary + "--\r\n");
                s.Write(end, 0, end.Length);
                return s.ToArray();
            }
        }
    }

    /// <summary>The cache of LoadFromCacheOrDownload: one file per URL and version under temporaryCachePath/UnityCache.</summary>
    public static class Caching
    {
        static string Folder { get { return Path.Combine(Application.temporaryCachePath, "UnityCache"); } }

        internal static string FileFor(string url, int version)
        {
            string name = url ?? string.Empty;
            using (var sha = System.Security.Cryptography.SHA1.Create())
            {
                name = BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(name))).Replace("-", "").ToLowerInvariant();
            }
            return Path.Combine(Folder, name, version.ToString());
        }

        public static bool ClearCache()
        {
            if (Directory.Exists(Folder)) Directory.Delete(Folder, true);
            return true;
        }
    }
}
