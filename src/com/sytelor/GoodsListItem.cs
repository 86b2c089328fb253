/*
 * Holds one product record from the goods list and loads its catalog names, images and related
 * state through asynchronous callbacks. Image file names come from min_image_name, big_image_name
 * or image_name, and the 128 and 1024 variants insert a suffix before ".jpg". GetPicture picks a
 * local directory by TextureUploadPathType and asks GetResourcePath for the remote URL, then
 * AssetUtility loads the texture. The 128, 256 and 1024 getters first check lists kept by the
 * CacheManager singleton, keyed by file name without extension, and add to them after loading.
 * Other members check the order car, favourites and case images, and keep a shelf index used to
 * pick a cull-picture entry.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.IO.Compression;
using UnityEngine;


namespace com.sytelor
{
	public class GoodsListItem : ItemModel
	{
		public string id;
		/// <summary>
		/// 商品名称
		/// </summary>
		public string name;
		public string category_id;
		public string price;
		/// <summary>
		/// 尺寸
		/// </summary>
		public string size;
		/// <summary>
		/// 尺寸，水平
		/// </summary>
		public string horizontal;
		/// <summary>
		/// 尺寸，垂直
		/// </summary>
		public string vertical;
		public string goods_use;
		public string min_image_name;
		public string big_image_name;
		public string image_name;
		public string web_url;
		public string description;

		/// <summary>
		/// 是否是用户本地上传的产品
		/// </summary>
		public bool isLocal;

		/// <summary>
		/// Callback stored by SetAction_Get256 and used by the parameterless GetPicture_256; while
		/// it is null that overload returns without loading anything.
		/// </summary>
		private Action<Texture2D> _actionGet256;

		/// <summary>
		/// Looks up category_id in the user or official category list, chosen by isUser, and passes
		/// the matching category's name to callback. A failed fetch passes null, and when no
		/// category matches the callback is not called.
		/// </summary>
		public void GetGoodsTypeName(bool isUser,Action<string> callback)
		{
			ModelInfo.GetGoodsCategory (isUser,delegate(KeyValuePair<bool,GoodsCategoryResponseModel> kvp) {
				if (kvp.Key) {
					GoodsCategoryItem item = kvp.Value.list.Find (delegate(GoodsCategoryItem item_) {
						return item_.id.Equals (category_id);
					});

					if (item != null && callback != null) {
						callback.Invoke (item.name);
					}
				} else {
					if(callback != null) callback.Invoke(null);
				}
			},false);
		}

		/// <summary>
		/// Resolves goods_use against the product type list. The callback receives the matching
		/// type's name, or null when the fetch fails or no id matches.
		/// </summary>
		public void GetGoodsUseName(Action<string> callback)
		{
			if (callback == null)
				return;

			ModelInfo.GetProductTypeList (delegate(KeyValuePair<bool,ProductTypeResponseModel> kvp) {
				if(kvp.Key)
				{
					ProductTypeItem item = kvp.Value.list.Find (delegate(ProductTypeItem item_) {
						return item_.id.Equals(goods_use);
					});

					if(item != null)
					{
						callback.Invoke(item.name);
					}
					else
					{
						callback.Invoke(null);
					}
				}
				else
				{
					callback.Invoke(null);
				}
			},false);
		}

		/// <summary>
		/// Replaces any earlier callback, so later GetPicture_256() calls report to the most recent
		/// one.
		/// </summary>
		public void SetAction_Get256(Action<Texture2D> get256)
		{
			_actionGet256 = get256;
		}

		/// <summary>
		/// This overload reports to the callback stored by SetAction_Get256, so that setter must
		/// run first or the call does nothing.
		/// </summary>
		public void GetPicture_256()
		{
			if (_actionGet256 == null)
				return;
			
			// The cache key is the file name without extension, e.g. "sofa_min.jpg" gives
			// "sofa_min".
			string imageName = Path.GetFileNameWithoutExtension (min_image_name);

			// A cache hit answers at once and skips the download.
			if(Singleton<CacheManager>.Instance.GetGoodsImageList.Exists(delegate(KeyValuePair<string , Texture2D> item) {
				return item.Key.Equals(imageName);
			}))
			{
				Texture2D image = Singleton<CacheManager>.Instance.GetGoodsImageList.Find(delegate(KeyValuePair<string , Texture2D> item) {
					return item.Key.Equals(imageName);
				}).Value;

				if(_actionGet256 != null)
				{
					_actionGet256.Invoke(image);
				}
				return;
			}

			GetPicture(min_image_name,delegate(Texture2D tex2D) {

				// The downloaded texture goes through TextureUtility.Setting with Repeat wrap
				// before it is cached, so later cache hits return the processed copy.
				Texture2D texture2D = TextureUtility.Setting(tex2D,false,TextureWrapMode.Repeat);

				Singleton<CacheManager>.Instance.AddImageToGoodsImageList(imageName,texture2D);
				
				if(_actionGet256 != null)
				{
					// The texture is read back from the cache list by the same key, so the caller
					// gets whatever entry the list now holds for imageName.
					_actionGet256.Invoke(Singleton<CacheManager>.Instance.GetGoodsImageList.Find(delegate(KeyValuePair<string , Texture2D> kvp) {
							return kvp.Key == imageName;
						}).Value);
				}
			},TextureUploadPathType.normal);
		}

		/// <summary>
		/// 获取256图片
		/// </summary>
		/// <param name="callback">Callback.</param>
		public virtual void GetPicture_256(Action<Texture2D> callback)
		{
			if(callback == null)
				return;

			// Uses the same cache key and cache-then-download steps as the parameterless overload,
			// but reports to the given callback.
			string imageName = Path.GetFileNameWithoutExtension (min_image_name);

			if(Singleton<CacheManager>.Instance.GetGoodsImageList.Exists(delegate(KeyValuePair<string , Texture2D> item) {
				return item.Key.Equals(imageName);
			}))
			{
				Texture2D image = Singleton<CacheManager>.Instance.GetGoodsImageList.Find(delegate(KeyValuePair<string , Texture2D> item) {
					return item.Key.Equals(imageName);
				}).Value;
				
				callback.Invoke(image);
				return;
			}

			GetPicture(min_image_name,delegate(Texture2D tex2D) {

				Texture2D texture2D = TextureUtility.Setting(tex2D,false,TextureWrapMode.Repeat);

				Singleton<CacheManager>.Instance.AddImageToGoodsImageList(imageName,texture2D);

				callback.Invoke(Singleton<CacheManager>.Instance.GetGoodsImageList.Find(delegate(KeyValuePair<string , Texture2D> kvp) {
					return kvp.Key == imageName;
				}).Value);

			},TextureUploadPathType.normal);
		}

		/// <summary>
		/// 获取512图片
		/// </summary>
		/// <param name="callback"></param>
		public virtual void GetPicture_512(Action<Texture2D> callback)
		{
			if(callback == null)
				return;
			
			// The 512 image comes from big_image_name and is processed with Repeat wrap, but it is
			// not added to any CacheManager list.
			GetPicture(big_image_name,delegate(Texture2D tex2D) {

				Texture2D texture2D = TextureUtility.Setting(tex2D,false,TextureWrapMode.Repeat);
				
				callback.Invoke(texture2D);

			},TextureUploadPathType.normal);
		}
		
		/// <summary>
		/// 获取原始大小图片
		/// </summary>
		/// <param name="callback"></param>
		public virtual void GetPicture_Original(Action<Texture2D> callback)
		{
			if(callback == null)
				return;

			// The original image is passed through without processing and is not cached.
			GetPicture(image_name,delegate(Texture2D tex2D) {

				callback.Invoke(tex2D);
				
			},TextureUploadPathType.normal);
		}
		
		/// <summary>
		/// 获取128图片
		/// </summary>
		/// <param name="callback">Callback.</param>
		public virtual void GetPicture_128(Action<Texture2D> callback)
		{
			if(callback == null)
				return;

			// The 128 name is derived by inserting a suffix, e.g. "a.jpg" becomes "a_128.jpg"; a
			// name without ".jpg" is left unchanged and so refers to the original file.
			string pictureName_128 = image_name.Replace (".jpg", "_128.jpg");

			// The key "a_128" keeps this size apart from the 256 entries in the same goods image
			// list.
			string imageName = Path.GetFileNameWithoutExtension (pictureName_128);

			if(Singleton<CacheManager>.Instance.GetGoodsImageList.Exists(delegate(KeyValuePair<string , Texture2D> item) {
				return item.Key.Equals(imageName);
			}))
			{
				Texture2D image = Singleton<CacheManager>.Instance.GetGoodsImageList.Find(delegate(KeyValuePair<string , Texture2D> item) {
					return item.Key.Equals(imageName);
				}).Value;
				
				callback.Invoke(image);
				return;
			}

			GetPicture(pictureName_128,delegate(Texture2D tex2D) {

				Texture2D texture2D = TextureUtility.Setting(tex2D,false,TextureWrapMode.Repeat);

				Singleton<CacheManager>.Instance.AddImageToGoodsImageList(imageName,texture2D);

				callback.Invoke(Singleton<CacheManager>.Instance.GetGoodsImageList.Find(delegate(KeyValuePair<string , Texture2D> kvp) {
					return kvp.Key == imageName;
				}).Value);
				
			},TextureUploadPathType.normal);
		}

		/// <summary>
		/// Shelf index read by GetCurrentInfo and changed only through SetCurrentIndex.
		/// </summary>
		private int CurrentIndex = 0;
		/// <summary>
		/// Memo for GetOriImage: the first non-null original or 1024 texture is kept and returned
		/// on later calls.
		/// </summary>
		private Texture2D OriImage;

		/// <summary>
		/// 获取1024图片
		/// </summary>
		/// <param name="callback"></param>
		/// <param name="index">0 表示正常图片，其余表示剔除图片</param>
		public virtual void GetPicture_1024(Action<Texture2D> callback,int index = 0)
		{
			if(callback == null)
				return;

			// A non-zero index loads a cull picture instead. When that texture is null, the
			// callback is not called.
			if(index != 0)
			{
				GetOtherTexture(delegate(Texture2D tex2D) {

					if(tex2D != null)
					{
						callback.Invoke(tex2D);
					}

				},index,TextureUploadPathType.cullpicture);
			}
			else
			{
				// For example, "a.jpg" gives "a_1024.jpg".
				string pictureName_1024 = image_name.Replace (".jpg", "_1024.jpg");
				
				// The big-image cache key is the original's name without extension, "a" rather
				// than "a_1024", and the fallback branch below stores under the same key.
				string imageName = Path.GetFileNameWithoutExtension (image_name);
				
				if(Singleton<CacheManager>.Instance.GetGoodsBigImageList.Exists(delegate(KeyValuePair<string , Texture2D> item) {
					return item.Key.Equals(imageName);
				}))
				{
					Texture2D image = Singleton<CacheManager>.Instance.GetGoodsBigImageList.Find(delegate(KeyValuePair<string , Texture2D> item) {
						return item.Key.Equals(imageName);
					}).Value;
					
					callback.Invoke(image);
					return;
				}
				
				GetPicture(pictureName_1024,delegate(Texture2D tex2D) {

					// A missing 1024 file falls back to the original image. That image is
					// processed with the same Clamp settings and cached under the same key.
					if(tex2D == null)
					{
						GetPicture_Original(delegate(Texture2D oriImage) {

							string oriName = Path.GetFileNameWithoutExtension (image_name);

							Singleton<CacheManager>.Instance.AddImageToGoodsBigImageList(oriName,TextureUtility.Setting(oriImage,true,TextureWrapMode.Clamp));

							callback.Invoke(Singleton<CacheManager>.Instance.GetGoodsBigImageList.Find(delegate(KeyValuePair<string , Texture2D> kvp) {
								return kvp.Key == oriName;
							}).Value);
						});
					}
					else
					{
						// Big images use Setting with true and Clamp wrap, unlike the Repeat
						// setting used for the smaller thumbnails.
						Texture2D texture2D = TextureUtility.Setting(tex2D,true,TextureWrapMode.Clamp);

						Singleton<CacheManager>.Instance.AddImageToGoodsBigImageList(imageName,texture2D);
						
						callback.Invoke(texture2D);
					}
					
				},TextureUploadPathType.normal);
			}
		}


		/// <summary>
		/// Picks the local directory from type: the local upload folder, the per-product cull
		/// folder id + "/", or the product directory chosen by login state. The remote URL is
		/// always requested from GetResourcePath in normal mode, and LoadImageImmediate receives
		/// both values.
		/// </summary>
		public virtual void GetPicture(string pictureName,Action<Texture2D> callback, TextureUploadPathType type = TextureUploadPathType.normal)
		{
			string path = string.Empty; 
			switch(type)
			{
			case TextureUploadPathType.uploadpicture:
				path = _GetImagePath();
				break;
			case TextureUploadPathType.cullpicture:
				path = AppConfig.User_GoodsCullDirectory + id + "/";
				break;
			case TextureUploadPathType.normal:
			default:
				// Logged-in users use the user product directory and guests use the official one.
				// The local, cache-check and download helpers below make the same choice.
				path = AppConfig.IsLogined ? 
					AppConfig.User_ProductDirectory : AppConfig.Official_Image_ProductDirectory;
				break;
			}

			GetResourcePath(pictureName,delegate(string url) {
				
				AssetUtility.LoadImageImmediate(path,url,callback);
				
			},TextureUploadPathType.normal);
		}

		/// <summary>
		/// 获取本地1024图片
		/// </summary>
		/// <param name="callback"></param>
		public virtual void GetLocalPicture(Action<Texture2D> callback)
		{
			// Loads big_image_name straight from the local product directory that matches the
			// login state, without requesting a URL.
			string path = string.Empty; 

			path = AppConfig.IsLogined ? 
				AppConfig.User_ProductDirectory : AppConfig.Official_Image_ProductDirectory;

			AssetUtility.LoadLocalImage(path,big_image_name,callback);
		}

		/// <summary>
		/// Reports at once whether big_image_name exists under the directory chosen by login state.
		/// The callback is invoked directly, so it must not be null.
		/// </summary>
		public virtual void IfCached(Action<bool> callback)
		{
			string path = AppConfig.IsLogined ? 
				AppConfig.User_ProductDirectory : AppConfig.Official_Image_ProductDirectory;
			string fullFileName = Path.Combine(path, big_image_name);

			callback(FileUtility.IsCached(fullFileName));
		}

		public void DownloadPicture_256(Action callback)
		{
			DownloadPicture(min_image_name,callback);
		}

		public void DownloadPicture_512(Action callback)
		{
			DownloadPicture(big_image_name,callback);
		}

		public void DownloadPicture_Original(Action callback)
		{
			DownloadPicture(image_name,callback);
		}

		/// <summary>
		/// Passes on the remote URL of the original image without downloading it.
		/// </summary>
		public void GetOriginalURL(Action<string> callback)
		{
			if(callback == null)
				return;

			GetResourcePath(image_name,callback);
		}

		/// <summary>
		/// Uses the same suffix rule as GetPicture_128, so downloading and displaying refer to the
		/// same file name.
		/// </summary>
		public void DownloadPicture_128(Action callback)
		{
			string pictureName_128 = image_name.Replace (".jpg", "_128.jpg");

			DownloadPicture(pictureName_128,callback);
		}

		public void DownloadPicture_1024(Action callback)
		{
			string pictureName_1024 = image_name.Replace (".jpg", "_1024.jpg");
			
			DownloadPicture(pictureName_1024, callback);
		}

		/// <summary>
		/// Downloads pictureName into the product directory unless FileUtility reports it already
		/// cached. In the download case, callback runs after the image load completes.
		/// </summary>
		public void DownloadPicture(string pictureName, Action callback)
		{
			string path = AppConfig.IsLogined ? 
				AppConfig.User_ProductDirectory : AppConfig.Official_Image_ProductDirectory;
			
			if(FileUtility.IsCached(path, pictureName, null))
			{
				if(callback != null)
				{
					callback();
				}
			}
			else
			{
				GetResourcePath(pictureName,delegate(string url) {
					
					AssetUtility.LoadImage(path,url,delegate(Texture2D tex2D) {
						
						callback();
						
					});
					
				},TextureUploadPathType.normal);
			}
		}

		/// <summary>
		/// Builds a location for pictureName. uploadpicture gives a file URL from the local upload
		/// folder plus image_name, cullpicture gives a path under the user cull directory, and
		/// normal joins the name to product_image_dir fetched from ModelInfo.
		/// </summary>
		public virtual void GetResourcePath(string pictureName, Action<string> callback, TextureUploadPathType type = TextureUploadPathType.normal)
		{
			string path = string.Empty; 
			switch(type)
			{
			case TextureUploadPathType.uploadpicture:
				callback(_GetImagePath() + image_name);
				break;
			case TextureUploadPathType.cullpicture:
				path = AppConfig.User_GoodsCullDirectory + pictureName;
				// Backslashes are turned into forward slashes so the result can be used as a URL.
				path = path.Replace("\\","/");
				callback(path);
				break;
			case TextureUploadPathType.normal:
			default:
				if(callback != null)
				{
					// In normal mode the callback runs only when the resource-path request
					// succeeds; a failed request produces no callback.
					ModelInfo.GetUserResourcePath(AppConfig.IsLogined,delegate(KeyValuePair<bool,UserResourceResponseModel> kvp) {
						if(kvp.Key)
						{
							path = Path.Combine(kvp.Value.product_image_dir,pictureName);
							path = path.Replace("\\","/");
							callback(path);
						}
					},false);
				}
				break;
			}
		}

		private string _GetImagePath()
		{
			string path = _ImagePath();
			
			if(Application.platform == RuntimePlatform.WindowsPlayer ||
			   Application.platform == RuntimePlatform.OSXPlayer || Application.isEditor)
			{
				if(!path.StartsWith("file:///")) {
					path = "file:///" + path;
				}
			}
			else if(Application.isMobilePlatform)
			{
				if(!path.StartsWith("file://")) {
					path = "file://" + path;
				}
			}	
			
			return path;
		}
		
		/// <summary>
		/// Builds persistentDataPath plus User/LocalProduct/. On Windows, the company and product
		/// name segments are replaced with fixed names, and a directory that does not exist yields
		/// an empty string.
		/// </summary>
		private string _ImagePath()
		{
			string path = Application.persistentDataPath + "/";       
			
			if(Application.platform == RuntimePlatform.WindowsEditor ||
			   Application.platform == RuntimePlatform.WindowsPlayer)
			{
				path = path.Replace(Application.companyName,"SYTELOR");
				path = path.Replace(Application.productName,"GalnenexAppOnLine2017");
			}
			
			path += "User/LocalProduct/";
			
			
			if(!Directory.Exists(path))
			{
				path = string.Empty;
				Debug.Log("还没有图片");
			}
			return path;
		}
		/// <summary>
		/// Gets the QR code URL.
		/// </summary>
		/// <param name="callback">Callback.</param>
		public void GetQRCode_Url(Action<Texture2D> callback)
		{
			if(callback == null)
				return;
			
			// Encodes web_url into a 512 by 512 QR texture, using the 128 thumbnail as the input
			// image.
			GetPicture_128(delegate(Texture2D tex2D) {
				
				Texture2D texture2D = QRCodeUtility.Encode(tex2D,web_url,512,512);
				
				callback(texture2D);
				
			});
		}

		public void SavePictureToGallery(Action callback)
		{
			// Saves the original-size image to the device gallery, then runs the optional
			// callback.
			GetPicture_Original(delegate(Texture2D tex2D) {

				NativeManager.SaveToGallery(tex2D);

				if(callback != null)
				{
					callback();
				}
			});
		}

		public bool CheckSelectInOrderCar()
		{
			// Returns true when any order-car entry's product id equals this id.
			LocalOrderCarItem orderCar = LocalOrderCarManager.Read ().List.Find (delegate(LocalOrderCarItem item) {
				return item.product.id.Equals (id);
			});

			if (orderCar != null)
				return true;
			else
				return false;
		}

		/// <summary>
		/// When add is true this item is added, otherwise it is removed; the optional callback runs
		/// afterwards in both cases.
		/// </summary>
		public void AddToOrderCar(bool add,Action callback = null)
		{
			if (add)
				LocalOrderCarManager.AddItemToOrderCar (this);
			else
				LocalOrderCarManager.RemoveItemToOrderCar (this);

			if(callback != null)
			{
				callback();
			}
		}

		public void CheckInFavouriteList(Action<bool> callback)
		{
			if(callback == null)
				return;

			// The callback gets true only when the favourites fetch succeeds with a list
			// containing an entry whose id equals this id.
			ModelInfo.GetGoodsFavourite (delegate(KeyValuePair<bool,GoodsFavoriteListResponseModel> kvp) {

				if(!kvp.Key) {

					callback.Invoke(false);
					return;
				}
				
				if(kvp.Value.list == null) {

					callback.Invoke(false);
					return;
				}
				
				foreach(GoodsFavoriteListItem item in kvp.Value.list) {

					if(item.id.Equals(id)) {

						callback.Invoke(true);
						return;
					}
				}
				
				callback.Invoke(false);
				
			},false);
		}

		public void GetCaseImagesCount(Action<int> callback)
		{
			if(callback == null)
				return;

			// Counts image_list for the effect entry whose goods_id matches. A failed fetch, a
			// null list or no match yields 0.
			ModelInfo.GetGoodsEffectList(AppConfig.IsLogined,delegate(KeyValuePair<bool,GoodsEffectListResponseModel> kvp) {
				
				if(kvp.Key && kvp.Value.list != null)
				{
					GoodsEffectListItem item = kvp.Value.list.Find(delegate(GoodsEffectListItem item_) {
						return item_.goods_id.Equals(id);
					});
					
					if(item != null)
					{
						callback(item.image_list.Length);
					}
					else
					{
						callback(0);
					}
				}
				else
				{
					callback(0);
				}
				
			},false);
		}

		public void GetCaseImages(int index, Action<Texture2D> callback)
		{
			if(callback == null)
				return;
			
			ModelInfo.GetGoodsEffectList(AppConfig.IsLogined,delegate(KeyValuePair<bool,GoodsEffectListResponseModel> kvp) {
				
				if(kvp.Key && kvp.Value.list != null)
				{
					GoodsEffectListItem item = kvp.Value.list.Find(delegate(GoodsEffectListItem item_) {
						return item_.goods_id.Equals(id);
					});

					if(item != null)
					{
						// An out-of-range index yields null, e.g. index 3 when there are three
						// images.
						if(item.image_list.Length <= index || index < 0)
						{
							callback(null);
							return;
						}

						item.GetCaseImage(delegate(Texture2D image) {
							callback(image);
						},item.image_list[index]);
					}
				}
				else
				{
					callback(null);
				}

			},true);
		}


		/// <summary>
		/// Tries the original image first and then the 1024 image. When both are null, the callback
		/// gets null and a prompt is shown.
		/// </summary>
		public void GetOriImage(Action<Texture2D> callback)
		{
			if(callback == null)
				return;

			if(OriImage != null)
			{
				callback(OriImage);
				return;
			}

			GetPicture_Original(delegate(Texture2D tex) {

				if(null != tex)
				{
					OriImage = tex;
					callback(OriImage);
				}
				else
				{
					GetPicture_1024(delegate(Texture2D tex1024) {

						if(null != tex1024)
						{
							OriImage = tex1024;
							callback(OriImage);
						}
						else
						{
							callback(null);

							PopupManager.Prompt("这个产品没有大图");
						}
					});
				}
			});
		}

		/// <summary>
		/// 获取剔除的图片
		/// </summary>
		/// <param name="callback">Callback.</param>
		/// <param name="index">Index.</param>
		public void GetOtherTexture(Action<Texture2D> callback, int index, TextureUploadPathType type)
		{
			if(callback == null)
				return;

			// Cull picture names take the form id-index.jpg, e.g. id "7" and index 2 give
			// "7-2.jpg"; the same name is the cache key.
			string name = id + "-" + index.ToString() + ".jpg";

			if(Singleton<CacheManager>.Instance.GetCullPicList.Exists(delegate(KeyValuePair<string , Texture2D> item) {
				return item.Key.Equals(name);
			}))
			{
				Texture2D image = Singleton<CacheManager>.Instance.GetCullPicList.Find(delegate(KeyValuePair<string , Texture2D> item) {
					return item.Key.Equals(name);
				}).Value;
				
				callback(image);
				return;
			}

			// Loads only when CullPictureInfoManager has shown entries for this id; otherwise the
			// callback is not invoked.
			List<CullPictureInfo> list = CullPictureInfoManager.FindShowListById(id);

			if(list != null && list.Count > 0)
			{
				GetPicture(name,delegate(Texture2D tex2D) {

					Texture2D texture2D = TextureUtility.Setting(tex2D,true,TextureWrapMode.Clamp);

					Singleton<CacheManager>.Instance.AddImageToCullPictureList(name,texture2D);

					callback(texture2D);
				},TextureUploadPathType.cullpicture);
			}
		}

		/// <summary>
		/// 当前处于的货架索引
		/// </summary>
		/// <returns>The current index.</returns>
		public int GetCurrentIndex()
		{
			return CurrentIndex;
		}

		/// <summary>
		/// 设置当前的货架索引
		/// </summary>
		/// <param name="index">Index.</param>
		public void SetCurrentIndex(int index)
		{
			CurrentIndex = index;
		}

		/// <summary>
		/// 获取当前使用到的图片信息
		/// </summary>
		/// <returns>The current info.</returns>
		public CullPictureInfo GetCurrentInfo()
		{
			// Returns null for a null or empty list. Otherwise it returns the entry at
			// CurrentIndex, which must lie within the list.
			List<CullPictureInfo> list = CullPictureInfoManager.FindListById(id);

			if(list == null)
			{
				return null;
			}

			if(list != null && list.Count <= 0)
			{
				return null;
			}
			
			CullPictureInfo info = list[CurrentIndex];

			return info;
		}
	}


}
