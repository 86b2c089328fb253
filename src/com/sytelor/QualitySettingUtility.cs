using UnityEngine;

namespace com.sytelor
{
    public sealed class QualitySettingUtility
    {
        /// <summary>
        /// 设置目标帧率（关闭垂直同步，否则帧率由刷新率决定）
        /// </summary>
        public static void SetFPS(int fps)
        {
            QualitySettings.vSyncCount = 0;
            Application.targetFrameRate = fps;
        }
    }
}
