/*
 * Store-profile models: a request to read store info, the response with its display helpers, and a
 * request and response for editing the profile. The read request chooses between anonymous mode
 * (the hashed fixed key) and token mode. A trial account uses its token only when
 * AppConfig.ExperienceStoreId names a store. The response exposes the raw fields and helpers that
 * map title_type to a TitleType and load the logo, title image and QR code as textures. The edit
 * request turns images into base64 JPEG data URLs and turns missing text into empty strings.
 */
using UnityEngine;

namespace com.sytelor
{
    public class StoreInfoRequestModel : RequestModel
    {
        public bool get_type; // true : 未登录 false: 已登录
        public string identifying_code; // 标识码: [is_mobile:false 必传(认证key) is_mobile:true 非必传
        public string access_token; // 认证key       

        /// <summary>
        /// 用户的令牌
        /// </summary>
        /// <param name="token"></param>
		public StoreInfoRequestModel(TokenResponseModel token)
        {
            // With no token the request goes out anonymous: get_type is true and identifying_code
            // comes from the fixed key.
            if (token == null)
            {
                get_type = true;
                identifying_code = CryptographyUtility.EncryptMD5("IDENTIFYING_KEY_PLACEHOLDER");
            }
            else if (token != null)
            {
                //账号类型：0门店主账号1门店子账号2门店体验账号机2无门店id的话需要传identifying_code，有，则传access_token

                if (token.IsTryoutAccount()) //体验账号
                {
                    // A trial account whose ExperienceStoreId is null, empty or "0" has no store
                    // to land in, so it falls back to the anonymous fields. With a store id such
                    // as "12" it sends get_type false and its access_token.
                    if(AppConfig.ExperienceStoreId == "0" || string.IsNullOrEmpty(AppConfig.ExperienceStoreId)) //没有降落门店
                    {
                        get_type = true;
                        identifying_code = CryptographyUtility.EncryptMD5("IDENTIFYING_KEY_PLACEHOLDER");
                    }
                    else
                    {
                        get_type = false;
                        access_token = token.access_token;
                    }  
                }
                else //普通账号
                {
                    // Primary accounts, child accounts and any other user_type that is not a trial
                    // account send the token.
                    get_type = false;
                    access_token = token.access_token;
                }            
            }
        }

        /// <summary>
        /// This overload has no trial-account branch: any experience-store login sends its token.
        /// </summary>
        public StoreInfoRequestModel(ExperienceStoreLoginResponseModel token)
        {
            if (token == null)
            {
                get_type = true;
                identifying_code = CryptographyUtility.EncryptMD5("IDENTIFYING_KEY_PLACEHOLDER");
            }
            else if (token != null)
            {
                get_type = false;
                access_token = token.access_token;              
            }
        }

    } // class end

    /// <summary>
    /// Filled from the store-info reply. The image fields hold file names, which the Get methods
    /// resolve against a directory chosen from AppConfig.IsLogined at call time.
    /// </summary>
    public class StoreInfoResponseModel : ResponseModel
    {
        public string name;
        public string logo_url;
        public string contact_info;
        public string description;
        public string website_url;
        public string qrcode_image;
        public string title_type;
        public string title_text;
        public string title_image;
        public string address;

        /// <summary>
        /// 打开URL
        /// </summary>
        public void OpenURL()
        {
            NativeManager.OpenURL(website_url);
        }

        /// <summary>
        /// Maps "1" to Text, "2" to Picture and "3" to TextAndPicture; any other value, null
        /// included, yields Text.
        /// </summary>
        public TitleType GetTitleType()
        {
            TitleType type;
            switch (title_type)
            {
                case "1":
                    type = TitleType.Text;
                    break;
                case "2":
                    type = TitleType.Picture;
                    break;
                case "3":
                    type = TitleType.TextAndPicture;
                    break;
                default:
                    type = TitleType.Text;
                    break;
            }
            return type;
        }

        /// <summary>
        /// Loads logo_url from the user or the official store directory depending on login state.
        /// The texture passes through TextureUtility.Setting with Clamp before it is handed over. A
        /// null callback skips the load.
        /// </summary>
        public void GetLogo(System.Action<Texture2D> callback)
        {
            if (callback != null)
            {
                string directory = AppConfig.IsLogined ? AppConfig.User_StoreDirectory : AppConfig.Official_Image_StoreDirectory;

                AssetUtility.LoadImageImmediate(directory, logo_url, (tex2D) =>
                {
                    callback(TextureUtility.Setting(tex2D, true, TextureWrapMode.Clamp));
                });
            }

        }

        /// <summary>
        /// Same flow as GetLogo, but for title_image.
        /// </summary>
        public void GetTitleImage(System.Action<Texture2D> callback)
        {
            if (callback != null)
            {
                string directory = AppConfig.IsLogined ? AppConfig.User_StoreDirectory : AppConfig.Official_Image_StoreDirectory;
                AssetUtility.LoadImageImmediate(directory, title_image, (tex2D) =>
                {
                    callback(TextureUtility.Setting(tex2D, true, TextureWrapMode.Clamp));
                });
            }

        }

        public void GetQRImage(System.Action<Texture2D> callback)
        {
            // An empty QR name calls back with null straight away, if a callback was given,
            // without touching the loader.
            if (string.IsNullOrEmpty(qrcode_image))
            {
                if (callback != null)
                {
                    callback(null);
                }
                return;
            }

            if (callback != null)
            {
                string directory = AppConfig.IsLogined ? AppConfig.User_StoreDirectory : AppConfig.Official_Image_StoreDirectory;
                AssetUtility.LoadImageImmediate(directory, qrcode_image, (tex2D) =>
                {
                    callback(TextureUtility.Setting(tex2D, true, TextureWrapMode.Clamp));
                });
            }
        }

        /// <summary>
        /// contact_info is passed to NativeManager.CallPhone as the number to dial.
        /// </summary>
        public void CallPhone()
        {
            NativeManager.CallPhone(contact_info);
        }
    }

    public class StoreInfoEditRequestModel : RequestModel
    {
        public string access_token; // 认证key // string	必填	1751	TokenResponseModel >access_token
        public string logo; // Logo图片//string	非必填	空	Base64格式，如果没修改，传空，修改则传当前图片信息
        public string name;  // 门店名称//string	非必填	空	不为空的时候则修改门店名称
        public string qrcode_image; // 二维码图片//string	非必填	空	Base64格式，如果没修改，传空，修改则传当前图片信息
        public string contact_info;  // 联系方式//string	非必填	空	不为空的时候则修改联系方式
        public string province_id; // 省编号//string	非必填	空	如果没修改，传空，修改则传所选id
        public string city_id; // 市编号//string	非必填	空	如果没修改，传空，修改则传所选id
        public string area_id; // 区编号//string	非必填	空	如果没修改，传空，修改则传所选id
        public string address; // 地址//string	非必填	空	不为空的修改地址信息
        public string description; // 门店简介	string	非必填	不为空的修改门店简介

        /// <summary>
        /// token must be non-null. Null textures and null or empty strings become empty strings,
        /// which the field notes say mean "unchanged". The province, city and area ids are passed
        /// through as given, so a null stays null.
        /// </summary>
        public StoreInfoEditRequestModel(TokenResponseModel token, Texture2D logoImage, string name, Texture2D QRImage, string contact, string province, string city, string area, string address, string description)
        {
            access_token = token.access_token;
            logo = logoImage == null ? string.Empty : ChangeImageToBase64(logoImage);
            this.name = string.IsNullOrEmpty(name) ? string.Empty : name;
            qrcode_image = QRImage == null ? string.Empty : ChangeImageToBase64(QRImage);
            contact_info = string.IsNullOrEmpty(contact) ? string.Empty : contact;
            province_id = province;
            city_id = city;
            area_id = area;
            this.address = string.IsNullOrEmpty(address) ? string.Empty : address;
            this.description = string.IsNullOrEmpty(description) ? string.Empty : description;
        }

        private string ChangeImageToBase64(Texture2D image)
        {
            // Quality 100 is the highest JPEG quality Unity accepts, and the texture must be
            // readable for EncodeToJPG. The bytes are base64 encoded by
            // CryptographyUtility.EncryptBase64 and prefixed with "data:image/jpg;base64,".
            byte[] bytes = image.EncodeToJPG(100);
            string str = "data:image/jpg;base64," + CryptographyUtility.EncryptBase64(bytes);

            return str;
        }

    } // class

    public class StoreInfoEditResponseModel : ResponseModel
    {
        public StoreInfoEditResponseModel()
        {
            // Edit responses are built with isWriteToCache off.
            isWriteToCache = false;
        }
    } // class

}
