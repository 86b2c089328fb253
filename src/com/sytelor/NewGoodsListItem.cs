/*
 * Pairs a GoodsListItem with an int index; when a saved scheme is restored, RoomSceneInfo passes
 * that index to the good's SetCurrentIndex before paving.
 */
using UnityEngine;
using com.sytelor;

namespace com.sytelor
{
    public class NewGoodsListItem
    {
        public int index;
        public GoodsListItem good;

        public NewGoodsListItem()
        {

        }

        public NewGoodsListItem(GoodsListItem item,int i)
        {
            this.index = i;
            this.good = item;
        }
    }
}
