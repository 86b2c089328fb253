/*
 * Request body for the panorama storage count, carrying only the access token.
 */
namespace com.sytelor
{
    public class PanoramaCountRequestModel : RequestModel 
    {
        public string access_token;//              string 是                       token

        public PanoramaCountRequestModel(TokenResponseModel token)
        {
            access_token = token.access_token;
        }
    }
}
