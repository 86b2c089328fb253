/*
 * Request and response for the server time. The request carries only the hashed fixed key. The
 * response holds the timestamp as a string and turns isWriteToCache off.
 */
using UnityEngine;

namespace com.sytelor
{
    public class ServerTimeRequestModel : RequestModel
    {
        public string identifying_code; // 标识码: [is_mobile:false 必传(认证key) is_mobile:true 非必传

        public ServerTimeRequestModel()
        {
            identifying_code = CryptographyUtility.EncryptMD5("IDENTIFYING_KEY_PLACEHOLDER");
        }
    }

    public class ServerTimeResponseModel : ResponseModel
    {
        public string server_time; // 服务器时间戳

        public ServerTimeResponseModel()
        {
            isWriteToCache = false;
        }
    }
}
