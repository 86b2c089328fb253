using UnityEngine;

namespace com.sytelor
{
    public sealed class SystemInfoUtility
    {
        /// <summary>
        /// 系统类型：android、ios、windows、mac，其他为 unknown
        /// </summary>
        public static string SystemType
        {
            get
            {
                switch (Application.platform)
                {
                    case RuntimePlatform.Android:
                        return "android";
                    case RuntimePlatform.IPhonePlayer:
                        return "ios";
                    case RuntimePlatform.WindowsPlayer:
                    case RuntimePlatform.WindowsEditor:
                        return "windows";
                    case RuntimePlatform.OSXPlayer:
                    case RuntimePlatform.OSXEditor:
                        return "mac";
                    default:
                        return "unknown";
                }
            }
        }

        /// <summary>
        /// 设备类型：电脑为 pc，手持设备中宽屏为 phone，其余为 pad
        /// </summary>
        public static string DeviceType
        {
            get
            {
                if (SystemInfo.deviceType != UnityEngine.DeviceType.Handheld)
                {
                    return "pc";
                }
                return ResolutionUtility.IsWideScreen ? "phone" : "pad";
            }
        }
    }
}
