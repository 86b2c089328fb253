/*
 * Request for deleting a hotspot by id, using the caller's access token.
 */
namespace com.sytelor
{
	public class HotSpotDeleteRequestModel : RequestModel
	{
		public string access_token;
		public string id;

		public HotSpotDeleteRequestModel(TokenResponseModel token, string id)
		{
			access_token = token.access_token;
			this.id = id;
		}
	}
}
