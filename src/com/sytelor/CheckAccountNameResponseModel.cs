/*
 * Empty response to the user name check; the constructor turns off cache writing.
 */
namespace com.sytelor
{
	public class CheckAccountNameResponseModel : ResponseModel
	{
		public CheckAccountNameResponseModel()
		{
			isWriteToCache = false;
		}
	}
}
