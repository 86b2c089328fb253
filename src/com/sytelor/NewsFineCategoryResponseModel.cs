/*
 * Response carrying the featured news categories in news_find_category, a list of
 * NewsFineCategoryItem that stays null until it is filled.
 */
using UnityEngine;

using LitJson;


using System.Collections.Generic;

namespace com.sytelor
{
    /// <summary>获取精选新闻分类</summary>
    public class NewsFineCategoryResponseModel : ResponseModel
    {
        public List<NewsFineCategoryItem> news_find_category;

        public NewsFineCategoryResponseModel() { }
    } //end model
}
