// Stand-in for Unity's Application: data folders from TILEAPP_DATA, platform, quit flag, opened URLs.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage { Chinese = 6, English = 10, Spanish = 34, ChineseSimplified = 40, ChineseTraditional = 41 }

    public static partial class Application
    {
        internal static string DataFolder
        {
            get
            {
                string d = Environment.GetEnvironmentVariable("TILEAPP_DATA");
                d = Path.GetFullPath(string.IsNullOrEmpty(d) ? Path.Combine(Directory.GetCurrentDirectory(), ".run", "data") : d);
                Directory.CreateDirectory(d);
                return d;
            }
        }
        static string Sub(string name) { string d = Path.Combine(DataFolder, name); Directory.CreateDirectory(d); return d; }
        public static string persistentDataPath { get { return DataFolder; } }
        public static string streamingAssetsPath { get { return Sub("StreamingAssets"); } }

        public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.Android;
        public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
        public static bool isEditor { get { return platform == RuntimePlatform.WindowsEditor || platform == RuntimePlatform.OSXEditor; } }
        public static bool isPlaying { get { return true; } }
        public static NetworkReachability internetReachability { get; internal set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static SystemLanguage systemLanguage { get; internal set; } = SystemLanguage.ChineseSimplified;
        public static string version { get; internal set; } = "1.0.0";
        public static string productName { get; internal set; } = "TileApp";
        public static string companyName { get; internal set; } = "TileApp";
        public static string identifier { get; internal set; } = "com.tileapp.app";
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }

        internal static readonly List<string> s_OpenedUrls = new List<string>();
        internal static bool s_QuitRequested;
        public static void OpenURL(string url) { s_OpenedUrls.Add(url); Debug.Log("OpenURL " + url); }
        public static void Quit() { s_QuitRequested = true; }
        public static void Quit(int exitCode) { Quit(); }
    }
}
