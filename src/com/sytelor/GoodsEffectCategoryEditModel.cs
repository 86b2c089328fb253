/*
 * Builds the request for renaming the goods category with the given id, sending sort as 0. The
 * response only clears its inherited isWriteToCache flag.
 */
namespace com.sytelor
{
    public class GoodsCategoryEditRequestModel : RequestModel
    {
        public string access_token;
        public string id;
        public string name;
        public string sort;

        /// <summary>
        /// The name argument comes before id, the reverse of the field order.
        /// </summary>
        public GoodsCategoryEditRequestModel(TokenResponseModel token, string name, string id)
        {
            access_token = token.access_token;

            this.name = name;
            this.id = id;
            sort = "0";
        }
    }

    public class GoodsCategoryEditResponseModel : ResponseModel
    {
        public GoodsCategoryEditResponseModel()
        {
            isWriteToCache = false;
        }
    }
}
