/*
 * Builds a user resource request from either token type with the same rule. A null token sets
 * get_type true and sends the hashed fixed key; otherwise the access token is sent. A bare null
 * literal matches both constructors and will not compile, so a typed null is needed.
 */
using LitJson;

namespace com.sytelor
{        
	public class UserResourceRequestModel : RequestModel
	{
		public bool get_type;	
		public string identifying_code;
		public string access_token;	//凭证

		public UserResourceRequestModel(TokenResponseModel token)
		{ 
			if(token == null)
			{
				get_type = true;
				identifying_code = CryptographyUtility.EncryptMD5("<IDENTIFYING_KEY>");
			}
			else
			{
				get_type = false;
				access_token = token.access_token; 
			}
		} 

		public UserResourceRequestModel(ExperienceStoreLoginResponseModel token)
		{ 
			if(token == null)
			{
				get_type = true;
				identifying_code = CryptographyUtility.EncryptMD5("<IDENTIFYING_KEY>");
			}
			else
			{
				get_type = false;
				access_token = token.access_token; 
			}
		} 
	}
}
