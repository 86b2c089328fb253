/*
 * Request for the featured news categories, filled at construction. identifying_code comes from
 * CryptographyUtility.EncryptMD5 on a fixed string, and lang from LanguageManager's current
 * language abbreviation, so a later language change needs a new request object.
 */
using Interfaces = com.sytelor.InterfacesResponseModel;
using LanguageManager = com.sytelor.LanguageManager;

namespace com.sytelor
{
    /// <summary>获取精选新闻分类 2.16</summary>
    public class NewsFineCategoryRequestModel : RequestModel
    {
        /* --- 验证码 M  --- */
        public string identifying_code;
        /* --- 语言缩写 Y --- */
        public string lang;

        /* ------------------------------------------------------------ */

        public NewsFineCategoryRequestModel()
        {
            identifying_code = CryptographyUtility.EncryptMD5("YOUR_IDENTIFYING_CODE");
            lang = LanguageManager.Instance.CurrentLanguageAbbr;
        }
    } //end model
}
