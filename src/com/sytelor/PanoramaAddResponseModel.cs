/*
 * Holds the panorama item returned after an add; this response is not written to cache, and
 * JsonToObject parses a single PanoramaListItem into item.
 */
using LitJson;

namespace com.sytelor
{
    public class PanoramaAddResponseModel : ResponseModel
    {
        public PanoramaListItem item;

        public PanoramaAddResponseModel():base()
        {
            isWriteToCache = false;
        }

        public void JsonToObject(string json)
        {
            item = JsonMapper.ToObject<PanoramaListItem>(json);
        }
    }
}
