/*
 * Response for space cases. JsonToObject parses a bare JSON array string into a new list of
 * SpaceCaseListDictItem, replacing any earlier list.
 */
using UnityEngine;

using LitJson;


using System.Collections.Generic;

namespace com.sytelor
{
    /// <summary>空间案例列表</summary>
    public class SpaceCaseListResponseModel : ResponseModel
    {
        public List<SpaceCaseListDictItem> list;

        public SpaceCaseListResponseModel() { }

        public void JsonToObject(string json)
        {
            list = JsonMapper.ToObject<List<SpaceCaseListDictItem>>(json);
        }
	}
}
