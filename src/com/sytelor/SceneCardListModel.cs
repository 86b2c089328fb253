/*
 * Scene-card models: list items that can fetch their thumbnail or asset texture, plus request and
 * response types for the card list. Loading is asynchronous and takes two hops. GetResourcePath
 * asks ModelInfo for the official resource directories, joins the matching directory with the
 * item's file name and hands the path on. AssetUtility.LoadImage then calls back with a texture
 * loaded under the item's version. OpenSceneCard builds on GetAsset: it puts the texture on a
 * UITexture and switches on a WebCameraTest component on the UI camera. CloseSceneCard only
 * switches that component off.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using System.IO;

namespace com.sytelor
{
    public class SceneCardListItem : ItemModel
    {
        public string card_id; //卡片编号
        public string category_id; //栏目分类编号
        public string card_name; //卡片名称
        public string small_image_name; //高度为120像素图片名称
        public string asset_name; //资源文件名称
        /// <summary>
        /// Passed to AssetUtility.LoadImage with every load of this card's image or asset.
        /// </summary>
        public string version; //资源文件版本号版本号格式：1.0.0.0
        public string update_time; //更新时间

        /// <summary>
        /// Everything after the load runs inside the callback, so the camera component is enabled
        /// only once the texture has arrived. callback is optional and runs last.
        /// </summary>
        public void OpenSceneCard(UITexture uiTex,System.Action callback = null)
        {
            GetAsset((tex2D) =>
            {
                uiTex.mainTexture = tex2D;
                uiTex.color = new Color(255f, 255f, 255f, 200f);
                // Adds the component on first use so later opens reuse it. It is then enabled
                // whether it is new or already existed.
                if (UICamera.mainCamera.gameObject.GetComponent<WebCameraTest>() == null)
                {
                    UICamera.mainCamera.gameObject.AddComponent<WebCameraTest>();
                }
                UICamera.mainCamera.gameObject.GetComponent<WebCameraTest>().enabled = true;
                if (callback != null)
                {
                    callback();
                }
            });
        }

        /// <summary>
        /// Only disables the component; it stays on the camera for the next OpenSceneCard.
        /// </summary>
        public void CloseSceneCard()
        {
            WebCameraTest webCamera = UICamera.mainCamera.gameObject.GetComponent<WebCameraTest>();
            if (webCamera != null)
            {
                webCamera.enabled = false;
            }
        }

        public string GetName()
        {
            return card_name;
        }

        /// <summary>
        /// A null callback returns before any path lookup or load starts.
        /// </summary>
        public void GetAsset(System.Action<Texture2D> callback)
        {
            if (callback == null)
            {
                return;
            }
            // The directory comes from scene_card_asset, the file name from asset_name, and the
            // base location passed to LoadImage is AppConfig.Official_SceneCardAsset.
            GetResourcePath(SceneCardImageType.ASSET, (url) =>
            {
                AssetUtility.LoadImage(AppConfig.Official_SceneCardAsset, url, (tex2D) =>
                {
                    callback(tex2D);
                }, version, false);
            });
        }

        public void GetImage(System.Action<Texture2D> callback)
        {
            if (callback == null)
            {
                return;
            }
            // Same flow as GetAsset, but with scene_card_image, small_image_name and
            // AppConfig.Official_SceneCardImage.
            GetResourcePath(SceneCardImageType.IMAGE, (url) =>
            {
                AssetUtility.LoadImage(AppConfig.Official_SceneCardImage, url, (tex2D) =>
                {
                    callback(tex2D);
                }, version, false);
            });
        }

        /// <summary>
        /// Shared by GetImage and GetAsset. When the lookup fails the callback still fires, with an
        /// empty string, so callers always get exactly one call.
        /// </summary>
        private void GetResourcePath(SceneCardImageType image, System.Action<string> callback)
        {
            if (callback == null)
            {
                return;
            }

            string path = string.Empty;

            ModelInfo.GetOfficialResourcePath((kvp) =>
            {
                if (kvp.Key)
                {
                    string directory = image == SceneCardImageType.IMAGE ? kvp.Value.scene_card_image : kvp.Value.scene_card_asset;
                    string file = image == SceneCardImageType.IMAGE ? small_image_name : asset_name;
                    path = Path.Combine(directory, file);
                    // Path.Combine joins with a backslash on Windows; the replace keeps the path
                    // in URL form. For example, "cards/img" and "a.png" combine to
                    // "cards/img\a.png" and become "cards/img/a.png".
                    path = path.Replace("\\", "/");
                    callback(path);
                    return;
                }
                else
                {
                    callback(path);
                }
            }, false);
        }
    }

    public class SceneCardListRequestModel : RequestModel
    {
        public bool get_type; // true : 未登录 false: 已登录
        public string identifying_code; // 标识码: [is_mobile:false 必传(认证key) is_mobile:true 非必传
        public string access_token; // 认证key       
        public string lang; // 语言codeType 3 PhotoShow type 3

        /// <summary>
        /// A null token sends get_type true plus the hashed fixed key; otherwise get_type is false
        /// and access_token is sent. The language is set in both cases.
        /// </summary>
        public SceneCardListRequestModel(TokenResponseModel token)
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
        }
    }

    public class SceneCardListResponseModel : ResponseModel
    {
        /// <summary>
        /// 卡片目录
        /// </summary>
        public List<SceneCardListItem> list;

        public void JsonToObject(string json)
        {
            // Replaces list with the parsed array.
            list = JsonMapper.ToObject<List<SceneCardListItem>>(json);
        }
    }
}
