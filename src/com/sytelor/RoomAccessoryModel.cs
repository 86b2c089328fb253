/*
 * Defines the room accessory list call. The request sends an MD5 identifying code and the current
 * language abbreviation. The response maps a JSON array into entries with id, name and order, with
 * order kept as a string.
 */
using System.Collections.Generic;

using LitJson;

namespace com.sytelor
{
    public class RoomAccessoryItem : ItemModel
    {
        public string id;        
        public string name;
        public string order;
    }

    public class RoomAccessoryRequestModel : RequestModel
    {
        public string identifying_code;
        public string lang;

        public RoomAccessoryRequestModel()
        {
            identifying_code = CryptographyUtility.EncryptMD5("<IDENTIFYING_CODE_SECRET>");
            lang = Singleton<LanguageManager>.Instance.CurrentLanguageAbbr;
        }
    }

    public class RoomAccessoryResponseModel : ResponseModel
    {
        public List<RoomAccessoryItem> list;

        public RoomAccessoryResponseModel() { }

        /// <summary>
        /// Each call overwrites list with a fresh parse.
        /// </summary>
        public void JsonToObject(string json)
        {
            list = JsonMapper.ToObject<List<RoomAccessoryItem>>(json);
        }
    }
}
