/*
 * Request that edits an order's status, sending the access token and the order id.
 */
namespace com.sytelor
{
	public class MealOrderStatusEditRequestModel : RequestModel
	{
		public string access_token;	//凭证
		public string id;	

		public MealOrderStatusEditRequestModel(TokenResponseModel token, string id)
		{
			access_token = token.access_token;
			this.id = id;
		}
	}
}
