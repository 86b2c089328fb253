/*
 * Builds the house-scene list request from either token type. A null token sets get_type and an
 * MD5 identifying code in place of an access token. Otherwise get_type is false and the token's
 * access_token is sent. Both constructors add the current language abbreviation and the
 * AppConfig.CheckVersion flag.
 */
namespace com.sytelor
{
	public class HouseSceneListRequestModel : RequestModel
    {
        public bool get_type;
        public string identifying_code;
        public string access_token;
        public string lang;
        public bool is_unity2017;
        public HouseSceneListRequestModel(TokenResponseModel token) {
            if (token == null)
            {
                this.get_type = true;
                // Without a token, get_type is true and this hash is sent in place of an access
                // token.
                this.identifying_code = CryptographyUtility.EncryptMD5("YOUR_IDENTIFYING_SECRET");
            }
            else{
                this.get_type = false;
                this.access_token = token.access_token;
            }
			this.lang = Singleton<LanguageManager>.Instance.CurrentLanguageAbbr;
            is_unity2017 = AppConfig.CheckVersion();
        }

        public HouseSceneListRequestModel(ExperienceStoreLoginResponseModel token) {
            if (token == null)
            {
                this.get_type = true;
                this.identifying_code = CryptographyUtility.EncryptMD5("YOUR_IDENTIFYING_SECRET");
            }
            else{
                this.get_type = false;
                this.access_token = token.access_token;
            }
            this.lang = Singleton<LanguageManager>.Instance.CurrentLanguageAbbr;
            is_unity2017 = AppConfig.CheckVersion();
        }
	}
}
