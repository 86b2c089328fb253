/*
 * Request for the help news categories, filled at construction. identifying_code comes from
 * CryptographyUtility.EncryptMD5 on a fixed string, and lang from LanguageManager's current
 * abbreviation, so a new object is needed after a language change.
 */
using Interfaces = com.sytelor.InterfacesResponseModel;
using LanguageManager = com.sytelor.LanguageManager;

namespace com.sytelor
{
    /// <summary>获取助手新闻分类 2.18</summary>
    public class NewsHelpCategoryRequestModel : RequestModel
    {
        /* --- 验证码 M  --- */
        public string identifying_code;
        /* --- 语言缩写 Y --- */
        public string lang;

        /* ------------------------------------------------------------ */

        public NewsHelpCategoryRequestModel()
        {
            identifying_code = CryptographyUtility.EncryptMD5("YOUR_IDENTIFYING_CODE");
            lang = LanguageManager.Instance.CurrentLanguageAbbr;
        }
    } //end model
}
