/*
 * Request for deleting a guest by id, carrying the access token from a non-null token.
 */
namespace com.sytelor
{
	public class GuestDeleteRequestModel : RequestModel
	{
		public string access_token;
		public string id;

		public GuestDeleteRequestModel(TokenResponseModel token, string guestId)
		{
			access_token = token.access_token;
			id = guestId;
		}
	}

}
