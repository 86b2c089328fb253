/*
 * Response for deleting a guest; it has no fields of its own and is kept out of the cache.
 */
using LitJson;

namespace com.sytelor
{
	public class GuestDeleteResponseModel : ResponseModel
	{
		/// <summary>
		/// 客户删除时 isWriteCache设置成false，不然App会直接调用WriteToCache写入了客户信息，错误
		/// </summary>
		public GuestDeleteResponseModel()
		{
			isWriteToCache = false;
		}
	}

}
