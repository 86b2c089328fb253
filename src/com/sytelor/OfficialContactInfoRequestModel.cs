/*
 * Request for the official contact details. The constructor fills only identifying_code, with the
 * result of CryptographyUtility.EncryptMD5 on a fixed string.
 */
using Interfaces = com.sytelor.InterfacesResponseModel;

namespace com.sytelor
{
    /// <summary>获取官方联系方式 2.62</summary>
    public class OfficialContactInfoRequestModel : RequestModel
    {
        /* --- 验证码 M --- */
        public string identifying_code;

        /* ------------------------------------------------------------ */

        public OfficialContactInfoRequestModel()
        {
            identifying_code = CryptographyUtility.EncryptMD5("YOUR_IDENTIFYING_CODE");
        }
    } //end model
}
