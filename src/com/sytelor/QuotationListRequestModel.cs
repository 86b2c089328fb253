/*
 * Quotation list request carrying only the access token.
 */
namespace com.sytelor
{
	public class QuotationListRequestModel : RequestModel
	{
		public string access_token;	//凭证
		public QuotationListRequestModel(TokenResponseModel token)
		{
			access_token = token.access_token;
		}
	}
}
