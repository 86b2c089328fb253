/*
 * Request body to delete one cloud panorama, named by its cloud id and sent with the access token.
 */
namespace com.sytelor
{
    public class PanoramaDeleteRequestModel : RequestModel//删除全景
    {
        public string access_token;//                string 是                       token
        public string id;//                           string 是                       全景id

        public PanoramaDeleteRequestModel(TokenResponseModel token,string id)
        {
            access_token = token.access_token;
            this.id = id;
        }
    }
}
