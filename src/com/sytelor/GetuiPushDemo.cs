using GTPush;
using UnityEngine;

namespace com.sytelor
{
    /// <summary>
    /// 个推推送：启动 SDK 并接收其回调（SDK 通过 UnitySendMessage 调用本物体上的方法）
    /// </summary>
    public class GetuiPushDemo : MonoBehaviour
    {
        private const string _APP_ID = "YOUR_GETUI_APP_ID";
        private const string _APP_KEY = "YOUR_GETUI_APP_KEY";
        private const string _APP_SECRET = "YOUR_GETUI_APP_SECRET";

        private void Start()
        {
            GTPushBinding.setListenerGameObject(gameObject.name);
            GTPushBinding.StartSDK(_APP_ID, _APP_KEY, _APP_SECRET);
        }

        /// <summary>
        /// 收到个推分配的 clientId，已登录时上报给服务器
        /// </summary>
        public void onReceiveClientId(string clientId)
        {
            Debug.Log("个推 clientId: " + clientId);
            if (AppConfig.IsLogined && !string.IsNullOrEmpty(clientId))
            {
                ModelInfo.RecordGeTui(null, clientId);
            }
        }

        /// <summary>
        /// 收到透传消息
        /// </summary>
        public void onReceiveMessage(string payload)
        {
            Debug.Log("个推消息: " + payload);
        }
    }
}
