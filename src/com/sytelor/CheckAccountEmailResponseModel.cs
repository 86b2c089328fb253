/*
 * Empty response to the email check; the constructor turns off writing it to cache.
 */
namespace com.sytelor
{
	public class CheckAccountEmailResponseModel : ResponseModel
	{
		public CheckAccountEmailResponseModel()
		{
			isWriteToCache = false;
		}
	}
}
