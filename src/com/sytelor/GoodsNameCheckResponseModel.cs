/*
 * Response for the goods name check; clearing isWriteToCache keeps it out of the response cache.
 */
namespace com.sytelor
{
	public class GoodsNameCheckResponseModel : ResponseModel
	{
		public GoodsNameCheckResponseModel()
		{
			isWriteToCache = false;
		}
	}

}
