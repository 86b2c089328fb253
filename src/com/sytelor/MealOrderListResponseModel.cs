/*
 * Order list response; JsonToObject replaces the list with items parsed from a JSON array string.
 */
using System.Collections.Generic;
using LitJson;

namespace com.sytelor
{
	public class MealOrderListResponseModel : ResponseModel
	{
		public List<MealOrderListItem> list;

		public MealOrderListResponseModel()
		{
			isWriteToCache = false;
		}

		public void JsonToObject(string json)
		{
			list = JsonMapper.ToObject<List<MealOrderListItem>>(json);
		}
	}
}
