/*
 * Builds a request that carries the access token, a device label taken from the running Unity
 * platform ("android", "ios", otherwise "unknown"), and the given client id.
 */
using UnityEngine;

namespace com.sytelor
{
	public class GeTuiRecordRequestModel : RequestModel
	{
		public string access_token;
		public string device;
		public string clientid;

		public GeTuiRecordRequestModel(TokenResponseModel token, string id) : base() {
			this.access_token = token.access_token;
			if (Application.platform == RuntimePlatform.Android)
			{
				this.device = "android";
			}
			else if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				this.device = "ios";
			}
			else
			{
				this.device = "unknown";
			}
			this.clientid = id;
		}
	}
}
