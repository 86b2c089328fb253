/*
 * Empty response to the status edit; the constructor turns off cache writing.
 */
namespace com.sytelor
{
	public class MealOrderStatusEditResponseModel : ResponseModel
	{
		public MealOrderStatusEditResponseModel()
		{
			isWriteToCache = false;
		}
	}
}
