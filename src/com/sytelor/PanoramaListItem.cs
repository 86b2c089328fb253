/*
 * Represents one cloud panorama as listed by the server and manages its local copy. The images
 * live in a folder named by id under User_PanoramaDirectory. DownloadPanorama fills that folder
 * with seven files from the remote dir, and isDownload counts them. LoadAssetPicture and the Open
 * coroutine turn the six faces into textures for the additive "Pano" scene. Other methods fetch
 * related server data (the room scene use count, goods, and the store logo for a QR code of url)
 * or pass name, url and the remote thumbnail to the share and browser helpers.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace com.sytelor
{
    public class PanoramaListItem : ItemModel
    {
#pragma warning disable 0649

        /// <summary>
        /// Also the local folder name used by GetPanoramaPath, and the value LocalPanoramaModel
        /// stores as cloudId.
        /// </summary>
        public string id;							//全景ID
        public string[] product_ids;				//拼接方案中的产品Id
        public string[] seam_ids;					//拼接方案中的接缝条类型Id
        public string room_type_id;				//创建全景时的全景类型
        public string style_type_id;				//创建全景时的风格类型
        public string name;						//全景名称
        public string clicks;						//浏览次数
        /// <summary>
        /// Remote folder of the images; downloads, the thumbnail and sharing add file names to it
        /// with Path.Combine.
        /// </summary>
        public string dir;
        public string creation_time;				//创建时间
        /// <summary>
        /// Web page of the panorama; it is encoded in the QR image and opened or shared as the
        /// link.
        /// </summary>
        public string url;
        public string shopping_status;				//状态: 1草稿(没购买商品)，2购买中(已升级，没发货)，3已完成(已发货)
        public string room_scene_id;//                                        房间（户型）id
        public string room_scene_name;//                                      房间（户型）名称
        public string room_scene_square;//                                    房间（户型）尺寸
#pragma warning restore 0649
        /// <summary>
        /// Latest overall fraction computed by Download, returned by GetDownloadProgress.
        /// </summary>
        private float _downloadProgress;//                                   下载进度条


        public PanoramaListItem() : base() { }

        public float GetDownloadProgress()
        {
            return _downloadProgress;
        }

        /// <summary>
        /// Finds the room scene whose id equals room_scene_id and passes its use_num. A failed
        /// request, a missing list or no match each give null, and a null callback skips the
        /// request.
        /// </summary>
        public void GetSceneUseCount(Action<string> callback) {
            if (callback == null)
            {
                return;
            }
            ModelInfo.GetRoomSceneList(AppConfig.IsLogined, delegate (KeyValuePair<bool, RoomSceneListResponseModel> kvp)
            {
                if (!kvp.Key)
                {
                    callback(null);
                    return;
                }
                if (kvp.Value.list == null)
                {
                    callback(null);
                    return;
                }
                RoomSceneListItem item = kvp.Value.list.Find(delegate (RoomSceneListItem item2)
                {
                    return item2.id.Equals(room_scene_id);
                });
                if (item == null)
                {
                    callback(null);
                    return;
                }
                callback(item.use_num);
            }, false);
        }

        public string GetTime()
        {
            return DateTimeUtility.ConvertToUniversalTime(creation_time, true);
        }

        /// <summary>
        /// Builds a 512 by 512 QR code of url, with the store logo when GetStoreInfo succeeds and
        /// without it when that request fails; a null callback does nothing.
        /// </summary>
        public void GetQRImage(Action<Texture2D> callback)
        {
            
            if (callback != null)
            {
                ModelInfo.GetStoreInfo(AppConfig.IsLogined, delegate (KeyValuePair<bool, StoreInfoResponseModel> kvp)
                {
                    if (kvp.Key)
                    {
                        kvp.Value.GetLogo(delegate (Texture2D tex2D)
                        {
                            callback(QRCodeUtility.Encode(tex2D, url, 512, 512));
                        });
                    }
                    else
                    {
                        callback(QRCodeUtility.Encode(url, 512, 512));
                    }
                }, false);  
            }
        }

        //拼接方案
        public void GetProducts(Action<List<GoodsListItem>> callback)
        {
            if (callback == null)
            {
                return;
            }
            // Same filtering as LocalPanoramaModel.GetProducts, applied to product_ids: server
            // order kept, an empty list for no ids, null on failure.
            ModelInfo.GetGoodsList(AppConfig.IsLogined, delegate (KeyValuePair<bool, GoodsListResponseModel> kvp)
            {
                if (kvp.Key && kvp.Value.list != null)
                {
                    List<GoodsListItem> allList = new List<GoodsListItem>();
                    if (product_ids == null || product_ids.Length == 0)
                    {
                        callback(allList);
                        return;
                    }
                    List<string> productIds = new List<string>(product_ids);
                    allList = kvp.Value.list.FindAll(delegate (GoodsListItem item)
                    {
                        return productIds.Contains(item.id);
                    });
                    callback(allList);
                }
                else
                {
                    callback(null);
                }
            }, false);

        }

        //云端资源存放与images——文件夹下的panorama——文件夹下
        public string GetPanoramaPath()
        {
            // The folder is created as a side effect, so callers find it existing right after this
            // call.
            string path = AppConfig.User_PanoramaDirectory + id + "/";
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            return path;
        }

        //显示序列图
        public void GetPicture(Action<Texture2D> callback)
        {
            if (callback == null)
            {
                return;
            }
            // The thumbnail is fetched from the remote dir, and the local panorama folder is
            // passed along with it to AssetUtility.LoadImageImmediate.
            string url = Path.Combine(dir, "Thumbnail.jpg");
            AssetUtility.LoadImageImmediate(GetPanoramaPath(), url, callback, null);
        }
        //打开浏览器，查看网页版本
        public void OpenUrl()
        {
            NativeManager.OpenURL(url);
        }

        /// <summary>
        /// Counts as downloaded only when the folder holds exactly seven files; six files, or an
        /// extra file of any name, gives false. File names and contents are not checked.
        /// </summary>
        public bool isDownload()
        {
            string topath = GetPanoramaPath();
            if (!Directory.Exists(topath))
            {
                return false;
            }
            string[] file = Directory.GetFiles(topath);
            if(file != null && file.Length == 7)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same file layout as DownloadPanorama, written on a background thread with no completion
        /// callback, so callers cannot tell when the files are complete.
        /// </summary>
        public  void SaveAsset(byte[] thumbnail, byte[] front, byte[] back, byte[] left, byte[] right, byte[] up, byte[] down)
        {
            string path = GetPanoramaPath();
            Debug.Log("保存全景图到本地： "+ path);
            Loom.RunAsync(() =>
            {
                File.WriteAllBytes(path + "Thumbnail.jpg", thumbnail);
                File.WriteAllBytes(path + "Front.jpg", front);
                File.WriteAllBytes(path + "Back.jpg", back);
                File.WriteAllBytes(path + "Left.jpg", left);
                File.WriteAllBytes(path + "Right.jpg", right);
                File.WriteAllBytes(path + "Up.jpg", up);
                File.WriteAllBytes(path + "Down.jpg", down);
            });
        }

        public void DeleteAsset()
        {
            // GetPanoramaPath creates the folder if needed, so the existence check passes and the
            // folder is then removed with all its images.
            string path = GetPanoramaPath();
            if (Directory.Exists(path))
            {
                Directory.Delete(path, true);
            }
        }

        //vr功能显示
        public bool IsSupportVR()
        {
            // VR needs both a gyroscope and a screen that ResolutionUtility judges wide.
            if (SystemInfo.supportsGyroscope && ResolutionUtility.IsWideScreen)
            {
                return true;
            }
            return false;
        }



        /// <summary>
        /// Same loading as in LocalPanoramaModel, but from the id folder; returns null when the
        /// face file is absent.
        /// </summary>
        Texture2D LoadAssetPicture(PanoramaType type)
        {
            string path = GetPanoramaPath();
            path = Path.Combine(path, type.ToString() + ".jpg");
            if (File.Exists(path))
            {
                Texture2D texture2D = new Texture2D(4, 4, TextureFormat.ARGB32, false);
                byte[] bytes = File.ReadAllBytes(path);
                texture2D.LoadImage(bytes);
                texture2D.wrapMode = TextureWrapMode.Clamp;
                texture2D.anisoLevel = 16;
                return texture2D;
            }
            return null;
        }

        //下载云端全景图
        public void DownloadPanorama(Action<float> OnProgress)
        {
            // With no progress callback, nothing is downloaded at all.
            if (OnProgress == null)
            {
                return;
            }
            // count is captured by every progress delegate and passed by ref to Download, so all
            // seven downloads share one tally of finished files.
            int count = 0;
            // These names match the PanoramaType member names plus ".jpg", so LoadAssetPicture
            // finds the files and isDownload can reach its count of seven.
            string[] fileNames = { "Thumbnail.jpg", "Front.jpg", "Back.jpg", "Left.jpg", "Right.jpg", "Up.jpg", "Down.jpg" };
            foreach (string fileName in fileNames)
            {
                AssetUtility.Download(GetPanoramaPath(), Path.Combine(dir, fileName), null, delegate (float progress)
                {
                    Download(ref count, progress, OnProgress);
                }, false);
            }
        }

        /// <summary>
        /// Turns one file's progress into overall progress: finished files plus the current file's
        /// fraction, divided by seven. With two files done and the third at 0.5, total is 2.5 / 7,
        /// about 0.357. The total is computed before count is raised, so the report for a file
        /// reaching 1 uses the old count: with count 6 and progress 1, total is 7 / 7 = 1, and
        /// count then becomes 7.
        /// </summary>
        public void Download(ref int count, float progress, Action<float> OnProgress)
        {
            float total = (count + progress) / 7f;
            if (progress >= 1f)
            {
                count = count + 1;
            }
            _downloadProgress = total;
            OnProgress(total);
        }

        /// <summary>
        /// Can be overridden; starts Open through CoroutineManager and returns at once.
        /// </summary>
        public virtual void OpenAsset(Action<float> OnProgress = null)
        {
            Debug.Log("打开云端全景");
            CoroutineManager.Excute(Open(OnProgress));
        }
        IEnumerator Open(Action<float> OnProgress = null)
        {
            // Loads "Pano" additively, as the local model does; CloseAsset unloads it by the same
            // name.
            AsyncOperation pano = SceneManager.LoadSceneAsync("Pano", LoadSceneMode.Additive);
            while (!pano.isDone)
            {
                if (OnProgress != null)
                {
                    OnProgress(pano.progress);
                }
                yield return new WaitForEndOfFrame();
            }
            if (OnProgress != null)
            {
                OnProgress(1.0f);
            }
            GameObject[] roots = SceneManager.GetSceneByName("Pano").GetRootGameObjects();
            for (int i = 0; i < roots.Length; ++i)
            {
                // Only the first root named "Pano Camera" is used, and faces whose files are
                // missing are passed to Set as null.
                if (roots[i].name == "Pano Camera")
                {
                    PanoSettings panoSetting = roots[i].GetComponent<PanoSettings>();
                    if (panoSetting != null)
                    {
                        Texture2D front = LoadAssetPicture(PanoramaType.Front);
                        Texture2D back = LoadAssetPicture(PanoramaType.Back);
                        Texture2D left = LoadAssetPicture(PanoramaType.Left);
                        Texture2D right = LoadAssetPicture(PanoramaType.Right);
                        Texture2D up = LoadAssetPicture(PanoramaType.Up);
                        Texture2D down = LoadAssetPicture(PanoramaType.Down);
                        panoSetting.Set(front, back, left, right, up, down);
                    }
                    break;
                }
            }
        }

        //关闭资源
        public void CloseAsset(Action<float> OnProgress = null)
        {
            CoroutineManager.Excute(Close(OnProgress));
        }

        IEnumerator Close(Action<float> OnProgress = null)
        {
            AsyncOperation pano = SceneManager.UnloadSceneAsync("Pano");
            while (!pano.isDone)
            {
                if (OnProgress != null)
                {
                    OnProgress(pano.progress);
                }
                yield return new WaitForEndOfFrame();
            }
            if (OnProgress != null)
            {
                OnProgress(1.0f);
            }
            // Frees assets no longer referenced once the scene is gone.
            Resources.UnloadUnusedAssets();
        }

        #region 分享
        //微信好友
        public void ShareToWeChat()
        {
            // The thumbnail link is built from the remote dir, not from the local file.
            string imgurl = Path.Combine(dir, "Thumbnail.jpg");

            // The share title is productName followed by "-" and the current room scene name, or
            // by "-VR全景" when no room scene is set.
            string roomname = AppConfig.CurrentRoomSceneInstance != null ? "-" + AppConfig.CurrentRoomSceneInstance.name : "-VR全景";
            ShareManager.Instance.ShareUrlToWeChatFriend(imgurl, name, url, Application.productName + roomname);
        }
        //微信朋友圈
        public void ShareToWeChatMoment()
        {
            string imgurl = Path.Combine(dir, "Thumbnail.jpg");

            // Same title rule as ShareToWeChat.
            string roomname = AppConfig.CurrentRoomSceneInstance != null ? "-" + AppConfig.CurrentRoomSceneInstance.name : "-VR全景";
            ShareManager.Instance.ShareUrlToWeChatMoment(imgurl, name, url, Application.productName + roomname);
        }
        //手机QQ
        public void ShareToQQ()
        {
            string imgurl = Path.Combine(dir, "Thumbnail.jpg");

            // Same title rule as ShareToWeChat.
            string roomname = AppConfig.CurrentRoomSceneInstance != null ? "-" + AppConfig.CurrentRoomSceneInstance.name : "-VR全景";
            ShareManager.Instance.ShareUrlToQQ(imgurl, name, url, Application.productName + roomname);
        }
        //手机浏览器
        public void ShareToBrowser()
        {
            NativeManager.OpenURL(url);
        }

        //保存到相册
        public void ShareToAlbum(Texture2D tex2D)
        {
            // The image name is the panorama name, an underscore, and the local time as
            // yyyyMMddHHmmss, so saves made in different seconds get different names.
            string imgname = name + "_" + DateTime.Now.ToString("yyyyMMddHHmmss");
            ShareManager.Instance.ShareImageToAlbum(tex2D, imgname, false);
        }
        #endregion
    }
}
