/*
 * Sub-account request carrying only the access token.
 */
namespace com.sytelor
{
	public class SubAccountRequestModel : RequestModel
	{
		public string access_token;	//凭证
		public SubAccountRequestModel(TokenResponseModel token)
		{
			access_token = token.access_token;
		}
	}
}
