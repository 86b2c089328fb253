/*
 * Response for adding a guest. JsonToObject checks the raw text for "errcode": if present, the
 * JSON is parsed into a nested GuestAddResponseModel in model; otherwise it is parsed into the new
 * guest record in guest.
 */
using System;
using LitJson;

namespace com.sytelor
{
	public class GuestAddResponseModel : ResponseModel
	{
		public GuestListItem guest;
		public GuestAddResponseModel model;

		/// <summary>
		/// 客户添加时 isWriteCache设置成false，不然App会直接调用WriteToCache写入了客户信息，错误
		/// </summary>
		public GuestAddResponseModel()
		{
			isWriteToCache = false;
		}

		public void JsonToObject(string json)
		{
			if(json.Contains("errcode"))
			{
				model = JsonMapper.ToObject<GuestAddResponseModel>(json);
			}
			else{
			guest = JsonMapper.ToObject<GuestListItem>(json);
			}
		}
	}

}
