/*
 * Guest list response. JsonToObject parses a JSON array into GuestListItem objects with LitJson.
 */
using System.Collections.Generic;
using LitJson;

namespace com.sytelor
{
	public class GuestListResponseModel :ResponseModel
	{
		public List<GuestListItem> list;
		
		public GuestListResponseModel() : base()
		{
		}

		public void JsonToObject(string json)
		{
			list = JsonMapper.ToObject<List<GuestListItem>>(json);
		}
	}


}
