/*
 * Holds the house-scene list response; JsonToObject replaces list with the items parsed by LitJson
 * from the given JSON array.
 */
using System.Collections.Generic;
using LitJson;

namespace com.sytelor
{
	public class HouseSceneListResponseModel : ResponseModel
	{
		public List<HouseSceneListItem> list;

		public HouseSceneListResponseModel() : base() { }

		public void JsonToObject(string json)
		{
			list = JsonMapper.ToObject<List<HouseSceneListItem>>(json);
		}
	}
}
