// Stand-in for UnityEngine.Networking.UnityWebRequest and its handlers (Unity engine). As with WWW,
// file:// URLs are read and HTTP goes to this machine only (127.0.0.1, localhost, ::1), on a
// background task the frame loop polls; any other address fails at once as with no network.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine.Networking
{
    public class UploadHandler : IDisposable
    {
        internal byte[] payload = new byte[0];

        public byte[] data { get { return payload; } }
        public string contentType { get; set; } = "application/octet-stream";

        public void Dispose() {}
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { payload = data ?? new byte[0]; }
    }

    public class DownloadHandler : IDisposable
    {
        internal byte[] received;

        public byte[] data { get { return received ?? new byte[0]; } }

        public string text
        {
            get
            {
                byte[] b = data;
                int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(b, skip, b.Length - skip);
            }
        }

        public void Dispose() {}
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler {}

    public sealed class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbPOST = "POST";

        readonly Dictionary<string, string> requestHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        WebTransfer transfer;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public string url { get; set; }
        public string method { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }

        public bool isDone { get { return transfer != null && Finish(); } }
        public float uploadProgress { get { return transfer == null ? -1f : transfer.uploadProgress; } }

        /// <summary>Null while running or when it worked; the network failure or the HTTP status line otherwise.</summary>
        public string error
        {
            get
            {
                if (!isDone) return null;
                if (transfer.networkError) return transfer.error;
                return transfer.responseCode >= 400 ? "HTTP/1.1 " + transfer.error : null;
            }
        }

        bool Finish()
        {
            if (!transfer.isDone) return false;
            if (downloadHandler != null && downloadHandler.received == null) downloadHandler.received = transfer.data;
            return true;
        }

        public void SetRequestHeader(string name, string value) { requestHeaders[name] = value; }

        /// <summary>Starts the request; the operation is done when the transfer is.</summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            // Calling SendWebRequest again reuses the running transfer and hands back a new
            // operation for it, whereas Unity throws InvalidOperationException once a request has
            // been sent.
            if (transfer == null)
            {
                var headers = new Dictionary<string, string>(requestHeaders);
                if (uploadHandler != null && !headers.ContainsKey("Content-Type")) headers["Content-Type"] = uploadHandler.contentType;
                transfer = WebTransfer.Start(url, method, uploadHandler?.data, headers);
            }
            var op = new UnityWebRequestAsyncOperation { webRequest = this };
            op.doneWhen = () => isDone;
            return op;
        }

        public AsyncOperation Send() { return SendWebRequest(); }

        /// <summary>
        /// Dispose does nothing in this stub; Unity's releases the native request and, by default,
        /// disposes the upload and download handlers too.
        /// </summary>
        public void Dispose() {}
    }
}
