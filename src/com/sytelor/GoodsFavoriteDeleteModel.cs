/*
 * Pairs a favorite-delete request, which carries the access token and an id, with a response type
 * that clears its inherited isWriteToCache flag.
 */
namespace com.sytelor
{
    public class GoodsFavoriteDeleteRequestModel : RequestModel
    {
        public string access_token;
        public string id;

        public GoodsFavoriteDeleteRequestModel(TokenResponseModel token, string id)
        {
            access_token = token.access_token;

            this.id = id;
        }
    }

    public class GoodsFavoriteDeleteResponseModel : ResponseModel
    {
        public GoodsFavoriteDeleteResponseModel()
        {
            isWriteToCache = false;
        }
    }
}
