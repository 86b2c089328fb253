/*
 * Quotation list response; JsonToObject replaces the list with entries parsed from a JSON array.
 */
using System.Collections.Generic;
using LitJson;

namespace com.sytelor
{
	public class QuotationListResponseModel : ResponseModel
	{
		public List<QuotationListDictItem> list;

		public QuotationListResponseModel()
		{
			
		}
		public void JsonToObject(string json)
		{
			list = JsonMapper.ToObject<List<QuotationListDictItem>>(json);
		}


	}
}
