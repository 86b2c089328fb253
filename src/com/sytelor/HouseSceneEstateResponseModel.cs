/*
 * Response for the estate list: JsonToObject parses the JSON text as an array of estate items and
 * replaces list with the result.
 */
using System.Collections.Generic;
using LitJson;

namespace com.sytelor
{
    /// <summary>项目小区列表</summary>
    public class HouseSceneEstateResponseModel : ResponseModel
    {
        public List<HouseSceneEstateItem> list;

        public HouseSceneEstateResponseModel()
        {
        }

        public void JsonToObject(string json)
        {
            list = JsonMapper.ToObject<List<HouseSceneEstateItem>>(json);
        }
    }
}
