/*
 * Holds one room scene id together with that scene's hotspot items.
 */
using System.Collections.Generic;

namespace com.sytelor
{
    public class HotSpotListDictItem : ItemModel
    {
        public string room_scene_id;
        public List<HotSpotListItem> list;
    }
}
