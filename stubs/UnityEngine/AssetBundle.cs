// Stand-in for Unity's AssetBundle, AsyncOperation and TextAsset.
// Bundle bytes are a small JSON container of the stand-in's own: {"assets":{"name":{"type":"TextAsset","bytes":"<base64>"},
//   "name2":{"type":"GameObject","prefab":<prefab node as in Resources.cs>}}}; names are looked up ignoring case, as Unity does.
// Any other bytes (a blank placeholder) load as an empty bundle.
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;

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
        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }
        public string text { get { return Encoding.UTF8.GetString(m_Bytes); } }
        public byte[] bytes { get { return (byte[])m_Bytes.Clone(); } }
    }

    public partial class AssetBundle : Object
    {
        readonly Dictionary<string, JsonElement> m_Assets = new Dictionary<string, JsonElement>(StringComparer.OrdinalIgnoreCase);

        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            if (binary == null || binary.Length == 0) return null;
            AssetBundle bundle = new AssetBundle();
            try
            {
                using JsonDocument doc = JsonDocument.Parse(binary);
                if (doc.RootElement.ValueKind == JsonValueKind.Object && doc.RootElement.TryGetProperty("assets", out JsonElement assets))
                    foreach (JsonProperty a in assets.EnumerateObject()) bundle.m_Assets[a.Name] = a.Value.Clone();
            }
            catch (JsonException) { }
            return bundle;
        }

        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary) { return new AssetBundleCreateRequest { assetBundle = LoadFromMemory(binary) }; }

        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object { return new AssetBundleRequest { asset = LoadAsset(name, typeof(T)) }; }

        Object LoadAsset(string name, Type type)
        {
            if (name == null || !m_Assets.TryGetValue(name, out JsonElement a)) return null;
            string kind = a.GetProperty("type").GetString();
            Object asset = kind == "TextAsset" ? new TextAsset(Convert.FromBase64String(a.GetProperty("bytes").GetString())) { name = name }
                : kind == "GameObject" ? Prefab.Build(a.GetProperty("prefab"), name) : null;
            return type.IsInstanceOfType(asset) ? asset : null;
        }

        public void Unload(bool unloadAllLoadedObjects) { Object.Destroy(this); }
    }
}
