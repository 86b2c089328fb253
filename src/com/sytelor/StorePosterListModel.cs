/*
 * Store-poster request and response. The request uses the usual anonymous-or-token fields and adds
 * poster_type, a code chosen from the running platform and the screen shape. The response holds
 * poster file names and loads any one of them as a texture from a directory picked by login state.
 */
using System;
using UnityEngine;

namespace com.sytelor
{
    public class StorePosterRequestModel : RequestModel
    {
        public bool get_type; // true : 未登录 false: 已登录
        public string identifying_code; // 标识码: [is_mobile:false 必传(认证key) is_mobile:true 非必传
        public string access_token; // 认证key       

        public string poster_type;
        public StorePosterRequestModel(TokenResponseModel token)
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
            // Computed after the auth fields, the same way in both constructors.
            poster_type = GetPostType();
        }

        public StorePosterRequestModel(ExperienceStoreLoginResponseModel token)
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
            poster_type = GetPostType();
        }

        /// <summary>
        /// Returns "1", "2" or "3", or an empty string on platforms not listed. In the editor, a
        /// landscape window gives "2" when ResolutionUtility.IsWideScreen is true and "1"
        /// otherwise; a portrait window gives "3" when IsPortrait is true and "1" otherwise.
        /// Desktop players check only wide screen, and Android and iOS check only portrait. For
        /// example, Android with IsPortrait true sends "3".
        /// </summary>
        public string GetPostType()
        {
            string type = string.Empty;
            if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
            {
                // Equal width and height fall to the portrait branch, where IsPortrait decides.
                if (Screen.width > Screen.height)
                {
                    type = ResolutionUtility.IsWideScreen ? "2" : "1";
                }
                else
                {
                    type = ResolutionUtility.IsPortrait ? "3" : "1";
                }
            }
            else if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer)
            {
                type = ResolutionUtility.IsWideScreen ? "2" : "1";
            }
            else if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                type = ResolutionUtility.IsPortrait ? "3" : "1";
            }
            return type;
        }
    }

    public class StorePosterResponseModel : ResponseModel
    {
        public string[] posters; // 海报信息

        /// <summary>
        /// False for both a null and an empty array.
        /// </summary>
        public bool HasPoster()
        {
            if (posters != null && posters.Length > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns 0 when posters is null, so it does not throw on a missing list.
        /// </summary>
        public int GetPosterCount()
        {
            if (posters != null)
            {
                return posters.Length;
            }
            return 0;
        }

        /// <summary>
        /// url is one entry from posters. Logged-in users read from the user posters directory and
        /// everyone else from the official posters directory. The texture passes through
        /// TextureUtility.Setting with Clamp, and a null callback skips the load.
        /// </summary>
        public void GetPicture(System.Action<Texture2D> callback, string url)
        {
            if (callback != null)
            {
                string directory = AppConfig.IsLogined ? AppConfig.User_Store_PostersDirectory : AppConfig.Official_Image_PostersDirectory;
                AssetUtility.LoadImageImmediate(directory, url, (tex2D) =>
                {
                    callback(TextureUtility.Setting(tex2D, true, TextureWrapMode.Clamp));
                });
            }

        }
    } // class end
}
