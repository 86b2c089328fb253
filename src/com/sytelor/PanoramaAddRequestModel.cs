/*
 * Builds the request body for adding a cloud panorama: the token, the product and seam id lists, a
 * name, a fixed type flag and seven image strings. The room, style and scene ids are not passed
 * in; they are read from AppConfig.CurrentRoomSceneInstance at construction.
 */
namespace com.sytelor
{
    public class PanoramaAddRequestModel : RequestModel//上传全景
    {
        public string access_token;//              string 是                       token
#pragma warning disable 0649
        public string[] product_ids;//              string[] 是                  产品id集合（拼接方案产品id）
        public string[] seam_ids;//                  string[] 是                   接缝条id集合（拼接方案接缝条id）
        public string room_type_id;//                 string 是                     空间类型id
        public string style_type_id;//                  string 是                     风格类型id
        public string room_scene_id;//                 string 是                     房间（户型）id
        public string name;//                       string 是                     全景名称
        public bool type;//                         bool 是                       全景类型（true/单张图片， false/全景图片）
#pragma warning restore 0649
        /// <summary>
        /// Thumbnail and six cube faces, in the same order as the constructor's parameters, which
        /// stores them unchanged.
        /// </summary>
        public string thumbnail;//                  string 是                     全景Base64
        public string front;//                      string 是                     全景Base64
        public string back;//                       string 是                     全景Base64
        public string left;//                       string 是                     全景Base64
        public string right;//                      string 是                     全景Base64
        public string up;//                         string 是                     全景Base64
        public string down;//                       string 是                     全景Base64

        public PanoramaAddRequestModel(TokenResponseModel token,string[] products,string[] seams,string panorama_name,string thumbnail_base64,string front_base64, string back_base64, string left_base64, string right_base64, string up_base64, string down_base64)
        {
            // token must be non-null, since its access_token is read right away.
            access_token = token.access_token;
            product_ids = products;
            seam_ids = seams;
            // With no current room scene, all three ids are sent as empty strings rather than
            // null.
            if (AppConfig.CurrentRoomSceneInstance != null)
            {
                room_type_id = AppConfig.CurrentRoomSceneInstance.room_type_id;
                style_type_id = AppConfig.CurrentRoomSceneInstance.style_type_id;
                room_scene_id = AppConfig.CurrentRoomSceneInstance.id;
            }
            else
            {
                room_type_id = string.Empty;
                style_type_id = string.Empty;
                room_scene_id = string.Empty;
            }
            
            name = panorama_name;
            type = false;   //  固定，不要修改
            thumbnail = thumbnail_base64;
            front = front_base64;
            back = back_base64;
            left = left_base64;
            right = right_base64;
            up = up_base64;
            down = down_base64;
        }
    }
}
