/*
 * Response for the space list. JsonToObject parses a bare JSON array string into a new list of
 * ImageListItem, replacing the old one.
 */
using UnityEngine;

using LitJson;


using System.Collections.Generic;

namespace com.sytelor
{
    /// <summary>空间列表</summary>
    public class SpaceListResponseModel : ResponseModel
    {
        public List<ImageListItem> list;

        public SpaceListResponseModel() { }

        public void JsonToObject(string json)
        {
            list = JsonMapper.ToObject<List<ImageListItem>>(json);
        }
	}
}
