/*
 * Request that asks for a verification code for a phone number, with the hashed fixed key.
 */
namespace com.sytelor
{
	public class VerificationCodeRequestModel : RequestModel
	{
		public string identifying_code;
		public string phone_number;

		public VerificationCodeRequestModel(string number)
		{
			identifying_code = CryptographyUtility.EncryptMD5("<IDENTIFYING_KEY>");
			phone_number = number;
		}
	}
}
