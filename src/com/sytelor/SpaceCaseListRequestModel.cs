/*
 * Request for the space case list. It can be built from either a TokenResponseModel or an
 * ExperienceStoreLoginResponseModel, and the two constructors treat both the same way.
 */
using UnityEngine;


using Interfaces = com.sytelor.InterfacesResponseModel;
using LanguageManager = com.sytelor.LanguageManager;
using HttpRequestManageer = com.sytelor.HttpRequestManageer;

namespace com.sytelor
{
	/// <summary>空间案例列表</summary>
	public class SpaceCaseListRequestModel : RequestModel
    {
        //10.15.获取空间案例列表
        public bool get_type;
        public string lang;
        /* ------------- 游客顶层状态码 ------------- */
        public string identifying_code;
        /* ------------- 用户顶层状态码 ------------- */
        public string access_token;

		/* ------------------------------------------------------------ */
		/* --- 发送请求列表 --- */

        /// <summary>空间案例列表从店铺登录获取</summary>
        public SpaceCaseListRequestModel(TokenResponseModel token)
        {
            // A null token selects guest mode: get_type is true, identifying_code is set and
            // access_token stays null. Otherwise get_type is false and only access_token is set,
            // so exactly one credential field is filled.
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

            // lang is set in both cases from the language current at construction time.
            lang = LanguageManager.Instance.CurrentLanguageAbbr;
        }

        /// <summary>空间案例列表从小程序体验店登录获取</summary>
        public SpaceCaseListRequestModel(ExperienceStoreLoginResponseModel token)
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
