/*
 * Pairs a request that sends a location string and an MD5 identifying code with a response type
 * that only clears its inherited isWriteToCache flag.
 */
namespace com.sytelor
{
    public class LocationRequestModel : RequestModel
    {
        public string identifying_code;
        public string location;

        public LocationRequestModel(string location)
        {
            identifying_code = CryptographyUtility.EncryptMD5("<IDENTIFYING_CODE_SECRET>");
            this.location = location;
        }
    }

    public class LocationResponseModel : ResponseModel
    {
        public LocationResponseModel()
        {
            isWriteToCache = false;
        }
    }
}
