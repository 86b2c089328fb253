/*
 * Request body for a password change: an MD5 hash of a fixed key string, the phone number, and the
 * password exactly as passed in.
 */
namespace com.sytelor
{
	public class ChangePasswordRequestModel : RequestModel
	{
		public string identifying_code; // MD5验证码，string
		public string phone_number;   // 手机号，string
		public string password;     // 密码，string
		public ChangePasswordRequestModel(string num, string pwd)
		{
			identifying_code = CryptographyUtility.EncryptMD5("<IDENTIFYING_KEY>");
			phone_number = num;
			password = pwd;
		}
	}
}
