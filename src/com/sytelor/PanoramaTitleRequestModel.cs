/*
 * Request body for panorama titles. identifying_code is the MD5 of a fixed key string and lang is
 * the current language abbreviation; both are fixed when the object is built.
 */
using UnityEngine;

namespace com.sytelor
{
    public class PanoramaTitleRequestModel : RequestModel//获取全景标题名称构建云端全景名称
    {
        public string identifying_code;//          string 是                   密钥进行MD5加密
        public string lang;//                       string                      语言标识（目前传zh-cn）
        public PanoramaTitleRequestModel()
        {
            identifying_code = CryptographyUtility.EncryptMD5("YOUR_IDENTIFYING_KEY");
            lang = LanguageManager.Instance.CurrentLanguageAbbr;

        }
    }
}
