/*
 * Holds one saved quotation: id, guest, product lines and share URL. GetTime formats update_time
 * through DateTimeUtility, passing true where the order list passes false.
 */
using System.Collections.Generic;

namespace com.sytelor
{
	public class QuotationListDictItem : ItemModel
	{
		public string id;
		public string guest_id;
		public string update_time;
		public List<QuotationListItem> product_list;
		public string share_url;

		public QuotationListDictItem()
		{

		}

		public string GetShareUrl()
		{
			return share_url;
		}

		public string GetTime()
		{
			return DateTimeUtility.ConvertToUniversalTime(update_time, true);
		}
	}
}
