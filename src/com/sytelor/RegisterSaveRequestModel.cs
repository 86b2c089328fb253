/*
 * Registration request. It sends the MD5 hash of a fixed key string, the username, the MD5 hash of
 * the password and the mobile number; email stays unset.
 */
namespace com.sytelor
{
	public class RegisterSaveRequestModel : RequestModel
	{
		public string identifying_code;
		public string username;
		public string password;
		public string mobile_phone;
		public string email;

		public RegisterSaveRequestModel(string name, string pwd, string number)
		{
			identifying_code = CryptographyUtility.EncryptMD5("<IDENTIFYING_KEY>");
			username = name;
			password = CryptographyUtility.EncryptMD5(pwd);
			mobile_phone = number;
		}
	}
}
