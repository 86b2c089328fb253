/*
 * Holds one room-scene record and runs its life cycle: sizing its locally stored, versioned asset
 * bundle, fetching thumbnails from an in-memory cache, a user-data file or the resource server,
 * and downloading, opening, initializing, resetting and closing the scene. Most lookups go through
 * asynchronous ModelInfo requests whose callbacks receive a success flag and a data object.
 * Delegates are often stored in fields so that a parameterless overload can reuse them.
 * OpenRoomScene loads and instantiates the bundle, then InitScene fixes up its cameras, shaders
 * and paving controllers per named mesh group and restores a paving scheme.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.sytelor;
using System.Collections;
using System.IO;

namespace com.sytelor
{
    /// <summary>
    /// The public string fields are plain record data; numeric ones such as version and use_num are
    /// kept as text and parsed where they are used, so non-numeric text makes Int32.Parse throw in
    /// those methods.
    /// </summary>
    public class RoomSceneListItem : ItemModel
    {
        #region properties
        /// <summary>
        /// Used as the key across the program: matched against house room lists and pave schemes'
        /// room_scene_id, and used to name the user-data files id.json and id.jpg.
        /// </summary>
        public string id;
        public string room_type_id;
        public string style_type_id;
        public string name;
        public string code;
        public string square;
        public string small_image_name;
        public string asset_name;
        /// <summary>
        /// AddUseCount parses this, adds one and writes it back as text.
        /// </summary>
        public string use_num;
        /// <summary>
        /// Integer text; the asset file on disk carries it as a "_v{n}" suffix, and it is passed to
        /// the loaders that fetch images and bundles.
        /// </summary>
        public string version;
        public string product_number;
        public string describe;
        public string tag;
        public string update_time;

        /// <summary>
        /// Single slot for the small-thumbnail receiver; each registration replaces the previous
        /// one, and an asynchronous load delivers to whichever receiver is registered when it
        /// finishes.
        /// </summary>
        private System.Action<Texture2D> _downloadImage;
        /// <summary>
        /// Same single-slot rule as _downloadImage, for the large (1024) image.
        /// </summary>
        private System.Action<Texture2D> _download1024Image;
        /// <summary>
        /// Last progress value reported by either DownloadAsset or OpenRoomScene; read back through
        /// GetDownloadProgress.
        /// </summary>
        private float _downloadProgress;
        /// <summary>
        /// Set to true on every progress report and cleared once progress passes the completion
        /// threshold or the resource path request fails.
        /// </summary>
        private bool _isDownloading;

        /// <summary>
        /// Local pose and field of view of the main camera, captured when the scene is initialized,
        /// so other code can return the camera to its start through the getters at the end.
        /// </summary>
        private Vector3 _mainCameraOrignalPosition;
        private Vector3 _mainCameraOrignalRotation;
        private float _mainCameraOrignalFOV;
        #endregion properties

		#region Lua Function

		/// <summary>
		/// Returns the size of the newest local copy of the bundle, trying the current version
		/// first and then each lower version down to 1; the first file found wins.
		/// </summary>
		public string GetAssetMemory()
        {
            string asset = asset_name.ToLower();
            int versionNow = Int32.Parse(version);
            while(versionNow > 0)
            {
                // Every dot in the lower-cased name gets the suffix: "Room.bundle" with version 3
                // becomes "room_v3.bundle", then "room_v2.bundle" and so on as the loop counts
                // down.
                string versionName = asset.Replace(".", string.Format("_v{0}.", versionNow));
                string path = System.IO.Path.Combine(AppConfig.Official_Asset_RoomDirectory, versionName);
                if (System.IO.File.Exists(path))
                {
                    FileInfo file = new FileInfo(path);
                    return ConvertUtility.HumanReadableFilesize(file.Length);
                }
                else
                {
                    versionNow--;
                }
            }

            // Reached when the version is zero or negative or no versioned file exists.
            return ConvertUtility.HumanReadableFilesize(0);

            
        }

        /// <summary>
        /// Tags are stored as one comma-separated string; an empty or null tag yields an empty list
        /// rather than a list with one empty entry.
        /// </summary>
        public List<string> GetTagList()
        {
            if (string.IsNullOrEmpty(tag))
            {
                return new List<string>();
            }

            // No trimming is done, so "a, b" yields "a" and " b", and "a,,b" yields an empty
            // middle entry.
            string[] tags = tag.Split(',');
            List<string> list = new List<string>(tags);
            return list;
        }

        /// <summary>
        /// Finds the name of the first house scene whose room list contains this room's id; the
        /// callback gets null on request failure, a null list or no match, and is never called when
        /// none is supplied.
        /// </summary>
        public void GetTitleName(System.Action<string> callback)
        {
            if (null == callback)
            {
                return;
            }

            ModelInfo.GetHouseSceneList(AppConfig.IsLogined, (kvp) =>
            {
                if (!kvp.Key)
                {
                    callback(null);
                    return;
                }

                if (null == kvp.Value.list)
                {
                    callback(null);
                    return;
                }

                // The search stops at the first match; if a room belongs to several houses, the
                // list order decides which name is returned.
                foreach (var item in kvp.Value.list)
                {
                    List<string> rooms = item.GetRoomList();
                    if (rooms.Contains(this.id))
                    {
                        callback(item.name);
                        return;
                    }
                }

                callback(null);
            }, false);
        }

        /// <summary>
        /// Both delegates are optional and are called together when supplied; when there are no
        /// schemes, an empty list is passed instead of null, so PaveSchemeList receivers need no
        /// null check.
        /// </summary>
        public void HasPaveScheme(System.Action<bool> HasPaveScheme = null,
            System.Action<List<PaveSchemeListItem>> PaveSchemeList = null)
        {
            ModelManager.OnGetPaveSchemeListByRoomId(this.id, (list) =>
            {
                if (null != list && list.Count > 0)
                {
                    if (null != HasPaveScheme)
                    {
                        HasPaveScheme(true);
                    }

                    if (null != PaveSchemeList)
                    {
                        PaveSchemeList(list);
                    }
                }
                else
                {
                    if (null != HasPaveScheme)
                    {
                        HasPaveScheme(false);
                    }

                    if (null != PaveSchemeList)
                    {
                        PaveSchemeList(new List<PaveSchemeListItem>());
                    }

                }
            }, false);
        }

        public string GetTime()
        {
            return DateTimeUtility.ConvertToUniversalTime(update_time, true);
        }

        /// <summary>
        /// Builds the display name from the area, the matching style's name and this scene's name;
        /// when no style matches, the style part is left out, and on a failed request the callback
        /// gets null.
        /// </summary>
        public void GetName(System.Action<string> callback)
        {
            if (null == callback)
            {
                return;
            }

            ModelInfo.GetSceneStyle((kvp) =>
            {
                if (kvp.Key &&
                    null != kvp.Value.list)
                {
                    SceneStyleItem item = kvp.Value.list.Find((temp) =>
                    {
                        return temp.id.Equals(this.style_type_id);
                    });

                    if (null == item)
                    {
                        // With square "90" and name "A" this yields "90m²A"; with a style named
                        // "S" the next branch yields "90m²SA".
                        callback(string.Format("{0}m²{1}", this.square, this.name));
                    }
                    else
                    {
                        callback(string.Format("{0}m²{1}{2}", this.square, item.name, this.name));
                    }
                }
                else
                {
                    callback(null);
                }
            }, false);
        }

        /// <summary>
        /// Only registers the receiver; nothing is loaded until a GetSmallPicture overload runs.
        /// </summary>
        public void downloadImage(System.Action<Texture2D> action)
        {
            _downloadImage = action;
        }

        /// <summary>
        /// Registers the receiver and starts the lookup, so later calls to the parameterless
        /// overload reuse this receiver.
        /// </summary>
        public void GetSmallPicture(System.Action<Texture2D> callback)
        {
            _downloadImage = callback;

            GetSmallPicture();
        }

        /// <summary>
        /// Tries three sources in order: the in-memory room image list keyed by the thumbnail's
        /// file name without extension, a user-saved thumbnail named after the scene id, and
        /// finally the resource server. It does nothing when no receiver is registered.
        /// </summary>
        public void GetSmallPicture()
        {
            if(null == _downloadImage)
            {
                return;
            }

            //缓存中是否存在图片
            string imageName = Path.GetFileNameWithoutExtension(this.small_image_name);
            // The lookup expects a missing entry to yield a null Value, which the null check below
            // relies on.
            Texture2D tempTex = CacheManager.Instance.GetRoomImageList.Find((item) =>
            {
                return item.Key.Equals(imageName);
            }).Value;

            if (null != tempTex)
            {
                if (null != _downloadImage)
                {
                    _downloadImage(tempTex);
                }

                return;
            }

            //方案缩略图是否存在
            string filePath = AppConfig.User_Data_RoomSceneDirectory + this.id + ".jpg";
            if (File.Exists(filePath))
            {
                Texture2D tex2D = FileUtility.LoadImageFromCache(filePath);
                CacheManager.Instance.AddImageToRoomImageList(imageName, TextureUtility.Setting(tex2D));

                if (null != _downloadImage)
                {
                    // The receiver gets the entry read back from the cache, which holds the
                    // texture after TextureUtility.Setting, not the raw loaded one.
                    _downloadImage(CacheManager.Instance.GetRoomImageList.Find((item) =>
                    {
                        return item.Key.Equals(imageName);
                    }).Value);
                }

                return;
            }

			// Reached only on a cache and local-file miss; the receiver gets null when the server
			// path request fails.
			ModelInfo.GetOfficialResourcePath(kvp =>
			{
				if (kvp.Key)
				{
					// 没有缓存的话就进行加载
					string path = System.IO.Path.Combine(kvp.Value.room_small_image, this.small_image_name);
					// Path.Combine can insert backslashes, so they are turned into slashes to give
					// a URL-style path, e.g. "room\small" plus "a.jpg" becomes "room/small/a.jpg".
					path = path.Replace("\\", "/");
					AssetUtility.LoadImageImmediate(
						AppConfig.Official_Image_Room_SamllDirectory,
						path,
						tex2D =>
						{
							CacheManager.Instance.AddImageToRoomImageList(imageName, TextureUtility.Setting(tex2D));

							if (null != _downloadImage)
							{
								_downloadImage(CacheManager.Instance.GetRoomImageList.Find((item) =>
								{
									return item.Key.Equals(imageName);
								}).Value);
							}
						},
						this.version);
				}
				else
				{
					Debug.LogError("GetResourcePath fail! pls check detail!");
					if (null != _downloadImage)
					{
						_downloadImage(null);
					}
				}
			}, false);
        }

        /// <summary>
        /// Checks the large-image list, not the small one, so it reports whether GetImage_1024
        /// would be served from memory.
        /// </summary>
        public bool CheckImageIsCache()
        {
            //缓存中是否存在图片
            string imageName = Path.GetFileNameWithoutExtension(this.small_image_name);
            Texture2D tempTex = CacheManager.Instance.GetRoomLargeImageList.Find((item) =>
            {
                return item.Key.Equals(imageName);
            }).Value;

            if (null != tempTex)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Registers the large-image receiver without starting a load.
        /// </summary>
        public void Download1024ImageAction(System.Action<Texture2D> action)
        {
            _download1024Image = action;
        }

        public void GetImage_1024(System.Action<Texture2D> callback)
        {
            _download1024Image = callback;

            GetImage_1024();
        }

        /// <summary>
        /// Same flow as GetSmallPicture but for the large image list and server path, and without
        /// the user-data thumbnail step.
        /// </summary>
        public void GetImage_1024()
        {
            if (null == _download1024Image)
            {
                return;
            }
            
            //缓存中是否存在图片
            string imageName = Path.GetFileNameWithoutExtension(this.small_image_name);
            Texture2D tempTex = CacheManager.Instance.GetRoomLargeImageList.Find((item) =>
            {
                return item.Key.Equals(imageName);
            }).Value;

            if (null != tempTex)
            {
                if (null != _download1024Image)
                {
                    _download1024Image(tempTex);
                }

                return;
            }

            ModelInfo.GetOfficialResourcePath(kvp =>
            {
                if (kvp.Key)
                {
                    // AppConfig.CheckVersion selects between the two server folders for large
                    // images; the same switch appears for the large-image download and the asset
                    // bundle.
                    string path = AppConfig.CheckVersion() ? kvp.Value.room_square_image_2017 : kvp.Value.room_square_image;
                    path = System.IO.Path.Combine(path, this.small_image_name);
                    path = path.Replace("\\", "/");
                    AssetUtility.LoadImageImmediate(
                        AppConfig.Official_Image_Room_LargeDirectory,
                        path,
                        tex2D =>
                        {
                            CacheManager.Instance.AddImageToRoomLargeImageList(imageName, TextureUtility.Setting(tex2D));

                            if (null != _download1024Image)
                            {
                                _download1024Image(CacheManager.Instance.GetRoomLargeImageList.Find((item) =>
                                {
                                    return item.Key.Equals(imageName);
                                }).Value);
                            }
                            else
                            {
                                // Logged when the receiver was cleared while the load was in
                                // flight; the texture is still cached.
                                Debug.LogWarning(this.name + " : Action is null");
                            }
                        });
                }
                else
                {
                    Debug.LogError("GetResourcePath fail! pls check GetImage_1024 detail!");
                    if (null != _download1024Image)
                    {
                        _download1024Image(null);
                    }
                }
            }, false);
        }

        /// <summary>
        /// Ensures the small thumbnail file is present locally without returning it. The callback
        /// takes no arguments and runs on a cache hit, after a download and on a path failure
        /// alike, so it signals completion only.
        /// </summary>
        public void DownloadImage(System.Action callback)
        {
            if(null == callback)
            {
                return;
            }

            string destDirectory = AppConfig.Official_Image_Room_SamllDirectory;
            string name = this.small_image_name;
            // The check includes the version, so a thumbnail cached for another version counts as
            // missing.
            if(FileUtility.IsCached(destDirectory, name, this.version))
            {
                callback();
                return;
            }

			ModelInfo.GetOfficialResourcePath(kvp =>
			{
				if (kvp.Key)
				{
					string path = System.IO.Path.Combine(kvp.Value.room_small_image, name);
					path = path.Replace("\\", "/");
					AssetUtility.LoadImage(AppConfig.Official_Image_Room_SamllDirectory,
						path,
						tex2D =>
						{
							// The loaded texture is ignored; only the file written into the target
							// directory matters here.
							callback();
						},
						this.version);
				}
				else
				{
					UnityEngine.Debug.LogError("DownloadImage_RoomScene fail! pls check detail!");
					callback();
				}
			}, false);
        }

        /// <summary>
        /// Large-image counterpart of DownloadImage, with the same completion-only callback.
        /// </summary>
        public void DownloadImage_1024(System.Action callback)
        {
            if (null == callback)
            {
                return;
            }
            
            string destDirectory = AppConfig.Official_Image_Room_LargeDirectory;
            string name = this.small_image_name;
            // Unlike DownloadImage, this cache check does not pass the version.
            if(FileUtility.IsCached(destDirectory, name))
            {
                callback();
                return;
            }

            ModelInfo.GetOfficialResourcePath(kvp =>
            {
                if (kvp.Key)
                {
                    string path = AppConfig.CheckVersion() ? kvp.Value.room_square_image_2017 : kvp.Value.room_square_image;
                    path = System.IO.Path.Combine(path, name);
                    path = path.Replace("\\", "/");
                    AssetUtility.LoadImage(AppConfig.Official_Image_Room_LargeDirectory,
                        path,
                        tex2D =>
                        {
                            callback();
                        },
                        this.version);
                }
                else
                {
                    UnityEngine.Debug.LogError("DownloadImage_RoomScene fail! pls check DownloadImage_1024 detail!");
                    callback();
                }
            }, false);
        }

        /// <summary>
        /// True when any versioned copy from the current version down to 1 exists; the naming rule
        /// matches GetAssetMemory.
        /// </summary>
        public bool IsDownLoad()
        {
            string asset = asset_name.ToLower();
            int versionNow = Int32.Parse(version);
            while(versionNow > 0)
            {
                string versionName = asset.Replace(".", string.Format("_v{0}.", versionNow));
                string path = System.IO.Path.Combine(AppConfig.Official_Asset_RoomDirectory, versionName);
                if (System.IO.File.Exists(path))
                {
                    return true;
                }
                else
                {
                    versionNow--;
                }
            }

            return false;
        }

        /// <summary>
        /// 是否需要更新
        /// </summary>
        /// <returns></returns>
        public bool NeedUpdate()
        {
            // A scene with no local copy at all is reported as not needing an update; it needs a
            // download instead.
            if(!IsDownLoad())
            {
                return false;
            }

            string asset = asset_name.ToLower();
            int versionNow = Int32.Parse(version);
            string versionName = asset.Replace(".", string.Format("_v{0}.", versionNow));
            string path = Path.Combine(AppConfig.Official_Asset_RoomDirectory, versionName);
            // Reaching here means some copy exists, so true is returned only when the current
            // version is absent, i.e. an older version is installed.
            if (File.Exists(path))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// A null argument keeps any receiver registered earlier instead of clearing it.
        /// </summary>
        public void DownloadAsset(System.Action<float> callback)
        {
            if (null != callback)
            {
                this.callback = callback;
            }

            DownloadAsset();
        }

        /// <summary>
        /// Progress receiver shared by DownloadAsset and OpenRoomScene; whichever registered it
        /// last receives reports from both.
        /// </summary>
        System.Action<float> callback { get; set;}

        /// <summary>
        /// 指定下载完进度的回调
        /// </summary>
        /// <param name="back"></param>
        public void DownloadCallback(Action<float> back)
        {
            // Unlike DownloadAsset(callback), this assigns null as well, which stops later
            // parameterless DownloadAsset calls from starting.
            callback = back;
        }

        /// <summary>
        /// Starts the bundle download only when a progress receiver is registered; the receiver
        /// gets each progress value, or 0 when the resource path request fails.
        /// </summary>
        public void DownloadAsset()
        {
            if (null == callback)
            {
                return;
            }

            _isDownloading = true;

            ModelInfo.GetOfficialResourcePath(kvp =>
            {
                if (kvp.Key)
                {
                    // Chooses between the two server folders for bundles by
                    // AppConfig.CheckVersion, as OpenRoomScene does.
                    string path = AppConfig.CheckVersion() ? kvp.Value.room_asset_2017 : kvp.Value.room_asset;
                    AssetUtility.DownloadAssetBundleImmediate(AppConfig.Official_Asset_RoomDirectory,
                        path,
                        this.asset_name,
                        this.version,
                        progress =>
                        {
                            _downloadProgress = progress;

                            if (null != callback)
                            {
                                callback(progress);
                            }
                            _isDownloading = true;
                            // A report of 0.99 or more counts as finished; the record is then
                            // saved to the local scene list, and since the check runs per report,
                            // several reports above the threshold save it again each time.
                            if (progress >= 0.99f)
                            {
                                _isDownloading = false;
                                LocalRoomSceneModel.SaveScene(this);
                            }
                        });
                }
                else
                {
                    // Reporting 0 on failure lets a progress display reset, but it is
                    // indistinguishable from a download that has not begun.
                    if (null != callback)
                    {
                        callback(0);
                    }

                    _isDownloading = false;
                }

            }, false);
        }

        /// <summary>
        /// Deletion runs through CoroutineManager, but all file work happens before the first
        /// yield, so it completes in the first step.
        /// </summary>
        public void Delete()
        {
            CoroutineManager.Excute(DeleteAsset());
        }

        /// <summary>
        /// Removes the saved scheme, the user thumbnail and its cache entry, the bundle for the
        /// current version, and the record in the local scene list.
        /// </summary>
        IEnumerator DeleteAsset()
        {
            //删除方案配置文件
            string schemePath = AppConfig.User_Data_RoomSceneDirectory + id + ".json";
            if (File.Exists(schemePath))
            {
                File.Delete(schemePath);
            }

            //删除缩略图
            string imageName = Path.GetFileNameWithoutExtension(this.small_image_name);
            string path = AppConfig.User_Data_RoomSceneDirectory + id + ".jpg";
            if (File.Exists(path))
            {
                File.Delete(path);

                // The cached thumbnail is evicted only when the user thumbnail file existed, so a
                // cached server thumbnail stays in memory.
                if (null != CacheManager.Instance.GetRoomImageList)
                {
                    int index = CacheManager.Instance.GetRoomImageList.FindIndex((item) =>
                    {
                        return item.Key.Equals(imageName);
                    });

                    if (index >= 0)
                    {
                        CacheManager.Instance.GetRoomImageList.RemoveAt(index);
                    }
                }
            }

            //删除资源文件
            string assetName = asset_name.ToLower();
            int versionNow = Int32.Parse(version);
            // Only the file for the current version is deleted; lower-version files that
            // IsDownLoad would find are left on disk.
            string versionName = assetName.Replace(".", string.Format("_v{0}.", versionNow));
            string assetPath = System.IO.Path.Combine(AppConfig.Official_Asset_RoomDirectory, versionName);
            if (File.Exists(assetPath))
            {
                File.Delete(assetPath);
            }

            //更新本地方案
            LocalRoomSceneModel.DeleteScene(this.id);

            // A single yield so the method can be run as a coroutine.
            yield return null;
        }

        /// <summary>
        /// Collects the pave schemes whose room_scene_id equals this id; on request failure the
        /// callback gets an empty list, never null.
        /// </summary>
        public void GetPaveSchemeList(System.Action<List<PaveSchemeListItem>> callback)
        {
            if (null == callback)
            {
                return;
            }

            ModelInfo.GetPaveSchemeList((kvp) =>
            {
                List<PaveSchemeListItem> items = new List<PaveSchemeListItem>();
                if (kvp.Key)
                {
                    List<PaveSchemeListItem> list = kvp.Value.list.FindAll((item) =>
                    {
                        return item.room_scene_id.Equals(this.id);
                    });

                    if (null != list)
                    {
                        items.AddRange(list);
                    }

                }

                callback(items);
            }, false);
        }
 
        /// <summary>
        /// Looks up this scene's style and starts its music through AudioManager with true as the
        /// second argument; nothing happens on failure or when no style matches.
        /// </summary>
        public void PlayMusic()
        {
            ModelInfo.GetSceneStyle((kvp) =>
            {
                if (kvp.Key)
                {
                    SceneStyleItem item = kvp.Value.list.Find((source) =>
                    {
                        return source.id.Equals(this.style_type_id);
                    });

                    if (null != item)
                    {
                        item.GetMusic((music) =>
                        {
                            Singleton<AudioManager>.Instance.Play(music, true);
                        });
                    }
                }
            }, false);
        }

        /// <summary>
        /// Increments the use count locally, reports the use through ModelInfo.AnalysisScene with
        /// no callback, and copies the new count into the locally saved record so both stay equal.
        /// </summary>
        public void AddUseCount()
        {
            use_num = (Int32.Parse(use_num) + 1).ToString();

            ModelInfo.AnalysisScene(AppConfig.IsLogined, null ,id);

            //更新本地数据
            RoomSceneListItem item = LocalRoomSceneModel.FindScene(this.id);
            // FindScene may return a separate object from this one, which is why the count is
            // copied across.
            if (null != item)
            {
                item.use_num = this.use_num;
            }
        }


        /// <summary>
        /// 场景打开次数
        /// </summary>
        public int GetOpenTime()
        {
            // Open counts come from client-side records keyed by scene type and id; an unknown
            // scene counts as 0.
            SceneModel model = ClientInfo.FindScene(SceneType.RoomScene, this.id);
            if (null != model)
            {
                return model.OpenTime;
            }

            return 0;
        }

        /// <summary>
        /// 标记为场景打开过一次
        /// </summary>
        public void SetOpenTime()
        {
            // Records an opening with the current UTC time as a timestamp; OpenRoomScene calls
            // this before the bundle is loaded, so failed loads are counted too.
            ClientInfo.AddScene(new SceneModel(SceneType.RoomScene, this.id, DateTimeUtility.ConvertToTimeStamp(DateTime.UtcNow)));
        }


        /// <summary>
        /// Passes the matching style's name; the callback gets null on request failure, but is not
        /// called at all when the request succeeds and no style matches.
        /// </summary>
        public void GetStyleName(System.Action<string> callback)
        {
            if (null == callback)
            {
                return;
            }
            ModelInfo.GetSceneStyle((kvp) =>
            {
                if (kvp.Key)
                {
                    SceneStyleItem item = kvp.Value.list.Find((temp) =>
                    {
                        return temp.id.Equals(this.style_type_id);
                    });

                    if (null != item)
                    {
                        callback(item.name);
                    }
                }
                else
                {
                    callback(null);
                }
            }, false);
        }
        /// <summary>
        /// Same contract as GetStyleName, using room types and room_type_id.
        /// </summary>
        public void GetRoomTypeName(System.Action<string> callback)
        {
            if (null == callback)
            {
                return;
            }
            ModelInfo.GetRoomType((kvp) =>
            {
                if (kvp.Key)
                {
                    RoomSceneTypeItem item = kvp.Value.list.Find((temp) =>
                    {
                        return temp.id.Equals(this.room_type_id);
                    });

                    if (null != item)
                    {
                        callback(item.name);
                    }
                }
                else
                {
                    callback(null);
                }
            }, false);
        }
        /// <summary>
        /// 重置场景
        /// </summary>
        public void ResetRoomScene(System.Action yesOrNo = null)
        {
            // Asks for confirmation before resetting. Confirming removes the saved scheme and
            // thumbnail, clears meshes, undo history and scene info, and resets lighting; yesOrNo
            // runs after either choice, so it cannot tell which button was pressed.
            PopupManager.ShowTitleContentBtns("重置场景", "不忘初心，场景即将还原到最初的样子！", "确认重置", "我再想想",
                () =>
                {
                    //删除方案配置文件
                    string schemePath = AppConfig.User_Data_RoomSceneDirectory + this.id + ".json";
                    string filePath = AppConfig.User_Data_RoomSceneDirectory + this.id + ".jpg";

                    if (File.Exists(schemePath))
                    {
                        File.Delete(schemePath);
                    }

                    if (File.Exists(filePath))
                    {
                        File.Delete(filePath);
                    }

                    // The cache entry is removed so the next thumbnail request falls through to
                    // the server image instead of showing the deleted user thumbnail.
                    if (null != CacheManager.Instance.GetRoomImageList)
                    {
                        string imageName = Path.GetFileNameWithoutExtension(this.small_image_name);
                        int index = CacheManager.Instance.GetRoomImageList.FindIndex((item) =>
                        {
                            return item.Key.Equals(imageName);
                        });

                        if (index >= 0)
                        {
                            CacheManager.Instance.GetRoomImageList.RemoveAt(index);
                        }
                    }

                    // The mesh index counter is reset with the meshes so that newly created meshes
                    // start numbering from 0 again.
                    MeshManager.Instance.DeleteAllMesh();
                    AppConfig.MeshIndex = 0;
                    PavingAreaUtility.Reset();
                    UndoCommandManager.Instance.Clear();
                    RoomSceneInfo.Clean();

                    //地平线亮度
                    ShaderUtility.GlobalLightIntensity = 0.5f;
                    // These reset values differ from InitScene, which sets reflection to 1.
                    ShaderUtility.GlobalReflection = 0.5f;

                    if (null != yesOrNo)
                    {
                        yesOrNo();
                    }
                }, () =>
                {
                    if (null != yesOrNo)
                    {
                        yesOrNo();
                    }
                });
        }

        /// <summary>
        /// 关闭场景
        /// </summary>
        public void CloseRoomScene(System.Action callback, bool curIsNull = true)
        {
            // Mesh data is saved before the scene object is destroyed, so it still reads the live
            // meshes.
            AppConfig.IsNewScene = false;

            //保存网格数据
            MeshManager.Instance.SaveAllMeshInfo();

            // Only the first child of RoomRoot is destroyed; InitScene parents each opened scene
            // there, so at most one scene is expected under it.
            if (AppConfig.RoomRoot.childCount > 0)
            {
                GameObject.Destroy(AppConfig.RoomRoot.GetChild(0).gameObject);
            }

            Resources.UnloadUnusedAssets();
            // Passing false keeps AppConfig.CurrentRoomSceneInstance set.
            if (curIsNull)
            {
                AppConfig.CurrentRoomSceneInstance = null;
            }
            UndoCommandManager.Instance.Clear();

            // The callback runs before audio, hotspots and speech are stopped.
            if (null != callback)
            {
                callback();
            }

            //停止播放房间音乐
            Singleton<AudioManager>.Instance.Stop();

            //清除企业热点
            Singleton<HotspotManager>.Instance.Clear();
            TTSManager.Silence();
        }

        /// <summary>
        /// 关闭场景
        /// </summary>
        public void CloseRoomScene1(System.Action callback)
        {
            // Variant of closing that refreshes the thumbnail cache with RoomSceneInfo.sceneImage
            // but does not save mesh data or clear AppConfig.IsNewScene, and always clears the
            // current instance.
            if (CacheManager.Instance != null && null != CacheManager.Instance.GetRoomImageList && null != RoomSceneInfo.sceneImage)
            {
                string imageName = Path.GetFileNameWithoutExtension(this.small_image_name);
                int index = CacheManager.Instance.GetRoomImageList.FindIndex((item) =>
                {
                    return item.Key.Equals(imageName);
                });

                // The new image replaces an existing entry only; when none is cached, nothing is
                // added.
                if (index >= 0)
                {
                    CacheManager.Instance.GetRoomImageList.RemoveAt(index);
                    CacheManager.Instance.AddImageToRoomImageList(imageName, RoomSceneInfo.sceneImage);
                }
            }

            if (AppConfig.RoomRoot.childCount > 0)
            {
                GameObject.Destroy(AppConfig.RoomRoot.GetChild(0).gameObject);
            }

            Resources.UnloadUnusedAssets();
            AppConfig.CurrentRoomSceneInstance = null;
            UndoCommandManager.Instance.Clear();

            if (null != callback)
            {
                callback();
            }

            //停止播放房间音乐
            Singleton<AudioManager>.Instance.Stop();

            //清除企业热点
            Singleton<HotspotManager>.Instance.Clear();
            TTSManager.Silence();
        }

        /// <summary>
        /// Marks this scene as current and as opened, then loads the bundle, downloading it if
        /// needed. objectback gets the instantiated scene on success and null when the path
        /// request, the load or InitScene fails.
        /// </summary>
        public void OpenRoomScene(System.Action<GameObject> objectback = null)
        {
            // Set before the asynchronous load so other code can see which scene is opening while
            // it loads.
            AppConfig.CurrentRoomSceneInstance = this;

            //标记为打开过一次
            SetOpenTime();

            // Loading uses the same server folder choice and directory as DownloadAsset.
            ModelInfo.GetOfficialResourcePath(kvp =>
            {
                if (!kvp.Key)
                {
                    if (null != objectback)
                    {
                        objectback(null);
                    }
                    return;
                }

                string assetServerPath = AppConfig.CheckVersion() ? kvp.Value.room_asset_2017 : kvp.Value.room_asset;

                AssetUtility.LoadAssetBundleImmediate(AppConfig.Official_Asset_RoomDirectory,
                    assetServerPath,
                    asset_name,
                    version,
                    (obj) =>
                    {
                        // A null result means no local bundle could be provided.
                        if (obj == null)
                        {
                            if (null != objectback)
                            {
                                objectback(null);
                            }

                            // 没有本地资源的话则跳过
                            return;
                        }

                        // 如果打开过程中加载，会有切换过程，需要避免场景叠加
                        if (obj.name != UIManager.curSceneName)
                        {
                            // The load is dropped when the user has moved to another scene
                            // meanwhile; objectback is not called in this case.
                            return;
                        }

                        // instantiate
                        GameObject go = GameObject.Instantiate(obj as GameObject);
                        // On success, the use count and music start only after the receiver has
                        // the scene object.
                        if (this.InitScene(go))
                        {
                            if (null != objectback)
                            {
                                objectback(go);
                            }

                            this.AddUseCount();
                            this.PlayMusic();
                        }
                        else
                        {
                            if (null != objectback)
                            {
                                objectback(null);
                            }
                        }
                    },
                    progress =>
                    {
                        // Progress goes to the shared callback property, the one DownloadAsset
                        // uses.
                        _downloadProgress = progress;

                        if (null != callback)
                        {
                            callback(progress);
                        }

                        _isDownloading = true;
                        // Here completion needs more than 0.99, while DownloadAsset also accepts
                        // exactly 0.99.
                        if (progress > 0.99f)
                        {
                            _isDownloading = false;

                            LocalRoomSceneModel.SaveScene(this);
                        }
                    });
            }, false);
        }

        /// <summary>
        /// Prepares an instantiated scene. The object must contain a child named by code as its
        /// mesh root; false is returned when go or that child is missing. Cameras are set up by one
        /// of two paths, chosen by a "SceneRender" child.
        /// </summary>
        public bool InitScene(GameObject go)
        {
            if (go == null)
            {
                Debug.LogError(this.code + "(Scene) is not found！");
                return false;
            }

            // 关闭音频监听
            AudioListener[] albs = go.GetComponentsInChildren<AudioListener>();
            // Each AudioListener inside the loaded scene is destroyed so it does not add to the
            // application's own listener.
            if (null != albs)
            {
                for (int i = 0; i < albs.Length; i++)
                {
                    GameObject.Destroy(albs[i]);
                }
            }

            // The scene is parented before the mesh lookup, so a failed lookup still leaves it
            // under RoomRoot.
            go.transform.SetParent(AppConfig.RoomRoot);

            // Transform.Find matches a direct child by name, so the mesh root must sit directly
            // under the scene object.
            Transform mesh = go.transform.Find(code);
            if (null == mesh)
            {
                Debug.LogError(this.code + "(Mesh) is not found！！");
                return false;
            }

            AppConfig.RoomSceneMeshRoot = mesh;

            // Scenes that have a "SceneRender" child use the newer layout; the flag is global and
            // CloseRoomScene clears it.
            AppConfig.IsNewScene = go.transform.Find("SceneRender") == null ? false : true;
            if (!AppConfig.IsNewScene)
            {
                _InitRoomModel_Old(go);
            }
            else
            {
                _InitRoomModel_New(go);
            }


			// Only groups with children are processed; each direct child of the mesh root is a
			// group whose name picks the shader and paving controller for its renderers.
			AppConfig.IsAutoRotateCamera = true;
			
			// 场景物体处理
			foreach (Transform trans in mesh)
            {
                #region PC排除 ignore 物体直接拷贝阴影shader
                // The "ignore" group (case-insensitive) keeps its objects as they are except for
                // shaders, which are mapped from legacy names to the application's shaders; its
                // children get no colliders or controllers.
                if (trans.childCount > 0) {
                    if (trans.name.ToLower() == "ignore") {
                        Renderer[] rends = trans.GetComponentsInChildren<Renderer>();
                        if (null != rends) {
                            foreach(var rend in rends) {
                                if (rend.sharedMaterial == null) {
                                    continue;
                                }
                                string shaderName = rend.sharedMaterial.shader.name;
                                switch (shaderName) {
                                    case "Legacy Shaders/Lightmapped/Diffuse":
                                        rend.sharedMaterial.shader = Shader.Find("SYTELOR/Opaque/M");
                                        break;
                                    case "Legacy Shaders/Self-Illumin/Diffuse":
                                        rend.sharedMaterial.shader = Shader.Find("SYTELOR/Self-Illumin/Diffuse");
                                        break;
                                    case "Legacy Shaders/Transparent/Diffuse":
                                        rend.sharedMaterial.shader = Shader.Find("SYTELOR/Transparent/M");
                                        break;
                                    default:
                                        // Unmapped shaders are looked up again by the same name,
                                        // rebinding the material to the shader of that name in the
                                        // running application.
                                        rend.sharedMaterial.shader = Shader.Find (shaderName);
                                        break;
                                }
                            }
                        }
                        continue;
                    }
                    #endregion
                    // Children without a Renderer are skipped; every remaining child gets a
                    // collider if needed, group-specific material setup and a PavingAreaScheme.
                    foreach (Transform temp in trans)
                {
                    if (null == temp.GetComponent<Renderer>())
                    {
                        continue;
                    }

                        // The fallback material gives the calls below an object to work on when
                        // the material is missing.
                        Material mat = temp.GetComponent<Renderer>().sharedMaterial;
                        if (null == mat)
                        {
                            Debug.LogError(string.Format("{0}场景的{1}材质已丢失！", this.name, temp.name));
                            mat = new Material(Shader.Find("Legacy Shaders/Diffuse"));
                        }

                    // A MeshCollider makes the mesh reachable by physics raycasts; existing
                    // colliders are kept.
                    if (null != temp.GetComponent<MeshFilter>() && null == temp.GetComponent<MeshCollider>())
                    {
                        temp.gameObject.AddComponent<MeshCollider>();
                    }

					// These groups are shown through the masked transparent shader with full
					// paving controls, and the group node itself is then deactivated.
					if (trans.name == "DPH" || trans.name == "QBJQ" || trans.name == "TPH")
					{
						// material
						mat.shader = Shader.Find("SYTELOR/Transparent/Image With Mask");

						// renderer
						temp.GetComponent<Renderer>().enabled = true;

						// controller
						temp.gameObject.AddComponent<PavingAreaController>().SupportRST();

						// node
						trans.gameObject.SetActive(false);
					}
					else if (trans.name == "QHP")
					{
						// material
						mat.shader = Shader.Find("SYTELOR/HP");
						// Shifts the mask offset by half in V, e.g. (0, 0.25) becomes (0, 0.75).
						Vector2 offset = ShaderUtility.GetMaskOffset(mat);
						ShaderUtility.SetMaskOffset(mat, new Vector2(offset.x, offset.y + 0.5f));

						// discard
						mat.SetFloat("_HideMainTex", 0.0f);
						// Main and red channels stay visible (0), green and blue are hidden (1).
						mat.SetFloat("_HideRedTex", 0.0f);
						mat.SetFloat("_HideGreenTex", 1.0f);
						mat.SetFloat("_HideBlueTex", 1.0f);

						// gap
						ShaderUtility.SetGapTexture(mat, AppConfig.DefaultGap);
						ShaderUtility.SetGapScale(mat, mat.mainTextureScale);
						ShaderUtility.SetGapOffset(mat, mat.mainTextureOffset);

						// controller
						temp.gameObject.AddComponent<PavingAreaController>().SupportOffsetAndRotation();
					}
					else if (trans.name == "QLMZ")
					{
						// material
						mat.shader = Shader.Find("SYTELOR/Transparent/Image With Mask");

						// renderer
						temp.GetComponent<Renderer>().enabled = true;

						// controller
						temp.gameObject.AddComponent<PavingAreaController>().SupportOffsetAndScale();

					}
					else if (trans.name == "DBDJ" || trans.name == "DBDX")
					{
						// material
						mat.shader = Shader.Find("SYTELOR/YX");
						// "DBDJ" disables repeat in U (1), "DBDX" keeps it (0); "DBDX" also takes
						// the GapYX gap texture instead of the default.
						ShaderUtility.SetFloat(mat, "_UDirectionDisableRepeat", "DBDJ" == trans.name ? 1.0f : 0.0f);

						// gap
						if ("DBDX" == trans.name)
						{
							ShaderUtility.SetGapTexture(mat, AppConfig.GapYX);
						}
						else
						{
							ShaderUtility.SetGapTexture(mat, AppConfig.DefaultGap);
						}
						ShaderUtility.SetGapScale(mat, mat.mainTextureScale);
						ShaderUtility.SetGapOffset(mat, mat.mainTextureOffset);
					}
					else if (trans.name == "QYX")
					{
						// material
						mat.shader = Shader.Find("SYTELOR/YX");

						// gap
						ShaderUtility.SetGapTexture(mat, AppConfig.GapYX);
						ShaderUtility.SetGapScale(mat, mat.mainTextureScale);
						ShaderUtility.SetGapOffset(mat, mat.mainTextureOffset);

						// controller
						temp.gameObject.AddComponent<PavingAreaController>().OnlySupportOffset();

						// node
						bool isDown = temp.name.ToLower().Contains("down");
						// Children whose name contains "down" (case-insensitive) are copied into a
						// "QYXTop" group, all others into "QYXBottom"; the groups are created
						// under the mesh root when missing.
						if (isDown && mat.HasProperty("_Reverse"))
						{
							mat.SetFloat("_Reverse", isDown ? 1.0f : 0.0f);
						}
						if (isDown)
						{
							// Reusing an existing group lets several children collect in one node.
							Transform node = trans.parent.Find("QYXTop");
							if (null == node)
							{
								node = new GameObject("QYXTop").transform;
								node.SetParent(trans.parent);
							}
							Transform clone = Transform.Instantiate(temp);
							clone.SetParent(node);
							// The clone's name keeps the third underscore-separated part of the
							// source name, e.g. "a_down_3" becomes "QYXTop_3"; names with fewer
							// than three parts make the index throw.
							clone.name = string.Format("QYXTop_{0}", temp.name.Split('_')[2]);

							// Each group node's pose is set to that of the QYX group.
							node.position = trans.position;
							node.rotation = trans.rotation;
						}
						else
						{
							Transform node = trans.parent.Find("QYXBottom");
							if (null == node)
							{
								node = new GameObject("QYXBottom").transform;
								node.SetParent(trans.parent);
							}
							Transform clone = Transform.Instantiate(temp);
							clone.SetParent(node);
							clone.name = string.Format("QYXBottom_{0}", temp.name.Split('_')[2]);

							node.position = trans.position;
							node.rotation = trans.rotation;
						}
					}
					else if (trans.name == "QYXTop")
					{
						// material
						mat.shader = Shader.Find("SYTELOR/YX");

						// gap
						ShaderUtility.SetGapTexture(mat, AppConfig.GapYX);
						ShaderUtility.SetGapScale(mat, mat.mainTextureScale);
						ShaderUtility.SetGapOffset(mat, mat.mainTextureOffset);

						// controller
						temp.gameObject.AddComponent<PavingAreaController>().OnlySupportOffset();

						// Top clones are reversed (1), bottom clones are not (0); the property is
						// set only when the shader has it.
						if (mat.HasProperty("_Reverse"))
						{
							mat.SetFloat("_Reverse", 1.0f);
						}
					}
					else if (trans.name == "QYXBottom")
					{
						// material
						mat.shader = Shader.Find("SYTELOR/YX");

						// gap
						ShaderUtility.SetGapTexture(mat, AppConfig.GapYX);
						ShaderUtility.SetGapScale(mat, mat.mainTextureScale);
						ShaderUtility.SetGapOffset(mat, mat.mainTextureOffset);

						// controller
						temp.gameObject.AddComponent<PavingAreaController>().OnlySupportOffset();

						if (mat.HasProperty("_Reverse"))
						{
							mat.SetFloat("_Reverse", 0.0f);
						}
					}
					else if (trans.name == "LDD")
					{
						// These groups get shader changes only: no gap texture and no paving
						// controller.
						mat.shader = Shader.Find("SYTELOR/Transparent/Image With Mask");
					}
					else if (trans.name == "MTLM" || trans.name == "MFM")
					{
						mat.shader = Shader.Find("SYTELOR/Transparent/Image");
					}
					else
					{
						// Any other group name is treated as an opaque paved surface with the
						// default gap and full paving controls.
						mat.shader = Shader.Find("SYTELOR/Opaque/M");

						//材质存储
						ShaderUtility.SetGapTexture(mat, AppConfig.DefaultGap);
						ShaderUtility.SetGapScale(mat, mat.mainTextureScale);
						ShaderUtility.SetGapOffset(mat, mat.mainTextureOffset);

						//铺贴控制器
						temp.gameObject.AddComponent<PavingAreaController>().SupportRST();
					}

					//铺贴方案
					temp.gameObject.AddComponent<PavingAreaScheme>();
				}
            }

            }
		{
			// The QYX group is removed after its children were copied into the top and bottom
			// groups; GameObject.Destroy takes effect at the end of the frame.
			Transform node = mesh.Find("QYX");
			if (null != node)
			{
				GameObject.Destroy(node.gameObject);
			}
		}

		//地平线亮度
		ShaderUtility.GlobalLightIntensity = 0.5f;
		// Note that ResetRoomScene sets reflection to 0.5, not 1.
		ShaderUtility.GlobalReflection = 1f;

		// A locally saved scheme wins; otherwise logged-in users get the server's scheme for this
		// room, and guests see the scene as built.
		if (RoomSceneInfo.IsExists())
		{
			RoomSceneInfo.RestoreSchemeInfo();
		}
		else if (AppConfig.IsLogined)
		{//已经登录，需要联网下载最新的方案配置，否则就不要，直接显示原图
			// When the request fails or the list is null, nothing is restored.
			ModelInfo.GetPaveSchemeList(kvp =>
			{
				if (kvp.Key &&
					null != kvp.Value.list)
				{
					PaveSchemeListItem pavescheme = kvp.Value.list.Find((item) =>
					{
						return item.room_scene_id.Equals(this.id);
					});
					if (null != pavescheme)
					{
						pavescheme.GetPaveSchemeInfoFromFile();
					}
					else
					{
						RoomSceneInfo.RestoreSchemeInfo();
					}
				}
			}, false);
		}

		// Returns true before the scheme request completes, so success means only that the scene
		// is set up.
		return true;
        }

        /// <summary>
        /// Older-layout setup: applies the scene's RenderSetting, then corrects tag, layers, clear
        /// flags and depth on each of the main, "360" and "Light" cameras, logging a warning for
        /// each corrected value.
        /// </summary>
        void _InitRoomModel_Old(GameObject go)
        {
            _InitRenderSetting(go);

            // 透明material.shader渲染队列修改
            UITexture[] uiTexs = go.transform.GetComponentsInChildren<UITexture>();
            if (null != uiTexs)
            {
                foreach (var item in uiTexs)
                {
                    item.shader = Shader.Find("SYTELOR/Transparent/Unlit Colored");
                }
            }

            // 摄像机
            Transform mainCameraTransform = go.transform.Find("Main Camera");
            // Falls back to Camera.main when the scene has no "Main Camera" child.
            Camera mainCamera = (mainCameraTransform == null ? Camera.main : mainCameraTransform.GetComponent<Camera>());
            if (null != mainCameraTransform && false == mainCameraTransform.CompareTag("MainCamera"))
            {
                mainCameraTransform.tag = "MainCamera";
                Debug.LogWarning(this.name + " 场景中Main Camera对象的Tag设置不正确，应为MainCamera！");
            }
            // The mask is the union of the Default and Mesh layer bits; with Default at layer 0
            // and Mesh at 8, it equals 1 | 256 = 257.
            if (mainCamera.cullingMask != ((1 << LayerMask.NameToLayer("Default")) | (1 << LayerMask.NameToLayer("Mesh"))))
            {
                mainCamera.cullingMask = ((1 << LayerMask.NameToLayer("Default")) | (1 << LayerMask.NameToLayer("Mesh")));
                Debug.LogWarning(this.name + " 场景中Main Camera对象的相机渲染层设置不正确，应为Default！");
            }
            if (mainCamera.clearFlags != CameraClearFlags.SolidColor)
            {
                mainCamera.clearFlags = CameraClearFlags.SolidColor;
                Debug.LogWarning(this.name + " 场景中Main Camera对象的Clear Flags设置不正确，应为SolidColor！");
            }
            // Depths -1, 0 and 1 make the main, 360 and light cameras render in that order, since
            // higher depths render later.
            if (mainCamera.depth != -1)
            {
                mainCamera.depth = -1;
                Debug.LogWarning(this.name + " 场景中Main Camera对象的相机深度depth设置不正确，应为-1！");
            }
            // Recorded after the corrections, as local values relative to the camera's parent.
            _mainCameraOrignalPosition = mainCamera.transform.localPosition;
            _mainCameraOrignalRotation = mainCamera.transform.localEulerAngles;
            _mainCameraOrignalFOV = mainCamera.fieldOfView;

            // The stereo steps below sit inside this block, so a scene without a "360 Camera" gets
            // no stereo cameras.
            Transform _360CameraTransform = go.transform.Find("360 Camera");
            if (null != _360CameraTransform)
            {
                Camera _360Camera = _360CameraTransform.GetComponent<Camera>();
                if (false == _360CameraTransform.CompareTag("Untagged"))
                {
                    _360CameraTransform.tag = "Untagged";
                    Debug.LogWarning(this.name + " 场景中360 Camera对象的Tag设置不正确，应为Untagged！");
                }
                if (_360Camera.depth != 0)
                {
                    _360Camera.depth = 0;
                    Debug.LogWarning(this.name + " 场景中360 Camera对象的相机深度depth设置不正确，应为0！");
                }
                if (_360Camera.cullingMask != (1 << LayerMask.NameToLayer("360 Background")))
                {
                    _360Camera.cullingMask = (1 << LayerMask.NameToLayer("360 Background"));
                    Debug.LogWarning(this.name + " 场景中360 Camera对象的相机渲染层设置不正确，应为360 Background！");
                }

                // The light camera is optional; when it is missing only its StereoCamera step is
                // skipped.
                Transform lightCameraTransform = go.transform.Find("Light Camera");
                if (null != lightCameraTransform)
                {
                    Camera lightCamera = lightCameraTransform.GetComponent<Camera>();
                    if (false == lightCameraTransform.CompareTag("Untagged"))
                    {
                        lightCameraTransform.tag = "Untagged";
                        Debug.LogWarning(this.name + " 场景中Light Camera对象的Tag设置不正确，应为Untagged！");
                    }
                    if (lightCamera.cullingMask != (1 << LayerMask.NameToLayer("Light")))
                    {
                        lightCamera.cullingMask = (1 << LayerMask.NameToLayer("Light"));
                        Debug.LogWarning(this.name + " 场景中Light Camera对象的相机渲染层设置不正确，应为Light！");
                    }
                    if (lightCamera.clearFlags != CameraClearFlags.Depth)
                    {
                        lightCamera.clearFlags = CameraClearFlags.Depth;
                        Debug.LogWarning(this.name + " 场景中Light Camera对象的Clear Flags设置不正确，应为Depth Only！");
                    }
                    if (lightCamera.depth != 1)
                    {
                        lightCamera.depth = 1;
                        Debug.LogWarning(this.name + " 场景中Light Camera对象的相机深度depth设置不正确，应为1！");
                    }

                }

                    //立面，VR去掉了。
                    if (this.code.ToLower().Contains("wailimian"))
                {
                    // Codes containing "wailimian" get no stereo cameras; IsSupportVR and
                    // IsSupportPanoShare apply the same test.
                    return;
                }

                // Stereo is skipped on a narrow screen unless it is in portrait orientation.
                if (!ResolutionUtility.IsWideScreen && Screen.orientation != ScreenOrientation.Portrait)
                {
                    return;
                }

                if(!Application.isMobilePlatform && !Application.isEditor)
                {
                    return;
                }

                // Stereo components are added only on mobile platforms or in the editor.
                UnityEngine.Camera.main.gameObject.AddComponent<com.sytelor.StereoCamera>();
                _360CameraTransform.gameObject.AddComponent<com.sytelor.StereoCamera>();
                if (lightCameraTransform != null)
                {
                    lightCameraTransform.gameObject.AddComponent<com.sytelor.StereoCamera>();
                }

            }
        }
         
        /// <summary>
        /// Newer-layout setup: cameras live under "SceneRender", the main camera uses depth 0, and
        /// no RenderSetting is applied. Furniture groups are switched, then a single
        /// StereoCameraNew is added under the same conditions as the older path.
        /// </summary>
        void _InitRoomModel_New(GameObject go)
        {
            Debug.Log("2222222222222222222222");
            Transform renderTransform = go.transform.Find("SceneRender");


            // 摄像机
            Transform mainCameraTransform = renderTransform.Find("Main Camera");
            Camera mainCamera = (mainCameraTransform == null ? Camera.main : mainCameraTransform.GetComponent<Camera>());
            if (null != mainCameraTransform && false == mainCameraTransform.CompareTag("MainCamera"))
            {
                mainCameraTransform.tag = "MainCamera";
                Debug.LogWarning(this.name + " 场景中Main Camera对象的Tag设置不正确，应为MainCamera！");
            }
            if (mainCamera.cullingMask != ((1 << LayerMask.NameToLayer("Default")) | (1 << LayerMask.NameToLayer("Mesh"))))
            {
                mainCamera.cullingMask = ((1 << LayerMask.NameToLayer("Default")) | (1 << LayerMask.NameToLayer("Mesh")));
                Debug.LogWarning(this.name + " 场景中Main Camera对象的相机渲染层设置不正确，应为Default！");
            }
            if (mainCamera.clearFlags != CameraClearFlags.SolidColor)
            {
                mainCamera.clearFlags = CameraClearFlags.SolidColor;
                Debug.LogWarning(this.name + " 场景中Main Camera对象的Clear Flags设置不正确，应为SolidColor！");
            }
            // Depth 0 here, against -1 in the older layout, since this layout has no separate
            // background camera beneath the main one.
            if (mainCamera.depth != 0)
            {
                mainCamera.depth = 0;
                Debug.LogWarning(this.name + " 场景中Main Camera对象的相机深度depth设置不正确，应为0！");
            }
            _mainCameraOrignalPosition = mainCamera.transform.localPosition;
            _mainCameraOrignalRotation = mainCamera.transform.localEulerAngles;
            _mainCameraOrignalFOV = mainCamera.fieldOfView;


            // The lightmap camera is looked up under the main camera in use, which is Camera.main
            // when the scene has no "Main Camera" child.
            Transform lightnCameraTransform = mainCamera.transform.Find("Lightmap Camera");
            if (null != lightnCameraTransform)
            {
                Camera lightnCamera = lightnCameraTransform.GetComponent<Camera>();
                if (false == lightnCameraTransform.CompareTag("Untagged"))
                {
                    lightnCameraTransform.tag = "Untagged";
                    Debug.LogWarning(this.name + " 场景中360 Camera对象的Tag设置不正确，应为Untagged！");
                }
                if (lightnCamera.depth != 1)
                {
                    lightnCamera.depth = 1;
                    Debug.LogWarning(this.name + " 场景中360 Camera对象的相机深度depth设置不正确，应为1！");
                }
                if (lightnCamera.cullingMask != (1 << LayerMask.NameToLayer("360 Background")))
                {
                    lightnCamera.cullingMask = (1 << LayerMask.NameToLayer("360 Background"));
                    Debug.LogWarning(this.name + " 场景中360 Camera对象的相机渲染层设置不正确，应为360 Background！");
                }
            }
            // Exactly one of the two groups is active, chosen by the saved IsNoFurniture flag;
            // both children must exist under "SceneRender".
            Transform boxTransform = renderTransform.Find("Box Group");
            Transform noFurnishingTransform = renderTransform.Find("No Furniture Group");
            bool isNo = RoomSceneInfo.Read().IsNoFurniture;
            boxTransform.gameObject.SetActive(!isNo);
            noFurnishingTransform.gameObject.SetActive(isNo);


            //立面，VR去掉了。
            if (this.code.ToLower().Contains("wailimian"))
            {
                return;
            }

            if (!ResolutionUtility.IsWideScreen && Screen.orientation != ScreenOrientation.Portrait)
            {
                return;
            }

            if (!Application.isMobilePlatform && !Application.isEditor)
            {
                return;
            }

            // Only the main camera gets a stereo component in this layout.
            UnityEngine.Camera.main.gameObject.AddComponent<com.sytelor.StereoCameraNew>();

        }

        /// <summary>
        /// Copies a scene's RenderSetting component into Unity's global RenderSettings; without the
        /// component, the previous global values stay in effect.
        /// </summary>
        void _InitRenderSetting(GameObject go)
        {
            RenderSetting setting = go.GetComponent<RenderSetting>();
            if (null == setting)
            {
                return;
            }

            RenderSettings.ambientEquatorColor = setting.AmbientEquatorColor;
            RenderSettings.ambientGroundColor = setting.AmbientGroundColor;
            RenderSettings.ambientIntensity = setting.AmbientIntensity;
            RenderSettings.ambientLight = setting.AmbientLight;
            // Ambient mode is always Flat, whatever the component holds.
            RenderSettings.ambientMode = UnityEngine.Rendering.AmbientMode.Flat;
            RenderSettings.ambientProbe = setting.AmbientProbe;
            RenderSettings.ambientSkyColor = setting.AmbientSkyColor;
            RenderSettings.customReflection = setting.CustomReflection;
            RenderSettings.defaultReflectionMode = setting.DefaultReflectionMode;
            RenderSettings.defaultReflectionResolution = setting.DefaultReflectionResolution;
            RenderSettings.flareFadeSpeed = setting.FlareFadeSpeed;
            RenderSettings.flareStrength = setting.FlareStrength;
            RenderSettings.fog = setting.Fog;
            RenderSettings.fogColor = setting.FogColor;
            RenderSettings.fogDensity = setting.FogDensity;
            RenderSettings.fogEndDistance = setting.FogEndDistance;
            RenderSettings.fogMode = setting.FogMode;
            RenderSettings.fogStartDistance = setting.FogStartDistance;
            RenderSettings.haloStrength = setting.HaloStrength;
            RenderSettings.reflectionBounces = setting.ReflectionBounces;
            RenderSettings.reflectionIntensity = setting.ReflectionIntensity;
        }

        /// <summary>
        /// Progress from the latest download or open; 0 until one reports.
        /// </summary>
        public float GetDownloadProgress()
        {
            return _downloadProgress;
        }

		/// <summary>
		/// True while progress reports are arriving and below the completion threshold.
		/// </summary>
		public bool IsDownloading()
		{
			return _isDownloading;
		}

        /// <summary>
        /// Values captured during InitScene; they stay at their defaults until a scene has been
        /// initialized.
        /// </summary>
        public Vector3 GetMainCameraOrignalPosition()
        {
            return _mainCameraOrignalPosition;
        }

        public Vector3 GetMainCameraOrignalRotation()
        {
            return _mainCameraOrignalRotation;
        }

        public float GetMainCameraOrignalFOV()
        {
            return _mainCameraOrignalFOV;
        }

        /// <summary>
        /// VR needs a gyroscope, a wide screen and a scene whose code does not contain "wailimian";
        /// all three must hold.
        /// </summary>
        public bool IsSupportVR()
        {
            // 陀螺仪
            if (false == SystemInfo.supportsGyroscope)
            {
                return false;
            }

            // 竖版不支持
            if (false == ResolutionUtility.IsWideScreen)
            {
                return false;
            }

            // 立面不支持
            if (this.code.ToLower().Contains("wailimian"))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Panorama sharing is refused only for "wailimian" scenes.
        /// </summary>
        public bool IsSupportPanoShare()
        {
            // 立面不支持
            if (this.code.ToLower().Contains("wailimian"))
            {
                return false;
            }
            return true;
        }
    }
		#endregion Lua Function
}
