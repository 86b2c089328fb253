/*
 * Pairs a favorite-add request, which carries the access token and an id, with a response type
 * that clears its inherited isWriteToCache flag.
 */
namespace com.sytelor
{
    public class GoodsFavoriteAddRequestModel : RequestModel
    {
        public string access_token;
        public string id;

        public GoodsFavoriteAddRequestModel(TokenResponseModel token, string id)
        {
            access_token = token.access_token;

            this.id = id;
        }
    }

    public class GoodsFavoriteAddResponseModel : ResponseModel
    {
        public GoodsFavoriteAddResponseModel()
        {
            isWriteToCache = false;
        }
    }
}
