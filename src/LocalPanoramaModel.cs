/*
 * Keeps the record of a panorama built on this device and manages its image files in a folder
 * named after creationTime under the user directory. SaveAsset writes a thumbnail plus six cube
 * faces there. LoadAssetPicture, the Open coroutine and _Base64 read them back by the same file
 * names, so those names must stay in step. OpenAsset and CloseAsset load and unload the additive
 * "Pano" scene and hand the faces to its camera. OnUpload, _OnUpload and Submit send the record to
 * the cloud after a storage-slot check; on success they mark it uploaded and store the cloud id so
 * a later upload can reuse it.
 */
using com.sytelor;
using System;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 本地服务创建的场景图资源数据
/// </summary>
public class LocalPanoramaModel : ItemModel
{
#pragma warning disable 0649
    /// <summary>
    /// Passed to LocalPanoramaListModel.DeleData when the asset is deleted.
    /// </summary>
    public int id;
    public string name;//场景图名称
    public string spaceId;//空间id
    public string styleId;//风格id
    public string sceneId;//房间id
    public string sceneName;//房间名称
    public string SceneSquare;//房间尺寸
    public string[] productIds;//拼接方案内产品Id集合
    public string[] seamIds;//拼接方案内接缝条id集合
    /// <summary>
    /// Also the folder name used by _ImagePath and _AllImagePath, so two local panoramas with the
    /// same value share one folder.
    /// </summary>
    public string creationTime;//创建时间
    /// <summary>
    /// Set to true only in Submit after a successful add; OnUpload checks it before deciding
    /// whether to upload again.
    /// </summary>
    public bool isUploaded;//是否上传过
    /// <summary>
    /// Filled from the id of the item AddPanorama returns; OnUpload searches the cloud list for it.
    /// </summary>
    public string cloudId;//云全景ID
#pragma warning restore 0649

    /// <summary>
    /// One slot shared by every instance; SetLast overwrites it, and GetLast returns null until
    /// something has been set.
    /// </summary>
    private static LocalPanoramaModel _last;

    #region Mehtods
    public LocalPanoramaModel() { }
    /// <summary>
    /// Parameter names differ from the fields they fill: typeId goes to spaceId, roomId to sceneId,
    /// roomName to sceneName and roomSquare to SceneSquare. cloudId stays null until Submit
    /// succeeds.
    /// </summary>
    public LocalPanoramaModel(string name, int id, string creationTime, string typeId, string styleId, string roomId, string roomName, string roomSquare, string[] productIds, string[] seamIds)
    {
        isUploaded = false; 
        this.id = id;
        this.name = name;
        spaceId = typeId;
        this.styleId = styleId;
        this.sceneId = roomId;
        sceneName = roomName;
        SceneSquare = roomSquare;
        this.productIds = productIds;
        this.seamIds = seamIds;
        this.creationTime = creationTime;
    }

    public static LocalPanoramaModel GetLast() { return _last; }

    public static void SetLast(LocalPanoramaModel pano) { _last = pano; }

    /// <summary>
    /// Writes the thumbnail and six cube faces on a background thread, so the files may not exist
    /// yet when this returns; the directory is resolved first, on the calling thread. done is called
    /// on the main thread once they are written.
    /// </summary>
    public void SaveAsset(byte[] thumbnail, byte[] front, byte[] back, byte[] left, byte[] right, byte[] up, byte[] down, Action done)
    {
        string path = _ImagePath();
        Loom.RunAsync(() =>
        {
            // File names are the PanoramaType member names plus ".jpg", which is how
            // LoadAssetPicture and _Base64 find the files again.
            File.WriteAllBytes(path + "Thumbnail.jpg", thumbnail);
            File.WriteAllBytes(path + "Front.jpg", front);
            File.WriteAllBytes(path + "Back.jpg", back);
            File.WriteAllBytes(path + "Left.jpg", left);
            File.WriteAllBytes(path + "Right.jpg", right);
            File.WriteAllBytes(path + "Up.jpg", up);
            File.WriteAllBytes(path + "Down.jpg", down);
            Loom.QueueOnMainThread(done);
        });

    }

    /// <summary>
    /// Starts the Open coroutine through CoroutineManager and returns at once; progress arrives
    /// later through OnProgress.
    /// </summary>
    public void OpenAsset(Action<float> OnProgress = null)
    {
        Debug.Log("打开本地全景");
        CoroutineManager.Excute(Open(OnProgress));
    }
    IEnumerator Open(Action<float> OnProgress = null)
    {
        // The panorama scene is added on top of the current scene rather than replacing it;
        // CloseAsset unloads it by the same name.
        AsyncOperation pano = SceneManager.LoadSceneAsync("Pano", LoadSceneMode.Additive);
        while (!pano.isDone)
        {
            if (OnProgress != null)
            {
                OnProgress(pano.progress);
            }
            yield return new WaitForEndOfFrame();
        }
        // A final 1.0 is sent after loading so the listener ends at full progress, whatever the
        // last polled value was.
        if (OnProgress != null)
        {
            OnProgress(1.0f);
        }
        GameObject[] roots = SceneManager.GetSceneByName("Pano").GetRootGameObjects();
        for (int i = 0; i < roots.Length; ++i)
        {
            // Only the first root named "Pano Camera" is used; the loop stops there even when that
            // object has no PanoSettings, and then no faces are set.
            if (roots[i].name == "Pano Camera")
            {
                PanoSettings panoSetting = roots[i].GetComponent<PanoSettings>();
                if (panoSetting != null)
                {
                    // A missing face file yields null for that face, which is passed on to
                    // PanoSettings.Set unchanged.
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

    /// <summary>
    /// Reads one face from this panorama's folder and returns a new texture, or null when the file
    /// is absent.
    /// </summary>
    Texture2D LoadAssetPicture(PanoramaType type)
    {
        string path = Path.Combine(_ImagePath(), type.ToString() + ".jpg");
        if (File.Exists(path))
        {
            // The 4x4 size is only a starting size; LoadImage replaces it with the size of the
            // decoded JPEG.
            Texture2D texture2D = new Texture2D(4, 4, TextureFormat.ARGB32, false);
            byte[] bytes = File.ReadAllBytes(path);
            texture2D.LoadImage(bytes);
            // Clamp keeps samples at a face's edge from wrapping around to the opposite edge.
            texture2D.wrapMode = TextureWrapMode.Clamp;
            texture2D.anisoLevel = 16;
            return texture2D;
        }
        return null;
    }

    /// <summary>
    /// Builds UserDirectory + "LocalPano/" + creationTime + "/" and creates the parent and the
    /// panorama folder if either is missing. For creationTime "T" the result is
    /// "&lt;UserDirectory&gt;LocalPano/T/"; SaveAsset relies on that trailing slash when it appends
    /// file names. Every reader calls this method, so even a read creates the folders.
    /// </summary>
    string _ImagePath()
    {
        string localPanopath = AppConfig.UserDirectory + "LocalPano/";
        if (!Directory.Exists(localPanopath))
        {
            Debug.Log("不存在路径");
            Directory.CreateDirectory(localPanopath);
        }
        string ImagePath = localPanopath + creationTime + "/";


        if (!Directory.Exists(ImagePath))
        {

            Debug.Log("不存在路径");
            Directory.CreateDirectory(ImagePath);
        }
        return ImagePath;
    }

    /// <summary>
    /// Same folder as _ImagePath, but without the trailing slash and without creating anything;
    /// DeleteAssect deletes what it names.
    /// </summary>
    string _AllImagePath()
    {
        string AllPath = AppConfig.UserDirectory + "LocalPano/";
        string ImagePath = AllPath + creationTime;
        return ImagePath;
    }

    public void OnUpload(Action<PanoramaListItem> callback)
    {
        //上传前先检查是否已经上传过了， 如果上传过了， 根据云端id能获取到全景图，那么告诉UI上传成功（即显示二维码）
        // 如果没有上传过，或者上传过但是云端id已经失效，那么就需要走正常的上传流程了

        Debug.Log("本地全景  ：  " + isUploaded);
        if (isUploaded)
        {
            Debug.LogError("全景应该已经上传过了，不应再次上传");
           PopupManager.ShowLoading("正在上传全景，请稍候……", false, -15f, 1, null); 
           ModelManager.OnGetPanoramaList(delegate(List<PanoramaListItem> list) {
               PanoramaListItem item = list.Find((item2) =>
               {
                   return item2.id.Equals(cloudId);
               });
              
               if(item != null)
               {
                   Loading.Close();
                    // The found entry becomes UIManager.CurrentPanorama, the same field Submit
                    // sets, so the UI shows the existing cloud panorama without a new upload.
                    UIManager.CurrentPanorama = item;
                    if (callback != null) callback(UIManager.CurrentPanorama);
               }else
               {
                   _OnUpload(callback);
               }
           }, "1", "1", string.Empty, false);
        }else
        {
            _OnUpload(callback);
        }
    }

    /// <summary>
    /// Asks the server for storage counts and branches on the result. A free slot (remainder above
    /// zero) goes straight to Submit. A full store on a trial account deletes the first listed
    /// cloud panorama and then submits. Any other full store, or a failed count request, ends with
    /// callback(null) and a message. Each path calls callback once, with null on every failure.
    /// </summary>
    private void _OnUpload(Action<PanoramaListItem> callback)
    {
        PopupManager.ShowLoading("正在获取全景仓位，请稍后……", false, -15f, 1, null);
        ModelInfo.GetPanoramaCount(delegate (KeyValuePair<bool, PanoramaCountResponseModel> kv) {
            if (kv.Key)
            {
                // remainder arrives as a string; _StrToInt turns "3" into 3 and empty or
                // non-numeric text into 0, which is handled as a full store.
                if (_StrToInt(kv.Value.remainder) > 0)
                {
                    PopupManager.ShowLoading("正在上传全景到云端，请稍后……", false, -15f, 1, null);
                    Submit(delegate (PanoramaListItem item)
                    {
                        Loading.Close();
                        if (callback != null) callback(item);
                    });
                }
                else if (ModelManager.OnGetAccountType() == AccountType.Tryout)
                {
                    ModelManager.OnGetPanoramaList(delegate (List<PanoramaListItem> panoramas) {
                        if (panoramas != null && panoramas.Count > 0)
                        {
                            // Deletes panoramas[0], whatever entry the server lists first, with no
                            // confirmation from the user.
                            ModelInfo.DeletePanorama(delegate (KeyValuePair<bool, PanoramaListResponseModel> keyValue)
                            {
                                PopupManager.ShowLoading("正在上传全景到云端，请稍后……", false, -15f, 1, null);
                                if (keyValue.Key)
                                {
                                    // The popup shown just above is closed before Submit starts,
                                    // and Submit opens none of its own.
                                    Loading.Close();
                                    Submit(delegate (PanoramaListItem item)
                                    {

                                        if (callback != null) callback(item);
                                    });
                                }
                                else
                                {
                                    Loading.Close();
                                    PopupManager.ShowTitleBtn("您的全景仓位已满，请到“我的-我的设计“，长按删除部分全景，或者购买仓位", "知道了", null, 1, null, true, false);
                                    if (callback != null) callback(null);
                                }
                            }, panoramas[0].id);
                        }
                        else
                        {
                            Loading.Close();
                            if (callback != null) callback(null);
                            PopupManager.ShowTitleBtn("您的全景仓位已满，请到“我的-我的设计“，长按删除部分全景，或者购买仓位", "知道了", null, 1, null, true, false);
                        }
                    }, "1", "1", string.Empty, false);
                }
                else
                {
                    Loading.Close();
                    if (callback != null) callback(null);
                    PopupManager.ShowTitleBtn("您的全景仓位已满，请到“我的-我的设计“，长按删除部分全景，或者购买仓位", "知道了", null, 1, null, true, false);
                }

            }
            else
            {
                Loading.Close();
                PopupManager.ShowTitleBtn(kv.Value.errmsg, "知道了", null, 1, null, true, false);
                if (callback != null) callback(null);
            }
        }, false);

    }

    /// <summary>
    /// Returns 0 for "0" and also for null, empty, non-numeric or out-of-range text, since TryParse
    /// fails on those.
    /// </summary>
    int _StrToInt(string s)
    {
        int i = 0;
        bool suc = int.TryParse(s, out i);

        return suc ? i : 0;
    }

    /// <summary>
    /// All seven images are read and Base64-encoded before AddPanorama is called, so every file
    /// must already exist in the folder; File.ReadAllBytes throws on a missing one. On success,
    /// cloudId and isUploaded are set before the local list is saved, and the new item becomes the
    /// UI's current panorama.
    /// </summary>
    public void Submit(Action<PanoramaListItem> callback)
    {
        Debug.Log("上传全景是否是本地： " + isUploaded);
        ModelInfo.AddPanorama(delegate (KeyValuePair<bool, PanoramaAddResponseModel> kvp) {
            if (kvp.Key)
            {
                PanoramaListItem item = kvp.Value.item;
                isUploaded = true;
                cloudId = item.id;
                LocalPanoramaListModel.SavePanoDataList();

                UIManager.CurrentPanorama = item;
                UIManager.isUpdatePano = true;

                if (callback != null) callback(kvp.Value.item);
            }
            else
            {
                PopupManager.ShowTitleBtn("创建云端全景失败，请检查您的网络！", "知道了", null, 1, null, true, false);
                if (callback != null) callback(null);
            }
        }, productIds, seamIds, name, _Base64(PanoramaType.Thumbnail), _Base64(PanoramaType.Front), _Base64(PanoramaType.Back), _Base64(PanoramaType.Left), _Base64(PanoramaType.Right), _Base64(PanoramaType.Up), _Base64(PanoramaType.Down));
    }


    /// <summary>
    /// Produces a data URL: "data:image/jpg;base64," followed by the encoded bytes of the named
    /// file.
    /// </summary>
    string _Base64(PanoramaType type)
    {
        string path = Path.Combine(_ImagePath(), type.ToString() + ".jpg");
        byte[] bytes = File.ReadAllBytes(path);
        string base64DataUrl = "data:image/jpg;base64," + CryptographyUtility.EncryptBase64(bytes);
        return base64DataUrl;
    }


    /// <summary>
    /// Filters the full goods list down to the ids in productIds and keeps the server's order; an
    /// item whose id is listed twice is still returned once. Null or empty productIds gives an
    /// empty list, a failed request or a missing list gives null, and a null callback skips the
    /// request.
    /// </summary>
    public void GetProducts(Action<List<GoodsListItem>> callback)//拼接方案
    {
        if (callback == null)
        {
            return;
        }
        ModelInfo.GetGoodsList(AppConfig.IsLogined, delegate (KeyValuePair<bool, GoodsListResponseModel> kvp)
        {
            if (kvp.Key && kvp.Value.list != null)
            {
                List<GoodsListItem> allList = new List<GoodsListItem>();
                if (productIds == null || productIds.Length == 0)
                {
                    callback(allList);
                    return;
                }
                List<string> prodIds = new List<string>(productIds);
                allList = kvp.Value.list.FindAll(delegate (GoodsListItem item)
                {
                    return prodIds.Contains(item.id);
                });
                callback(allList);
            }
            else
            {
                callback(null);
            }
        }, false);

    }

    //关闭资源
    public void CloseAsset(Action<float> OnProgress = null)
    {
        CoroutineManager.Excute(Close(OnProgress));
    }

    IEnumerator Close(Action<float> OnProgress = null)
    {
        // Unloads "Pano" and reports progress the same way Open does, then asks Unity to free
        // assets that are no longer referenced.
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
        Resources.UnloadUnusedAssets();
    }



    public string GetTime()
    {
        return DateTimeUtility.ConvertToUniversalTime(creationTime, true);
    }

    //显示序列图
    public void GetPicture(Action<Texture2D> callback)
    {
        // Loads the thumbnail synchronously from this panorama's folder; the callback gets null if
        // Thumbnail.jpg is absent.
        if (callback == null)
        {
            return;
        }
        string path = Path.Combine(_ImagePath(), "Thumbnail.jpg");
        Texture2D tt = LoadAssetPicture(PanoramaType.Thumbnail);
        if (callback != null)
        {
            callback(tt);
        }

    }

    /// <summary>
    /// Deletes the whole panorama folder with its contents, then removes the record with this id
    /// through LocalPanoramaListModel.DeleData, then unloads unused assets and forces a garbage
    /// collection. Directory.Delete throws if the folder no longer exists, and in that case the
    /// record is not removed.
    /// </summary>
    public void DeleteAssect()
    {
        if (_AllImagePath() == null)
        {
            Debug.Log("没有查找到这个本地资源： " + creationTime);
        }
        else
        {
            Directory.Delete(_AllImagePath(), true);
            LocalPanoramaListModel.DeleData(id);
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }
    }
    #endregion
}
