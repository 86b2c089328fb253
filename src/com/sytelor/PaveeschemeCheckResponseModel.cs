/*
 * Check result holding a single is_failure flag; caching is turned off for it.
 */
using LitJson;

namespace com.sytelor
{
    public class PaveeschemeCheckResponseModel : ResponseModel
    {
        public bool is_failure; //                                                   布尔值

        public PaveeschemeCheckResponseModel() : base()
        {
            isWriteToCache = false;
        }
    }
}
