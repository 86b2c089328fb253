/*
 * Share payload kinds with explicit values: local image 0, image URL 1, URL 2.
 */
namespace com.sytelor
{
    public enum ShareContentType
    {
        LocalImage = 0,///主要适用分享二维码
        UrlImage =1,
        Url=2,
    }

}
