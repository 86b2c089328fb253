/*
 * Builds the body of an analytics login request from the current token plus a device label and an
 * operating-system string, both read from Unity when the request is constructed. The response type
 * only clears its inherited isWriteToCache flag. The device label depends on the runtime platform:
 * iOS gets one fixed label, Android gets a brand label chosen by substring matching on the model
 * name, and every other platform gets its operating-system family name.
 */
using System;

namespace com.sytelor
{
    public class AnalysisLoginRequestModel : RequestModel
    {
        public string access_token;
        public string device_model;
        public string device_system;

        /// <summary>
        /// Reads token.access_token without a null check, so a null token throws
        /// NullReferenceException here.
        /// </summary>
        public AnalysisLoginRequestModel(TokenResponseModel token)
        {
            access_token = token.access_token;
            device_model = _GetDeviceModel();
            device_system = UnityEngine.SystemInfo.operatingSystem;
        }

        private string _GetDeviceModel()
        {
            if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
            {
                return "Unknown";
            }
            else if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
            {
                // Upper-casing first makes the checks below case-insensitive. The checks run in
                // order and the first match wins, so a model string containing several keys gets
                // the label of the earliest one. A model reported as sm-g9 becomes SM-G9, matches
                // none of the keys and falls through to the last label.
                string model = UnityEngine.SystemInfo.deviceModel.ToUpper();

                if (model.Contains("MI"))
                {
                    return "小米";
                }
                else if (model.Contains("MEIZU"))
                {
                    return "魅族";
                }
                else if (model.Contains("HUAWEI"))
                {
                    return "华为";
                }
                else if (model.Contains("OPPO"))
                {
                    return "OPPO";
                }
                else if (model.Contains("VIVO"))
                {
                    return "VIVO";
                }
                else if (model.Contains("HTC"))
                {
                    return "HTC";
                }
                else if (model.Contains("SAMSUNG"))
                {
                    return "三星";
                }
                else
                {
                    return "其他";
                }
            }
            else
            {
                // Desktop and editor platforms report the OperatingSystemFamily enum name, for
                // example Windows or MacOSX.
                return UnityEngine.SystemInfo.operatingSystemFamily.ToString();
            }
        }
    }

    public class AnalysisLoginResponseModel : ResponseModel
    {
        public AnalysisLoginResponseModel()
        {
            // Clears the inherited isWriteToCache flag on every instance.
            isWriteToCache = false;
        }
    }
}
