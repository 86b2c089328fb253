/*
 * Empty response to the payment result report; cache writing is turned off.
 */
namespace com.sytelor
{
	public class PayOrderResultResponseModel : ResponseModel
	{
		public PayOrderResultResponseModel()
		{
			isWriteToCache = false;
		}
	}
}
