/*
 * Response holding official resource strings: house and room images in several sizes, paving
 * thumbnail, mask and gap, and house and room assets. A second group of suffixed fields plus a
 * scene card image and asset follows. All fields are plain strings filled by mapping, and the
 * class declares no constructor, so isWriteToCache is left untouched.
 */
namespace com.sytelor
{
    public class OfficialResourceResponseModel : ResponseModel
    {
        public string house_large_image;
        public string house_medium_image;
        public string house_small_image;
        public string room_large_image;
        public string room_medium_image;
        public string room_square_image;
        public string room_small_image;
        public string paving_thumbnail;
        public string paving_mask;
        public string paving_gap;
        public string house_asset;
        public string room_asset;

       

        /// <summary>
        /// The suffixed fields are separate keys and are mapped independently of the unsuffixed
        /// ones above.
        /// </summary>
        public string house_large_image_2017;
        public string house_medium_image_2017;
        public string house_small_image_2017;
        public string room_square_image_2017;
        public string house_asset_2017;
        public string room_asset_2017;
        public string scene_card_image;
        public string scene_card_asset;

    }
}
