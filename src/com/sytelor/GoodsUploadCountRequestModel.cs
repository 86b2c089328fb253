/*
 * Request for the goods upload count, carrying only the access token from a non-null token.
 */
namespace com.sytelor
{
	public class GoodsUploadCountRequestModel : RequestModel
	{
		public string access_token;
		
		public GoodsUploadCountRequestModel(TokenResponseModel token)
		{
			access_token = token.access_token;
		}
		
	}
}
