/*
 * Help news category item holding id, name and order, all kept as strings.
 */
namespace com.sytelor
{
    /// <summary>助手新闻分类</summary>
    public class NewsHelpCategoryItem : ItemModel
    {
        public string id;
        public string name;
        public string order;

        public NewsHelpCategoryItem() { }
    } //end model
}
