/*
 * Maps goods effect images. Each GoodsEffectListItem names a goods id and its effect image file
 * names, and can turn one of those names into a URL and then a loaded texture. Loading chains two
 * callbacks. GetPath asks ModelInfo for the user resource paths and joins the effect image
 * directory with the name. GetCaseImage then loads that URL into a local directory chosen by login
 * state and applies TextureUtility.Setting. The request and response follow the token-or-anonymous
 * and JSON-array pattern of the other list models.
 */
using System;
using System.IO;
using System.Collections.Generic;

using LitJson;

using Object = UnityEngine.Object;

namespace com.sytelor
{
    public class GoodsEffectListItem : ItemModel
    {
        public string goods_id;

        public string[] image_list;

        public void GetPath(Action<string> callback, string name)
        {
            if (callback == null)
            {
                return;
            }

            // callback is invoked only when the path lookup succeeds; on failure nothing is
            // reported.
            ModelInfo.GetUserResourcePath(
                AppConfig.IsLogined,
                (kvp) =>
                {
                    if (kvp.Key == true)
                    {
                        // For a directory img/effect and the name a.png, Path.Combine gives
                        // img/effect\a.png on Windows, which Replace turns into img/effect/a.png.
                        string url = Path.Combine(kvp.Value.product_effect_image_dir, name);
                        url = url.Replace("\\", "/");

                        callback.Invoke(url);
                    }
                }
                , true);
        }

        public void GetCaseImage(Action<UnityEngine.Texture2D> callback, string name)
        {
            if (callback == null)
            {
                return;
            }

            // Logged-in users load into the user case directory and everyone else into the
            // official one. The choice is made once, before the path lookup starts.
            string path = AppConfig.IsLogined ? AppConfig.User_Product_CaseDirectory : AppConfig.Official_Image_Product_CaseDirectory;

            GetPath(
                (url) =>
                {
                    AssetUtility.LoadImageImmediate(path, url,
                        (tex2D) =>
                        {
                            // A null texture is passed through unchanged, so the caller can tell
                            // that the load failed.
                            if (tex2D != null)
                            {
                                UnityEngine.Texture2D t = TextureUtility.Setting(tex2D);
                                callback.Invoke(t);
                            }
                            else
                            {
                                callback.Invoke(tex2D);
                            }
                        });
                }
                , name);
        }
    }

    public class GoodsEffectListRequestModel : RequestModel
    {
        public bool get_type;
        public string identifying_code;

        public string access_token;

        /// <summary>
        /// A null token means an anonymous request: get_type is true and an MD5 identifying code is
        /// sent. Otherwise get_type is false and the token's access_token is sent.
        /// </summary>
        public GoodsEffectListRequestModel(TokenResponseModel token)
        {
            if (token == null)
            {
                get_type = true;
                identifying_code = CryptographyUtility.EncryptMD5("<IDENTIFYING_CODE_SECRET>");
            }
            else
            {
                get_type = false;
                access_token = token.access_token;
            }
        }

        public GoodsEffectListRequestModel(ExperienceStoreLoginResponseModel token)
        {
            if (token == null)
            {
                get_type = true;
                identifying_code = CryptographyUtility.EncryptMD5("<IDENTIFYING_CODE_SECRET>");
            }
            else
            {
                get_type = false;
                access_token = token.access_token;
            }
        }
    }

    public class GoodsEffectListResponseModel : ResponseModel
    {
        public List<GoodsEffectListItem> list;

        public GoodsEffectListResponseModel() { }

        /// <summary>
        /// Replaces list from a JSON array, matching JSON keys to the public field names.
        /// </summary>
        public void JsonToObject(string json)
        {
            list = JsonMapper.ToObject<List<GoodsEffectListItem>>(json);
        }
    }
}
