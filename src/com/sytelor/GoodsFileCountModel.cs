/*
 * Defines the goods file count call. It is anonymous, with an MD5 identifying code, when no token
 * is given, and token-based otherwise. The response keeps the total number and total size as the
 * strings received and clears its isWriteToCache flag.
 */
namespace com.sytelor
{
    public class GoodsFileCountRequestModel : RequestModel
    {
        public bool get_type;
        public string identifying_code;

        public string access_token;

        public GoodsFileCountRequestModel(TokenResponseModel token)
        {
            if (token == null)
            {
                get_type = true;
                identifying_code = CryptographyUtility.EncryptMD5("<IDENTIFYING_CODE_SECRET>");
            }
            else
            {
                get_type = false;
                access_token = token.access_token;
            }
        }
    }

    public class GoodsFileCountResponseModel : ResponseModel
    {
        /// <summary>
        /// Both totals are strings, so callers must parse them before doing arithmetic.
        /// </summary>
        public string file_total_number;
        public string file_total_size;

        public GoodsFileCountResponseModel() { isWriteToCache = false; }
    }
}
