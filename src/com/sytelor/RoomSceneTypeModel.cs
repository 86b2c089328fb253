/*
 * Defines the room scene type list call. The request sends an MD5 identifying code and the current
 * language abbreviation. The response maps a JSON array into entries with id, name, code and
 * order, all as strings.
 */
using System.Collections.Generic;

using LitJson;

namespace com.sytelor
{
    public class RoomSceneTypeItem : ItemModel
    {
        public string id;
        public string name;
        public string code;
        public string order;
    }

    public class RoomSceneTypeRequestModel : RequestModel
    {
        public string identifying_code;
        public string lang;

        public RoomSceneTypeRequestModel()
        {
            identifying_code = CryptographyUtility.EncryptMD5("<IDENTIFYING_CODE_SECRET>");
            lang = Singleton<LanguageManager>.Instance.CurrentLanguageAbbr;
        }
    }

    public class RoomSceneTypeResponseModel : ResponseModel
    {
        public List<RoomSceneTypeItem> list;

        public RoomSceneTypeResponseModel() { }

        /// <summary>
        /// Each call overwrites list with a fresh parse.
        /// </summary>
        public void JsonToObject(string json)
        {
            list = JsonMapper.ToObject<List<RoomSceneTypeItem>>(json);
        }
    }
}
