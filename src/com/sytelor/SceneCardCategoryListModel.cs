/*
 * Models for the scene-card category list. The item type describes one category. The request uses
 * the same anonymous-or-token rules as the other list requests, plus the current language. The
 * response parses a JSON array of items.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace com.sytelor
{
    public class SceneCardCategoryListItem : ItemModel
    {
        public string category_id; //栏目分类编号
        /// <summary>
        /// Per the field's own note, "0" marks a root category; any other value is the category_id
        /// of the parent.
        /// </summary>
        public string parent_id; //父级栏目'0'为根栏目
        public string category_name; //栏目分类名称
        public string order; //排序

        public string GetName()
        {
            return category_name;
        }
    }

    public class SceneCardCategoryRequestModel : RequestModel
    {
        public bool get_type; // true : 未登录 false: 已登录
        public string identifying_code; // 标识码: [is_mobile:false 必传(认证key) is_mobile:true 非必传
        public string access_token; // 认证key       
        public string lang; // 语言codeType 3 PhotoShow type 3

        /// <summary>
        /// A null token sends get_type true with the hashed fixed key; otherwise get_type is false
        /// and the token's access_token is sent.
        /// </summary>
        public SceneCardCategoryRequestModel(TokenResponseModel token)
        {
            if (token == null)
            {
                get_type = true;
                identifying_code = CryptographyUtility.EncryptMD5("IDENTIFYING_KEY_PLACEHOLDER");
            }
            else
            {
                get_type = false;
                access_token = token.access_token;
            }

            lang = Singleton<LanguageManager>.Instance.CurrentLanguageAbbr;
        }
    }

    public class SceneCardCategoryResponseModel : ResponseModel
    {
        /// <summary>
        /// 栏目目录
        /// </summary>
        public List<SceneCardCategoryListItem> list;

        public void JsonToObject(string json)
        {
            // Replaces list with the parsed array, so the json must be a top-level array.
            list = JsonMapper.ToObject<List<SceneCardCategoryListItem>>(json);
        }
    }
}
