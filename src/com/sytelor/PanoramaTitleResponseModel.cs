/*
 * Wraps the title list response; JsonToObject parses a JSON array of PanoramaTitleItem into list.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;


namespace com.sytelor
{
    public class PanoramaTitleResponseModel : ResponseModel
    {
        public List<PanoramaTitleItem> list;//                                      全景标题名称

        public void JsonToObject(string json)
        {
            list = JsonMapper.ToObject<List<PanoramaTitleItem>>(json);
        }
    }
}
