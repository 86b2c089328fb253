// Stand-in for Unity's SystemInfo: a plain device whose identifier is kept in the data folder.
using System;
using System.IO;

namespace UnityEngine
{
    public enum DeviceType { Unknown, Handheld, Console, Desktop }
    public enum OperatingSystemFamily { Other, MacOSX, Windows, Linux }

    public static partial class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                string path = Path.Combine(Application.persistentDataPath, "device-id.txt");
                string id = File.Exists(path) ? File.ReadAllText(path).Trim() : "";
                if (id == "") { id = Guid.NewGuid().ToString("N"); File.WriteAllText(path, id); }
                return id;
            }
        }
        public static string deviceModel { get; internal set; } = "TileApp Device";
        public static DeviceType deviceType { get { return DeviceType.Handheld; } }
        public static string operatingSystem { get; internal set; } = "Android OS 9 / API-28";
        public static OperatingSystemFamily operatingSystemFamily { get { return OperatingSystemFamily.Other; } }
        public static int systemMemorySize { get { return 4096; } }
        public static bool supportsGyroscope { get; internal set; } = true;
    }
}
