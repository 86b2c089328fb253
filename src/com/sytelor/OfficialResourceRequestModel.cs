/*
 * Request for official resources: the MD5 hash of a fixed key string, the system type, and
 * screen_ratio "1" on wide screens, otherwise "2".
 */
using LitJson;
using UnityEngine;

namespace com.sytelor
{
	public class OfficialResourceRequestModel : RequestModel
	{
		public string identifying_code;
		public string device;//设备类型
		public string screen_ratio ;
		public OfficialResourceRequestModel()
		{
			identifying_code = CryptographyUtility.EncryptMD5("<IDENTIFYING_KEY>");
			device = SystemInfoUtility.SystemType;
			screen_ratio = ResolutionUtility.IsWideScreen ? "1" : "2";

        }

    }
}
