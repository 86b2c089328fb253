/*
 * Request for the server's interface list. The constructor fills identifying_code with the result
 * of CryptographyUtility.EncryptMD5 on a fixed string and sets nothing else.
 */
using Interfaces = com.sytelor.InterfacesResponseModel;

namespace com.sytelor
{
    /// <summary>获取接口列表 1.1</summary>
    public class InterfacesRequestModel : RequestModel
    {
        /* --- 验证码 M --- */
        public string identifying_code;

        /* ------------------------------------------------------------ */

        public InterfacesRequestModel()
        {
            identifying_code = CryptographyUtility.EncryptMD5("YOUR_IDENTIFYING_CODE");
        }
    } //end model
}
