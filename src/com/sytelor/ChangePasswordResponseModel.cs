/*
 * Empty response to a password change; its constructor turns off cache writing.
 */
namespace com.sytelor
{
	public class ChangePasswordResponseModel : ResponseModel
	{
		public ChangePasswordResponseModel()
		{
			isWriteToCache = false;
		}
	}
}
