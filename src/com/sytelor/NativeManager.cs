using System;
using System.IO;
using UnityEngine;

namespace com.sytelor
{
    /// <summary>
    /// 手机原生功能：打电话、打开网页、保存图片到相册、状态栏
    /// </summary>
    public sealed class NativeManager
    {
        /// <summary>
        /// 保存到相册的图片所在目录
        /// </summary>
        private static string _GalleryDirectory
        {
            get
            {
                string directory = Application.persistentDataPath + "/Gallery/";
                if (!Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }
                return directory;
            }
        }

        public static void CallPhone(string phoneNumber)
        {
            if (string.IsNullOrEmpty(phoneNumber))
            {
                return;
            }
            Application.OpenURL("tel:" + phoneNumber);
        }

        public static void OpenURL(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return;
            }
            Application.OpenURL(url);
        }

        /// <summary>
        /// 在应用内的网页视图中打开，安卓以外或没有原生网页视图时用浏览器打开
        /// </summary>
        public static void OpenUrlInWebView(string url, string title)
        {
            if (string.IsNullOrEmpty(url))
            {
                return;
            }
            AndroidJavaObject activity = Application.platform == RuntimePlatform.Android ? _CurrentActivity : null;
            if (activity != null)
            {
                activity.Call("_OpenWebView", url, title);
            }
            else
            {
                Application.OpenURL(url);
            }
        }

        /// <summary>
        /// 图片保存到相册目录，安卓上再通知系统相册扫描该文件。返回保存的路径
        /// </summary>
        public static string SaveToGallery(Texture2D tex2D, string name = null)
        {
            if (tex2D == null)
            {
                return null;
            }
            if (string.IsNullOrEmpty(name))
            {
                name = DateTime.Now.ToString("yyyyMMddHHmmssfff");
            }
            string path = _GalleryDirectory + name + ".jpg";
            File.WriteAllBytes(path, tex2D.EncodeToJPG(100));

            AndroidJavaObject activity = Application.platform == RuntimePlatform.Android ? _CurrentActivity : null;
            if (activity != null)
            {
                activity.Call("_ScanFile", path);
            }
            return path;
        }

        /// <summary>
        /// 隐藏或显示状态栏（横屏隐藏、竖屏显示）
        /// </summary>
        public static void SetStatusBarHidden(bool hidden)
        {
            AndroidJavaObject activity = Application.platform == RuntimePlatform.Android ? _CurrentActivity : null;
            if (activity != null)
            {
                activity.Call("_SetStatusBarHidden", hidden);
            }
        }

        private static AndroidJavaObject _CurrentActivity
        {
            get
            {
                using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    return jc.GetStatic<AndroidJavaObject>("currentActivity");
                }
            }
        }
    }
}
