/*
 * Request and response models for the room-scene list. Each request constructor picks anonymous or
 * token authentication depending on whether a token was given, then adds the current language and
 * a version flag. The response parses a JSON array into RoomSceneListItem objects.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;

namespace com.sytelor
{
    public class RoomSceneListRequestModel : RequestModel
    {
        public bool get_type; // true : 未登录 false: 已登录
        public string identifying_code; // 标识码: [is_mobile:false 必传(认证key) is_mobile:true 非必传
        public string access_token; // 认证key       
        public string lang; // 语言codeType 3 PhotoShow type 3
        public bool is_unity2017;

        /// <summary>
        /// A null token marks the call as not logged in: get_type is true and identifying_code
        /// comes from a fixed key run through CryptographyUtility.EncryptMD5. Otherwise get_type is
        /// false and only access_token is sent, so exactly one of the two is set.
        /// </summary>
        public RoomSceneListRequestModel(TokenResponseModel token)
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
            // Holds the result of AppConfig.CheckVersion; the value is logged so it can be checked
            // against what is sent.
            is_unity2017 = AppConfig.CheckVersion();
            Debug.Log("is_unity2017:" + is_unity2017);
        }

        /// <summary>
        /// Same rules as the TokenResponseModel overload, applied to an experience-store login,
        /// without the log line.
        /// </summary>
        public RoomSceneListRequestModel(ExperienceStoreLoginResponseModel token)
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
            is_unity2017 = AppConfig.CheckVersion();
        }
    }

    public class RoomSceneListResponseModel : ResponseModel
    {
        /// <summary>
        /// 房间场景目录
        /// </summary>
        public List<RoomSceneListItem> list;

        public void JsonToObject(string json)
        {
            // The json must be a top-level array; the previous list is replaced, not merged.
            list = JsonMapper.ToObject<List<RoomSceneListItem>>(json);
        }
    }
}
