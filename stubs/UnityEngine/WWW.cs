// Stand-in for Unity's WWW: a real request (see WebTransport), yieldable until done.
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public partial class WWW : CustomYieldInstruction, IDisposable
    {
        readonly Task<WebResponse> m_Task;
        readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            m_Task = WebTransport.Send(postData == null ? "GET" : "POST", url, postData, headers, WebTransport.DefaultTimeout, m_Cancel.Token);
        }

        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

        WebResponse Response { get { return m_Task.GetAwaiter().GetResult(); } }

        public string url { get; private set; }
        // Done once the answer has come; the frames go on while the request is under way.
        public bool isDone { get { return m_Task.IsCompleted; } }
        public float progress { get { return isDone ? 1f : 0f; } }
        public override bool keepWaiting { get { return !isDone; } }

        public string error { get { return Response.error; } }
        public byte[] bytes { get { return Response.data; } }
        public string text { get { return Encoding.UTF8.GetString(Response.data).TrimStart('\uFEFF'); } }
        public Dictionary<string, string> responseHeaders { get { return new Dictionary<string, string>(Response.headers); } }

        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(2, 2);
                t.name = url;
                LoadImageIntoTexture(t);
                return t;
            }
        }

        void LoadImageIntoTexture(Texture2D tex)
        {
            if (!tex.LoadImage(Response.data))
            {
                // Data that is no image gives Unity's 8x8 placeholder.
                tex.Resize(8, 8);
                var c = new Color32[64];
                for (int i = 0; i < c.Length; i++) c[i] = new Color32(255, 0, 255, 255);
                tex.SetPixels32(c);
            }
        }

        public AssetBundle assetBundle { get { return AssetBundle.LoadFromMemory(Response.data); } }

        public AudioClip GetAudioClip(bool threeD) { return GetAudioClip(threeD, false); }
        public AudioClip GetAudioClip(bool threeD, bool stream) { return new AudioClip { name = url }; }

        public void Dispose() { if (!m_Task.IsCompleted) m_Cancel.Cancel(); }
    }
}
