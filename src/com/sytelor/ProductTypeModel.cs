/*
 * Defines the product type list call, which is sent anonymously with an MD5 identifying code and
 * the current language, and the entries it returns.
 */
using System;
using System.Collections.Generic;

using LitJson;

namespace com.sytelor
{
    public class ProductTypeItem : ItemModel
    {
        public string id;
        public string name;
        public string code;
        public string paving_area;

        /// <summary>
        /// Returns null for a null or empty paving_area. Otherwise it returns the comma-separated
        /// parts, untrimmed: 1,2 gives [1, 2], "1, 2" gives [1, " 2"], and 1,,2 keeps an empty
        /// middle entry.
        /// </summary>
        public List<string> GetPavingArea()
        {
            if (string.IsNullOrEmpty(paving_area))
            {
                return null;
            }

            string[] arr = paving_area.Split(new char[] { ',' });
            List<string> list = new List<string>(arr);

            return list;
        }
    }

    public class ProductTypeRequestModel : RequestModel
    {
        public string identifying_code;
        public string lang;

        public ProductTypeRequestModel()
        {
            identifying_code = CryptographyUtility.EncryptMD5("<IDENTIFYING_CODE_SECRET>");
            lang = Singleton<LanguageManager>.Instance.CurrentLanguageAbbr;
        }
    }

    public class ProductTypeResponseModel : ResponseModel
    {
        public List<ProductTypeItem> list;

        public ProductTypeResponseModel() { }

        public void JsonToObject(string json)
        {
            // Replaces list with a new parse of the JSON array.
            list = JsonMapper.ToObject<List<ProductTypeItem>>(json);
        }
    }
}
