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
        public void Dispose() { }
    }

    public partial class DownloadHandlerBuffer : DownloadHandler { }

    public partial class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public partial class UnityWebRequest : IDisposable
    {
        readonly Dictionary<string, string> m_Headers = new Dictionary<string, string>();
        readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
        byte[] m_Body;
        Task<WebResponse> m_Task;

        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerBuffer() }; }
        public static UnityWebRequest Post(string uri, string postData)
        {
            var r = new UnityWebRequest(uri, "POST") { downloadHandler = new DownloadHandlerBuffer(), m_Body = Encoding.UTF8.GetBytes(postData ?? "") };
            r.SetRequestHeader("Content-Type", "application/x-www-form-urlencoded");
            return r;
        }

        public string url { get; set; }
        public string method { get; set; }
        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; }

        public void SetRequestHeader(string name, string value) { m_Headers[name] = value; }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (m_Task != null) throw new InvalidOperationException("UnityWebRequest has already been sent");
            m_Task = WebTransport.Send(method, url, m_Body, new Dictionary<string, string>(m_Headers), timeout > 0 ? timeout : WebTransport.DefaultTimeout, m_Cancel.Token);
            var op = new UnityWebRequestAsyncOperation { webRequest = this };
            op.Poll(() => isDone);
            return op;
        }

        WebResponse Response
        {
            get
            {
                // What is read of the answer before it has come waits for it.
                if (m_Task == null) return null;
                var r = m_Task.GetAwaiter().GetResult();
                if (downloadHandler != null && downloadHandler.m_Data == null) downloadHandler.m_Data = r.data;
                return r;
            }
        }

        public bool isDone { get { return m_Task != null && m_Task.IsCompleted && Response != null; } }
        public long responseCode { get { var r = Response; return r == null ? 0 : r.code; } }
        public string error { get { var r = Response; return r == null ? null : r.error; } }
        public bool isNetworkError { get { var r = Response; return r != null && r.networkError; } }
        public bool isHttpError { get { var r = Response; return r != null && !r.networkError && r.code >= 400; } }

        public void Dispose() { if (m_Task != null && !m_Task.IsCompleted) m_Cancel.Cancel(); }
    }
}
