/*
 * Defines the scene style list call and entries that can load their background music. The request
 * sends an MD5 identifying code and the current language; the response maps a JSON array.
 */
using System;
using System.Collections.Generic;

using Object = UnityEngine.Object;
using LitJson;

namespace com.sytelor
{
    public class SceneStyleItem : ItemModel
    {
        public string id;
        public string name;
        public string order;
        public string background_music;

        /// <summary>
        /// Loads background_music from the official audio directory and passes back a 2D AudioClip,
        /// since GetAudioClip is called with threeD set to false. When the name is null or empty,
        /// callback is never invoked, so callers must not wait on it.
        /// </summary>
        public void GetMusic(Action<UnityEngine.AudioClip> callback)
        {
            if (callback == null)
            {
                return;
            }

            if (!string.IsNullOrEmpty((background_music)))
            {
                AssetUtility.LoadImmediate(
                    AppConfig.Official_AudioDirectory,
                    background_music,
                    (www) =>
                    {
                        callback.Invoke(www.GetAudioClip(false));
                    });
            }
        }
    }

    public class SceneStyleRequestModel : RequestModel
    {
        public string identifying_code;
        public string lang;

        public SceneStyleRequestModel()
        {
            identifying_code = CryptographyUtility.EncryptMD5("<IDENTIFYING_CODE_SECRET>");
            lang = Singleton<LanguageManager>.Instance.CurrentLanguageAbbr;
        }
    }

    public class SceneStyleResponseModel : ResponseModel
    {
        public List<SceneStyleItem> list;

        public SceneStyleResponseModel() { }

        public void JsonToObject(string json)
        {
            list = JsonMapper.ToObject<List<SceneStyleItem>>(json);
        }
    }
}
