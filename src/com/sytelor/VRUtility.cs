using UnityEngine;

namespace com.sytelor
{
    public sealed class VRUtility
    {
        public static void Enable(bool isEnabled, bool splitScreen = false)
        {
            if (AppConfig.IsNewScene)
            {
                var stereos = Object.FindObjectsOfType<StereoCameraNew>();
                if (stereos == null || stereos.Length == 0)
                    return;
                Debug.LogError("---------============");
                foreach (var item in stereos)
                {
                    item.EnableVR(isEnabled, splitScreen);
                }
            }
            else
            {
                var stereos = Object.FindObjectsOfType<StereoCamera>();
                if (stereos == null || stereos.Length == 0)
                    return;
                Debug.LogError("---------============");
                foreach (var item in stereos)
                {
                    item.EnableVR(isEnabled, splitScreen);
                }
            }
        }
    }
}
