/*
 * Empty response to registration; the constructor turns off cache writing.
 */
namespace com.sytelor
{
	public class RegisterSaveResponseModel : ResponseModel
	{
		public RegisterSaveResponseModel()
		{
			isWriteToCache = false;
		}
	}
}
