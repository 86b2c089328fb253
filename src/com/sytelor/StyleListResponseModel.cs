/*
 * Response for the style list. JsonToObject parses a bare JSON array string into a new list of
 * ImageListItem, replacing the old one.
 */
using UnityEngine;

using LitJson;


using System.Collections.Generic;

namespace com.sytelor
{
    /// <summary>风格列表</summary>
    public class StyleListResponseModel : ResponseModel
    {
        public List<ImageListItem> list;

        public StyleListResponseModel() { }

        public void JsonToObject(string json)
        {
            list = JsonMapper.ToObject<List<ImageListItem>>(json);
        }
    }
}
