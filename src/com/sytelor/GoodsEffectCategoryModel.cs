/*
 * Models goods categories as returned by the server, and the request that fetches them. A
 * GoodsCategoryItem can ask asynchronously whether it has subcategories: it re-fetches the
 * category list through ModelInfo and looks for an entry whose parent_id equals its own id. It can
 * also ask whether it has goods, by delegating to ModelManager. The request is anonymous or
 * token-based depending on whether a token is given, and the response fills its list from a JSON
 * array.
 */
using System;
using System.Collections.Generic;

using Object = UnityEngine.Object;
using LitJson;

namespace com.sytelor
{
    public class GoodsCategoryItem : ItemModel
    {
        public string id;
        public string name;
        public string parent_id;
        public string sort;

        /// <summary>
        /// Set by callers through SetIndex. Being private, it is not filled by the JSON mapping and
        /// stays 0 until SetIndex is called.
        /// </summary>
        private int index;

        /// <summary>
        /// Passes true only when the category fetch succeeds and some item has a parent_id equal to
        /// this id. A failed fetch reports false. A null callback returns before any fetch is made.
        /// </summary>
        public void HasChild(Action<bool> callback)
        {
            if (callback == null)
            {
                return;
            }

            ModelInfo.GetGoodsCategory(
                AppConfig.IsLogined,
                (kvp) =>
                {
                    if (kvp.Key == true)
                    {
                        GoodsCategoryItem item = kvp.Value.list.Find(
                            (i) =>
                            {
                                return i.parent_id.Equals(this.id);
                            }
                            );

                        if (item != null)
                        {
                            callback.Invoke(true);
                        }
                        else
                        {
                            callback.Invoke(false);
                        }
                    }
                    else
                    {
                        callback.Invoke(false);
                    }
                }
                , false);
        }

        /// <summary>
        /// Forwards this id to ModelManager.OnCheckCategoryHasGoods and relays its boolean result.
        /// A null callback returns without asking.
        /// </summary>
        public void HasGoods(Action<bool> callback)
        {
            if (callback == null)
            {
                return;
            }

            ModelManager.OnCheckCategoryHasGoods(
                (b) =>
                {
                    callback.Invoke(b);
                }
                , this.id);
        }

        public void SetIndex(int i)
        {
            index = i;
        }

        public int GetIndex()
        {
            return index;
        }
    }

    public class GoodsCategoryRequestModel : RequestModel
    {
        public bool get_type;
        public string identifying_code;

        public string access_token;

        public string lang;

        /// <summary>
        /// With a null token the request goes out anonymously: get_type is true and an MD5
        /// identifying code is sent. Otherwise get_type is false and the token's access_token is
        /// sent. lang is taken from the current language in both cases.
        /// </summary>
        public GoodsCategoryRequestModel(TokenResponseModel token)
        {
            if (token == null)
            {
                get_type = true;
                identifying_code = CryptographyUtility.EncryptMD5("<IDENTIFYING_CODE_SECRET>");
            }
            else
            {
                get_type = false;
                access_token = token.access_token;
            }

            lang = Singleton<LanguageManager>.Instance.CurrentLanguageAbbr;
        }

        /// <summary>
        /// Applies the same rule as the other constructor, but takes a store-login response as the
        /// token.
        /// </summary>
        public GoodsCategoryRequestModel(ExperienceStoreLoginResponseModel token)
        {
            if (token == null)
            {
                get_type = true;
                identifying_code = CryptographyUtility.EncryptMD5("<IDENTIFYING_CODE_SECRET>");
            }
            else
            {
                get_type = false;
                access_token = token.access_token;
            }

            lang = Singleton<LanguageManager>.Instance.CurrentLanguageAbbr;
        }
    }

    public class GoodsCategoryResponseModel : ResponseModel
    {
        public List<GoodsCategoryItem> list;

        public GoodsCategoryResponseModel() { }

        /// <summary>
        /// Replaces list with the objects LitJson builds from a JSON array. JSON keys map to the
        /// public fields by name, so the field names must match the server's keys.
        /// </summary>
        public void JsonToObject(string json)
        {
            list = JsonMapper.ToObject<List<GoodsCategoryItem>>(json);
        }
    }
}
