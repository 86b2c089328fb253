/*
 * Response holding the two resource directory strings for product images.
 */
using LitJson;

namespace com.sytelor
{
	public class UserResourceResponseModel : ResponseModel
	{
		public string product_image_dir; 
		public string product_effect_image_dir; 
	}
}
