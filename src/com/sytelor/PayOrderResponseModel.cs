/*
 * Payment order response; JsonToObject maps the JSON into one MealOrderListItem describing the
 * order to pay.
 */
using LitJson;

namespace com.sytelor
{
	public class PayOrderResponseModel : ResponseModel
	{
		public MealOrderListItem item;
		public PayOrderResponseModel()
		{
			isWriteToCache = false;
		}

		public void JsonToObject(string json)
		{
			item = JsonMapper.ToObject<MealOrderListItem>(json);
		}
	}
}
