/*
 * Response for deleting a hotspot; its constructor turns off cache writing.
 */
namespace com.sytelor
{
    /// <summary>３D样板房家居热点删除</summary>
    public class HotSpotDeleteResponseModel : ResponseModel
    {
        public HotSpotDeleteResponseModel()
        {
            isWriteToCache = false;
        }
    }
}
