/*
 * Pairs an analytics product request, which carries the access token and a goods id, with a
 * response type that only clears its inherited isWriteToCache flag.
 */
namespace com.sytelor
{
    public class AnalysisProductRequestModel : RequestModel
    {
        public string access_token;
        public string goods_id;

        public AnalysisProductRequestModel(TokenResponseModel token, string id)
        {
            access_token = token.access_token;
            goods_id = id;
        }
    }

    public class AnalysisProductResponseModel : ResponseModel
    {
        public AnalysisProductResponseModel()
        {
            isWriteToCache = false;
        }
    }
}
