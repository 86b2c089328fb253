/*
 * Request body that checks a user name, sending it with the MD5 hash of a fixed key string.
 */
namespace com.sytelor
{
	public class CheckAccountNameRequestModel : RequestModel
	{
		public string identifying_code; // MD5验证码，string
		public string username; // 用户名，string
		public CheckAccountNameRequestModel(string name)
		{
			identifying_code = CryptographyUtility.EncryptMD5("<IDENTIFYING_KEY>");
			username = name;
		}
	}
}
