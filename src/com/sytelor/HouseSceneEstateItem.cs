/*
 * Plain data for one estate, with city_id pointing to a city entry.
 */
namespace com.sytelor
{
    /// <summary>小区列表Item</summary>
    public class HouseSceneEstateItem : ItemModel
    {
        public string id;
        public string city_id;
        public string name;
        public string order;
    }
}
