/*
 * Request for checking a goods name, carrying the access token and the name. The token must not be
 * null.
 */
namespace com.sytelor
{
	public class GoodsNameCheckRequestModel : RequestModel
	{
		public string access_token;
		public string name;
		
		public GoodsNameCheckRequestModel(TokenResponseModel token, string name)
		{
			this.access_token = token.access_token;
			this.name = name;
		}
	}

}
