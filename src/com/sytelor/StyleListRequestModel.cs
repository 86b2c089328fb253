/*
 * Request for the style list. It can be built from a TokenResponseModel or an
 * ExperienceStoreLoginResponseModel, and the two constructors fill the fields identically.
 */
using UnityEngine;


using Interfaces = com.sytelor.InterfacesResponseModel;
using LanguageManager = com.sytelor.LanguageManager;
using HttpRequestManageer = com.sytelor.HttpRequestManageer;

namespace com.sytelor
{
    /// <summary>风格列表</summary>
	public class StyleListRequestModel : RequestModel
    {
        //10.12.获取风格列表
        public bool get_type;
        public string lang;
        /* ------------- 游客顶层状态码 ------------- */
        public string identifying_code;
        /* ------------- 用户顶层状态码 ------------- */
        public string access_token;

		/* ------------------------------------------------------------ */
		/* --- 发送请求列表 --- */

        /// <summary>风格列表从店铺登录获取</summary>
        public StyleListRequestModel(TokenResponseModel token)
        {
            // No token selects guest mode: get_type is true and only identifying_code is set, from
            // CryptographyUtility.EncryptMD5 on a fixed string. Otherwise get_type is false and
            // only access_token is copied, leaving the other credential null.
            if(token == null)
            {
                get_type = true;
                identifying_code = CryptographyUtility.EncryptMD5("YOUR_IDENTIFYING_CODE");
            }
            else
            {
                get_type = false;
                access_token = token.access_token;
            }

            // lang is always set, from LanguageManager's current abbreviation at construction.
            lang = LanguageManager.Instance.CurrentLanguageAbbr;
        }

        /// <summary>风格列表从小程序体验店登录获取</summary>
        public StyleListRequestModel(ExperienceStoreLoginResponseModel token)
        {
            if(token == null)
            {
                get_type = true;
                identifying_code = CryptographyUtility.EncryptMD5("YOUR_IDENTIFYING_CODE");
            }
            else
            {
                get_type = false;
                access_token = token.access_token;
            }

            lang = LanguageManager.Instance.CurrentLanguageAbbr;
        }

    }
}
