/*
 * Scheme count request carrying only the access token from a token response.
 */
namespace com.sytelor
{
	public class PaveSchemeCountRequestModel : RequestModel
	{
		public string access_token;	//凭证

		public PaveSchemeCountRequestModel(TokenResponseModel token)
		{
			access_token = token.access_token;
		}
	}
}
