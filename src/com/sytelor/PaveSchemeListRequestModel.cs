/*
 * Scheme list request with two modes. With no token it sets get_type true and sends the MD5 hash
 * of a fixed key string; with a token it sends the access token instead. lang is not set here.
 */
namespace com.sytelor
{
	public class PaveSchemeListRequestModel : RequestModel
	{
		public bool get_type;
		public string identifying_code;
		public string access_token;
        public string lang;

        public PaveSchemeListRequestModel(TokenResponseModel token)
		{
			if (token == null)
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
