/*
 * Wraps one paving scheme list item in an item field so JSON can map into it.
 */
using com.sytelor;

public class PaveSchemeListDictItem : ItemModel
{
	public PaveSchemeListItem item;
	public PaveSchemeListDictItem()
	{

	}
}
