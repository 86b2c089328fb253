/*
 * Agreement request carrying only the MD5 hash of a fixed key string.
 */
namespace com.sytelor
{
	public class UserAgreementRequestModel : RequestModel
	{
		public string identifying_code; // MD5验证码，string

		public UserAgreementRequestModel()
		{
			identifying_code = CryptographyUtility.EncryptMD5("<IDENTIFYING_KEY>");
		}
	}
}
