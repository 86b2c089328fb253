/*
 * Response for the city list: JsonToObject parses the JSON text as an array of city items and
 * replaces list with the result.
 */
using System.Collections.Generic;
using LitJson;

namespace com.sytelor
{
    /// <summary>项目城市列表</summary>
    public class HouseSceneCityResponseModel : ResponseModel
    {
        public List<HouseSceneCityItem> list;

        public HouseSceneCityResponseModel()
        {
        }

        public void JsonToObject(string json)
        {
            list = JsonMapper.ToObject<List<HouseSceneCityItem>>(json);
        }
    }
}
