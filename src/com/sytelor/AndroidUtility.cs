using UnityEngine;

namespace com.sytelor
{
    /// <summary>
    /// 调用安卓原生方法（定义在当前 Activity 上），结果由原生层通过 UnitySendMessage 回调
    /// </summary>
    public sealed class AndroidUtility
    {
        /// <summary>
        /// 当前 Activity，取不到时为 null
        /// </summary>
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

        /// <summary>
        /// 调用 Activity 上的方法，没有 Activity 时返回 false
        /// </summary>
        private static bool _Call(string methodName, params object[] args)
        {
            AndroidJavaObject activity = _CurrentActivity;
            if (activity == null)
            {
                Debug.LogWarning("无法调用安卓方法: " + methodName);
                return false;
            }
            activity.Call(methodName, args);
            return true;
        }

        /// <summary>
        /// 安装下载好的 apk
        /// </summary>
        public static void APKInstall(string path)
        {
            _Call("_InstallApk", path);
        }

        /// <summary>
        /// 发起支付（微信-1，支付宝-2），结果回调 AddressManager.AndroidPayCallback；无法调起支付时按未支付回调
        /// </summary>
        public static void AndroidPay(string id, string subject, int money, int way)
        {
            if (!_Call("_StartPay", id, subject, money, way))
            {
                Singleton<AddressManager>.Instance.AndroidPayCallback("false+无法调起支付");
            }
        }

        /// <summary>
        /// 返回键：应用退到后台
        /// </summary>
        public static void OnBackHome()
        {
            AndroidJavaObject activity = _CurrentActivity;
            if (activity != null)
            {
                activity.Call<bool>("moveTaskToBack", true);
            }
        }

        /// <summary>
        /// 开启定位，结果回调 AddressManager.AddressCallback
        /// </summary>
        public static void OnStartLocation()
        {
            _Call("_StartLocation");
        }
    }
}
