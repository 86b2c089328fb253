/*
 * Response carrying the scheme count as a string in number.
 */
namespace com.sytelor
{
	public class PaveSchemeCountResponseModel : ResponseModel
	{
		public string number;
		public PaveSchemeCountResponseModel()
		{

		}
	}
}
