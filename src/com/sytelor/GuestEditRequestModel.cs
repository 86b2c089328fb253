/*
 * Request for editing a guest. id, invite, phone and is_favorited are always copied, while name,
 * sex, address and remark are assigned only when not null, so a null argument leaves that field at
 * its default null.
 */
namespace com.sytelor
{
	public class GuestEditRequestModel : RequestModel
	{
		public string access_token;
		public string id;
		public bool invite;
		public string name;
		public string mobile_phone;
		public string sex;
		public bool is_favorited;
		public string address;
		public string remark;

		public GuestEditRequestModel(TokenResponseModel token, string id, bool invite, string name, string phone, string sex, bool is_favorited, string address, string remark)
		{
			this.access_token = token.access_token;
			this.id = id;
			this.invite = invite;
			this.mobile_phone = phone;
			this.is_favorited = is_favorited;
			if(name != null) this.name = name;
			if(sex != null) this.sex = sex;
			if(address != null) this.address = address;
			if(remark != null) this.remark = remark;
		}
	}

}
