/// <summary>
/// 语言类型
/// </summary>
namespace com.sytelor
{
    public enum LanguageType
    {
        /// <summary>
        /// Numbers are explicit, so reordering keeps each value; zh is the default.
        /// </summary>
        zh = 0,//中文
        en = 1,//英文
        es = 2,//西班牙文
    }
}
