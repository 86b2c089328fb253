// Stand-in for Unity's AssetBundle, AsyncOperation and TextAsset: a served bundle is a blank placeholder, so a loaded bundle is empty.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    // Done at once unless the engine gives it a poll that says when it is done.
    public partial class AsyncOperation : YieldInstruction
    {
        bool m_Done = true;
        Func<bool> m_Poll;
        Action<AsyncOperation> m_Completed;

        public AsyncOperation() { }

        internal void Poll(Func<bool> done) { m_Poll = done; m_Done = false; }

        public bool isDone
        {
            get
            {
                if (!m_Done && m_Poll != null && m_Poll())
                {
                    m_Done = true;
                    var c = m_Completed; m_Completed = null;
                    if (c != null) c(this);
                }
                return m_Done;
            }
        }
        public float progress { get { return isDone ? 1f : 0.9f; } }
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }

        public event Action<AsyncOperation> completed
        {
            add { if (isDone) value(this); else m_Completed += value; }
            remove { m_Completed -= value; }
        }
    }

    public partial class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
        public Object[] allAssets { get; internal set; } = new Object[0];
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
        public TextAsset(byte[] bytes) { m_Bytes = bytes ?? new byte[0]; }
        public string text { get { return Encoding.UTF8.GetString(m_Bytes); } }
        public byte[] bytes { get { return (byte[])m_Bytes.Clone(); } }
        public override string ToString() { return text; }
    }

    public partial class AssetBundle : Object
    {
        public static AssetBundle LoadFromFile(string path)
        {
            return File.Exists(path) ? new AssetBundle { name = Path.GetFileName(path) } : null;
        }

        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            return binary != null && binary.Length > 0 ? new AssetBundle() : null;
        }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path) { return new AssetBundleCreateRequest { assetBundle = LoadFromFile(path) }; }
        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary) { return new AssetBundleCreateRequest { assetBundle = LoadFromMemory(binary) }; }

        public bool Contains(string name) { return false; }
        public string[] GetAllAssetNames() { return new string[0]; }
        public string[] GetAllScenePaths() { return new string[0]; }

        public Object LoadAsset(string name) { return null; }
        public Object LoadAsset(string name, Type type) { return null; }
        public T LoadAsset<T>(string name) where T : Object { return null; }
        public AssetBundleRequest LoadAssetAsync(string name) { return new AssetBundleRequest(); }
        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object { return new AssetBundleRequest(); }
        public Object[] LoadAllAssets() { return new Object[0]; }
        public T[] LoadAllAssets<T>() where T : Object { return new T[0]; }

        public void Unload(bool unloadAllLoadedObjects) { Object.Destroy(this); }
    }
}
