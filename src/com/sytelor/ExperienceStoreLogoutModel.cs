/*
 * Pairs a logout request that carries only the access token with a response type that clears its
 * inherited isWriteToCache flag.
 */
namespace com.sytelor
{
    public class ExperienceStoreLogoutRequestModel : RequestModel
    {
        public string access_token;

        public ExperienceStoreLogoutRequestModel(TokenResponseModel token)
        {
            access_token = token.access_token;
        }
    }

    public class ExperienceStoreLogoutResponseModel : ResponseModel
    {
        public ExperienceStoreLogoutResponseModel()
        {
            isWriteToCache = false;
        }
    }
}
