/*
 * Builds the request for creating a goods category under the given parent id, with sort fixed to
 * 0. The response only clears its inherited isWriteToCache flag.
 */
namespace com.sytelor
{
    public class GoodsCategoryAddRequestModel : RequestModel
    {
        public string access_token;
        public string name;
        public string parent_id;
        public string sort;

        public GoodsCategoryAddRequestModel(TokenResponseModel token, string name, string id)
        {
            access_token = token.access_token;

            this.name = name;
            this.parent_id = id;
            sort = "0";
        }
    }

    public class GoodsCategoryAddResponseModel : ResponseModel
    {
        public GoodsCategoryAddResponseModel()
        {
            isWriteToCache = false;
        }
    }
}
