/*
 * Holds one plan entry; price and number stay as strings as mapped.
 */
namespace com.sytelor
{
	public class SetMealItem : ItemModel
	{
		public string id;
		public string name;
		public string price;
		public string title;
		public string number;
	}
}
