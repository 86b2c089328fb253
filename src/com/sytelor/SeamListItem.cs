/*
 * Data holder for one seam entry as deserialized from the server: ids, name, image fields,
 * ordering and description, all kept as strings.
 */
using UnityEngine;

namespace com.sytelor
{
    public class SeamListItem : ItemModel
    {
        public string id;
        public string category_id;
        public string name;
        public string seam_image;
        public string product_thumbnail;
        public string product_image;
        public string order;
        public string description;
    } // class end


}
