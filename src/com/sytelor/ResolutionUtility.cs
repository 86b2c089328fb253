using UnityEngine;

namespace com.sytelor
{
    public sealed class ResolutionUtility
    {
        /// <summary>
        /// PC 窗口模式下的分辨率
        /// </summary>
        private const int _windowWidth = 1280;
        private const int _windowHeight = 720;

        /// <summary>
        /// 是否竖屏
        /// </summary>
        public static bool IsPortrait
        {
            get { return Screen.height > Screen.width; }
        }

        /// <summary>
        /// 是否宽屏（长边与短边之比不小于 1.4：手机为宽屏，4:3 的 iPad 不是，与 InitApp 的判断一致）
        /// </summary>
        public static bool IsWideScreen
        {
            get
            {
                float longSide = Mathf.Max(Screen.width, Screen.height);
                float shortSide = Mathf.Min(Screen.width, Screen.height);
                return shortSide > 0 && longSide / shortSide >= 1.4f;
            }
        }

        /// <summary>
        /// 切换全屏或窗口分辨率
        /// </summary>
        public static void SetResolution(bool fullScreen)
        {
            if (fullScreen)
            {
                Resolution resolution = Screen.currentResolution;
                Screen.SetResolution(resolution.width, resolution.height, true);
            }
            else
            {
                Screen.SetResolution(_windowWidth, _windowHeight, false);
            }
        }
    }
}
