/*
 * Storage slot counts, both kept as strings; LocalPanoramaModel parses remainder and treats
 * unreadable text as zero.
 */
namespace com.sytelor
{
    public class PanoramaCountResponseModel : ResponseModel
    {
        public string total;//                      string                          当前仓储位置总数
        public string remainder;//                  string                          当前剩余仓储位置总数
    }
}
