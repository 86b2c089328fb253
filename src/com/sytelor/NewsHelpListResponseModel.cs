/*
 * Response for help news. JsonToObject parses a bare JSON array string into a new helpList of
 * NewsHelpListItem, replacing any earlier list.
 */
using UnityEngine;

using LitJson;


using System.Collections.Generic;

namespace com.sytelor
{
    /// <summary>获取助手新闻列表</summary>
    public class NewsHelpListResponseModel : ResponseModel
    {
        public List<NewsHelpListItem> helpList;

        public NewsHelpListResponseModel() { }

        public void JsonToObject(string json)
        {
            helpList = JsonMapper.ToObject<List<NewsHelpListItem>>(json);
        }
    } //end model
}
