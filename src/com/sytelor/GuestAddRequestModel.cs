/*
 * Request for adding a guest. It copies the token's access token and the guest details passed in,
 * and fills client_type from SystemInfoUtility.DeviceType rather than from a parameter. The token
 * must not be null.
 */
namespace com.sytelor
{
	public class GuestAddRequestModel : RequestModel
	{
		public string access_token;
		public string name;
		public string mobile_phone;
		public string sex;
		public bool invite;
		public string client_type;
		public string address;
		public string remark;

		public GuestAddRequestModel(TokenResponseModel token, string guestName, string num, string guestSex, bool invite, string address, string remark)
		{
			access_token = token.access_token;
			name = guestName;
			mobile_phone = num;
			sex = guestSex;
			this.invite = invite;
			this.client_type = SystemInfoUtility.DeviceType;
			this.address = address;
			this.remark = remark;
		}
	}

}
