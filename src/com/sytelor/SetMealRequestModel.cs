/*
 * Plan query request carrying only the access token.
 */
namespace com.sytelor
{
	public class SetMealRequestModel : RequestModel
	{
		public string access_token;	//凭证

		public SetMealRequestModel(TokenResponseModel token)
		{
			access_token = token.access_token;
		}
	}
}
