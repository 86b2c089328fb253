/*
 * Defines the paving category list call. Its response is a JSON array of groups, each giving a
 * product_type_id and that type's categories. The request needs no token: it sends an MD5
 * identifying code and the current language abbreviation.
 */
using System.Collections.Generic;

using LitJson;

namespace com.sytelor
{
    public class PavingCategoryDictItem : ItemModel
    {
        public string product_type_id;
        /// <summary>
        /// Each category also carries its own product_type_id field, in addition to the one on the
        /// group.
        /// </summary>
        public List<PavingCategoryItem> category_list;
    }

    public class PavingCategoryItem : ItemModel
    {
        public string product_type_id;
        public string id;
        public string name;
        public string order;
    }

    public class PavingCategoryRequestModel : RequestModel
    {
        public string lang;
        public string identifying_code;

        public PavingCategoryRequestModel()
        {
            identifying_code = CryptographyUtility.EncryptMD5("<IDENTIFYING_CODE_SECRET>");
            lang = Singleton<LanguageManager>.Instance.CurrentLanguageAbbr;
        }
    }

    public class PavingCategoryResponseModel : ResponseModel
    {
        public List<PavingCategoryDictItem> list;

        public PavingCategoryResponseModel() { }

        public void JsonToObject(string json)
        {
            list = JsonMapper.ToObject<List<PavingCategoryDictItem>>(json);
        }
    }
}
