/*
 * Describes one house scene entry from a list response and drives its images, asset bundle and
 * member rooms. Room ids in room_scene_id are matched against the room-scene list that
 * ModelInfo.GetRoomSceneList fetches, and most public methods answer through callbacks nested
 * inside such lookups. On disk the house asset is stored as the lowercased asset name with
 * "_v{version}" inserted at the dot, and the download checks compare those files against version.
 * DownloadAsset keeps its state in _downloadProgress and _isDownloading and reports through the
 * listener stored by Callback, so set that listener before starting to receive every report.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace com.sytelor
{
	public class HouseSceneListItem : ItemModel
	{
		public string id;
		public string name;
		public string small_image_name;
		public string large_image_name;
		public string asset_name;
		public string style_type_id;
		public string house_type_id;
		public string real_estate_id;
		public string square;
		public string version;
		public string update_time;
		public string[] room_scene_id;

		/// <summary>
		/// Listener stored by Callback and invoked by DownloadAsset with the averaged room
		/// progress; while null, reports are dropped.
		/// </summary>
		private Action<float> DownloadCallback;
		/// <summary>
		/// Mean progress over the rooms being fetched, where 1 means done; set straight to 1 when
		/// there is nothing to fetch.
		/// </summary>
		private float _downloadProgress = 0f;
		/// <summary>
		/// Set when DownloadAsset starts; cleared when the mean passes 0.99 or when there is
		/// nothing to fetch.
		/// </summary>
		private bool _isDownloading = false;

		public HouseSceneListItem() : base() {

		}

		/// <summary>
		/// Returns a new list, so callers cannot alter room_scene_id through it; a zero-length
		/// array gives an empty list.
		/// </summary>
		public List<string> GetRoomList()
		{
			List<string> roomList = new List<string>();
			if (room_scene_id.Length <= 0) return roomList;
			roomList = new List<string>(room_scene_id);
			return roomList;
		}

		/// <summary>
		/// Resolves each room id, in room_scene_id order, to its entry in the fetched list and
		/// skips ids that are not found. A failed fetch or a null list gives an empty list. A null
		/// callback returns before anything is fetched.
		/// </summary>
		public void GetIncludeRoomList(Action<List<RoomSceneListItem>> callback)
		{
			if (callback == null) return;
			List<RoomSceneListItem> roomList = new List<RoomSceneListItem>();
			ModelInfo.GetRoomSceneList(AppConfig.IsLogined, (kvp) =>
			{
				if (kvp.Key == false)
				{
					callback(roomList);
					return;
				}

				if (kvp.Value.list == null)
				{
					callback(roomList);
					return;
				}

				List<string> items = GetRoomList();
				items.ForEach((item) =>{
					RoomSceneListItem room = kvp.Value.list.Find((r) => r.id.Equals(item));
					if (room != null) roomList.Add(room);
				});
				callback(roomList);
			});
		}

		public string GetTime()
		{
			return DateTimeUtility.ConvertToUniversalTime(update_time, true);
		}

		/// <summary>
		/// Fetches scene styles, then house types. If both ids are found, the result is square,
		/// "m²", style name and type name; for example "90", "Modern" and "Flat" give
		/// "90m²ModernFlat". If either id is missing, it falls back to square plus this item's
		/// name. If either fetch fails, the result is null.
		/// </summary>
		public void GetName(Action<string> callback)
		{
			if (callback == null) return;
			ModelInfo.GetSceneStyle((kvp) =>
			{
				if (kvp.Key != false && kvp.Value.list != null)
				{
					ModelInfo.GetHouseType((kvpType) =>
					{
						if (kvpType.Key != false && kvpType.Value.list != null)
						{
							SceneStyleItem style = kvp.Value.list.Find((item) => item.id.Equals(style_type_id));
							HouseSceneTypeItem type = kvpType.Value.list.Find((item)=> item.id.Equals(house_type_id));
							if(style != null && type != null)
							{
								callback(string.Format("{0}m²{1}{2}", square, style.name, type.name));
							}else{
								callback(string.Format("{0}m²{1}", square, name));
							}
						}
						else
						{
							callback(null);
						}
					});
				}
				else
				{
					callback(null);
				}
			});
		}

		/// <summary>
		/// Takes the remote folder for the image size, using the _2017 field when
		/// AppConfig.CheckVersion is true, and appends the image file name. A failed fetch or an
		/// empty folder yields an empty string, which callers treat as "no URL".
		/// </summary>
		private void GetImageResourcePath(Action<string> callback, HouseSceneImageType type)
		{
			if (callback == null) return;
			ModelInfo.GetOfficialResourcePath((kvp) =>
			{
				string folder = string.Empty;
				if (kvp.Key == true)
				{
					switch (type) {
						case HouseSceneImageType.Small:
							folder = AppConfig.CheckVersion() ? kvp.Value.house_small_image_2017 : kvp.Value.house_small_image;
							break;
						case HouseSceneImageType.Large:
							folder = AppConfig.CheckVersion() ? kvp.Value.house_large_image_2017 : kvp.Value.house_large_image;
							break;
						default:
							break;
					}

					if (string.IsNullOrEmpty(folder))
					{
						callback(folder);
						return;
					}
					folder = Path.Combine(folder, GetImageNameByType(type));
					// Path.Combine may join with a backslash; the value is used as a URL path, so
					// "img\small.png" becomes "img/small.png".
					folder = folder.Replace("\\", "/");
					callback(folder);
					return;
				}
				else
				{
					callback(folder);
				}
			});
		}

		/// <summary>
		/// Image type values other than Small and Large give an empty name.
		/// </summary>
		private string GetImageNameByType(HouseSceneImageType type)
		{
			string imageName = string.Empty;
			switch (type)
			{
				case HouseSceneImageType.Small: imageName = small_image_name; break;
				case HouseSceneImageType.Large: imageName = large_image_name; break;
			}
			return imageName;
		}

		private string GetImageFilePathByType(HouseSceneImageType type)
		{
			string filePath = string.Empty;
			switch (type)
			{
				case HouseSceneImageType.Small: filePath = AppConfig.Official_Image_House_SmallDirectory; break;
				case HouseSceneImageType.Large: filePath = AppConfig.Official_Image_HouseDirectory; break;
			}
			return filePath;
		}

		/// <summary>
		/// Small images are served from the CacheManager list, keyed by the file name without its
		/// extension, and are added to it after loading. Large images are loaded at version each
		/// time and are not cached here.
		/// </summary>
		public void GetImage(Action<Texture2D> callback, HouseSceneImageType type)
		{
			if (callback == null) return;

			var imageName = GetImageNameByType(type);
			string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(imageName);

			if (type == HouseSceneImageType.Small)
			{
				var item = Singleton<CacheManager>.Instance.GetHouseImageList.Find((entry) => entry.Key.Equals(fileNameWithoutExtension));
				// Find on a list of key/value pairs returns a default pair on a miss, and its null
				// Value marks the miss.
				if (item.Value != null)
				{
					callback(item.Value);
					return;
				}
			}

				GetImageResourcePath((url) =>
				{
					if (string.IsNullOrEmpty(url))
					{
						callback(null);
						return;
					}
					AssetUtility.LoadImageImmediate(GetImageFilePathByType(type), url, (tex2D) =>
					{
						if (type == HouseSceneImageType.Small)
						{
							Singleton<CacheManager>.Instance.AddImageToHouseImageList(fileNameWithoutExtension,TextureUtility.Setting(tex2D));
							// The texture is read back from the cache, so the caller gets whatever
							// the cache holds under that key.
							callback(Singleton<CacheManager>.Instance.GetHouseImageList.Find((item) =>item.Key.Equals(fileNameWithoutExtension)).Value);
						}
						else
						{
						callback(TextureUtility.Setting(tex2D));
				}
					},
					version);
			}, type);
		}

		/// <summary>
		/// The callback signals only that the attempt is finished: it is invoked when the file is
		/// already cached at this version, when no URL is found, and after loading.
		/// </summary>
		public void DownloadImage(Action callback, HouseSceneImageType type)
		{
			if (callback == null) return;

			string filePath = GetImageFilePathByType(type);
			string imageName = GetImageNameByType(type);
			if (FileUtility.IsCached(filePath, imageName, version))
			{
				callback();
				return;
			}

			GetImageResourcePath((url) =>
			{
				if (string.IsNullOrEmpty(url))
				{
					callback();
					return;
				}
				AssetUtility.LoadImage(GetImageFilePathByType(type), url, (tex2D) =>
				{
					callback();
				}, version, false);
			},type);
		}

		/// <summary>
		/// Yields true only when some version of the house asset is on disk and every listed room
		/// is found and reports IsDownLoad. A house with no rooms yields false.
		/// </summary>
		public void isDownload(Action<bool> callback)
		{
			if (callback == null) return;

			if (IsDownLoadAsset())
			{
				ModelInfo.GetRoomSceneList(AppConfig.IsLogined, (kvp) =>
				{
					if (kvp.Key == false)
					{
						callback(false);
						return;
					}
					if (kvp.Value.list == null)
					{
						callback(false);
						return;
					}
					int count = 0;
					List<string> items = GetRoomList();
					items.ForEach((item) => { 
						RoomSceneListItem room = kvp.Value.list.Find((r) => r.id.Equals(item));
						if (room != null && room.IsDownLoad()) count++;
					});
					if (items.Count > 0 && items.Count == count)
					{
						callback(true);
					}
					else
					{
						callback(false);
					}
				});
			}
			else
			{
				callback(false);
			}
		}

		/// <summary>
		/// Checks version down to 1. For example, "House.unity3d" at version "3" tries
		/// house_v3.unity3d, then house_v2, then house_v1. Replace changes every dot in the name. A
		/// version of "0" checks nothing and returns false, and int.Parse throws on a non-numeric
		/// version.
		/// </summary>
		private bool IsDownLoadAsset()
		{
			string fileName = asset_name.ToLower();
			for (int i = int.Parse(version); i > 0; i--)
			{
				string resetFileName = fileName.Replace(".", string.Format("_v{0}.", i));
				string filePath = Path.Combine(AppConfig.Official_Asset_HouseDirectory, resetFileName);
				if (File.Exists(filePath)) return true;
			}
			return false;
		}

		/// <summary>
		/// True when an older version file exists but the current one does not; for example,
		/// version "3" with only house_v2 present.
		/// </summary>
		private bool NeedUpdateAsset()
		{
			if (IsDownLoadAsset() == false) return false;

			string fileName = asset_name.ToLower();
			int currVersion = int.Parse(version);
			string resetFileName = fileName.Replace(".", string.Format("_v{0}.", currVersion));
			string filePath = Path.Combine(AppConfig.Official_Asset_HouseDirectory, resetFileName);
			if (File.Exists(filePath)) return false;
			return true;
		}

		/// <summary>
		/// True when the house asset itself is stale. Otherwise, when everything is downloaded, it
		/// is true if any listed room reports NeedUpdate, and the search stops at the first such
		/// room. Content that is not downloaded counts as no update.
		/// </summary>
		public void HasUpdate(System.Action<bool> callback)
		{
			if (callback == null) return;

			if (NeedUpdateAsset())
			{
				callback(true);
				return;
			}

			isDownload((bDownload) =>
			{
				if (bDownload)
				{
					ModelInfo.GetRoomSceneList(AppConfig.IsLogined, (kvp) =>
					{
						if (kvp.Key == false)
						{
							callback(false);
							return;
						}
						if (kvp.Value.list == null)
						{
							callback(false);
							return;
						}
						bool bUpdate = false;
						List<string> items = GetRoomList();
						foreach (string item in items)
						{
							RoomSceneListItem room = kvp.Value.list.Find((r) => r.id.Equals(item));
							if (room != null && room.NeedUpdate())
							{
								bUpdate = true;
								break;
							}
						}
						callback(bUpdate);
					});
				}
				else
				{
					callback(false);
				}
			});
		}

		/// <summary>
		/// HasUpdate can be true because of the house asset alone, and then this list comes back
		/// empty.
		/// </summary>
		private void GetNeedUpdateRoomList(Action<List<RoomSceneListItem>> callback)
		{
			if (callback == null) return;
			List<RoomSceneListItem> list = new List<RoomSceneListItem>();
			HasUpdate((bUpdate) =>
			{
				if (!bUpdate)
				{
					callback(list);
					return;
				}
				ModelInfo.GetRoomSceneList(AppConfig.IsLogined, (kvp) =>
				{
					if (kvp.Key == false)
					{
						callback(list);
						return;
					}
					if (kvp.Value.list == null)
					{
						callback(list);
						return;
					}
					List<string> items = GetRoomList();
					items.ForEach((item) => {
						RoomSceneListItem room = kvp.Value.list.Find((r) => r.id.Equals(item));
						if (room != null && room.NeedUpdate()) list.Add(room);
					});
					callback(list);
				});
			});
		}

		/// <summary>
		/// If the house asset is missing but every room is present, isDownload is false and this
		/// list comes back empty.
		/// </summary>
		private void GetNeedDownloadRoomList(Action<List<RoomSceneListItem>> callback)
		{
			if (callback == null) return;
			List<RoomSceneListItem> list = new List<RoomSceneListItem>();
			isDownload((bDownload) =>
			{
				if (bDownload)
				{
					callback(list);
					return;
				}
				ModelInfo.GetRoomSceneList(AppConfig.IsLogined, (kvp) =>
				{
					if (kvp.Key == false)
					{
						callback(list);
						return;
					}
					if (kvp.Value.list == null)
					{
						callback(list);
						return;
					}
					List<string> items = GetRoomList();
					items.ForEach((item) => { 
						RoomSceneListItem room = kvp.Value.list.Find((r) => r.id.Equals(item));
						if (room != null && room.IsDownLoad() == false) list.Add(room);
					});
					callback(list);
				});
			});
		}

		/// <summary>
		/// Sums use_num across the included rooms and gives 0 when there are none; int.Parse throws
		/// on a non-numeric use_num.
		/// </summary>
		public void GetTotalUseCount(Action<int> callback)
		{
			if (callback == null) return;
			int count = 0;
			GetIncludeRoomList((list) =>
			{
				if (list.Count <= 0)
				{
					callback(count);
					return;
				}
				list.ForEach((item) => {
					count += int.Parse(item.use_num);
				});
				callback(count);
			});
		}

		/// <summary>
		/// A failed path fetch reports 0 to onProgress, if one is given; otherwise onProgress is
		/// handed to the bundle download.
		/// </summary>
		private void DownLoadHouseAsset(Action<float> onProgress)
		{
			ModelInfo.GetOfficialResourcePath((kvp) =>
			{
				if (!kvp.Key)
				{
					if (onProgress != null) onProgress(0f);
					return;
				}
				string folder = AppConfig.CheckVersion() ? kvp.Value.house_asset_2017:kvp.Value.house_asset;
				AssetUtility.DownloadAssetBundleImmediate(AppConfig.Official_Asset_HouseDirectory, folder, asset_name, version, onProgress);
			});
		}

		public void Callback(Action<float> callback)
		{
			DownloadCallback = callback;
		}

		/// <summary>
		/// Starts the house asset download, when the asset is missing or stale, without waiting for
		/// it or reporting its progress. The room work then depends on isDownload: a fully
		/// downloaded house only refreshes rooms that need updates, and otherwise the rooms not yet
		/// downloaded are fetched.
		/// </summary>
		public void DownloadAsset()
		{
			_isDownloading = true;
			if (IsDownLoadAsset() == false || NeedUpdateAsset())
			{
				DownLoadHouseAsset(null);
			}

			ModelInfo.GetRoomSceneList(AppConfig.IsLogined, (kvp) =>
			{
				if (kvp.Key == false)
				{
					_isDownloading = false;
					_downloadProgress = 1f;
					if (DownloadCallback != null) DownloadCallback(_downloadProgress);
					return;
				}

				if (kvp.Value.list == null)
				{
					_isDownloading = false;
					_downloadProgress = 1f;
					if (DownloadCallback != null) DownloadCallback(_downloadProgress);
					return;
				}

				isDownload((bDownload) => {
					if (bDownload)
					{
						GetNeedUpdateRoomList((roomList) =>
						{
							if (roomList.Count == 0)
							{
								_isDownloading = false;
								_downloadProgress = 1f;
								if (DownloadCallback != null) DownloadCallback(_downloadProgress);
								return;
							}

							// The mean divides by every room, so a room that has not reported yet
							// counts as 0; for example, two rooms at 0.5 and 1.0 give 0.75.
							int count = roomList.Count;
							Dictionary<RoomSceneListItem, float> dict = new Dictionary<RoomSceneListItem, float>();
							int waitTime = 0;
							foreach (RoomSceneListItem room in roomList)
							{
								room.DownloadAsset((progress) =>
								{
									if (!dict.ContainsKey(room))
									{
										dict.Add(room, progress);
									}
									dict[room] = progress;
									waitTime++;
									// Progress is reported only once more callbacks have arrived
									// than there are rooms, or when a room finishes, which thins
									// out updates; the counter then restarts.
									if (waitTime <= count && progress <= 0.99f)
									{
										return;
									}
									waitTime = 0;
									float downloadProgress = 0;
									foreach (KeyValuePair<RoomSceneListItem, float> keyValuePair in dict)
									{
										downloadProgress += keyValuePair.Value;
									}
									_downloadProgress = downloadProgress / count;
									if (DownloadCallback != null) DownloadCallback(_downloadProgress);
									// When a room reports completion, the listener receives the
									// same value a second time.
									if (DownloadCallback != null && progress > 0.99f) DownloadCallback(_downloadProgress);
									// Only the mean clears the flag, so one finished room does not
									// end the download while others are still running.
									if (_downloadProgress > 0.99f)
									{
										_isDownloading = false;
									}
								});
							}
						});
					}
					else
					{
						// Same progress averaging as above, applied to the rooms that are missing.
						this.GetNeedDownloadRoomList((roomList) =>
						{
							if (roomList.Count == 0)
							{
								_isDownloading = false;
								_downloadProgress = 1f;
								if (DownloadCallback != null) DownloadCallback(_downloadProgress);
								return;
							}

							int count = roomList.Count;
							Dictionary<RoomSceneListItem, float> dict = new Dictionary<RoomSceneListItem, float>();
							int waitTime = 0;
							foreach (RoomSceneListItem room in roomList)
							{
								room.DownloadAsset((progress) =>
								{
									if (!dict.ContainsKey(room))
									{
										dict.Add(room, progress);
									}
									dict[room] = progress;
									waitTime++;
									if (waitTime <= count && progress <= 0.99f)
									{
										return;
									}
									waitTime = 0;
									float downloadProgress = 0;
									foreach (KeyValuePair<RoomSceneListItem, float> keyValuePair in dict)
									{
										downloadProgress += keyValuePair.Value;
									}
									_downloadProgress = downloadProgress / count;
									if (DownloadCallback != null) DownloadCallback(_downloadProgress);
									if (DownloadCallback != null && progress > 0.99f && DownloadCallback != null) DownloadCallback(_downloadProgress);
									if (_downloadProgress > 0.99f)
									{
										_isDownloading = false;
									}
								});
							}
						});
					}
				});
			});
		}

		/// <summary>
		/// When no room scene instance is current, the callback is not invoked.
		/// </summary>
		public void CloseHouseScene(Action callback)
		{
			if (AppConfig.CurrentRoomSceneInstance != null)
			{
				AppConfig.CurrentRoomSceneInstance.CloseRoomScene(callback, true);
			}
		}

		/// <summary>
		/// Matches by room code among the included rooms. No rooms gives null; a code with no match
		/// leaves the callback uninvoked.
		/// </summary>
		public void OpenRoomScene(string roomSceneCode, Action<GameObject> callback)
		{
			GetIncludeRoomList((list) =>
			{
				if (list.Count <= 0)
				{
					callback(null);
					return;
				}
				RoomSceneListItem currRoom = list.Find((item) => item.code.Equals(roomSceneCode));
				if (currRoom != null)
				{
					currRoom.OpenRoomScene(callback);
				}
			});
		}

		/// <summary>
		/// Drops the small image from the cache and deletes only the current version's asset file,
		/// so older versioned files stay. Each included room is then deleted.
		/// </summary>
		public void DeleteAsset()
		{
			HouseSceneImageType type = HouseSceneImageType.Small;
			var imageName = GetImageNameByType(type);
			string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(imageName);

			if (Singleton<CacheManager>.Instance.GetHouseImageList != null)
			{
				int index = Singleton<CacheManager>.Instance.GetHouseImageList.FindIndex((item) => item.Key.Equals(fileNameWithoutExtension));
				if (index >= 0)
				{
					Singleton<CacheManager>.Instance.GetHouseImageList.RemoveAt(index);
				}
			}

			string fileName = asset_name.ToLower();
			int currVersion = int.Parse(version);
			string resetFileName = fileName.Replace(".", string.Format("_v{0}.", currVersion));
			string filePath = Path.Combine(AppConfig.Official_Asset_HouseDirectory, resetFileName);
			if (File.Exists(filePath))
			{
				File.Delete(filePath);
			}
			GetIncludeRoomList((list) =>
			{
				if (list.Count <= 0)
				{
					return;
				}
				list.ForEach((item) =>
				{
					item.Delete();
				});
			});
		}

		/// <summary>
		/// The instance is parented and its local transform is reset, so it sits at the parent's
		/// origin with unit scale.
		/// </summary>
		public void OpenHouseScene(Transform parent, Action<GameObject> callback)
		{
			if (callback == null) return;

			ModelInfo.GetOfficialResourcePath((kvp) =>
			{
				if (kvp.Key == false)
				{
					callback(null);
					return;
				}
				string folder = AppConfig.CheckVersion() ? kvp.Value.house_asset_2017:kvp.Value.house_asset;
				AssetUtility.LoadAssetBundleImmediate(AppConfig.Official_Asset_HouseDirectory, folder, asset_name, version,
				(obj) => {
					if (obj == null)
					{
						callback(null);
						return;
					}

					GameObject prefab = UnityEngine.Object.Instantiate(obj) as GameObject;
					prefab.transform.SetParent(parent);
					prefab.transform.localPosition = Vector3.zero;
					prefab.transform.localRotation = Quaternion.identity;
					prefab.transform.localScale = Vector3.one;
					callback(prefab);
				});  
			});
		}

		/// <summary>
		/// Hands back the loaded bundle object without instantiating it.
		/// </summary>
		public void OpenHouse(Action<GameObject> callback)
		{
			if (callback == null) return;

			ModelInfo.GetOfficialResourcePath((kvp) =>
			{
				if (kvp.Key == false)
				{
					callback(null);
					return;
				}
				string folder = AppConfig.CheckVersion() ? kvp.Value.house_asset_2017:kvp.Value.house_asset;
				AssetUtility.LoadAssetBundleImmediate(AppConfig.Official_Asset_HouseDirectory, folder, asset_name, version,
				(obj) => {
					if (obj == null)
					{
						callback(null);
						return;
					}

					callback(obj as GameObject);
				});
			});
		}

		/// <summary>
		/// Gives 0 when no open time has been recorded for this id.
		/// </summary>
		public int GetOpenTime()
		{
			SceneModel model = ClientInfo.FindScene(SceneType.HouseScene, id);
			return model != null ? model.OpenTime : 0;
		}

		public void SetOpenTime()
		{
			// Records the current UTC time as a timestamp under this house scene id.
			ClientInfo.AddScene(new SceneModel(SceneType.HouseScene, id, DateTimeUtility.ConvertToTimeStamp(DateTime.UtcNow)));
		}

		public float GetDownloadProgress()
		{
			return _downloadProgress;
		}

		public bool IsDownloading()
		{
			return _isDownloading;
		}
	}
}
