/*
 * Request body that checks a verification code against a phone number, sent with the MD5 hash of a
 * fixed key string.
 */
namespace com.sytelor
{
	public class CheckVerifyCodeRequestModel : RequestModel
	{
		public string identifying_code; // MD5验证码，string
		public string phone_number; // 手机号，string
		public string verification_code; // 验证码，int		
		/// <summary>
		/// The code comes first and the phone number second, so callers must keep that order.
		/// </summary>
		public CheckVerifyCodeRequestModel(string code, string number)
		{
			identifying_code = CryptographyUtility.EncryptMD5("<IDENTIFYING_KEY>");
			phone_number = number;
			verification_code = code;
		}
	}
}
