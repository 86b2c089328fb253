/*
 * Quotation upload response exposing the returned share URL.
 */
namespace com.sytelor
{
	public class QuotationAddResponseModel : ResponseModel
	{
		public string share_url;

		public QuotationAddResponseModel()
		{
			isWriteToCache = false;
		}

		public string GetShareUrl()
		{
			return share_url;
		}
	}
}
