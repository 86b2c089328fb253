/*
 * Models for the province, city and area list. Each item names an area with its parent_id and
 * area_deep. The request sends the hashed fixed key and the current language, with no login token.
 * The response parses a JSON array of items.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace com.sytelor
{
    public class StoreAreaListItem : ItemModel
    {
        public string id;
        public string name;
        public string parent_id;
        public string area_deep;

    } // class end

    public class StoreAreaListRequestModel : RequestModel
    {
        public string identifying_code; // 标识码: [is_mobile:false 必传(认证key) is_mobile:true 非必传
        public string lang; // 语言codeType 3 PhotoShow type 3

        public StoreAreaListRequestModel()
        {
            identifying_code = CryptographyUtility.EncryptMD5("IDENTIFYING_KEY_PLACEHOLDER");
            lang = Singleton<LanguageManager>.Instance.CurrentLanguageAbbr;
        }
    }

    public class StoreAreaListResponseModel : ResponseModel
    {
        //省市区域信息
        public List<StoreAreaListItem> list;

        public void JsonToObject(string json)
        {
            // Replaces list with the parsed array; the json must be a top-level array.
            list = JsonMapper.ToObject<List<StoreAreaListItem>>(json);
        }
    }
}
