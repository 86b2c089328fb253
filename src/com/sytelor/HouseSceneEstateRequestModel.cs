/*
 * Request for the project estate list. The constructor sets get_type, an MD5 hash of a fixed key
 * and the language abbreviation current at construction time. It leaves access_token unset.
 */
namespace com.sytelor
{
    /// <summary>项目小区列表</summary>
    public class HouseSceneEstateRequestModel : RequestModel
    {
        public bool get_type;
        public string identifying_code;
        public string access_token;
        public string lang;

        public HouseSceneEstateRequestModel()
        {
            get_type = true;
            identifying_code = CryptographyUtility.EncryptMD5("YOUR_IDENTIFYING_KEY");
            lang = Singleton<LanguageManager>.Instance.CurrentLanguageAbbr;
        }
    }
}
