/*
 * Request body that checks a paving scheme by the id the list returned, sent with the access
 * token.
 */
namespace com.sytelor
{
    public class PaveeschemeCheckRequestModel : RequestModel 
    {
        public string access_token;//                     string 是                     token
        public string id; //                              string                        列表返回id判断是否为定时更新数据

        public PaveeschemeCheckRequestModel(TokenResponseModel token,string id)
        {
            access_token = token.access_token;
            this.id = id;
        }
    }
}
