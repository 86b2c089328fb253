/*
 * Describes a paving type as delivered by the server, with its texture file names and shader
 * parameters kept as strings, and loads its thumbnail, mask and gap textures on demand. GetImage
 * first checks the CacheManager list for the texture type, keyed by file name without extension.
 * On a miss it resolves a URL from ModelInfo's official resource paths and loads the file into a
 * type-specific official directory with the item's version. AddImageToCache then applies texture
 * settings, stores the texture and returns the stored copy. DownloadImage only makes sure the file
 * is present on disk.
 */
using System;
using System.IO;
using System.Collections.Generic;

using LitJson;

using Object = UnityEngine.Object;

namespace com.sytelor
{
    public class PavingTypeItem : ItemModel
    {
        public string id;
        public string product_type_id;
        public string category_id;
        public string name;

        /// <summary>
        /// These are image file names. Each is joined to the matching base URL and directory, and
        /// its name without extension becomes the cache key. The gap name is first rewritten by
        /// PavingManager for the requested gap type.
        /// </summary>
        public string thumbnail_name;
        public string mask_texture_name;
        public string gap_texture_name;

        /// <summary>
        /// Shader and mask settings are kept as the strings received. Only mask_repeat and
        /// mask_mipmap are interpreted here, as 1-means-on flags.
        /// </summary>
        public string shader_name;
        public string method_name;
        public string mask_repeat;
        public string mask_mipmap;
        public string display_channel_number;

        public string main_offset;
        public string red_offset;
        public string red_rotation;
        public string green_offset;
        public string green_rotation;
        public string blue_offset;
        public string blue_rotation;
        public string mask_scale_times;
        public string mask_offset;
        public string mask_rotation;
        public string gap_scale_times;
        public string gap_offset;
        public string gap_rotation;

        public string paving_area;

        /// <summary>
        /// Passed with every image load and to FileUtility.IsCached, which ties stored files to
        /// this value.
        /// </summary>
        public string version;

        /// <summary>
        /// The value 1 gives Repeat and any other value gives Clamp. Used when a mask texture is
        /// added to the cache.
        /// </summary>
        public UnityEngine.TextureWrapMode GetMaskRepeatType()
        {
            if (mask_repeat.Equals("1"))
            {
                return UnityEngine.TextureWrapMode.Repeat;
            }
            else
            {
                return UnityEngine.TextureWrapMode.Clamp;
            }
        }

        /// <summary>
        /// The value 1 enables mipmaps for the mask texture; any other value disables them.
        /// </summary>
        public bool GetMaskMipmapType()
        {
            if (mask_mipmap.Equals("1"))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Asks ModelInfo for the official resource paths, picks the base URL for the texture type
        /// and joins the image name to it. callback receives an empty string when the lookup fails,
        /// when the base URL is missing, or when the item has no name for that type. Callers treat
        /// an empty string as nothing to load.
        /// </summary>
        private void GetImageResourcePath(Action<string> callback, PavingType type, int gapType)
        {
            if (callback == null)
            {
                return;
            }

            ModelInfo.GetOfficialResourcePath(
                (kvp) =>
                {
                    string imageUrl = string.Empty;

                    if (kvp.Key == true)
                    {
                        switch (type)
                        {
                            case PavingType.Thumbnail:
                                imageUrl = kvp.Value.paving_thumbnail;

                                break;

                            case PavingType.Mask:
                                imageUrl = kvp.Value.paving_mask;

                                break;

                            case PavingType.Gap:
                                imageUrl = kvp.Value.paving_gap;

                                break;
                        }

                        if (string.IsNullOrEmpty(imageUrl))
                        {
                            callback.Invoke(imageUrl);
                            return;
                        }

                        string imageName = GetImageNameByType(type, gapType);

                        if (string.IsNullOrEmpty(imageName))
                        {
                            callback.Invoke(string.Empty);
                            return;
                        }

                        // Base paving/mask with name m1.png gives paving/mask\m1.png on Windows,
                        // which is normalised here to paving/mask/m1.png.
                        imageUrl = Path.Combine(imageUrl, imageName);
                        imageUrl = imageUrl.Replace("\\", "/");

                        callback.Invoke(imageUrl);
                    }
                    else
                    {
                        callback.Invoke(imageUrl);
                    }
                }
                , false);
        }

        /// <summary>
        /// Maps the texture type to its file name field. Gap names are rewritten by
        /// PavingManager.ResetGapImageName for gapType, so one item can yield different gap files.
        /// An unmatched type gives an empty string.
        /// </summary>
        private string GetImageNameByType(PavingType type, int gapType)
        {
            string imageName = string.Empty;

            switch (type)
            {
                case PavingType.Thumbnail:
                    imageName = thumbnail_name;

                    break;

                case PavingType.Mask:
                    imageName = mask_texture_name;

                    break;

                case PavingType.Gap:
                    imageName = Singleton<PavingManager>.Instance.ResetGapImageName(gap_texture_name, gapType);

                    break;
            }

            return imageName;
        }

        /// <summary>
        /// Local directory where files of each type are stored. All three are official directories,
        /// whatever the login state.
        /// </summary>
        private string GetImageFilePathByType(PavingType type)
        {
            string path = string.Empty;

            switch (type)
            {
                case PavingType.Thumbnail:
                    path = AppConfig.Official_Image_Paving_ThumbnailDirectory;

                    break;

                case PavingType.Mask:
                    path = AppConfig.Official_Image_Paving_MaskDirectory;

                    break;

                case PavingType.Gap:
                    path = AppConfig.Official_Image_Paving_GapDirectory;

                    break;
            }

            return path;
        }

        /// <summary>
        /// Delivers the texture for type, or null when the item has no name for that type or no URL
        /// can be resolved. Cached textures are returned without reloading. gapType defaults to 1
        /// and only affects the gap file name.
        /// </summary>
        public void GetImage(Action<UnityEngine.Texture2D> callback, PavingType type, int gapType = 1)
        {
            if (callback == null)
            {
                return;
            }

            string imageName = GetImageNameByType(type, gapType);

            if (string.IsNullOrEmpty(imageName))
            {
                callback.Invoke(null);
                return;
            }

            // Cache keys drop the extension, so m1.png is looked up as m1.
            string cacheTargetName = Path.GetFileNameWithoutExtension(imageName);
            bool isEnd = false;

            switch (type)
            {
                case PavingType.Thumbnail:
                    {
                        var kvp = Singleton<CacheManager>.Instance.GetPavingThumbnailList.Find(
                            (item) =>
                            {
                                return item.Key.Equals(cacheTargetName);
                            });

                        // A hit invokes callback and sets isEnd, so the load below is skipped.
                        if (kvp.Value != null)
                        {
                            callback.Invoke(kvp.Value);
                            isEnd = true;
                        }
                    }

                    break;

                case PavingType.Mask:
                    var maskValue = Singleton<CacheManager>.Instance.GetPavingMaskList.Find(
                        (item) =>
                        {
                            return item.Key.Equals(cacheTargetName);
                        });

                    // A mask miss is logged as an error but still falls through to the load path
                    // below.
                    if (maskValue.Value != null)
                    {
                        callback.Invoke(maskValue.Value);
                        isEnd = true;

                        UnityEngine.Debug.Log("遮照： " + maskValue.Value.name);
                    }
                    else
                    {
                        UnityEngine.Debug.LogError("遮照获取错误");
                    }


                    break;

                case PavingType.Gap:
                    var gapValue = Singleton<CacheManager>.Instance.GetPavingGapList.Find(
                        (item) =>
                        {
                            return item.Key.Equals(cacheTargetName);
                        });

                    if (gapValue.Value != null)
                    {
                        // On every hit the cached gap texture is renamed to the full image name,
                        // extension included. The shared texture object itself is returned, so
                        // every holder sees the rename.
                        gapValue.Value.name = imageName;

                        callback.Invoke(gapValue.Value);
                        isEnd = true;
                    }

                    break;
            }

            if (isEnd)
            {
                return;
            }

            // Loads into the type's official directory with this item's version, then
            // AddImageToCache completes the call.
            GetImageResourcePath(
                (url) =>
                {
                    if (string.IsNullOrEmpty(url))
                    {
                        callback.Invoke(null);
                        return;
                    }

                    AssetUtility.LoadImageImmediate(
                        GetImageFilePathByType(type),
                        url,
                        (tex2D) =>
                        {
                            AddImageToCache(callback, type, tex2D, gapType);
                        }
                        ,version);
                }
                , type, gapType);
        }

        /// <summary>
        /// Recomputes the name and cache key, then stores the loaded texture with settings chosen
        /// by type. Thumbnails get false, masks get this item's mipmap and wrap flags, and gaps get
        /// true and Repeat. The entry is then read back from the cache, so callback receives the
        /// stored texture rather than the raw one.
        /// </summary>
        private void AddImageToCache(Action<UnityEngine.Texture2D> callback, PavingType type, UnityEngine.Texture2D tex2D, int gapType)
        {
            string imageName = GetImageNameByType(type, gapType);
            string cacheTargetName = Path.GetFileNameWithoutExtension(imageName);

            switch (type)
            {
                case PavingType.Thumbnail:
                    Singleton<CacheManager>.Instance.AddImageToPavingThumbnailList(cacheTargetName,
                        TextureUtility.Setting(tex2D, false)
                        );

                    callback.Invoke(Singleton<CacheManager>.Instance.GetPavingThumbnailList.Find(
                        (item) =>
                        {
                            return item.Key.Equals(cacheTargetName);
                        }).Value
                        );

                    break;

                case PavingType.Mask:
                    Singleton<CacheManager>.Instance.AddImageToPavingMaskList(cacheTargetName,
                        TextureUtility.Setting(tex2D, GetMaskMipmapType(), GetMaskRepeatType())
                        );

                    callback.Invoke(Singleton<CacheManager>.Instance.GetPavingMaskList.Find(
                        (item) =>
                        {
                            return item.Key.Equals(cacheTargetName);
                        }).Value
                        );

                    break;

                case PavingType.Gap:
                    Singleton<CacheManager>.Instance.AddImageToPavingGapList(cacheTargetName,
                        TextureUtility.Setting(tex2D, true, UnityEngine.TextureWrapMode.Repeat)
                        );

                    var gapValue = Singleton<CacheManager>.Instance.GetPavingGapList.Find(
                        (item) =>
                        {
                            return item.Key.Equals(cacheTargetName);
                        }).Value;
                    // Gap textures carry the full file name as their name, matching the rename
                    // done on cache hits.
                    gapValue.name = imageName;

                    callback.Invoke(gapValue);
                    break;
            }
        }

        /// <summary>
        /// Makes sure the image file for type is downloaded, without adding a texture to the cache.
        /// callback takes no arguments and is invoked on every exit shown here: no name, already
        /// cached, no URL, or after the load.
        /// </summary>
        public void DownloadImage(Action callback, PavingType type, int gaptype = 1)
        {
            if (callback == null)
            {
                return;
            }

            string filePath = GetImageFilePathByType(type);
            string imageName = GetImageNameByType(type, gaptype);

            if (string.IsNullOrEmpty(imageName))
            {
                callback.Invoke();
                return;
            }

            // Skips the download when the file already exists for this version.
            if (FileUtility.IsCached(filePath, imageName, version))
            {
                callback.Invoke();
                return;
            }

            GetImageResourcePath(
                (url) =>
                {
                    if (string.IsNullOrEmpty(url))
                    {
                        callback.Invoke();
                        return;
                    }

                    // The loaded texture is ignored; only completion is reported.
                    AssetUtility.LoadImage(
                        GetImageFilePathByType(type),
                         url,
                         (tex2D) =>
                         {
                             callback.Invoke();
                         }
                        ,version
                    );
                }
                , type, gaptype);
        }
    }

    public class PavingTypeRequestModel : RequestModel
    {
        public string access_token;
        public string lang;

        public PavingTypeRequestModel(TokenResponseModel token)
        {
            // Requires a token; a null token throws NullReferenceException here.
            access_token = token.access_token;
            lang = Singleton<LanguageManager>.Instance.CurrentLanguageAbbr;
        }
    }

    public class PavingTypeResponseModel : ResponseModel
    {
        public List<PavingTypeItem> list;

        public PavingTypeResponseModel() { }

        /// <summary>
        /// Replaces list from a JSON array, with keys matched to the public field names.
        /// </summary>
        public void JsonToObject(string json)
        {
            list = JsonMapper.ToObject<List<PavingTypeItem>>(json);
        }
    }
}
