/*
 * Looks up the device's location through Baidu web map services in two ways: by the caller's IP
 * address, or by reading a GPS fix and reverse-geocoding it. Each path checks the network, then
 * runs a coroutine through CoroutineManager.Excute and reports through a callback instead of a
 * return value. The GPS path chains GetAddress, GetPoint, StartGPS and then GetAddressByPoint,
 * passing the fix along as a "latitude,longitude" string. The static gps_info is shared state
 * holding the latest GPS message or coordinates. The nested classes mirror the IP lookup's JSON so
 * LitJson can map it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System;
using com.sytelor;


namespace com.sytelor
{

	public class AddressUtility 
	{
		
		/// <summary>
		/// Overwritten on every StartGPS run with either an error message or coordinates such as
		/// "31.2,121.4".
		/// </summary>
		public static string gps_info=string.Empty;
		public static int flash_num = 1;
		private static string baiduKey= "YOUR_BAIDU_AK";

		void Start () 
		{	
		}

		#region 百度根据IP获取地址
		/// <summary>
		/// With a null callback or no network this returns silently, and the callback is never
		/// invoked.
		/// </summary>
		public static void GetAddressByIp(Action<KeyValuePair<bool, string>> callback)
		{
			if (callback == null)
				return;
		
			if (NetworkUtility.HasNetworkConnection)
				CoroutineManager.Excute (GetIP (callback));
			else
				return;
		}

		private static IEnumerator GetIP(Action<KeyValuePair<bool, string>> callback)
		{
			//获取IP定位
			string url = "http://api.map.baidu.com/location/ip?ak="+baiduKey+"&coor=bd09ll";

			// The using block keeps the WWW alive until the callback has run, then disposes it.
			using(WWW www = new WWW(url))
			{
				yield return www;
				// An empty error means the transfer succeeded. Any transport error reports (false,
				// null).
				if(string.IsNullOrEmpty(www.error))
				{
					string jsonString = www.text;
					AddressForQueryIPFromBaidu address = JsonMapper.ToObject<AddressUtility.AddressForQueryIPFromBaidu>(jsonString);
				
					// True means the request finished without a transport error and returned content. The
					// response status field is not consulted.
					callback(new KeyValuePair<bool, string>(address.content != null, address.content != null ? address.content.address : null));
				}
				else
				{
					callback (new KeyValuePair<bool, string> (false, null));
				}
			}
		}
		#endregion

		#region 百度通过GPS获取地址

		public static void GetAddress(Action<string> callback)
		{
			if (callback == null) return;
		
			// This runs when StartGPS finishes. On success, kvp.Value is the "latitude,longitude"
			// string that becomes the location query parameter. On failure, kvp.Value holds
			// gps_info's message, but the caller gets only null.
			GetPoint(delegate(KeyValuePair<bool, string> kvp)
			{
				if (kvp.Key)
				{
					Debug.Log(kvp.Value);
					CoroutineManager.Excute(GetAddressByPoint(callback,kvp.Value));
				}
				else
				{	
					Debug.Log("132123");
					callback(null);
				}
			});
		
		}
		
		#region GPS获取点

		private static void GetPoint(Action<KeyValuePair<bool, string>> callback)
		{
			if (NetworkUtility.HasNetworkConnection)
				CoroutineManager.Excute(StartGPS(callback));
			else if (callback != null)
				callback(new KeyValuePair<bool, string>(false, null));
		}

		private void StopGPS()
		{
			UnityEngine.Input.location.Stop ();
		}

		private static IEnumerator StartGPS(Action<KeyValuePair<bool, string>> callback)
		{
			// Without user permission this fails at once and never starts the location service.
			if (!UnityEngine.Input.location.isEnabledByUser) 
			{
				gps_info = "isEnabledByUser value is:"+Input.location.isEnabledByUser.ToString()+" Please turn on the GPS";
				if (callback != null)
					callback(new KeyValuePair<bool, string>(false, gps_info));
				yield break;
			}

			// This asks for 10 m desired accuracy and a 10 m update distance. The service is
			// stopped again once a result is known.
			Input.location.Start (10f, 10f);

			// The loop polls once per second, so initialization waits at most about 20 seconds.
			int maxWait = 20;

			while(Input.location.status == LocationServiceStatus.Initializing && maxWait > 0)
			{
				yield return new WaitForSeconds (1);
				maxWait--;
			}

			// maxWait reaches 0 only when all 20 polls ran out while the service was still
			// initializing.
			if (maxWait < 1) 
			{
				gps_info = "Init GPS service time out";
				Input.location.Stop ();
				if (callback != null)
					callback(new KeyValuePair<bool, string>(false, gps_info));
				yield break;
			}

			if (Input.location.status == LocationServiceStatus.Failed) 
			{
				gps_info = "Unable to determine device location";
				Input.location.Stop ();
				if (callback != null)
					callback(new KeyValuePair<bool, string>(false, gps_info));
				yield return false;
			}
			else 
			{
				// Latitude comes first, and the string is passed unchanged into
				// GetAddressByPoint's URL.
				gps_info = Input.location.lastData.latitude + "," + Input.location.lastData.longitude;
				Input.location.Stop ();

				if (callback != null)
					callback(new KeyValuePair<bool, string>(true, gps_info));
			}		
		}
		#endregion

		#region 通过GPS获取位置
		private static IEnumerator GetAddressByPoint(Action<string> callback, string point)
		{
			
			string Url =  "http://api.map.baidu.com/geocoder/v2/?callback=renderReverse&coord_type=bd09ll&location="+point+"&output=json&pois=0&ak="+baiduKey;

			using(WWW www = new WWW(Url))
			{
				yield return www;
				if(string.IsNullOrEmpty(www.error))
				{
					string jsonString = www.text;
					Debug.Log(jsonString);
					JsonData jsonobject = JsonMapper.ToObject(jsonString);
					Debug.Log(jsonobject);
					// Country and province are read from result.addressComponent. They are only
					// logged.
					string Country = jsonobject["result"]["addressComponent"]["country"].ToString();
					string Province = jsonobject["result"]["addressComponent"]["province"].ToString();
				
					Debug.Log(Country+Province);
				
				}
			}
		}
		#endregion

		#endregion

		#region AddressForQueryIPFromBaidu

		/// <summary>
		/// LitJson matches these property names to the response's JSON keys, so renaming a property
		/// changes what it receives.
		/// </summary>
		public class AddressForQueryIPFromBaidu
		{
			
			public string address {get;set;}
			public AddressUtility.Content content {get;set;}
			public int status {get;set;}

		}
		public class Content
		{	
			public string address {get;set;}
			public AddressUtility.Address_Detail address_Detail {get;set;}
			public AddressUtility.Point point {get;set;}
		}
		
		public class Address_Detail
		{	
			public string city {get;set;}
			public string city_Code {get;set;}
			public string district {get;set;}
			public string province {get;set;}
			public string street {get;set;}
			public string street_Number {get;set;}
			
		}
		public class Point
		{
			
			/// <summary>
			/// The coordinates are kept as strings, exactly as deserialized.
			/// </summary>
			public string x {get;set;}
			public string y {get;set;}
			
		}
		
		
		#endregion
		
	}
}
