// Stand-in for Unity's AssetBundle, AsyncOperation and TextAsset: a served bundle is a blank placeholder, so a loaded bundle is empty.
using System;
using System.Text;

namespace UnityEngine
{
    // Done at once unless the engine gives it a poll that says when it is done.
    public partial class AsyncOperation : YieldInstruction
    {
        bool m_Done = true;
        Func<bool> m_Poll;

        public AsyncOperation() { }

        internal void Poll(Func<bool> done) { m_Poll = done; m_Done = false; }

        public bool isDone { get { if (!m_Done && m_Poll != null && m_Poll()) m_Done = true; return m_Done; } }
        public float progress { get { return isDone ? 1f : 0.9f; } }
    }

    public partial class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public partial class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; internal set; }
    }

    public partial class TextAsset : Object
    {
        readonly byte[] m_Bytes;
        public TextAsset() : this(string.Empty) { }
        public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text ?? string.Empty); }
        public string text { get { return Encoding.UTF8.GetString(m_Bytes); } }
        public byte[] bytes { get { return (byte[])m_Bytes.Clone(); } }
    }

    public partial class AssetBundle : Object
    {
        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            return binary != null && binary.Length > 0 ? new AssetBundle() : null;
        }

        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary) { return new AssetBundleCreateRequest { assetBundle = LoadFromMemory(binary) }; }

        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object { return new AssetBundleRequest(); }

        public void Unload(bool unloadAllLoadedObjects) { Object.Destroy(this); }
    }
}
