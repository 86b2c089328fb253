/*
 * Featured news category item holding id, name and order, all kept as strings.
 */
namespace com.sytelor
{
    /// <summary>精选新闻分类</summary>
    public class NewsFineCategoryItem : ItemModel
    {
        public string id;
        public string name;
        public string order;

        public NewsFineCategoryItem() { }
    } //end model
}
