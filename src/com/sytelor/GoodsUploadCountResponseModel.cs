/*
 * Upload count response with the total, already uploaded and remaining counts held as strings; it
 * is never written to cache.
 */
namespace com.sytelor
{
	public class GoodsUploadCountResponseModel : ResponseModel
	{
		public string total;//用户商品总数
		public string already_existed;//已上传数量
		public string remainder;//剩余可上传数量

		public GoodsUploadCountResponseModel(){
			isWriteToCache = false;
		}
	}
}
