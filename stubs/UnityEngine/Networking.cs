// Stand-in for Unity's UnityEngine.Networking: UnityWebRequest over the same real transport as WWW.
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public partial class DownloadHandler : IDisposable
    {
        internal byte[] m_Data;
        public byte[] data { get { return m_Data; } }
        public string text { get { return m_Data == null ? null : Encoding.UTF8.GetString(m_Data).TrimStart('\uFEFF'); } }
        public bool isDone { get { return m_Data != null; } }
        public void Dispose() { }
    }

    public partial class DownloadHandlerBuffer : DownloadHandler { }

    public partial class UploadHandler : IDisposable
    {
        public byte[] data { get; protected set; }
        public string contentType { get; set; }
        public void Dispose() { }
    }

    public partial class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }

    public partial class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public partial class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        readonly Dictionary<string, string> m_Headers = new Dictionary<string, string>();
        readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
        Task<WebResponse> m_Task;

        public UnityWebRequest(string url, string method)
        {
            this.url = url; this.method = method;
        }
        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler) : this(url, method)
        {
            this.downloadHandler = downloadHandler; this.uploadHandler = uploadHandler;
        }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, "GET", new DownloadHandlerBuffer(), null); }
        public static UnityWebRequest Post(string uri, string postData)
        {
            return new UnityWebRequest(uri, "POST", new DownloadHandlerBuffer(), new UploadHandlerRaw(Encoding.UTF8.GetBytes(postData ?? "")) { contentType = "application/x-www-form-urlencoded" });
        }
        public static UnityWebRequest Put(string uri, byte[] bodyData) { return new UnityWebRequest(uri, "PUT", new DownloadHandlerBuffer(), new UploadHandlerRaw(bodyData)); }
        public static UnityWebRequest Put(string uri, string bodyData) { return Put(uri, Encoding.UTF8.GetBytes(bodyData ?? "")); }

        public string url { get; set; }
        public string method { get; set; }
        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }

        public void SetRequestHeader(string name, string value) { m_Headers[name] = value; }
        public string GetRequestHeader(string name) { string v; return m_Headers.TryGetValue(name, out v) ? v : null; }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (m_Task != null) throw new InvalidOperationException("UnityWebRequest has already been sent");
            var headers = new Dictionary<string, string>(m_Headers);
            if (uploadHandler != null && uploadHandler.contentType != null && !headers.ContainsKey("Content-Type")) headers["Content-Type"] = uploadHandler.contentType;
            m_Task = WebTransport.Send(method, url, uploadHandler != null ? uploadHandler.data : null, headers, timeout > 0 ? timeout : WebTransport.DefaultTimeout, m_Cancel.Token);
            var op = new UnityWebRequestAsyncOperation { webRequest = this };
            op.Poll(() => isDone);
            return op;
        }

        WebResponse Response
        {
            get
            {
                // Once sent, the request completes within the frame that first asks (game time is simulated).
                if (m_Task == null) return null;
                var r = m_Task.GetAwaiter().GetResult();
                if (downloadHandler != null && downloadHandler.m_Data == null) downloadHandler.m_Data = r.data;
                return r;
            }
        }

        public bool isDone { get { return Response != null; } }
        public float downloadProgress { get { return isDone ? 1f : 0f; } }
        public long responseCode { get { var r = Response; return r == null ? 0 : r.code; } }
        public string error { get { var r = Response; return r == null ? null : r.error; } }
        public bool isNetworkError { get { var r = Response; return r != null && r.networkError; } }
        public bool isHttpError { get { var r = Response; return r != null && !r.networkError && r.code >= 400; } }
        public Result result
        {
            get { var r = Response; return r == null ? Result.InProgress : r.networkError ? Result.ConnectionError : r.code >= 400 ? Result.ProtocolError : Result.Success; }
        }
        public string GetResponseHeader(string name) { var r = Response; string v; return r != null && r.headers.TryGetValue(name.ToUpperInvariant(), out v) ? v : null; }
        public Dictionary<string, string> GetResponseHeaders() { var r = Response; return r == null ? null : new Dictionary<string, string>(r.headers); }

        public void Abort() { m_Cancel.Cancel(); }
        public void Dispose() { if (m_Task != null && !m_Task.IsCompleted) m_Cancel.Cancel(); }
    }
}
