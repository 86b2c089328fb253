/*
 * Logout request built from the current login token, which must not be null. It copies
 * access_token, takes series from SystemInfo.deviceUniqueIdentifier and takes is_mobile from
 * Application.isMobilePlatform.
 */
using Interfaces = com.sytelor.InterfacesResponseModel;

using UnityEngine;

namespace com.sytelor
{
    /// <summary>登出接口 2.6</summary>
    public class LogoutRequestModel : RequestModel
    {
        public string access_token;
        public string series;
        public bool is_mobile;

        public LogoutRequestModel(TokenResponseModel token)
        {
            access_token = token.access_token;
            series = SystemInfo.deviceUniqueIdentifier;
            is_mobile = Application.isMobilePlatform;
        }
    } //end model
}
