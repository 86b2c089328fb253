/*
 * Builds the request for adding a goods item. The product picture and any effect pictures are
 * turned into PNG data URIs so they can travel as JSON strings. Text fields are copied as given,
 * except price, which defaults to 0. The response only clears its inherited isWriteToCache flag.
 */
using System.Collections.Generic;

using UnityEngine;

namespace com.sytelor
{
    public class GoodsAddRequestModel : RequestModel
    {
        public string access_token;
        public string name;
        public string category_id;
        public string width;
        public string height;
        public string product_type;
        public string price;
        public string product_picture;
        public List<string> effect_picture;

        public GoodsAddRequestModel(TokenResponseModel token, string goodName, string id, string goodWidth,
            string goodHeight, string type, Texture2D image, string price, List<Texture2D> effects)
        {
            access_token = token.access_token;
            name = goodName;
            category_id = id;
            width = goodWidth;
            height = goodHeight;
            product_type = type;
            product_picture = ChangeImageToBase64(image);

            // A null or empty price is sent as the string 0.
            this.price = string.IsNullOrEmpty(price) ? "0" : price;

            Debug.Log(effects != null ? effects.Count : 0);

            // effect_picture is never null. It is empty when effects is null or empty; otherwise
            // it holds one data URI per texture, in input order.
            if (effects != null && effects.Count > 0)
            {
                effect_picture = new List<string>();

                effects.ForEach(
                    (item) =>
                    {
                        string s = ChangeImageToBase64(item);

                        effect_picture.Add(s);
                    }
                    );
            }
            else
            {
                effect_picture = new List<string>();
            }
        }

        private string ChangeImageToBase64(Texture2D image)
        {
            // Encodes the texture as PNG, Base64-encodes the bytes through CryptographyUtility and
            // prefixes the data URI header, giving a string of the form data:image/png;base64,….
            // EncodeToPNG requires a texture that is readable on the CPU.
            byte[] serializedBytes = image.EncodeToPNG();
            string base64String = CryptographyUtility.EncryptBase64(serializedBytes);

            string tempStr = "data:image/png;base64," + base64String;

            return tempStr;
        }
    }

    public class GoodsAddResponseModel : ResponseModel
    {
        public GoodsAddResponseModel()
        {
            isWriteToCache = false;
        }
    }
}
