/*
 * Defines the house scene type list call. The request always sends an MD5 identifying code and the
 * current language abbreviation. The response maps a JSON array into entries with id, name and
 * order.
 */
using System.Collections.Generic;

using LitJson;

namespace com.sytelor
{
    public class HouseSceneTypeItem : ItemModel
    {
        public string id;
        public string name;
        /// <summary>
        /// order arrives as a string, so sorting numerically needs parsing first; as strings, 10
        /// sorts before 2.
        /// </summary>
        public string order;
    }

    public class HouseSceneTypeRequestModel : RequestModel
    {
        public string identifying_code;
        public string lang;

        public HouseSceneTypeRequestModel()
        {
            identifying_code = CryptographyUtility.EncryptMD5("<IDENTIFYING_CODE_SECRET>");
            lang = Singleton<LanguageManager>.Instance.CurrentLanguageAbbr;
        }
    }

    public class HouseSceneTypeResponseModel : ResponseModel
    {
        public List<HouseSceneTypeItem> list;

        public HouseSceneTypeResponseModel() { }

        public void JsonToObject(string json)
        {
            list = JsonMapper.ToObject<List<HouseSceneTypeItem>>(json);
        }
    }
}
