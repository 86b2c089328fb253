/*
 * Builds a device check request from values read at construction: an MD5 identifying code, the
 * device unique identifier, whether the platform is mobile, and the stored login account.
 */
using System.Security.Cryptography;

namespace com.sytelor
{
    public class CheckSeriesRequestModel : RequestModel
    {
        public string identifying_code;
        public string series;
        public bool is_mobile;
        public string username;

        public CheckSeriesRequestModel()
        {
            identifying_code = CryptographyUtility.EncryptMD5("<IDENTIFYING_CODE_SECRET>");
            series = UnityEngine.SystemInfo.deviceUniqueIdentifier;
            is_mobile = UnityEngine.Application.isMobilePlatform;
            // LoginInfo.Read() runs on every construction, so username reflects the account stored
            // at that moment.
            username = LoginInfo.Read().Account;
        }
    }

    public class CheckSeriesResponseModel : ResponseModel
    {
        public CheckSeriesResponseModel()
        {
            isWriteToCache = false;
        }
    }
}
