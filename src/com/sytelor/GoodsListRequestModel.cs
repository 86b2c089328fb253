/*
 * Builds the goods list request. Without a token it sets get_type to true and sends an identifying
 * code hashed with EncryptMD5; with a token it sends the access token instead. The current
 * language abbreviation is added either way, and the two constructors differ only in the token
 * type they accept.
 */
using UnityEngine;

namespace com.sytelor
{
	public class GoodsListRequestModel : RequestModel
	{
		public bool get_type;
		public string identifying_code;
		public string access_token;
		/// <summary>
		/// 语言缩写
		/// </summary>
		public string lang;

		public GoodsListRequestModel(TokenResponseModel token)
		{
			if(token == null)
			{
				this.get_type = true;
				this.identifying_code = CryptographyUtility.EncryptMD5("YOUR_IDENTIFYING_CODE");
			}
			else
			{
				this.get_type = false;
				this.access_token = token.access_token;
			}

			this.lang = Singleton<LanguageManager>.Instance.CurrentLanguageAbbr;
		}

		public GoodsListRequestModel(ExperienceStoreLoginResponseModel token)
		{
			if(token == null)
			{
				this.get_type = true;
				this.identifying_code = CryptographyUtility.EncryptMD5("YOUR_IDENTIFYING_CODE");
			}
			else
			{
				this.get_type = false;
				this.access_token = token.access_token;
			}
			
			this.lang = Singleton<LanguageManager>.Instance.CurrentLanguageAbbr;
		}
	}
}
