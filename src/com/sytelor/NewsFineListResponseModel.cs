/*
 * Response for featured news. JsonToObject parses a bare JSON array string into a new newsList of
 * NewsFineListItem, replacing any earlier list.
 */
using UnityEngine;

using LitJson;


using System.Collections.Generic;

namespace com.sytelor
{
    /// <summary>获取精选新闻列表</summary>
    public class NewsFineListResponseModel : ResponseModel
    {
        public List<NewsFineListItem> newsList;

        public NewsFineListResponseModel() { }

        public void JsonToObject(string json)
        {
            newsList = JsonMapper.ToObject<List<NewsFineListItem>>(json);
        }
    } //end model
}
