/*
 * Holds one guest record from the guest list, with helpers that work on it: a formatted creation
 * time, status and sex decoded from string codes, a phone call, saving the guest list back to
 * disk, and fetching the guest's quotation.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace com.sytelor
{
	public class GuestListItem : ItemModel
	{
		public string id;
		public string quotation_id;
		public string name;
		public string mobile_phone;
		public string sex;
		public bool is_favorited;
		public string address;
		public string remark;
		public string status;
		public string creation_time;

		public string GetTime()
		{
			return DateTimeUtility.ConvertToUniversalTime(creation_time,true);
		}

		public GuestStatus GetStatus()
		{
            // Maps status "1", "2" and "3" to invite, experience and Invalid; "0", any other value
            // and null all give None.
            GuestStatus guestStatus = GuestStatus.None;
            switch (status)
            {
                case "0":
                    break;
                case "1":
                    guestStatus = GuestStatus.invite;
                    break;
                case "2":
                    guestStatus = GuestStatus.experience;
                    break;
                case "3":
                    guestStatus = GuestStatus.Invalid;
                    break;
            }

			return guestStatus;
		}

		public bool isMale()
		{
			// Only "1" counts as male.
			return sex == "1" ? true : false; 
		}

		public void CallPhone()
		{
			NativeManager.CallPhone(mobile_phone);
		}

		public void Save()
		{
			// Rewrites GuestListResponseModel.json in the user data directory with the guest list
			// fetched through ModelInfo. This happens only when the file already exists and the
			// fetch succeeds with a list.
			string path = AppConfig.User_DataDirectory + typeof(GuestListResponseModel).Name + ".json";

			if(File.Exists(path))
            {
				ModelInfo.GetGuestList(delegate(KeyValuePair<bool, GuestListResponseModel> kvp) {

					if(kvp.Key && kvp.Value.list != null)
					{
						FileUtility.SaveObjectToJsonFile<GuestListResponseModel>(path,kvp.Value);
					}
				},false);
			}
			else
			{
				Debug.LogError("GuestListResponseModel.json  did not exist!!");
			}
		}

		/// <summary>
		/// 是否已经创建了方案
		/// </summary>
		/// <returns><c>true</c>, if quotation was hased, <c>false</c> otherwise.</returns>
		public bool HasQuotation()
		{
			// quotation_id must parse as an integer, e.g. "0" gives false and "15" gives true.
			if(int.Parse(quotation_id) > 0) return true;

			return false;
		}

		public void GetQuotation(Action<QuotationListDictItem> callback)
		{
			if (callback == null)
				return;

			// Passes this guest's id to ModelManager.OnGetQuotationList and forwards the result to
			// the callback.
			ModelManager.OnGetQuotationList(delegate(QuotationListDictItem model) {
				callback(model);
			}, id, false);
			
		}
	}

}
