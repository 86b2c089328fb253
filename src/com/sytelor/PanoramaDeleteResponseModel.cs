/*
 * Response to a panorama delete, with caching turned off.
 */
using LitJson;

namespace com.sytelor
{
    public class PanoramaDeleteResponseModel : ResponseModel
    {
        public PanoramaDeleteResponseModel() : base()
        {
            isWriteToCache = false;
        }
    }
}
