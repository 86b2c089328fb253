/*
 * Invitation records for experience stores, with a token-only request and a response that parses a
 * JSON array and turns isWriteToCache off. Each item turns its raw string fields into display
 * values: a formatted invite time, a StoreStatus from the status code, a phone call through
 * NativeManager, and a logo texture loaded asynchronously.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace com.sytelor
{
    public class StoreExperienceListItem : ItemModel
    {
        public string id;//编号
        public string invite_store_id;//邀请体验的门店编号
        public string store_name;//门店名称
        public string status;//状态状态：1：未登录;2：登录中：3：已失效
        public string create_time;//邀请时间
        public string username;//门店登录账号
        public string logo;//门店Logo
        public string phone_number;//门店电话
        public string product_sum;//门店当前产品总数

        public string GetStoreId()
        {
            return invite_store_id;
        }
        public string GetTime()
        {
            return DateTimeUtility.ConvertToUniversalTime(create_time, true);
        }
        public void CallPhone()
        {
            NativeManager.CallPhone(phone_number);
        }

        /// <summary>
        /// Maps "1" to invite, "2" to experience and "3" to Invalid. Any other value, null
        /// included, falls back to invite.
        /// </summary>
        public StoreStatus GetStatus()
        {
            StoreStatus storeStatus = StoreStatus.invite;

            //状态：1：未登录;2：登录中：3：已失效
            switch (status)
            {
                case "1":
                    storeStatus = StoreStatus.invite;
                    break;
                case "2":
                    storeStatus = StoreStatus.experience;
                    break;
                case "3":
                    storeStatus = StoreStatus.Invalid;
                    break;
            }

            return storeStatus;
        }

        public string GetInviteName()
        {
            return username;
        }

        public void GetLogo(System.Action<Texture2D> callback)
        {
            if (callback == null)
            {
                return;
            }
            // An empty logo name answers null at once instead of loading, so callers must handle a
            // null texture.
            if (string.IsNullOrEmpty(logo))
            {
                callback(null);
                return;
            }
            // Logged-in users load from the user store directory; everyone else loads from the
            // official store image directory.
            string directory = AppConfig.IsLogined ? AppConfig.User_StoreDirectory : AppConfig.Official_Image_StoreDirectory;

            AssetUtility.LoadImageImmediate(directory, logo, (tex2D) =>
            {
                // The loaded texture goes through TextureUtility.Setting with Clamp wrapping
                // before it reaches the caller.
                Texture2D final = TextureUtility.Setting(tex2D, false, TextureWrapMode.Clamp);
                callback(final);
            });
        }

    } // class end

    public class StoreExperienceListRequestModel : RequestModel
    {
        public string access_token; // 认证key

        public StoreExperienceListRequestModel(TokenResponseModel token)
        {
            // Needs a non-null token; this request has no anonymous mode.
            access_token = token.access_token;
        }
    }

    public class StoreExperienceListResponseModel : ResponseModel
    {
        //发布记录
        public List<StoreExperienceListItem> list;

        public StoreExperienceListResponseModel()
        {
            // Responses of this type are built with isWriteToCache off.
            isWriteToCache = false;
        }

        public void JsonToObject(string json)
        {
            list = JsonMapper.ToObject<List<StoreExperienceListItem>>(json);
        }
    }
}
