/*
 * Request and response for the app-update check. The request sends Application.version and
 * SystemInfoUtility.SystemType. The response carries status, a url, a description and a
 * force_update flag, and is built with isWriteToCache off.
 */
using UnityEngine;

namespace com.sytelor
{
    public class UpdateRequestModel : RequestModel
    {
        public string app_version;
        public string system_type;

        /// <summary>
        /// 获取更新信息
        /// </summary>
        public UpdateRequestModel()
        {
            app_version = Application.version;
            system_type = SystemInfoUtility.SystemType;
        }
    }

    public class UpdateResponseModel : ResponseModel
    {
        public int status;
        public string url;
        public string desc;
        public bool force_update;

        public UpdateResponseModel()
        {
            isWriteToCache = false;
        }
    }
}
