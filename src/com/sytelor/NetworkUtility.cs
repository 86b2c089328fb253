using System;
using System.Collections;
using UnityEngine;

namespace com.sytelor
{
    public sealed class NetworkUtility
    {
        /// <summary>
        /// 是否有网络连接
        /// </summary>
        public static bool HasNetworkConnection
        {
            get { return Application.internetReachability != NetworkReachability.NotReachable; }
        }

        /// <summary>
        /// 检查能否连上主服务器，超过 timeout 秒视为不能连接，结果通过回调返回
        /// </summary>
        public static IEnumerator CheckConnectionToMasterServer(Action<bool> callback, float timeout)
        {
            if (!HasNetworkConnection)
            {
                if (callback != null)
                {
                    callback(false);
                }
                yield break;
            }

            // 重新请求接口列表，请求成功即说明主服务器可连通
            bool? hasConnection = null;
            ModelInfo.GetInterfaces(kvp => hasConnection = kvp.Key, true);

            float startTime = Time.realtimeSinceStartup;
            while (hasConnection == null && Time.realtimeSinceStartup - startTime < timeout)
            {
                yield return null;
            }

            if (callback != null)
            {
                callback(hasConnection == true);
            }
        }
    }
}
