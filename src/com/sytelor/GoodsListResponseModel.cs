/*
 * Holds the goods list response. JsonToObject parses a JSON array into GoodsListItem objects with
 * LitJson and replaces any earlier list.
 */
using System.Collections.Generic;
using LitJson;

namespace com.sytelor
{
	public class GoodsListResponseModel : ResponseModel
	{
		public List<GoodsListItem> list;//将显示列表下所有产品
		public GoodsListResponseModel(){
		}
		public void JsonToObject(string json)
		{
			list = JsonMapper.ToObject<List<GoodsListItem>>(json);
		}
	}
}
