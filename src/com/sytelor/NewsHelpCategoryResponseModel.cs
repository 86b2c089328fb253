/*
 * Response carrying the help news categories in news_help_category, a list of NewsHelpCategoryItem
 * that stays null until it is filled.
 */
using UnityEngine;

using LitJson;


using System.Collections.Generic;

namespace com.sytelor
{
    /// <summary>获取助手新闻分类</summary>
    public class NewsHelpCategoryResponseModel : ResponseModel
    {
        public List<NewsHelpCategoryItem> news_help_category;

        public NewsHelpCategoryResponseModel() { }
    } //end model
}
