/*
 * Plan query response; JsonToObject maps the whole JSON object into one SetMealDictItem held in
 * list.
 */
using LitJson;

namespace com.sytelor
{
	public class SetMealResponseModel : ResponseModel
	{
		public SetMealDictItem list;
		public SetMealResponseModel()
		{
			
		}

		public void JsonToObject(string json)
		{
			list = JsonMapper.ToObject<SetMealDictItem>(json);
		}
	}
}
