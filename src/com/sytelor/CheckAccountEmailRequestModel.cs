/*
 * Request body that checks an email address, sending it with the MD5 hash of a fixed key string.
 */
namespace com.sytelor
{
	public class CheckAccountEmailRequestModel : RequestModel
	{
		public string identifying_code; // MD5验证码，string
		public string email;    // 邮箱，string
		public CheckAccountEmailRequestModel(string email)
		{
			identifying_code = CryptographyUtility.EncryptMD5("<IDENTIFYING_KEY>");
			this.email = email;
		}
	}
}
