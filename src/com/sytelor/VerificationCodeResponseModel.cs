/*
 * Empty response to the code request; the constructor turns off cache writing.
 */
using LitJson;

namespace com.sytelor
{
	public class VerificationCodeResponseModel : ResponseModel
	{
		public VerificationCodeResponseModel()
		{
			isWriteToCache = false;
		}
	}
}
