/*
 * Empty response to the phone check; the constructor turns off cache writing.
 */
namespace com.sytelor
{
	public class mobilephoneResponseModel : ResponseModel
	{
		public mobilephoneResponseModel()
		{
			isWriteToCache = false;
		}
	}
}
