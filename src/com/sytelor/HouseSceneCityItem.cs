/*
 * Plain data for one city in the city list, with every field stored as a string.
 */
namespace com.sytelor
{
    /// <summary>城市列表Item</summary>
    public class HouseSceneCityItem : ItemModel
    {
        public string id;
        public string name;
        public string initial;
        public string order;
    }
}
