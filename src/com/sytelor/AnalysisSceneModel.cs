/*
 * Defines the analytics scene request and its response. The request works with or without a login
 * token. The response only clears its inherited isWriteToCache flag.
 */
namespace com.sytelor
{
    public class AnalysisSceneResponseModel : ResponseModel
    {
        public AnalysisSceneResponseModel()
        {
            isWriteToCache = false;
        }
    }

    public class AnalysisSceneResquestModel : RequestModel
    {
        public bool get_type;
        public string room_scene_id;
        public string identifying_code;
        public string access_token;

        public AnalysisSceneResquestModel(TokenResponseModel token, string id)
        {
            // A null token makes the request anonymous: get_type is true and an MD5 identifying
            // code is sent instead of an access token. room_scene_id is set in both cases.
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

            room_scene_id = id;
        }
    }
}
