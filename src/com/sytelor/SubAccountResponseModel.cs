/*
 * Response carrying the sub-account count as a string in number.
 */
namespace com.sytelor
{
	public class SubAccountResponseModel : ResponseModel
	{
		public string number;
		public SubAccountResponseModel()
		{

		}
	}
}
