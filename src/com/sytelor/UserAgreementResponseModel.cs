/*
 * Agreement response holding a title and content; cache writing is not changed here.
 */
namespace com.sytelor
{
	public class UserAgreementResponseModel : ResponseModel
	{
		public string title;	// 标题
		public string content; // 内容
	}
}
