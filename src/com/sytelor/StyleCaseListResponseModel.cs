/*
 * Response for style cases. JsonToObject parses a bare JSON array string into a new list of
 * StyleCaseListDictItem, replacing any earlier list.
 */
using UnityEngine;

using LitJson;


using System.Collections.Generic;

namespace com.sytelor
{
    /// <summary>风格案例列表</summary>
    public class StyleCaseListResponseModel : ResponseModel
    {
        public List<StyleCaseListDictItem> list;

        public StyleCaseListResponseModel() { }

        public void JsonToObject(string json)
        {
            list = JsonMapper.ToObject<List<StyleCaseListDictItem>>(json);
        }
    }
}
