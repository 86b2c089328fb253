/*
 * Request for the hotspot list; the constructor fills identifying_code with an MD5 hash of a fixed
 * key.
 */
namespace com.sytelor
{
    /// <summary>３D样板房想家居热点列表</summary>
    public class HotSpotListRequestModel : RequestModel
    {
        public string identifying_code;

        public HotSpotListRequestModel()
        {
            identifying_code = CryptographyUtility.EncryptMD5("YOUR_IDENTIFYING_KEY");
        }
    }
}
