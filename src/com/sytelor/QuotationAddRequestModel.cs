/*
 * Builds a quotation upload from the token, an optional experience store login, and the local
 * quotation list.
 */
namespace com.sytelor
{
	public class QuotationAddRequestModel : RequestModel
	{
		public string access_token;
		public string guest_id;
		public bool is_official_store;
		public string invite_store_id;
		public string product_list;

		public QuotationAddRequestModel(TokenResponseModel token, string id, ExperienceStoreLoginResponseModel storeToken = null)
		{
			access_token = token.access_token;
			// Tryout accounts send guest_id "0" and either the inviting store's id or the official
			// store flag; other accounts send the given guest id and invite "0".
			if (token.IsTryoutAccount())
			{
				guest_id = "0";
				if (storeToken != null)
				{
					is_official_store = false;
					invite_store_id = storeToken.store_id;
				}
				else
				{
					is_official_store = true;
				}
			}
			else
			{
				guest_id = id;
				is_official_store = false;
				invite_store_id = "0";
			}
			if (LocalQuotation.Read().List != null)
			{
				foreach (LocalQuotationItem item in LocalQuotation.Read().List)
				{
					// Each line is "category,id,price,number;", so two items give e.g.
					// "3,10,9.9,2;3,11,5,1;". A non-null but empty list leaves product_list null.
					product_list += item.product.category_id + ",";
					product_list += item.product.id + ",";
					product_list += item.price + ",";
					product_list += item.number + ";";
				}
			}
			else
			{
				product_list = string.Empty;
			}
		}
	}
}
