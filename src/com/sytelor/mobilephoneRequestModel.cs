/*
 * Phone number check request with the hashed fixed key.
 */
namespace com.sytelor
{
	public class mobilephoneRequestModel : RequestModel
	{
		public string identifying_code; // MD5验证码，string
		public string phone_number; // 手机号，string
		public string check_type;   // 检查方式，int		
		public mobilephoneRequestModel(string number, MobilephoneCheckType type)
		{
			identifying_code = CryptographyUtility.EncryptMD5("<IDENTIFYING_KEY>");
			phone_number = number;
			// check_type is the MobilephoneCheckType member name from ToString, not its number.
			check_type = type.ToString();
		}
	}
}
