/// <summary>
/// 列表排序的类型
/// </summary>
namespace com.sytelor
{
    public enum NewsListSortType
    {
        /// <summary>
        /// None is -1, so Click is 0 and becomes the default value.
        /// </summary>
        None = -1,  //没有排序
        Click,      //排序类型――>点击数排序
        Praise,     //排序类型――>赞数排序
        Time,       //排序类型――>时间排序
    }
}
