/*
 * Search history categories: seven values, numbered 0 to 6 in declaration order.
 */
namespace com.sytelor
{
    public enum SearchHistoryState
    {
        Product,
        Help,
        Find,
        Room,//场景-室内
        House,//场景-室外
        Guest,
        FullView//全景
    }
}
