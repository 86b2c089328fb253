/*
 * Holds one order record as mapped from JSON, with helpers that turn its string fields into
 * display text, a payment amount and a PayWay. OnPayOrder stores this item in the shared
 * AppConfig.CurrentOrderItem slot before asking AddressManager for payment info.
 * PayOrderResultRequestModel later reads the id, order number and pay code from that slot, so the
 * order must be set first; ReSetOrder clears it.
 */
using System;

namespace com.sytelor
{
	public class MealOrderListItem : ItemModel
	{
		public string id;
		public string order_number;
		public string product_name;
		public string product_number;
		public string product_content;
		public string service_type;
		public string total_price;
		public string creation_time;
		public string state;
		public string pay_code;
		public string windows_pay_url;

		public MealOrderListItem()
		{

		}

		public void SetOrder()
		{
			AppConfig.CurrentOrderItem = this;
		}

		public void ReSetOrder()
		{
			AppConfig.CurrentOrderItem = null;
		}

		public void OnPayOrder()
		{
			SetOrder();
			Singleton<AddressManager>.Instance.GetPayOrderInfo();
		}

		public string GetPayOrderNumber()
		{
			return order_number;
		}

		public string GetContent()
		{
			return product_content;
		}

		public string GetTime()
		{
			return DateTimeUtility.ConvertToUniversalTime(creation_time, false);
		}

		public string GetShowPrice()
		{
			string price = string.Format("{0} {1}", "￥", total_price);
			return price;
		}

		/// <summary>
		/// Returns the price in hundredths: "12.34" parses to about 12.34, times 100 rounds to
		/// 1234. Text that fails to parse gives 0.
		/// </summary>
		public int GetPayPrice()
		{
			float temp = 0;
			float.TryParse(total_price, out temp);
			string str = Math.Round((double)temp * 100).ToString("F0", System.Globalization.CultureInfo.InvariantCulture);
			int price = Int32.Parse(str);
			return price;
		}

		/// <summary>
		/// Any state outside "0" to "4", including null, returns an empty string.
		/// </summary>
		public string GetState()
		{
			string name = string.Empty;
			switch (state)
			{
			case "0":
				name = "已取消";
				break;

			case "1":
				name = "未付款";
				break;

			case "2":
				name = "已付款";
				break;

			case "3":
				name = "已发货";
				break;

			case "4":
				name = "已收货";
				break;
			}
			return name;
		}

		public string GetPayWayName()
		{
			string name = string.Empty;
			// pay_code must not be null, since Equals is called on it; an unknown code returns an
			// empty string.
			if (pay_code.Equals("wxpay"))
			{
				name = "微信支付";
			}
			else if (pay_code.Equals("alipay"))
			{
				name = "支付宝支付";
			}
			else if (pay_code.Equals("brand"))
			{
				name = "银行转账";
			}
			return name;
		}

		public PayWay GetPayWay()
		{
			// Unknown codes fall back to WXPay.
			PayWay way = PayWay.WXPay;
			if (pay_code.Equals("wxpay"))
			{
				way = PayWay.WXPay;
			}
			else if (pay_code.Equals("alipay"))
			{
				way = PayWay.AliPay;
			}
			else if (pay_code.Equals("brand"))
			{
				way = PayWay.Brand;
			}
			return way;
		}
	}
}
