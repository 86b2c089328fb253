/*
 * Request body for the cloud panorama list; only the access token is sent.
 */
namespace com.sytelor
{
    public class PanoramaListRequestModel : RequestModel
    {
        public string access_token;//                     string     是                   token

        public PanoramaListRequestModel(TokenResponseModel token)
        {
            access_token = token.access_token;
        }
    }
}
