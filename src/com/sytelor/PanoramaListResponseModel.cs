/*
 * Wraps the panorama list response; JsonToObject parses a JSON array into list and replaces any
 * earlier value.
 */
using LitJson;
using System.Collections.Generic;

namespace com.sytelor
{
    public class PanoramaListResponseModel : ResponseModel
    {
        public List<PanoramaListItem> list;//                                       全景数据

        public void JsonToObject(string json)
        {
            list = JsonMapper.ToObject<List<PanoramaListItem>>(json);
        }
    }
}
