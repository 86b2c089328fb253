/*
 * Order list request carrying only the access token from a token response.
 */
namespace com.sytelor
{
	public class MealOrderListRequestModel : RequestModel
	{
		public string access_token;	//凭证
		public MealOrderListRequestModel(TokenResponseModel token)
		{
			access_token = token.access_token;
		}
	}
}
