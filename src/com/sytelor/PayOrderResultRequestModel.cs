/*
 * Reports a payment result for the order in AppConfig.CurrentOrderItem, which must be set, as
 * OnPayOrder does, before construction. pay_sn takes the given ticket id and pay_status the given
 * state.
 */
using System;
using LitJson;

namespace com.sytelor
{
	public class PayOrderResultRequestModel : RequestModel
	{
		public string access_token;	//凭证
		public string id;
		public string order_number;
		public string pay_code;
		public string pay_sn;
		public string pay_time;
		public string pay_status;

		public PayOrderResultRequestModel(TokenResponseModel token, string ticketId , string state)
		{
			access_token = token.access_token;
			id = AppConfig.CurrentOrderItem.id;
			order_number = AppConfig.CurrentOrderItem.order_number;
			pay_code = AppConfig.CurrentOrderItem.pay_code;
			pay_sn = ticketId;
			// pay_time is the current UTC time converted by ConvertToTimeStamp and sent as text.
			pay_time = DateTimeUtility.ConvertToTimeStamp(DateTime.UtcNow).ToString();
			pay_status = state;
		}
	}
}
