/*
 * Response for editing a guest, with no fields of its own.
 */
namespace com.sytelor
{
	public class GuestEditResponseModel : ResponseModel
	{
		/// <summary>
		/// 客户编辑时 isWriteCache设置成false，不然App会直接调用WriteToCache写入了客户信息，错误
		/// </summary>
		public GuestEditResponseModel()
		{
			isWriteToCache = false;
		}
	}

}
