using System.IO;
using LitJson;
using UnityEngine;

namespace com.sytelor
{
    public sealed class FileUtility
    {
        /// <summary>
        /// 本地路径加上 file:// 协议头，供 WWW 读取本地文件
        /// </summary>
        public static string AddFileProtocoPrefixTo(string path)
        {
            path = path.Replace("\\", "/");
            return path.StartsWith("/") ? "file://" + path : "file:///" + path;
        }

        /// <summary>
        /// 文件是否已缓存
        /// </summary>
        public static bool IsCached(string path)
        {
            return !string.IsNullOrEmpty(path) && File.Exists(path);
        }

        /// <summary>
        /// 带版本号的文件是否已缓存，文件名规则与 AssetUtility 一致：a.jpg 的第 3 版存为 a_v3.jpg
        /// </summary>
        public static bool IsCached(string directory, string filename, string version = null)
        {
            if (string.IsNullOrEmpty(directory) || string.IsNullOrEmpty(filename))
            {
                return false;
            }
            if (!string.IsNullOrEmpty(version))
            {
                filename = filename.Replace(".", string.Format("_v{0}.", version));
            }
            return IsCached(Path.Combine(directory, filename));
        }

        /// <summary>
        /// 读取文本文件，不存在时返回空字符串
        /// </summary>
        public static string LoadFromFile(string path)
        {
            return IsCached(path) ? File.ReadAllText(path) : string.Empty;
        }

        /// <summary>
        /// 保存文本文件
        /// </summary>
        public static void SaveToFile(string path, string content)
        {
            _CreateDirectoryOf(path);
            File.WriteAllText(path, content);
        }

        /// <summary>
        /// 写入缓存文件
        /// </summary>
        public static void WriteToCache(string path, byte[] bytes)
        {
            if (bytes == null)
            {
                return;
            }
            _CreateDirectoryOf(path);
            File.WriteAllBytes(path, bytes);
        }

        /// <summary>
        /// 从缓存读取图片，不存在或无法解码时返回 null
        /// </summary>
        public static Texture2D LoadImageFromCache(string path)
        {
            if (!IsCached(path))
            {
                return null;
            }
            Texture2D tex2D = new Texture2D(2, 2);
            if (!tex2D.LoadImage(File.ReadAllBytes(path)))
            {
                return null;
            }
            tex2D.name = Path.GetFileNameWithoutExtension(path);
            return tex2D;
        }

        /// <summary>
        /// 图片存入缓存，按扩展名编码为 png 或 jpg
        /// </summary>
        public static void SaveImageToCache(string path, Texture2D tex2D)
        {
            if (tex2D == null || string.IsNullOrEmpty(path))
            {
                return;
            }
            string extension = Path.GetExtension(path).ToLower();
            byte[] bytes = extension == ".png" ? tex2D.EncodeToPNG() : tex2D.EncodeToJPG();
            WriteToCache(path, bytes);
        }

        /// <summary>
        /// 读取 json 文件为对象，文件不存在或内容无效时返回 default
        /// </summary>
        public static T LoadObjectFromJsonFile<T>(string path)
        {
            string json = LoadFromFile(path);
            if (string.IsNullOrEmpty(json))
            {
                return default(T);
            }
            try
            {
                return JsonMapper.ToObject<T>(json);
            }
            catch (JsonException e)
            {
                Debug.LogError("json 解析失败: " + path + " " + e.Message);
                return default(T);
            }
        }

        /// <summary>
        /// 对象保存为 json 文件
        /// </summary>
        public static void SaveObjectToJsonFile<T>(string path, T obj)
        {
            SaveToFile(path, JsonMapper.ToJson(obj));
        }

        private static void _CreateDirectoryOf(string path)
        {
            string directory = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }
        }
    }
}
