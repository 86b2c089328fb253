/*
 * Builds a payment order request. It sends the access token, the price text, a pay code from
 * GetPayWay, the OrderType member name as service_type, "0" as grade_id when no level is given,
 * and the account count.
 */
using LitJson;

namespace com.sytelor
{
	public class PayOrderRequestModel : RequestModel
	{
		public string access_token;	// 凭证
		public string total_price;	// 总价格
		public string pay_code;		// 支付方式
		public string service_type;	//购买类型（套餐或者续费）
		public string grade_id;		// VIP级别ID
		public string product_number;// 购买账号数量
		public PayOrderRequestModel(TokenResponseModel token, string price, PayWay way, OrderType type, string num, string level = null)
		{
			access_token = token.access_token;
			total_price = price;
			pay_code = GetPayWay(way);
			service_type = type.ToString();
			grade_id = string.IsNullOrEmpty(level) ? "0" : level;
			product_number = num;
		}

		/// <summary>
		/// Maps WXPay, AliPay and Brand to the same codes that MealOrderListItem reads back; any
		/// other value gives an empty string.
		/// </summary>
		public string GetPayWay(PayWay way)
		{
			string pay = string.Empty;
			switch (way)
			{
			case PayWay.WXPay:
				pay = "wxpay";
				break;
			case PayWay.AliPay:
				pay = "alipay";
				break;
			case PayWay.Brand:
				pay = "brand";
				break;
			}
			return pay;
		}
	}
}
