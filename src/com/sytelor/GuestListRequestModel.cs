/*
 * Request for the guest list, carrying only the access token.
 */
namespace com.sytelor
{
	public class GuestListRequestModel  : RequestModel
	{
		public string access_token;

		public GuestListRequestModel(TokenResponseModel token)
		{
			this.access_token = token.access_token;
		}
	}


}
