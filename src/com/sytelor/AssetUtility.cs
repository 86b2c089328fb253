/*
 * Loads files, images and encrypted asset bundles from a local cache directory, fetching them over
 * WWW when no cached copy exists and writing the fetched bytes back to that cache. The public
 * Download, Load, LoadImage and LoadAssetBundle methods build a cache file name from the URL and
 * an optional version, then wrap a coroutine in a Task that goes to the DownloadManager singleton
 * unless immediateStart is true. The coroutine either reads the cached file through a
 * file-protocol path or downloads the URL, reports progress, and passes the finished WWW (or null
 * on failure) to the caller's callback. The static _urlList is shared by all these coroutines so
 * that a URL is fetched by one of them at a time. After a successful versioned fetch, older
 * versioned copies of the same file are deleted.
 */
using UnityEngine;
using System.IO;
using System;
using System.Collections;
using System.Collections.Generic;

namespace com.sytelor
{
    public sealed class AssetUtility
    {
        /// <summary>
        /// Same as Download with immediateStart set to true, so the task is not handed to the
        /// DownloadManager; the other Immediate methods follow the same pattern.
        /// </summary>
        public static void DownloadImmediate(string localDir, string url, string version = null, Action<float> onProgress = null)
        {
            AssetUtility.Download(localDir, url, version, onProgress, true);
        }

        /// <summary>
        /// Fetches url into the cache without giving the data to anyone: the callback passed on is
        /// null and only progress is reported.
        /// </summary>
        public static void Download(string localDir, string url, string version = null, Action<float> onProgress = null, bool immediateStart = false)
        {
            if (string.IsNullOrEmpty(url))
            {
                return;
            }
            // With a version, the dot in the name gets _v{version} in front of it, e.g. a url
            // ending in hero.png with version "3" gives hero_v3.png; without a version the plain
            // file name is used, so each version has its own cache file.
            string filename = string.IsNullOrEmpty(version) ? Path.GetFileName(url) : Path.GetFileName(url).Replace(".", string.Format("_v{0}.", version));
            string localPath = Path.Combine(localDir, filename);
            // The cleanup delegate runs only after a successful network fetch, just before the
            // bytes are written, and removes the older versions of this file.
            AssetUtility.LoadFromCacheOrDownload(url, localPath, null, onProgress, delegate
            {
                AssetUtility._CleanUnusedAssetFromCache(version, url, localDir);
            }, immediateStart);
        }

        /// <summary>
        /// There is no yield return here, so the enumerator ends on its first step once Download
        /// has scheduled the work; it does not wait for the download to finish.
        /// </summary>
        public static IEnumerator Coroutine_Download(string localDir, string url, string version = null, Action<float> onProgress = null, bool immediateStart = false)
        {
            if (string.IsNullOrEmpty(url))
            {
                yield break;
            }
            AssetUtility.Download(localDir, url, version, onProgress, immediateStart);
        }

        public static void DownloadAssetBundleImmediate(string localDir, string remoteDir, string assetName, string version, Action<float> onProgress)
        {
            AssetUtility.DownloadAssetBundle(localDir, remoteDir, assetName, version, onProgress, true);
        }

        /// <summary>
        /// Downloads and caches an asset bundle without loading it; an empty remoteDir or assetName
        /// does nothing.
        /// </summary>
        public static void DownloadAssetBundle(string localDir, string remoteDir, string assetName, string version, Action<float> onProgress, bool immediateStart = false)
        {
            if (string.IsNullOrEmpty(remoteDir) || string.IsNullOrEmpty(assetName))
            {
                return;
            }
            // Bundle URLs use the lowercased asset name, e.g. remoteDir "bundles" and
            // "Hero.unity3d" give "bundles/hero.unity3d"; Path.Combine can join with a backslash
            // on Windows, so backslashes are turned into the forward slashes a URL needs.
            string lowerAssetName = assetName.ToLower();
            string url = Path.Combine(remoteDir, lowerAssetName);
            url = url.Replace(@"\", "/");
            AssetUtility.Download(localDir, url, version, onProgress, immediateStart);
        }

        public static void LoadImageImmediate(string localDir, string url, Action<Texture2D> callback, string version = null)
        {
            AssetUtility.LoadImage(localDir, url, callback, version, true);
        }

        public static void LoadImage(string localDir, string url, Action<Texture2D> callback, string version = null, bool immediateStart = false)
        {
            AssetUtility.Load(localDir, url, delegate (WWW www)
            {
                if (callback != null)
                {
                    // A null WWW means the load failed, and the callback then receives a null
                    // texture.
                    Texture2D texture = (!(www != null)) ? null : www.texture;
                    callback(texture);
                }
            }, version, null, immediateStart);
        }

        /// <summary>
        /// Reads only from the cache: filename is both the key passed as url and the file name
        /// under localDir, and nothing is downloaded when the file is missing.
        /// </summary>
        public static void LoadLocalImage(string localDir, string filename, Action<Texture2D> callback, string version = null)
        {
            if (string.IsNullOrEmpty(filename))
            {
                if (callback != null)
                {
                    callback(null);
                }
                return;
            }
            string localPath = Path.Combine(localDir, filename);
            AssetUtility.LoadFromCache(filename, localPath, delegate (WWW www)
            {
                if (callback != null)
                {
                    Texture2D texture = (!(www != null)) ? null : www.texture;
                    callback(texture);
                }
            });
        }

        public static void LoadAssetBundleImmediate(string localDir, string remoteDir, string assetName, string version, Action<UnityEngine.Object> callback, Action<float> onProgress = null)
        {
            AssetUtility.LoadAssetBundle(localDir, remoteDir, assetName, version, callback, onProgress, true);
        }

        /// <summary>
        /// An empty remoteDir or assetName gives the callback null at once; otherwise the bundle
        /// goes through Load and then _LoadAssetFromAssetBundle.
        /// </summary>
        public static void LoadAssetBundle(string localDir, string remoteDir, string assetName, string version, Action<UnityEngine.Object> callback, Action<float> onProgress = null, bool immediateStart = false)
        {
            if (string.IsNullOrEmpty(remoteDir) || string.IsNullOrEmpty(assetName))
            {
                if (callback != null)
                {
                    callback(null);
                }
                return;
            }
            // Builds the URL the same way as DownloadAssetBundle, so both methods share one cache
            // file.
            string lowerAssetName = assetName.ToLower();
            string url = Path.Combine(remoteDir, lowerAssetName);
            url = url.Replace(@"\", "/");
            AssetUtility.Load(localDir, url, delegate (WWW www)
            {
                if (callback != null)
                {
                    if (www != null)
                    {
                        // The downloaded bundle is decrypted and opened in a further coroutine;
                        // the asset name is cut at its first dot, so "Hero.unity3d" is looked up
                        // as "Hero" while the URL used "hero.unity3d".
                        CoroutineManager.Excute(AssetUtility._LoadAssetFromAssetBundle(assetName.Split('.')[0], www.assetBundle, callback));
                    }
                    else
                    {
                        callback(null);
                    }
                }
            }, version, onProgress, immediateStart);
        }

        public static void LoadImmediate(string localDir, string url, Action<WWW> callback, string version = null)
        {
            AssetUtility.Load(localDir, url, callback, version, null, true);
        }

        public static void Load(string localDir, string url, Action<WWW> callback, string version = null, Action<float> onProgress = null, bool immediateStart = false)
        {
            // An empty url gives the callback null right away instead of creating a task.
            if (string.IsNullOrEmpty(url))
            {
                if (callback != null)
                {
                    callback(null);
                }
                return;
            }
            string filename = string.IsNullOrEmpty(version) ? Path.GetFileName(url) : Path.GetFileName(url).Replace(".", string.Format("_v{0}.", version));
            string localPath = Path.Combine(localDir, filename);
            // Resolves the versioned cache path exactly as Download does and passes the callback
            // through, so it receives the WWW from cache or network, or null.
            AssetUtility.LoadFromCacheOrDownload(url, localPath, callback, onProgress, delegate
            {
                AssetUtility._CleanUnusedAssetFromCache(version, url, localDir);
            }, immediateStart);
        }

        public static void LoadFromCacheOrDownloadImmediate(string url, string localPath, Action<WWW> callback, Action<float> onProgress = null, Action onFinished = null)
        {
            AssetUtility.LoadFromCacheOrDownload(url, localPath, callback, onProgress, onFinished, true);
        }

        public static void LoadFromCacheOrDownload(string url, string localPath, Action<WWW> callback, Action<float> onProgress = null, Action onFinished = null, bool immediateStart = false)
        {
            // When immediateStart is false the task is handed to the DownloadManager singleton;
            // when true it is not queued there.
            Task task = new Task(AssetUtility._LoadFromCacheOrDownload(url, localPath, callback, onProgress, onFinished), immediateStart);
            if (!immediateStart)
            {
                Singleton<DownloadManager>.Instance.Download(task);
            }
        }

        public static void LoadFromCache(string url, string localPath, Action<WWW> callback)
        {
            // Always built with immediateStart true, so cache reads skip the download queue.
            new Task(AssetUtility._LoadFromCache(url, localPath, callback, null, null), true);
        }

        /// <summary>
        /// Deletes every lower version of the file, e.g. version "3" removes hero_v2.png,
        /// hero_v1.png and hero_v0.png from localDir when present; version "0" deletes nothing, and
        /// int.Parse throws on a version that is not an integer.
        /// </summary>
        private static void _CleanUnusedAssetFromCache(string version, string url, string localDir)
        {
            if (string.IsNullOrEmpty(version))
            {
                return;
            }
            string filename = Path.GetFileName(url);
            for (int i = int.Parse(version) - 1; i >= 0; i--)
            {
                string path = Path.Combine(localDir, filename.Replace(".", string.Format("_v{0}.", i)));
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
            }
        }

        /// <summary>
        /// Reads localPath when cached, otherwise downloads url and writes the bytes to localPath;
        /// the callback gets the finished WWW or null.
        /// </summary>
        private static IEnumerator _LoadFromCacheOrDownload(string url, string localPath, Action<WWW> callback, Action<float> onProgress = null, Action onFinished = null)
        {
            string path = string.Empty;
            bool isWrite = false;
            if (FileUtility.IsCached(localPath))
            {
                path = FileUtility.AddFileProtocoPrefixTo(localPath);
                isWrite = false;
            }
            else
            {
                // With no cached file and no network it fails at once: the callback gets null, a
                // prompt is shown and a message is logged.
                if (!NetworkUtility.HasNetworkConnection)
                {
                    if (callback != null)
                    {
                        callback(null);
                    }
                    PopupManager.Prompt("联网失败，请检查网络连接是否正常！", 2f, 1f, false, null, 0f);
                    Debug.Log("从缓存中读取资源或下载资源失败");
                    yield break;
                }
                path = url;
                isWrite = true;
                // A URL in _urlList is already being downloaded by another coroutine. This one
                // waits frame by frame until that entry is removed, then uses the file the other
                // wrote, or claims the URL and downloads it itself if that download failed.
                if (AssetUtility._urlList.Contains(url))
                {
                    while (AssetUtility._urlList.Contains(url))
                    {
                        yield return null;
                    }
                    if (FileUtility.IsCached(localPath))
                    {
                        path = FileUtility.AddFileProtocoPrefixTo(localPath);
                        isWrite = false;
                    }
                    else
                    {
                        AssetUtility._urlList.Add(url);
                    }
                }
                else
                {
                    AssetUtility._urlList.Add(url);
                }
            }
            if (string.IsNullOrEmpty(path))
            {
                if (callback != null)
                {
                    callback(null);
                }
                Debug.LogError("url或localPath不存在...");
            }
            else
            {
                // The WWW is disposed when this block ends, after the callback has run, so it
                // should not be kept past the callback.
                using (WWW www = new WWW(path))
                {
                    // Progress is reported once per frame while loading and then set to 1, even
                    // when the load ended with an error.
                    while (!www.isDone)
                    {
                        if (onProgress != null)
                        {
                            onProgress(www.progress);
                        }
                        yield return null;
                    }
                    if (onProgress != null)
                    {
                        onProgress(1f);
                    }
                    if (string.IsNullOrEmpty(www.error))
                    {
                        // Only network fetches are written back; onFinished, which is the
                        // old-version cleanup for Download and Load, runs before WriteToCache.
                        if (isWrite)
                        {
                            if (onFinished != null)
                            {
                                onFinished();
                            }
                            FileUtility.WriteToCache(localPath, www.bytes);
                        }
                        if (callback != null)
                        {
                            callback(www);
                        }
                    }
                    else if (callback != null)
                    {
                        callback(null);
                    }
                    // Releases the URL on success and on error alike, so coroutines waiting on it
                    // can go on.
                    if (AssetUtility._urlList.Contains(url))
                    {
                        AssetUtility._urlList.Remove(url);
                    }
                }
            }
        }

        /// <summary>
        /// Cache-only form of _LoadFromCacheOrDownload: a missing file logs an error and gives the
        /// callback null, and nothing is written.
        /// </summary>
        private static IEnumerator _LoadFromCache(string url, string localPath, Action<WWW> callback, Action<float> onProgress = null, Action onFinished = null)
        {
            string path = string.Empty;
            if (FileUtility.IsCached(localPath))
            {
                path = FileUtility.AddFileProtocoPrefixTo(localPath);
            }
            if (string.IsNullOrEmpty(path))
            {
                if (callback != null)
                {
                    callback(null);
                }
                Debug.LogError("url或localPath不存在...");
            }
            else
            {
                using (WWW www = new WWW(path))
                {
                    while (!www.isDone)
                    {
                        if (onProgress != null)
                        {
                            onProgress(www.progress);
                        }
                        yield return null;
                    }
                    if (onProgress != null)
                    {
                        onProgress(1f);
                    }
                    if (string.IsNullOrEmpty(www.error))
                    {
                        if (callback != null)
                        {
                            callback(www);
                        }
                    }
                    else if (callback != null)
                    {
                        callback(null);
                    }
                    if (AssetUtility._urlList.Contains(url))
                    {
                        AssetUtility._urlList.Remove(url);
                    }
                }
            }
        }

        /// <summary>
        /// The downloaded bundle is a wrapper: its TextAsset of the given name holds encrypted
        /// bytes of the real bundle.
        /// </summary>
        private static IEnumerator _LoadAssetFromAssetBundle(string assetName, AssetBundle assetBundle, Action<UnityEngine.Object> callback)
        {
            if (callback != null)
            {
                AssetBundleRequest abr = assetBundle.LoadAssetAsync<TextAsset>(assetName);
                yield return abr;
                TextAsset textAsset = abr.asset as TextAsset;
                // Decryption must come before the Unload(true) below, which destroys the TextAsset
                // along with every object loaded from the outer bundle.
                byte[] decryptBytes = CryptographyUtility.DecryptDES(textAsset.bytes);
                if (null == textAsset)
                {
                    Debug.Log("1");
                }
                if (textAsset.bytes == null)
                {
                    Debug.Log("2");
                }
                Resources.UnloadAsset(textAsset);
                assetBundle.Unload(true);
                // The decrypted bytes are opened as a second bundle, and the object with the same
                // name is loaded from it.
                AssetBundleCreateRequest abcr = AssetBundle.LoadFromMemoryAsync(decryptBytes);
                yield return abcr;
                AssetBundle abAfter = abcr.assetBundle;
                AssetBundleRequest abRequest = abAfter.LoadAssetAsync <UnityEngine.Object>(assetName);
                yield return abRequest;
                UnityEngine.Object obj = abRequest.asset;
                callback(obj);
                // Unload(false) frees the bundle's data but keeps alive the object already handed
                // to the callback.
                abAfter.Unload(false);
            }
        }

        /// <summary>
        /// Shared by every load coroutine; it holds the URLs whose download is in progress.
        /// </summary>
        private static List<string> _urlList = new List<string>();
    }
}
