/*
 * Empty response to the code check; the constructor turns off cache writing.
 */
namespace com.sytelor
{
	public class CheckVerifyCodeResponseModel : ResponseModel
	{
		public CheckVerifyCodeResponseModel()
		{
			isWriteToCache = false;
		}
	}
}
