/*
 * Scheme list response; JsonToObject replaces the list with items parsed from a JSON array.
 */
using System.Collections.Generic;
using LitJson;

namespace com.sytelor
{
	public class PaveSchemeListResponseModel : ResponseModel
	{
		public List<PaveSchemeListItem> list;

		public PaveSchemeListResponseModel()
		{

		}

		public void JsonToObject(string json)
		{
			list = JsonMapper.ToObject<List<PaveSchemeListItem>>(json);
		}
	}
}
