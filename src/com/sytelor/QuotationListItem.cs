/*
 * Holds one product line of a quotation. GetGoodsItem loads the goods list through ModelInfo and
 * finds the entry whose id equals goods_id. GetGoodsImage chains on it to load that item's
 * original picture. GetTotalPrice multiplies price by number for display.
 */
using System;
using System.Collections.Generic;
using Task;
using UnityEngine;

namespace com.sytelor
{
	public class QuotationListItem : ItemModel
	{
		public string category_id;
		public string goods_id;
		public string price;
		public string number;
		public QuotationListItem()
		{

		}

		public void GetGoodsItem(Action<GoodsListItem> callback)
		{
			if (callback == null)
				return;

			ModelInfo.GetGoodsList(AppConfig.IsLogined, (KeyValuePair<bool, GoodsListResponseModel> kvp) =>
				{
					GoodsListItem result = new GoodsListItem();
					// If the list loads but has no matching id, the callback is never called; if
					// loading fails, it gets an empty GoodsListItem.
					if (kvp.Key && kvp.Value.list != null)
					{
						GoodsListItem currentGood = kvp.Value.list.Find((GoodsListItem item) => item.id.Equals(goods_id));
						if (currentGood != null)
						{
							result = currentGood;
                            callback(result);
                        }
					} 
                    else
                    {
                        callback(result);
                    }
				});
		}

		public void GetGoodsImage(Action<Texture2D> callback)
		{
			if (callback == null)
				return;

			GetGoodsItem((GoodsListItem item) =>
				{
					item.GetPicture_Original((Texture2D tex2D) =>
						{
							callback(tex2D);
						});
				});
		}

		public string GetTotalPrice()
		{
			// Both parses throw on bad text; "12.5" times "3" gives "￥37.50".
			float totalPrice = float.Parse(price) * Int32.Parse(number);
			return "￥" + totalPrice.ToString("0.00");
		}
	}
}
