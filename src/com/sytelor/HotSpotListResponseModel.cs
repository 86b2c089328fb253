/*
 * Response for the hotspot list: JsonToObject parses the JSON text as an array of hotspot groups
 * and replaces list with the result.
 */
using System.Collections.Generic;
using LitJson;

namespace com.sytelor
{
    /// <summary>３D样板房想家居热点列表</summary>
    public class HotSpotListResponseModel : ResponseModel
    {
        public List<HotSpotListDictItem> list;

        public HotSpotListResponseModel()
        {
        }

        public void JsonToObject(string json)
        {
            list = JsonMapper.ToObject<List<HotSpotListDictItem>>(json);
        }
    }
}
