/*
 * Response for adding a hotspot. JsonToObject parses the returned hotspot into item, and the
 * response is never written to cache.
 */
using LitJson;

namespace com.sytelor
{
	public class HotSpotAddResponseModel : ResponseModel
	{
		public HotSpotListItem item;

		public HotSpotAddResponseModel():base()
		{
			isWriteToCache = false;
		}
		
		public void JsonToObject(string json)
		{
			item = JsonMapper.ToObject<HotSpotListItem>(json);
		}
	}
}
