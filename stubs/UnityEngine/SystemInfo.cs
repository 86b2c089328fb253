// Stand-in for Unity's SystemInfo: a plain device whose identifier is kept in the data folder.
using System;
using System.IO;

namespace UnityEngine
{
    public enum DeviceType { Unknown, Handheld, Console, Desktop }
    public enum OperatingSystemFamily { Other, MacOSX, Windows, Linux }

    public static partial class SystemInfo
    {
        static string s_Id;
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (s_Id != null) return s_Id;
                string path = Path.Combine(Application.persistentDataPath, "device-id.txt");
                if (File.Exists(path)) s_Id = File.ReadAllText(path).Trim();
                if (string.IsNullOrEmpty(s_Id)) { s_Id = Guid.NewGuid().ToString("N"); File.WriteAllText(path, s_Id); }
                return s_Id;
            }
        }
        public static string deviceModel { get; internal set; } = "TileApp Device";
        public static string deviceName { get; internal set; } = "TileApp Device";
        public static DeviceType deviceType { get { return DeviceType.Handheld; } }
        public static string operatingSystem { get; internal set; } = "Android OS 9 / API-28";
        public static OperatingSystemFamily operatingSystemFamily { get { return OperatingSystemFamily.Other; } }
        public static int systemMemorySize { get { return 4096; } }
        public static bool supportsGyroscope { get; internal set; } = true;
    }
}
