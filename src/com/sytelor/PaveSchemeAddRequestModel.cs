/*
 * Request body for saving a paving scheme, whether new or edited, with the current room scene data
 * serialized as JSON in content.
 */
using LitJson;

namespace com.sytelor
{
    public class PaveSchemeAddRequestModel : RequestModel//保存拼缝方案
    {
        public string access_token;//              string 是                       token
#pragma warning disable 0649
        public string operation_type;//             string 是                                                  add新增   edit 编辑
        public string id;
        public string room_scene_id;//                 string 是                     房间（户型）id
        public string name;//                       string 是                     拼缝方案名称
        public bool is_default;//                   bool 是                       是否展示首页 true / false
#pragma warning restore 0649
        public string thumbnail;//                  string 是                     base64字符串

        public string content;//content 场景数据
        
        public PaveSchemeAddRequestModel(TokenResponseModel token, string paveschemeName,bool isShow,string thumbnail_base64,string id)
        {
            access_token = token.access_token;
            // A null or empty id makes this an "add", with id sent as an empty string; any other
            // id makes it an "edit" of that id.
            operation_type = string.IsNullOrEmpty(id) ? "add" :"edit";
            this.id = string.IsNullOrEmpty(id) ? string.Empty : id;
            // room_scene_id comes from the current room scene, or is empty when none is set.
            room_scene_id = AppConfig.CurrentRoomSceneInstance == null ? string.Empty:AppConfig.CurrentRoomSceneInstance.id;
            name = paveschemeName;
            is_default = isShow;
            thumbnail = thumbnail_base64;
            // content is captured at construction, so later scene changes are not included.
            content = JsonMapper.ToJson(RoomSceneInfo.Read());
        }
    }
}
