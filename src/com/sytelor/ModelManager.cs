/*
 * Gives the UI one static entry point for account sessions, server data sync and in-memory
 * filtering of the lists that ModelInfo fetches. Login and logout keep the LoginInfo record and
 * the AppConfig flags (IsLogined, UsingAccountId, IsSyncing) in step, and clear or save the local
 * client stores along the way. The sync methods send a batch of ModelInfo requests that share one
 * counter; _SyncCallBack counts it down and ends the batch. Most query methods ask ModelInfo for a
 * whole list, narrow it with FindAll by ids or a name substring, and pass the result to a
 * callback. The account getters read the saved credentials and request a token again, so they need
 * a stored account and password.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace com.sytelor
{
/// <summary>
/// model manager
/// 管理项目中所有的业务逻辑，服务器请求，资源管理，持久化管理
/// </summary>
public class ModelManager
{
    #region login、update、autologin
    /// <summary>
    /// 只本地缓存是否需要自动登录  不包含网络校验
    /// </summary>
    public static void OnCheckAutoLogin()
    {
        // Builds the login record path as the shared login directory plus "LoginInfo.json",
        // because typeof(LoginInfo).Name is "LoginInfo". OnCheckLogout builds the same path, so
        // both methods look at the same file.
        string filePath = AppConfig.Official_Share_LoginInfoDirectory + typeof(LoginInfo).Name + ".json";
        // Only the local file is checked here; no server call is made. A missing file counts as
        // logged out.
        if (File.Exists(filePath))
        {
            LoginInfo loginInfo = LoginInfo.Read();
            // Auto-login is allowed only if the record reads back, is flagged as logged in, and
            // still holds a non-empty account and password. The active account id becomes the
            // stored phone number, not the account name.
            if (loginInfo != null && loginInfo.IsLoginIn && !string.IsNullOrEmpty(loginInfo.Account) && !string.IsNullOrEmpty(loginInfo.Password))
            {
                AppConfig.IsLogined = true;
                AppConfig.UsingAccountId = loginInfo.PhoneNumber;
            }
            else
            {
                // A record that exists but fails any of these checks resets the session exactly as
                // a missing file does.
                AppConfig.IsLogined = false;
                AppConfig.UsingAccountId = null;
            }
        }
        else
        {
            AppConfig.IsLogined = false;
            AppConfig.UsingAccountId = null;
        }
    }

    /// <summary>
    /// 走登录流程
    /// </summary>
    /// <param name="account">Account.</param>
    /// <param name="password">Password.</param>
    /// <param name="callback">Callback.</param>
    public static void OnLogin(string account, string password, bool keepPassword, Action<KeyValuePair<bool, TokenResponseModel>> callback)
    {
        // Requests a token first. The local session is written only if this request succeeds; on
        // failure nothing is saved and the caller just gets the failed pair.
        ModelInfo.GetToken(account, password, kvp =>
            {
                if (kvp.Key)
                {
                    // The saved record takes the server's user_name rather than the account
                    // argument, together with the password as typed and the keep-password choice.
                    // Account level, phone number and the logged-in flag are then recorded one at
                    // a time on that record.
                    LoginInfo.Save(new LoginInfo(kvp.Value.user_name, password, keepPassword));
                    LoginInfo.RecordAccountLevel(kvp.Value.grade_id);
                    LoginInfo.RecordPhoneNumber(kvp.Value.phone_number);
                    LoginInfo.RecordIsLoginIn(true);
                    // Fires the login analytics request and the store id request without waiting
                    // for them; their results are not used by this flow.
                    ModelInfo.AnalysisLogin(null);
           
                    //登录完成之后清除上次加载的资源
                    ClearClientData();
                    //获取体验门店ID
                    ModelInfo.GetExperiecneStoreId(null);

                    // The push client id is sent to the server only when the push binding has one;
                    // an empty id skips the step, and login goes on either way.
                    if (!string.IsNullOrEmpty(GTPush.GTPushBinding.getClientId()))
                    {
                        ModelInfo.RecordGeTui(null, GTPush.GTPushBinding.getClientId());
                    }
                    // Loads the user resource path, then the goods list, then the goods
                    // categories, each in the previous one's callback. The caller's callback runs
                    // only after the last of them and gets the original token result, whatever
                    // those three requests returned.
                    ModelInfo.GetUserResourcePath(true, kvo =>
                        {
                            ModelInfo.GetGoodsList(true, kv =>
                                {
                                    ModelInfo.GetGoodsCategory(true, kvca =>
                                        {
                                            if (callback != null)
                                            {
                                                callback(kvp);
                                            }
                                        }, true);
                                }, true);
                        }, true);
                }
                else
                {
                    // On a failed token request the result goes straight back to the caller, and
                    // no local state has changed.
                    if (callback != null)
                    {
                        callback(kvp);
                    }
                }
            }
        );
    }

    /// <summary>
    /// Raised on both logout paths after IsLogined is set to false but before Clear empties the
    /// caches. Handlers can therefore still reach the cached data while they run.
    /// </summary>
    public static event Action onLogoutEvent;
    /// <summary>
    /// 登出 退出登录 清除当前账户信息  并且退出应用
    /// </summary>
    public static void OnLoginOut(bool force)
    {
        // A forced logout happens entirely on the device. It clears the caches, resets the login
        // record, deletes the data directory, and then saves and empties the local stores, with no
        // server round trip.
        if (force)
        {
            AppConfig.IsLogined = false;
            if (onLogoutEvent != null)
            {
                onLogoutEvent();
            }
            Clear();
            OnCheckLogout();
            OnDeleteFile();
            // On the forced path SaveClientData runs last, after the data directory has already
            // been deleted.
            SaveClientData();
        }
        else
        {
            // A normal logout saves the local stores first, so they are written even if the server
            // call below fails.
            SaveClientData();
            ModelInfo.CheckLogOut(kvp =>
                {
                    // The server logout counts as successful only when the request succeeded and
                    // its error code is 0.
                    if (kvp.Key && kvp.Value.errcode == 0)
                    {
                        AppConfig.IsLogined = false;
                        if (onLogoutEvent != null)
                        {
                            onLogoutEvent();
                        }
                        Clear();
                        OnCheckLogout();
                        OnDeleteFile();
                    }
                    else
                    {
                        Debug.Log("注销失败...");
                        // Any failure falls back to a forced logout, so the user is always logged
                        // out on the device. SaveClientData therefore runs a second time on this
                        // path.
                        OnLoginOut(true);
                    }
                });
        }

    }

    /// <summary>
    /// 清除登录信息
    /// </summary>
    public static void Clear()
    {
        //remove all cache
        ModelInfo.Clear();
        // Empties the ModelInfo response cache and the asset manager. The login record and files
        // on disk are left alone.
        Singleton<AssetManager>.Instance.Clear();
    }

    /// <summary>
    /// Each store is saved and then cleaned, and only when its AppConfig switch is on. The four
    /// stores are quotations, room scene info, order car and cull picture info. Saving before
    /// cleaning keeps unsaved edits from being lost.
    /// </summary>
    public static void SaveClientData()
    {
        if (AppConfig.IsUsedLocalQuotation)
        {
            LocalQuotation.Save();
            LocalQuotation.Clean();
        }
        if (AppConfig.IsUsedRoomSceneInfo)
        {
            RoomSceneInfo.Save();
            RoomSceneInfo.Clean();
        }
        if (AppConfig.IsUsedLocalOrderCar)
        {
            LocalOrderCarManager.Save();
            LocalOrderCarManager.Clean();
        }
        if (AppConfig.IsUsedLocalCullInfo)
        {
            CullPictureInfoManager.Save();
            CullPictureInfoManager.Clean();
        }
    }

    /// <summary>
    /// Cleans the in-memory stores without saving them; OnLogin calls this so one account's data
    /// does not carry over. Unlike SaveClientData, it leaves the cull picture store untouched.
    /// </summary>
    public static void ClearClientData()
    {
        if (AppConfig.IsUsedLocalQuotation)
        {
            LocalQuotation.Clean();
        }
        if (AppConfig.IsUsedRoomSceneInfo)
        {
            RoomSceneInfo.Clean();
        }
        if (AppConfig.IsUsedLocalOrderCar)
        {
            LocalOrderCarManager.Clean();
        }
    }

    /// <summary>
    /// Clears the CacheManager singleton. This is a different object from the asset manager cleared
    /// in Clear.
    /// </summary>
    public static void ClearCacheManager()
    {
        Singleton<CacheManager>.Instance.Clear();
    }
    /// <summary>
    /// 退出登录 删除数据文件夹
    /// </summary>
    static void OnDeleteFile()
    {
        // Removes the whole data directory on logout.
        string directory = AppConfig.Official_DataDirectory;

        if (Directory.Exists(directory))
        {
            // The recursive flag deletes the directory together with all its files and
            // subdirectories. If it does not exist, nothing happens.
            Directory.Delete(directory, true);
        }
    }
    /// <summary>
    /// 清除当前登录信息  自动登录相关置为否
    /// </summary>
    static void OnCheckLogout()
    {
        // Checks the same "LoginInfo.json" path as OnCheckAutoLogin. If there is no file or no
        // readable record, nothing is changed.
        string filePath = AppConfig.Official_Share_LoginInfoDirectory + typeof(LoginInfo).Name + ".json";
        if (File.Exists(filePath))
        {
            LoginInfo loginInfo = LoginInfo.Read();
            if (loginInfo != null)
            {
                AppConfig.UsingAccountId = null;
                // Clears the level, phone number and logged-in flag. The stored account and
                // password stay in the record, so they can be filled in again at the next login.
                LoginInfo.RecordAccountLevel(null);
                LoginInfo.RecordPhoneNumber(null);
                LoginInfo.RecordIsLoginIn(false);
            }
        }
    }

    /// <summary>
    /// 检测是否更新
    /// </summary>
    public static void OnCheckUpdate()
    {
        // The dialog appears only when the request succeeded and the server reports status 1; any
        // other status or a failure shows nothing.
        ModelInfo.CheckUpdate(kvp =>
            {
                if (kvp.Key && kvp.Value.status == 1)
                {
                    // Removes each literal two-character backslash-n sequence from the description
                    // text. Real newline characters are left as they are.
                    string desc = kvp.Value.desc.Replace("\\n", string.Empty);
                    // A forced update shows a dialog with a single update button. An optional one
                    // adds a decline button, and only the update button has an action.
                    if (kvp.Value.force_update)
                    {
                        PopupManager.ShowTitleContentBtn("发现新版本", desc, "立即更新", delegate
                        {
                            ExcuteUpdate(kvp.Value.url);
                        });
                    }
                    else
                    {
                        PopupManager.ShowTitleContentBtns("发现新版本", desc, "立即更新", "残忍拒绝", delegate
                        {
                            ExcuteUpdate(kvp.Value.url);
                        });
                    }
                }
            });
    }

    /// <summary>
    /// 执行更新
    /// </summary>
    /// <param name="url">下载链接</param>
    public static void ExcuteUpdate(string url)
    {
        // Sets the room and house update flags before any download starts, so they are set even if
        // the download never finishes.
        LoginInfo.RecordIsNeedUpdateRoom(true);
        LoginInfo.RecordIsNeedUpdateHouse(true);
        // On iPhone the update link is only opened, because no package can be installed from
        // inside the app. Every other platform downloads the file first.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            NativeManager.OpenURL(url);
        }
        else
        {
            PopupManager.ProgBar("正在下载, 请稍后");
            // The local file name is the last segment of the url, so a url ending in
            // "/app-release.apk" is saved as DownloadDirectory + "app-release.apk".
            string path = AppConfig.DownloadDirectory + Path.GetFileName(url);
            // Receives three callbacks in this order: one for the finished result, one for
            // progress values, and a third with no arguments.
            AssetUtility.LoadFromCacheOrDownloadImmediate(url, path, result =>
                {
                    if (Application.platform == RuntimePlatform.Android)
                    {
                        AndroidUtility.APKInstall(path);
                    }
                    else if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
                    {
                        // On Windows the downloaded file is opened and the app quits right away,
                        // leaving the installer to take over.
                        NativeManager.OpenURL(path);
                        Application.Quit();
                    }
                }, progress =>
                {
                    // Forwards each progress value to the shared progress bar shown a few lines
                    // above.
                    PopupManager.progressBarValue = progress;
                }, () =>
                {
                    // In the third callback, Android deletes every file in the download directory.
                    // Other platforms do nothing here.
                    if (Application.platform == RuntimePlatform.Android)
                    {
                        string[] files = Directory.GetFiles(AppConfig.DownloadDirectory);
                        foreach (string file in files)
                        {
                            File.Delete(file);
                        }
                    }
                });
        }
    }

    #endregion

    #region 全部同步数据

    /// <summary>
    /// 同步全部后台数据
    /// </summary>
    /// <param name="onSyncFinished">On sync finished.</param>
    public static void OnSyncAll(Action onSyncFinished, bool isUpdate = true)
    {
        // If a sync is already running, this still calls onSyncFinished at once, so the caller can
        // close its loading UI. The category sync methods below just return without calling it.
        if (AppConfig.IsSyncing)
        {
            PopupManager.Prompt("同步数据正在进行，请稍后再尝试刷新数据");
            if (onSyncFinished != null)
            {
                onSyncFinished();
            }
            return;
        }
        // Checks the connection to the master server before anything else. With no connection, the
        // sync flag is never set.
        CoroutineManager.Excute(NetworkUtility.CheckConnectionToMasterServer(hasNetwork =>
            {
                if (hasNetwork)
                {
                    // IsSyncing becomes true only after a working connection is confirmed. The
                    // callback is also stored in AppConfig, but completion below uses the local
                    // parameter.
                    AppConfig.IsSyncing = true;
                    AppConfig.OnSyncFinished = onSyncFinished;
                    // The lambdas below capture count, so it lives in one shared closure object.
                    // Each ref count passed to _SyncCallBack points at that single variable, and
                    // every response lowers the same number.
                    int count = 0;
                    if (AppConfig.IsLogined)
                    {
                        // 46 is the number of requests sent in the success branch below. If a
                        // request is added or removed there, this number must change too, or
                        // completion fires early or never.
                        count = 46;
                        LoginInfo info = LoginInfo.Read();
                        // Missing stored credentials end the sync at once: the flag is cleared and
                        // the caller is told, without any request being sent.
                        if (string.IsNullOrEmpty(info.Account) || string.IsNullOrEmpty(info.Password))
                        {
                            AppConfig.IsSyncing = false;
                            if (onSyncFinished != null)
                            {
                                onSyncFinished();
                            }
                            return;
                        }
                        // The token is requested again before any data request. The isUpdate
                        // argument reaches only this call; every data request below passes true.
                        ModelInfo.GetToken(info.Account, info.Password, kvp =>
                            {
                                if (kvp.Key)
                                {
                                    // All 46 requests start together, and their callbacks may come
                                    // back in any order. Each one only counts down, so the finish
                                    // fires after the last of them, whichever that is.
                                    ModelInfo.GetExperiecneStoreId(result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); });
                                    ModelInfo.GetGoodsCategory(AppConfig.IsLogined, result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                                    ModelInfo.GetGoodsList(AppConfig.IsLogined, result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                                    ModelInfo.GetGoodsFavourite(result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                                    ModelInfo.GetGoodsEffectList(AppConfig.IsLogined, result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                                    ModelInfo.GetSceneStyle(result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                                    ModelInfo.GetRoomType(result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                                    ModelInfo.GetHouseType(result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                                    ModelInfo.GetRoomAccessory(result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                                    ModelInfo.GetNewsCategory(result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                                    ModelInfo.GetNewsList(result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                                    ModelInfo.GetHelpsCategory(result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                                    ModelInfo.GetHelpsList(result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                                    ModelInfo.GetStoreInfo(AppConfig.IsLogined, result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                                    ModelInfo.GetPosters(AppConfig.IsLogined, result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                                    ModelInfo.GetStoreSellerList(result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                                    ModelInfo.GetStoreAreaList(result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                                    ModelInfo.CheckStoreSellerCount(result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                                    ModelInfo.GetGuestList(result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                                    ModelInfo.GetQuotationList(result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                                    ModelInfo.GetPanoramaCount(result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                                    ModelInfo.GetPanoramaList(result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                                    ModelInfo.GetPanoramaTitle(result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                                    ModelInfo.GetPaveSchemeCount(result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                                    ModelInfo.GetPaveSchemeList(result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                                    ModelInfo.GetRoomSceneList(AppConfig.IsLogined, result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                                    ModelInfo.GetHouseCityList(result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                                    ModelInfo.GetHousEstateList(result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                                    ModelInfo.GetHouseSceneList(AppConfig.IsLogined, result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                                    ModelInfo.GetProductTypeList(result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                                    ModelInfo.GetPavingTypeList(result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                                    ModelInfo.GetSeamColorList(result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                                    ModelInfo.GetPavingCategory(result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                                    ModelInfo.GetMealInfo(result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                                    // This is the only request in the batch with no trailing true,
                                    // so it uses ModelInfo's default for that argument.
                                    ModelInfo.GetMealOrderList(result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); });
                                    ModelInfo.GetSubAccount(result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                                    ModelInfo.GetUserResourcePath(AppConfig.IsLogined, result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                                    ModelInfo.GetOfficialResourcePath(result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                                    ModelInfo.GetLibraryStyleList(AppConfig.IsLogined, result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                                    ModelInfo.GetLibraryStyleCaseList(AppConfig.IsLogined, result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                                    ModelInfo.GetLibrarySpaceList(AppConfig.IsLogined, result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                                    ModelInfo.GetLibrarySpaceCaseList(AppConfig.IsLogined, result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                                    ModelInfo.GetOfficialInfo(result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                                    ModelInfo.GetHotSpotList(result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                                    ModelInfo.GetSceneCardCatagory(AppConfig.IsLogined, result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                                    ModelInfo.GetSceneCardList(AppConfig.IsLogined, result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                                }
                                else
                                {
                                    // If the token request fails, no data request is sent, so the
                                    // flag must be cleared here. Otherwise every later sync would
                                    // be refused.
                                    AppConfig.IsSyncing = false;
                                    if (onSyncFinished != null)
                                    {
                                        onSyncFinished();
                                    }
                                    PopupManager.Prompt("无法更新数据，请检查网络连接是否正常...");
                                }
                            }
                            , isUpdate);
                    }
                    else
                    {
                        // Without a login, 33 requests are sent and no token is requested. The 13
                        // account-bound ones are left out, such as favourites, guests, quotations,
                        // panorama counts, meals and sub-accounts.
                        count = 33;
                        ModelInfo.GetGoodsCategory(AppConfig.IsLogined, result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                        ModelInfo.GetGoodsList(AppConfig.IsLogined, result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                        ModelInfo.GetGoodsEffectList(AppConfig.IsLogined, result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                        ModelInfo.GetSceneStyle(result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                        ModelInfo.GetRoomType(result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                        ModelInfo.GetHouseType(result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                        ModelInfo.GetRoomAccessory(result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                        ModelInfo.GetNewsCategory(result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                        ModelInfo.GetNewsList(result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                        ModelInfo.GetHelpsCategory(result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                        ModelInfo.GetHelpsList(result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                        ModelInfo.GetStoreInfo(AppConfig.IsLogined, result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                        ModelInfo.GetPosters(AppConfig.IsLogined, result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                        ModelInfo.GetStoreAreaList(result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                        ModelInfo.GetPanoramaTitle(result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                        ModelInfo.GetPaveSchemeList(result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                        ModelInfo.GetRoomSceneList(AppConfig.IsLogined, result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                        ModelInfo.GetHouseCityList(result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                        ModelInfo.GetHousEstateList(result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                        ModelInfo.GetHouseSceneList(AppConfig.IsLogined, result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                        ModelInfo.GetProductTypeList(result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                        ModelInfo.GetSeamColorList(result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                        ModelInfo.GetPavingCategory(result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                        ModelInfo.GetUserResourcePath(AppConfig.IsLogined, result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                        ModelInfo.GetOfficialResourcePath(result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                        ModelInfo.GetLibraryStyleList(AppConfig.IsLogined, result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                        ModelInfo.GetLibraryStyleCaseList(AppConfig.IsLogined, result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                        ModelInfo.GetLibrarySpaceList(AppConfig.IsLogined, result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                        ModelInfo.GetLibrarySpaceCaseList(AppConfig.IsLogined, result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                        ModelInfo.GetOfficialInfo(result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                        ModelInfo.GetHotSpotList(result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                        ModelInfo.GetSceneCardCatagory(AppConfig.IsLogined, result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                        ModelInfo.GetSceneCardList(AppConfig.IsLogined, result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                    }
                }
                else
                {
                    // With no network, the caller is told and a prompt is shown. IsSyncing was
                    // never set, so there is nothing to reset.
                    if (onSyncFinished != null)
                    {
                        onSyncFinished();
                    }
                    PopupManager.Prompt("无法更新数据，请检查网络连接是否正常...");
                }
            }, 5f)
        );
    }
    #endregion

    #region 分类同步数据

    /// <summary>
    /// 同步全部后台数据
    /// </summary>
    /// <param name="onSyncFinished">On sync finished.</param>
    public static void OnSyncGoods(Action onSyncFinished)
    {
        // Unlike OnSyncAll, a busy sync makes this return without calling onSyncFinished, so the
        // caller's callback never runs for this attempt.
        if (AppConfig.IsSyncing)
        {
            PopupManager.Prompt("同步数据正在进行，请稍后再尝试刷新数据");
            return;
        }
        CoroutineManager.Excute(NetworkUtility.CheckConnectionToMasterServer(hasNetwork =>
            {
                if (hasNetwork)
                {
                    AppConfig.IsSyncing = true;
                    AppConfig.OnSyncFinished = onSyncFinished;
                    int count = 0;
                    if (AppConfig.IsLogined)
                    {
                        // A logged-in goods sync adds the favourites request, so 5 responses are
                        // expected instead of the 4 in the branch below.
                        count = 5;
                        ModelInfo.GetUserResourcePath(AppConfig.IsLogined, result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                        ModelInfo.GetGoodsCategory(AppConfig.IsLogined, result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                        ModelInfo.GetGoodsList(AppConfig.IsLogined, result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                        ModelInfo.GetGoodsFavourite(result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                        ModelInfo.GetGoodsEffectList(AppConfig.IsLogined, result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                    }
                    else
                    {
                        count = 4;
                        ModelInfo.GetUserResourcePath(AppConfig.IsLogined, result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                        ModelInfo.GetGoodsCategory(AppConfig.IsLogined, result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                        ModelInfo.GetGoodsList(AppConfig.IsLogined, result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                        ModelInfo.GetGoodsEffectList(AppConfig.IsLogined, result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                    }
                }
                else
                {
                    if (onSyncFinished != null)
                    {
                        onSyncFinished();
                    }
                    PopupManager.Prompt("无法更新数据，请检查网络连接是否正常...");
                }
            }, 5f)
        );
    }


    /// <summary>
    /// 同步全部装修效果图数据
    /// </summary>
    /// <param name="onSyncFinished">On sync finished.</param>
    public static void OnSyncRoomScene(Action onSyncFinished)
    {
        if (AppConfig.IsSyncing)
        {
            PopupManager.Prompt("同步数据正在进行，请稍后再尝试刷新数据");
            return;
        }
        CoroutineManager.Excute(NetworkUtility.CheckConnectionToMasterServer(hasNetwork =>
            {
                if (hasNetwork)
                {
                    AppConfig.IsSyncing = true;
                    AppConfig.OnSyncFinished = onSyncFinished;
                    // Four room scene requests, so the counter starts at 4.
                    int count = 4;
                    ModelInfo.GetRoomSceneList(AppConfig.IsLogined, result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                    ModelInfo.GetSceneStyle(result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                    ModelInfo.GetRoomType(result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                    ModelInfo.GetRoomAccessory(result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                }
                else
                {
                    if (onSyncFinished != null)
                    {
                        onSyncFinished();
                    }
                    PopupManager.Prompt("无法更新数据，请检查网络连接是否正常...");
                }
            }, 5f)
        );
    }

    /// <summary>
    /// 同步全部户型数据
    /// </summary>
    /// <param name="onSyncFinished">On sync finished.</param>
    public static void OnSyncHouseScene(Action onSyncFinished)
    {
        if (AppConfig.IsSyncing)
        {
            PopupManager.Prompt("同步数据正在进行，请稍后再尝试刷新数据");
            return;
        }
        CoroutineManager.Excute(NetworkUtility.CheckConnectionToMasterServer(hasNetwork =>
            {
                if (hasNetwork)
                {
                    AppConfig.IsSyncing = true;
                    AppConfig.OnSyncFinished = onSyncFinished;
                    // Four requests: cities, estates, house scenes and scene styles. The counter
                    // matches them.
                    int count = 4;
                    ModelInfo.GetHouseCityList(result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                    ModelInfo.GetHousEstateList(result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                    ModelInfo.GetHouseSceneList(AppConfig.IsLogined, result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                    ModelInfo.GetSceneStyle(result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                }
                else
                {
                    if (onSyncFinished != null)
                    {
                        onSyncFinished();
                    }
                    PopupManager.Prompt("无法更新数据，请检查网络连接是否正常...");
                }
            }, 5f)
        );
    }

    /// <summary>
    /// 同步全部资讯资料数据
    /// </summary>
    /// <param name="onSyncFinished">On sync finished.</param>
    public static void OnSyncNewsList(Action onSyncFinished)
    {
        if (AppConfig.IsSyncing)
        {
            PopupManager.Prompt("同步数据正在进行，请稍后再尝试刷新数据");
            return;
        }
        CoroutineManager.Excute(NetworkUtility.CheckConnectionToMasterServer(hasNetwork =>
            {
                if (hasNetwork)
                {
                    AppConfig.IsSyncing = true;
                    AppConfig.OnSyncFinished = onSyncFinished;
                    // The news category and news list requests, two in all.
                    int count = 2;
                    ModelInfo.GetNewsCategory(result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                    ModelInfo.GetNewsList(result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                }
                else
                {
                    if (onSyncFinished != null)
                    {
                        onSyncFinished();
                    }
                    PopupManager.Prompt("无法更新数据，请检查网络连接是否正常...");
                }
            }, 5f)
        );
    }

    /// <summary>
    /// 同步全部帮助资料数据
    /// </summary>
    /// <param name="onSyncFinished">On sync finished.</param>
    public static void OnSyncHelpList(Action onSyncFinished)
    {
        if (AppConfig.IsSyncing)
        {
            PopupManager.Prompt("同步数据正在进行，请稍后再尝试刷新数据");
            return;
        }
        CoroutineManager.Excute(NetworkUtility.CheckConnectionToMasterServer(hasNetwork =>
            {
                if (hasNetwork)
                {
                    AppConfig.IsSyncing = true;
                    AppConfig.OnSyncFinished = onSyncFinished;
                    // The help category and help list requests, two in all.
                    int count = 2;
                    ModelInfo.GetHelpsCategory(result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                    ModelInfo.GetHelpsList(result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                }
                else
                {
                    if (onSyncFinished != null)
                    {
                        onSyncFinished();
                    }
                    PopupManager.Prompt("无法更新数据，请检查网络连接是否正常...");
                }
            }, 5f)
        );
    }

    /// <summary>
    /// 同步全部全景图数据
    /// </summary>
    /// <param name="onSyncFinished">On sync finished.</param>
    public static void OnSyncPanoramaList(Action onSyncFinished)
    {
        if (AppConfig.IsSyncing)
        {
            PopupManager.Prompt("同步数据正在进行，请稍后再尝试刷新数据");
            return;
        }
        CoroutineManager.Excute(NetworkUtility.CheckConnectionToMasterServer(hasNetwork =>
            {
                if (hasNetwork)
                {
                    AppConfig.IsSyncing = true;
                    AppConfig.OnSyncFinished = onSyncFinished;
                    int count = 0;
                    if (AppConfig.IsLogined)
                    {
                        // A logged-in user syncs the panorama count, list and titles. A guest
                        // syncs only the titles, so the counter is 1 in that branch.
                        count = 3;
                        ModelInfo.GetPanoramaCount(result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                        ModelInfo.GetPanoramaList(result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                        ModelInfo.GetPanoramaTitle(result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                    }
                    else
                    {
                        count = 1;
                        ModelInfo.GetPanoramaTitle(result => { _SyncCallBack(ref count, onSyncFinished, result.Value.GetType().Name); }, true);
                    }
                }
                else
                {
                    if (onSyncFinished != null)
                    {
                        onSyncFinished();
                    }
                    PopupManager.Prompt("无法更新数据，请检查网络连接是否正常...");
                }
            }, 5f)
        );
    }
    #endregion

    #region 各模块逻辑公共方法类型枚举除外

    /// <summary>
    /// Shared countdown for every batch sync. Each response lowers the captured counter by one, and
    /// the batch ends at zero or below. For example, OnSyncNewsList starts at 2; the first response
    /// leaves 1 and nothing happens, the second leaves 0 and the batch finishes.
    /// </summary>
    static void _SyncCallBack(ref int value, Action onSyncFinished, string typeName)
    {
        // The decrement goes through ref, so it changes the counter that every callback in the
        // same batch shares, not a copy.
        value--;
        if (value <= 0)
        {
            // onSyncFinished runs before IsSyncing is cleared. A sync started from inside that
            // callback will still see the flag set and be turned away.
            if (onSyncFinished != null)
            {
                onSyncFinished();
            }
            AppConfig.IsSyncing = false;
        }
    }

    #endregion

    #region Account

    /// <summary>
    /// 账号类型（主账号、子账号、试用账号）
    /// </summary>
    /// <returns>The account type.</returns>
    public static AccountType OnGetAccountType()
    {
        // Starts from Tryout, so any account type code other than "0", "1" or "2" is treated as a
        // trial account.
        AccountType type = AccountType.Tryout;
        switch (AppConfig.AccountType)
        {
            case "0":
                type = AccountType.Main;
                break;
            case "1":
                type = AccountType.Child;
                break;
            case "2":
                type = AccountType.Tryout;
                break;
        }
        return type;
    }

    /// <summary>
    /// 账号 等级 （如:银牌会员）
    /// </summary>
    /// <param name="callback">Callback.</param>
    public static void OnGetAccountLevel(Action<string> callback)
    {
        // With no callback there is nothing to report, so no token request is sent.
        if (callback == null)
        {
            return;
        }
        // Reads the stored record twice, once for each field. Empty credentials call back null
        // without any network call.
        string account = LoginInfo.Read().Account;
        string password = LoginInfo.Read().Password;
        if (string.IsNullOrEmpty(account) || string.IsNullOrEmpty(password))
        {
            Debug.Log("账号和密码不能为空");
            callback(null);
            return;
        }
        // Requests a fresh token with false as the last argument, unlike the sync paths, and
        // derives the level from the returned token model.
        ModelInfo.GetToken(account, password, token =>
            {
                if (token.Key)
                {
                    callback(token.Value.GetAccountLevel());
                }
                else
                {
                    Debug.Log("数据获取失败");
                    callback(null);
                }
            }, false);
    }
    /// <summary>
    /// 不同账户类型返回等级 （如：银牌会员 子账号 普通会员）
    /// </summary>
    /// <param name="callback">Callback.</param>
    public static void OnGetAccountLevel1(Action<string> callback)
    {
        if (callback == null)
        {
            return;
        }
        string account = LoginInfo.Read().Account;
        string password = LoginInfo.Read().Password;
        if (string.IsNullOrEmpty(account) || string.IsNullOrEmpty(password))
        {
            Debug.Log("账号和密码不能为空");
            callback(null);
            return;
        }
        ModelInfo.GetToken(account, password, token =>
            {
                if (token.Key)
                {
                    // Only main accounts ("0") get the level from the server. Sub-accounts get a
                    // fixed sub-account label, and "2" or any other code gets the fixed
                    // regular-member label.
                    switch (AppConfig.AccountType)
                    {
                        case "0":
                            callback(token.Value.GetAccountLevel());
                            break;
                        case "1":
                            callback("子账号");
                            break;
                        case "2":
                            callback("普通会员");
                            break;
                        default:
                            callback("普通会员");
                            break;
                    }
                }
                else
                {
                    Debug.Log("数据获取失败");
                    callback(null);
                }
            }, false);
    }

    /// <summary>
    /// 账号 使用期结束时间
    /// </summary>
    /// <param name="callback">Callback.</param>
    public static void OnGetAccountEndTime(Action<string> callback)
    {
        if (callback == null)
        {
            return;
        }
        string account = LoginInfo.Read().Account;
        string password = LoginInfo.Read().Password;
        if (string.IsNullOrEmpty(account) || string.IsNullOrEmpty(password))
        {
            Debug.Log("账号和密码不能为空");
            callback(null);
            return;
        }
        ModelInfo.GetToken(account, password, token =>
            {
                if (token.Key)
                {
                    // Trial accounts report their trial end date and all others their normal end
                    // date. Both come from the same freshly requested token.
                    if (token.Value.IsTryoutAccount())
                    {
                        callback(token.Value.GetTryoutEndTime());
                    }
                    else
                    {
                        callback(token.Value.GetEndTime());
                    }
                }
                else
                {
                    Debug.Log("数据获取失败");
                    callback(null);
                }
            }, false);
    }
    /// <summary>
    /// 账号 姓名
    /// </summary>
    /// <param name="callback">Callback.</param>
    public static void OnGetAccountUserName(Action<string> callback)
    {
        if (callback == null)
        {
            return;
        }
        string account = LoginInfo.Read().Account;
        string password = LoginInfo.Read().Password;
        if (string.IsNullOrEmpty(account) || string.IsNullOrEmpty(password))
        {
            Debug.Log("账号和密码不能为空");
            callback(null);
            return;
        }
        ModelInfo.GetToken(account, password, token =>
            {
                if (token.Key)
                {
                    // Reports the name carried in the token response, or null if the credentials
                    // are missing or the request fails.
                    callback(token.Value.GetName());
                }
                else
                {
                    Debug.Log("数据获取失败");
                    callback(null);
                }
            }, false);
    }
    /// <summary>
    /// 账号实体
    /// </summary>
    /// <param name="callback">Callback.</param>
    public static void OnGetAccount(Action<TokenResponseModel> callback)
    {
        if (callback == null)
        {
            return;
        }
        string account = LoginInfo.Read().Account;
        string password = LoginInfo.Read().Password;
        if (string.IsNullOrEmpty(account) || string.IsNullOrEmpty(password))
        {
            Debug.Log("账号和密码不能为空");
            callback(null);
            return;
        }
        ModelInfo.GetToken(account, password, token =>
            {
                if (token.Key)
                {
                    // Passes the whole token response model, so a caller can read several account
                    // fields from one request.
                    callback(token.Value);
                }
                else
                {
                    Debug.Log("数据获取失败");
                    callback(null);
                }
            }, false);
    }

    /// <summary>
    /// 账号状态 试用账号 或者 正式账号 或者 试用到期
    /// </summary>
    /// <param name="callback">Callback.</param>
    public static void OnGetAccountState(Action<bool> callback)
    {
        if (callback == null)
        {
            return;
        }
        string account = LoginInfo.Read().Account;
        string password = LoginInfo.Read().Password;
        if (string.IsNullOrEmpty(account) || string.IsNullOrEmpty(password))
        {
            Debug.Log("账号和密码不能为空");
            // This getter reports false, not null, when the credentials are missing or the request
            // fails. A caller cannot tell those cases apart from a genuine false state.
            callback(false);
            return;
        }
        ModelInfo.GetToken(account, password, token =>
            {
                if (token.Key)
                {
                    callback(token.Value.GetTryoutState());
                }
                else
                {
                    Debug.Log("数据获取失败");
                    callback(false);
                }
            }, false);
    }

    #endregion

    #region Good

    /// <summary>
    /// 获取商品分类数据
    /// </summary>  
    /// <param name="isUpdate">If set to <c>true</c> is update.</param>
    /// <param name="callback">Callback.</param>
    public static void OnGetGoodsCategory(bool isUser, Action<List<GoodsCategoryItem>> callback, string parentId = "0", bool isUpdate = false)
    {
        // Narrows the category list to the direct children of parentId. The default "0" selects
        // the categories whose parent_id is "0".
        ModelInfo.GetGoodsCategory(isUser, kvp =>
            {
                if (kvp.Key && kvp.Value.list != null)
                {
                    if (callback != null)
                    {
                        // FindAll always returns a list, possibly empty, so the null check below
                        // always passes. A parent with no children therefore gives the callback an
                        // empty list.
                        List<GoodsCategoryItem> detail = kvp.Value.list.FindAll(item =>
                            {
                                return item.parent_id.Equals(parentId);
                            });
                        if (detail != null)
                        {
                            callback(detail);
                        }
                    }
                }
                else
                {
                    // If the request failed or returned no list, an empty list is passed, so
                    // callers can iterate without a null check.
                    Debug.LogError("GetGoodsCategory fail! pls check if exists parentId or not !");
                    if (callback != null)
                    {
                        callback(new List<GoodsCategoryItem>());
                    }
                }
            }, isUpdate);
    }

    /// <summary>
    /// 获取商品数据
    /// </summary>
    /// <param name="isUser">If set to <c>true</c> is user.</param>
    /// <param name="callback">Callback.</param>
    /// <param name="parentId">Parent identifier.</param>
    /// <param name="condition">Condition.</param>
    /// <param name="isUpdate">If set to <c>true</c> is update.</param>
    public static void OnGetGoodsList(bool isUser, Action<List<GoodsListItem>> callback, string condition, string parentId = "0", bool isUpdate = false)
    {
        // Builds the goods for one category branch, then narrows them by name. A parentId of "0"
        // or empty skips the category step and starts from the full goods list.
        ModelInfo.GetGoodsList(isUser, kvp =>
        {
            if (kvp.Key && kvp.Value.list != null)
            {
                if (callback != null)
                {
                    List<GoodsListItem> detail = new List<GoodsListItem>();
                    // For a real parentId, goods are collected from each child category and then
                    // from the parent itself. For example, parent "10" with children "11" and "12"
                    // gathers goods in category "11", then "12", then "10".
                    if (parentId != "0" && !String.IsNullOrEmpty(parentId))
                    {
                        // Runs OnGetGoodsCategory with parentId as its parent filter, so the list
                        // it returns already holds only children of parentId. The filter applied
                        // inside is a second pass with the same rule.
                        OnGetGoodsCategory(isUser,CategoryList =>
                            {
                                List<GoodsCategoryItem> tempCateGory = CategoryList.FindAll(item =>
                                    {
                                        return item.parent_id.Equals(parentId);
                                    });
                                if (tempCateGory.Count > 0)
                                {
                                    foreach (GoodsCategoryItem type in tempCateGory)
                                    {
                                        detail.AddRange(kvp.Value.list.FindAll(item =>
                                            {
                                                return item.category_id.Equals(type.id);
                                            }));
                                    }
                                }
                                // Goods filed directly under the parent come after those from its
                                // children, so the child categories' goods come first in the
                                // result.
                                detail.AddRange(kvp.Value.list.FindAll(item =>
                                    {
                                        return item.category_id.Equals(parentId);
                                    }));

                            }, parentId);
                    }
                    else
                    {
                        // With no parent filter this is the response's own list object, not a
                        // copy. If no name condition follows, the callback receives that same
                        // object.
                        detail = kvp.Value.list;
                    }
                    //通过分类条件获取
                    if (!string.IsNullOrEmpty(condition))
                    {
                        // string.Contains is ordinal and case-sensitive, so a condition "Oak" does
                        // not match a name containing "oak".
                        detail = detail.FindAll(item =>
                                {
                                    return item.name.Contains(condition);
                                });
                    }
                    if (detail != null && detail.Count > 0)
                    {
                        callback(detail);
                    }
                    else
                    {
                        // Both ways through this else branch end with the callback getting a new
                        // empty list.
                        if (detail.Count == 0)
                        {
                            if (parentId != "0" || condition != string.Empty)
                            {
                                callback(new List<GoodsListItem>());
                                return;
                            }
                        }
                        callback(new List<GoodsListItem>());
                    }
                }
            }
        }, isUpdate);
    }

    /// <summary>
    /// 获取收藏商品列表
    /// </summary>
    /// <param name="callback">Callback.</param>
    /// <param name="isUpdate">If set to <c>true</c> is update.</param>
    public static void OnGetGoodsFavourite(Action<List<GoodsListItem>> callback, bool isUpdate = false)
    {
        ModelInfo.GetGoodsFavourite(kvp =>
            {
                // Add, delete and fetch all turn the favourites response into goods items through
                // the same helper, so each caller gets full goods records rather than favourite
                // stubs.
                List<GoodsListItem> temp = OnGetGoodsListByFavourite(kvp);
                if (callback != null)
                {
                    callback(temp);
                }
            }, isUpdate);
    }
    public static void OnAddGoodsFavourite(Action<List<GoodsListItem>> callback, string id)
    {
        ModelInfo.AddGoodsFavourite(kvp =>
        {
            List<GoodsListItem> temp = OnGetGoodsListByFavourite(kvp);
            if (callback != null)
            {
                callback(temp);
            }
        }, id);
    }
    public static void OnDeleteGoodsFavourite(Action<List<GoodsListItem>> callback, string id)
    {
        ModelInfo.DeleteGoodsFavourite(kvp =>
        {
            List<GoodsListItem> temp = OnGetGoodsListByFavourite(kvp);
            if (callback != null)
            {
                callback(temp);
            }
        }, id);
    }
    public static List<GoodsListItem> OnGetGoodsListByFavourite(KeyValuePair<bool, GoodsFavoriteListResponseModel> kvpModel)
    {
        List<GoodsListItem> temp = new List<GoodsListItem>();
        // An empty or failed favourites response gives back an empty list without requesting the
        // goods list.
        if (kvpModel.Key && kvpModel.Value.list != null && kvpModel.Value.list.Count > 0)
        {
            // The list returned below is the same object this callback fills. Its contents are the
            // matches this callback has added by the time the method returns.
            ModelInfo.GetGoodsList(AppConfig.IsLogined, kvpList =>
            {
                if (kvpList.Key && kvpList.Value.list != null)
                {
                    foreach (GoodsFavoriteListItem item in kvpModel.Value.list)
                    {
                        // Each favourite id is looked up in the goods list, and the matches keep
                        // the favourites' order. Ids with no matching goods item are skipped.
                        GoodsListItem temp1 = kvpList.Value.list.Find(item1 =>
                        {
                            return item1.id.Equals(item.id);
                        });
                        if (temp1 != null)
                        {
                            temp.Add(temp1);
                        }
                    }
                }
            });
        }
        return temp;
    }
    /// <summary>
    /// 是否拥有该分类下的商品
    /// </summary>
    /// <param name="callback">Callback.</param>
    /// <param name="id">Identifier.</param>
    public static void OnCheckCategoryHasGoods(Action<bool> callback, string id)
    {
        // Checks only goods filed directly under this category id; goods in its child categories
        // do not count. If the request fails, the callback is never called.
        ModelInfo.GetGoodsList(AppConfig.IsLogined, kvp =>
            {
                if (kvp.Key && kvp.Value.list != null)
                {
                    GoodsListItem temp = kvp.Value.list.Find(item =>
                        {
                            return item.category_id.Equals(id);
                        });
                    if (temp != null)
                    {
                        if (callback != null)
                        {
                            callback(true);
                        }
                    }
                    else
                    {
                        if (callback != null)
                        {
                            callback(false);
                        }
                    }
                }
            });
    }

    #endregion

    #region News

    /// <summary>
    /// 获取资讯列表
    /// </summary>
    /// <param name="callback">Callback.</param>
    /// <param name="id">Identifier.</param>
    /// <param name="isUpdate">If set to <c>true</c> is update.</param>
    public static void OnGetNewsList(Action<List<NewsFineListItem>> callback, string id, string condition, bool isUpdate = false)
    {
        ModelInfo.GetNewsList(kvp =>
            {
                List<NewsFineListItem> temp = new List<NewsFineListItem>();
                if (kvp.Key && kvp.Value.newsList != null)
                {
                    // Keeps news items in the given category, then keeps those whose title
                    // contains the condition. A null or empty condition skips the title filter.
                    temp = kvp.Value.newsList.FindAll(item =>
                        {
                            return item.category_id.Equals(id);
                        });
                    if (!string.IsNullOrEmpty(condition))
                    {
                        temp = temp.FindAll(item =>
                            {
                                return item.title.Contains(condition);
                            });
                    }
                    if (callback != null)
                    {
                        callback(temp);
                    }
                }
                else
                {
                    if (callback != null)
                    {
                        callback(temp);
                    }
                    Debug.LogError("list of NewsFineListItem is not find! pls check detail!");
                }
            }, isUpdate);
    }

    /// <summary>
    /// 获取帮助列表
    /// </summary>
    /// <param name="callback">Callback.</param>
    /// <param name="id">Identifier.</param>
    /// <param name="isUpdate">If set to <c>true</c> is update.</param>
    public static void OnGetHelpsList(Action<List<NewsHelpListItem>> callback, string id, bool isUpdate = false)
    {
        ModelInfo.GetHelpsList(kvp =>
            {
                if (kvp.Key && kvp.Value.helpList != null && callback != null)
                {
                    // Filters help items by category and reverses them, so the callback gets them
                    // in the opposite order to the server list.
                    List<NewsHelpListItem> temp = kvp.Value.helpList.FindAll(item =>
                        {
                            return item.category_id.Equals(id);
                        });
                    temp.Reverse();
                    if (temp != null)
                    {
                        callback(temp);
                    }
                }
                else
                {
                    if (callback != null)
                    {
                        callback(new List<NewsHelpListItem>());
                    }
                    Debug.LogError("list of NewsHelpListItem is not find! pls check detail!");
                }
            }, isUpdate);
    }

    #endregion

    #region Customer
    /// <summary>
    /// 获取收藏的Guest客户
    /// </summary>
    /// <param name="callback">Callback.</param>
    /// <param name="isFavourite">If set to <c>true</c> is favourite.</param>
    /// <param name="isUpdate">If set to <c>true</c> is update.</param>
    public static void OnGetFavouriteGuestList(bool isFavourite, Action<List<GuestListItem>> callback, bool isUpdate = false)
    {
        ModelInfo.GetGuestList(kvp =>
            {
                if (kvp.Key && kvp.Value.list != null)
                {
                    if (callback != null)
                    {
                        // Filters on an exact match of the flag, so passing false returns the
                        // guests that are not favourites. If the request fails, the callback is
                        // not called.
                        List<GuestListItem> temp = kvp.Value.list.FindAll(item =>
                            {
                                return item.is_favorited == isFavourite;
                            });
                        if (temp != null && temp.Count > 0)
                        {
                            callback(temp);
                        }
                        else
                        {
                            callback(new List<GuestListItem>());
                        }
                    }
                }
            }, isUpdate);
    }

    /// <summary>
    /// 获取Guest客户方案（报价列表中的单个客户报价列表对象）
    /// </summary>
    /// <param name="callback">Callback.</param>
    /// <param name="id">Identifier.</param>
    /// <param name="isUpdate">If set to <c>true</c> is update.</param>
    public static void OnGetQuotationList(Action<QuotationListDictItem> callback, string id, bool isUpdate = false)
    {
        ModelInfo.GetQuotationList(kvp =>
            {
                if (kvp.Key && kvp.Value.list != null)
                {
                    // Find returns null when no quotation has this guest id, so callers must be
                    // ready for a null item. If the request fails, the callback is not called.
                    QuotationListDictItem temp = kvp.Value.list.Find(item =>
                        {
                            return item.guest_id.Equals(id);
                        });
                    if (callback != null)
                    {
                        callback(temp);
                    }
                }
            }, isUpdate);
    }
    #endregion

    #region Panorama

    /// <summary>
    /// 获取全景图信息列表
    /// </summary>
    /// <param name="callback">Callback.</param>
    /// <param name="room_type_id">Room type identifier.</param>
    /// <param name="style_type_id">Style type identifier.</param>
    /// <param name="condition">Condition.</param>
    /// <param name="isUpdate">If set to <c>true</c> is update.</param>
    public static void OnGetPanoramaList(Action<List<PanoramaListItem>> callback, string room_type_id = "1", string style_type_id = "1", string condition = "", bool isUpdate = false)
    {
        // Narrows panoramas by room type, then by style, then by name. "1" or empty turns off a
        // type filter and an empty condition turns off the name filter. For example, room "3",
        // style "1" and condition "" keep every panorama whose room_type_id is "3".
        ModelInfo.GetPanoramaList(kvp =>
            {
                List<PanoramaListItem> temp = new List<PanoramaListItem>();
                if (kvp.Key && kvp.Value.list != null && kvp.Value.list.Count > 0)
                {
                    // A room filter copies the matches into a new list. Without it, temp is the
                    // response's own list object.
                    if (room_type_id != "1" && !string.IsNullOrEmpty(room_type_id))
                    {
                        List<PanoramaListItem> tp = kvp.Value.list.FindAll(item =>
                            {
                                return item.room_type_id.Equals(room_type_id);
                            });
                        temp.AddRange(tp);
                    }
                    else
                    {
                        temp = kvp.Value.list;
                    }
                    if (temp != null && temp.Count > 0)
                    {
                        if (style_type_id != "1" && !string.IsNullOrEmpty(style_type_id))
                        {
                            temp = temp.FindAll(item =>
                                {
                                    return item.style_type_id.Equals(style_type_id);
                                });
                        }
                    }
                    if (temp != null && temp.Count > 0)
                    {
                        // A null condition is not empty, so it reaches Contains(null), which
                        // throws. The default "" avoids this.
                        if (condition != string.Empty)
                        {
                            temp = temp.FindAll(item =>
                                {
                                    return item.name.Contains(condition);
                                });
                        }
                    }
                }
                if (temp.Count == 0 || temp == null)
                {
                    Debug.Log("没找到对应的全景");
                }
                // The callback runs after both success and failure; on failure it gets the empty
                // list created at the start.
                if (callback != null)
                {
                    callback(temp);
                }
            }, isUpdate);
    }

    /// <summary>
    /// 获取全景名称
    /// </summary>
    /// <param name="callback">Callback.</param>
    /// <param name="isUpdate">If set to <c>true</c> is update.</param>
    public static void OnGetPanoramaTitle(Action<string> callback, bool isUpdate = false)
    {
        ModelInfo.GetPanoramaTitle(kvp =>
            {
                if (kvp.Key && kvp.Value.list != null && kvp.Value.list.Count > 0)
                {
                    // The upper bound of Random.Range for integers is exclusive, so with 5 titles
                    // the index is 0 to 4 and every title can be picked.
                    int index = UnityEngine.Random.Range(0, kvp.Value.list.Count);
                    string name = kvp.Value.list[index].name;
                    if (callback != null)
                    {
                        callback(name);
                    }
                }
                else
                {
                    if (callback != null)
                    {
                        // With no titles available, the callback gets a fixed default name prompt
                        // instead of null.
                        callback("为您的设计取个好听的名字吧~");
                    }
                }
            }, isUpdate);
    }

    #endregion

    #region Room

    /// <summary>
    /// 添加全景图 方法调用需要注意（标题必填，生成全景截图【装修效果图主界面】）
    /// </summary>
    /// <param name="title">Title.</param>
    /// <param name="ScreenShot">Screen shot.</param>
    /// <param name="OnProgress">On progress.</param>
    /// <param name="callback">Callback.</param>
    public static void OnAddPanorama(string title, Action<Texture2D> ScreenShot, Action<float> OnProgress, Action<PanoramaListItem> callback)
    {
        // First captures the screen without UI and hands that image to ScreenShot. Then the six
        // cubemap faces are generated, encoded and uploaded with the scene's goods and gap ids.
        // The result arrives through callback.
        ScreenshotUtility.CaptureScreenWithoutUI(shot =>
            {
                if (ScreenShot != null)
                {
                    ScreenShot(shot);
                }
                // Face generation runs as a coroutine. OnProgress receives its progress values,
                // and the faces come back as name and texture pairs.
                CoroutineManager.Excute(ScreenshotUtility.CubmapGenerator(list =>
                    {
                        // Faces are found by name prefix, so each of the six prefixes must match
                        // one entry. Each face is encoded as a JPG at quality 100.
                        byte[] frontBytes = list.Find(kvp =>
                            {
                                return kvp.Key.StartsWith("Front");
                            }).Value.EncodeToJPG(100);
                        // Each face travels as a data URI string, the JPG prefix followed by the
                        // EncryptBase64 result. The raw bytes are kept for saving locally later.
                        string front = "data:image/jpg;base64," + CryptographyUtility.EncryptBase64(frontBytes);
                        byte[] backBytes = list.Find(kvp =>
                            {
                                return kvp.Key.StartsWith("Back");
                            }).Value.EncodeToJPG(100);
                        string back = "data:image/jpg;base64," + CryptographyUtility.EncryptBase64(backBytes);
                        byte[] leftBytes = list.Find(kvp =>
                            {
                                return kvp.Key.StartsWith("Left");
                            }).Value.EncodeToJPG(100);
                        string left = "data:image/jpg;base64," + CryptographyUtility.EncryptBase64(leftBytes);
                        byte[] rightBytes = list.Find(kvp =>
                            {
                                return kvp.Key.StartsWith("Right");
                            }).Value.EncodeToJPG(100);
                        string right = "data:image/jpg;base64," + CryptographyUtility.EncryptBase64(rightBytes);
                        byte[] upBytes = list.Find(kvp =>
                            {
                                return kvp.Key.StartsWith("Up");
                            }).Value.EncodeToJPG(100);
                        string up = "data:image/jpg;base64," + CryptographyUtility.EncryptBase64(upBytes);
                        byte[] downBytes = list.Find(kvp =>
                            {
                                return kvp.Key.StartsWith("Down");
                            }).Value.EncodeToJPG(100);
                        string down = "data:image/jpg;base64," + CryptographyUtility.EncryptBase64(downBytes);
                        // Scales the screenshot to 900 pixels wide and keeps the aspect ratio with
                        // integer division. A 1920 by 1080 shot gives 1080 * 900 / 1920 = 506, so
                        // the image becomes 900 by 506.
                        int height = shot.height * 900 / shot.width;
                        TextureScale.Bilinear(shot, 900, height);
                        // EncodeToJPG with no argument uses Unity's default quality, which is
                        // lower than the 100 used for the faces.
                        byte[] thumbnailBytes = shot.EncodeToJPG();
                        string thumbnail = "data:image/jpg;base64," + CryptographyUtility.EncryptBase64(thumbnailBytes);
                        //记录装修效果图中的品牌ID和间隙修饰品ID
                        List<string> goodsIdList = new List<string>();
                        List<string> gapIdList = new List<string>();
                        // The goods and gap ids are read from the saved room scene info, not from
                        // the scene objects on screen.
                        RoomSceneInfo roomSceneInfo = RoomSceneInfo.Read();
                        if (roomSceneInfo != null && roomSceneInfo.List != null)
                        {
                            foreach (RoomSceneSchemeModel schemeItem in roomSceneInfo.List)
                            {
                                if (schemeItem.GapModel != null)
                                {
                                    // Gap ids are collected from every scheme. Goods ids come only
                                    // from schemes marked IsShow. Contains checks keep each id
                                    // once.
                                    if (!gapIdList.Contains(schemeItem.GapModel.id))
                                    {
                                        gapIdList.Add(schemeItem.GapModel.id);
                                    }
                                }
                                if (schemeItem.NewProductList != null && schemeItem.IsShow)
                                {
                                    foreach (NewGoodsListItem goodItem in schemeItem.NewProductList)
                                    {
                                        if (!goodsIdList.Contains(goodItem.good.id))
                                        {
                                            goodsIdList.Add(goodItem.good.id);
                                        }
                                    }
                                }
                            }
                        }
                        // The upload takes the id arrays, the title and the seven data URIs
                        // (thumbnail plus six faces). The results come back in the kvp callback.
                        ModelInfo.AddPanorama(kvp =>
                            {
                                if (kvp.Key && callback != null)
                                {
                                    // The callback receives the new item before its images are
                                    // saved locally. SaveAsset is also reached only when a
                                    // callback was given.
                                    callback(kvp.Value.item);
                                    kvp.Value.item.SaveAsset(thumbnailBytes, frontBytes, backBytes, leftBytes, rightBytes, upBytes, downBytes);
                                }
                            }, goodsIdList.ToArray(), gapIdList.ToArray(), title, thumbnail, front, back, left, right, up, down);
                    }, progress =>
                        {
                            if (OnProgress != null)
                            {
                                OnProgress(progress);
                            }
                        }, false, 1024));
            }, false);
    }
    /// <summary>
    /// 添加全景图方法 方法调用需要注意（标题必填，生成全景截图【装修效果图主界面】）
    /// </summary>
    /// <param name="title">Title.</param>
    /// <param name="ScreenShot">Screen shot.</param>
    /// <param name="OnProgress">On progress.</param>
    /// <param name="callback">Callback.</param>
    public static void OnAddLocalPanorama(string title, int id, Action<Texture2D> ScreenShot, Action<float> OnProgress, Action<LocalPanoramaModel> callback)
    {
        // Captures and builds faces the same way as OnAddPanorama but uploads nothing. It creates
        // a LocalPanoramaModel from the current room scene and saves its images on the device.
        ScreenshotUtility.CaptureScreenWithoutUI(shot =>
            {
                if (ScreenShot != null)
                {
                    ScreenShot(shot);
                }
                CoroutineManager.Excute(ScreenshotUtility.CubmapGenerator(list =>
                    {
                        byte[] frontBytes = list.Find(kvp =>
                            {
                                return kvp.Key.StartsWith("Front");
                            }).Value.EncodeToJPG(100);
                      
                        byte[] backBytes = list.Find(kvp =>
                            {
                                return kvp.Key.StartsWith("Back");
                            }).Value.EncodeToJPG(100);
                       
                        byte[] leftBytes = list.Find(kvp =>
                            {
                                return kvp.Key.StartsWith("Left");
                            }).Value.EncodeToJPG(100);
                      
                        byte[] rightBytes = list.Find(kvp =>
                            {
                                return kvp.Key.StartsWith("Right");
                            }).Value.EncodeToJPG(100);
                       
                        byte[] upBytes = list.Find(kvp =>
                            {
                                return kvp.Key.StartsWith("Up");
                            }).Value.EncodeToJPG(100);
                        
                        byte[] downBytes = list.Find(kvp =>
                            {
                                return kvp.Key.StartsWith("Down");
                            }).Value.EncodeToJPG(100);
                        
                        // Uses the same 900-pixel-wide thumbnail scaling as the upload path.
                        int height = shot.height * 900 / shot.width;
                        TextureScale.Bilinear(shot, 900, height);
                        byte[] thumbnailBytes = shot.EncodeToJPG();
                        //记录装修效果图中的品牌ID和间隙修饰品ID
                        List<string> goodsIdList = new List<string>();
                        List<string> gapIdList = new List<string>();
                        RoomSceneInfo roomSceneInfo = RoomSceneInfo.Read();
                        if (roomSceneInfo != null && roomSceneInfo.List != null)
                        {
                            foreach (RoomSceneSchemeModel schemeItem in roomSceneInfo.List)
                            {
                                if (schemeItem.GapModel != null)
                                {
                                    if (!gapIdList.Contains(schemeItem.GapModel.id))
                                    {
                                        gapIdList.Add(schemeItem.GapModel.id);
                                    }
                                }
                                if (schemeItem.NewProductList != null && schemeItem.IsShow)
                                {
                                    foreach (NewGoodsListItem goodItem in schemeItem.NewProductList)
                                    {
                                        if (!goodsIdList.Contains(goodItem.good.id))
                                        {
                                            goodsIdList.Add(goodItem.good.id);
                                        }
                                    }
                                }
                            }
                        }

                        // The Unix epoch reference point, used to build the creation time below.
                        DateTime dt= new DateTime(1970, 1, 1, 0, 0, 0, 0);
                        // Creation time is whole seconds since the epoch, truncated by the long
                        // cast and stored as text. A moment 90.7 seconds past the epoch gives
                        // "90".
                        string create_time = ((long)((DateTime.UtcNow - dt).TotalSeconds)).ToString();
                        // Room type, style, id, name and area are copied from the room scene
                        // currently open, so one must be open.
                        RoomSceneListItem current = AppConfig.CurrentRoomSceneInstance;
                        LocalPanoramaModel LocalPano = new LocalPanoramaModel(title,id, create_time, current.room_type_id, current.style_type_id, current.id, current.name,current.square, goodsIdList.ToArray(), gapIdList.ToArray());

                        //面写完后（回到主线程）再交出全景，上传时才读得到
                        LocalPano.SaveAsset(thumbnailBytes, frontBytes, backBytes, leftBytes, rightBytes, upBytes, downBytes, () =>
                        {
                            Debug.Log("完成");
                            if (callback != null)
                            {
                                callback(LocalPano);
                            }
                        });
                        // This log runs right after SaveAsset is called, so it can appear before
                        // the "完成" log that follows the save.
                        Debug.Log("本地存储");
                    }, progress =>
                        {
                            if (OnProgress != null)
                            {
                                OnProgress(progress);
                            }
                        }, false, 1024));
            }, false);

    }
    #endregion

    #region RoomScene
    /// <summary>
    /// 无条件获取全部装修效果图
    /// </summary>
    /// <param name="callback">Callback.</param>
    public static void GetAllRoomScenes(Action<List<RoomSceneListItem>> callback)
    {
        // With no callback there is nothing to report, so no request is made.
        if (callback == null)
        {
            return;
        }
        ModelInfo.GetRoomSceneList(AppConfig.IsLogined, kvp =>
        {
            List<RoomSceneListItem> temp = new List<RoomSceneListItem>();
            if (kvp.Key && kvp.Value.list != null)
            {
                // Copies the entries into a new list, so callers can add or remove entries without
                // changing the response's list.
                temp.AddRange(kvp.Value.list);
                callback(temp);
            }
            else
            {
                callback(temp);
            }

        });

    }
    /// <summary>
    /// 获取全部装修效果图
    /// </summary>
    /// <param name="callback">Callback.</param>
    /// <param name="roomtypeid">Roomtypeid.</param>
    /// <param name="styleid">Styleid.</param>
    /// <param name="tags">Tag标签字段</param>
    /// <param name="sort">排序 时间、流行、使用次数</param>
    /// <param name="condition">按条件查询</param>
    /// <param name="state">Non cache/All.</param>
    /// <param name="isRecommand">If set to <c>true</c> is recommand.</param>
    /// <param name="isUpdate">If set to <c>true</c> is update.</param>
    public static void OnGetRoomSceneListByType(Action<List<RoomSceneListItem>> callback, string roomtypeid = "1", string styleid = "1", List<string> tags = null, RoomSceneSort sort = RoomSceneSort.None, string condition = null, DownloadState state = DownloadState.None, bool isRecommand = false, bool isUpdate = false)
    {
        // Narrows the room scene list step by step: download state, sort, tags, room type, style,
        // name, and then designer recommendation. Each step works on the result of the one before.
        ModelInfo.GetRoomSceneList(AppConfig.IsLogined, kvp =>
        {
            if (kvp.Key && kvp.Value.list != null)
            {
                List<RoomSceneListItem> detail = new List<RoomSceneListItem>();
                // An empty response leaves detail as a new empty list. Otherwise detail is the
                // response's own list object until a FindAll replaces it.
                if (kvp.Value.list.Count > 0)
                {
                    detail = kvp.Value.list;
                }

                // Cache replaces the server list with the locally downloaded scenes. NonCache
                // keeps the server scenes not yet downloaded. None leaves the list as it is.
                switch (state)
                {
                    case DownloadState.Cache:
                        detail = LocalRoomSceneModel.Read().List;
                        break;
                    case DownloadState.NonCache:
                        detail = detail.FindAll(item =>
                                {
                                    return !item.IsDownLoad();
                                });
                        break;
                }
                // Sorting happens in place. When no earlier step made a copy, it reorders the
                // response's list or the local cache list itself.
                detail = OnSortSceneList(detail, sort);
                // A null tags list skips tag filtering. A scene must carry every given tag to
                // stay.
                if (tags != null)
                {
                    detail = detail.FindAll(item =>
                        {
                            bool can = OnGetRoomSceneListByTags(item, tags);
                            return can;
                        });
                }
                // "1" or empty turns off the room type filter; the style filter below uses the
                // same rule.
                if (roomtypeid != "1" && !string.IsNullOrEmpty(roomtypeid))
                {
                    detail = detail.FindAll(item =>
                            {
                                return item.room_type_id.Equals(roomtypeid);
                            });
                }
                if (styleid != "1" && !string.IsNullOrEmpty(styleid))
                {
                    detail = detail.FindAll(item =>
                            {
                                return item.style_type_id.Equals(styleid);
                            });
                }
                if (!string.IsNullOrEmpty(condition))
                {
                    detail = detail.FindAll(item =>
                            {
                                return item.name.Contains(condition);
                            });
                }
                //设计师推荐
                if (isRecommand)
                {
                    // Keeps the scenes whose HasPaveScheme callback reports true. Detail is
                    // replaced by this list as soon as the ForEach loop finishes.
                    List<RoomSceneListItem> temp = new List<RoomSceneListItem>();
                    detail.ForEach(item =>
                        {
                            item.HasPaveScheme(b =>
                                {
                                    if (b)
                                    {
                                        temp.Add(item);
                                    }
                                });
                        });
                    detail = temp;
                }
                if (callback != null)
                {
                    callback(detail);
                }
            }
            else
            {
                Debug.LogError("OnGetRoomSceneListByType fail! pls check detail");
                if (callback != null)
                {
                    callback(new List<RoomSceneListItem>());
                }
            }
        }, isUpdate);
    }
    /// <summary>
    /// Returns true only if the scene carries every tag in the list. An empty tags list returns
    /// true for every scene.
    /// </summary>
    static bool OnGetRoomSceneListByTags(RoomSceneListItem item, List<string> tags)
    {
        List<string> itemTags = item.GetTagList();
        foreach (string tag in tags)
        {
            if (!itemTags.Contains(tag))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Sorts the list in place and returns the same object. Each key is compared in ascending order
    /// and then reversed, so the largest value comes first. None leaves the order unchanged.
    /// </summary>
    static List<RoomSceneListItem> OnSortSceneList(List<RoomSceneListItem> target, RoomSceneSort sort)
    {
        switch (sort)
        {
            case RoomSceneSort.Use:
                target.Sort((leftItem, rightItem) =>
                        {
                            // Sorts by open time, so the most recently opened scenes come first
                            // after the reverse.
                            return leftItem.GetOpenTime().CompareTo(rightItem.GetOpenTime());
                        });
                target.Reverse();
                break;
            case RoomSceneSort.Time:
                target.Sort((leftItem, rightItem) =>
                        {
                            // update_time must parse as an int or Sort throws. Times "100", "300"
                            // and "200" sort to 100, 200, 300 and are reversed to 300, 200, 100.
                            // List.Sort is unstable, so equal times keep no fixed order.
                            return int.Parse(leftItem.update_time).CompareTo(int.Parse(rightItem.update_time));
                        });
                target.Reverse();
                break;
            case RoomSceneSort.Popular:
                target.Sort((leftItem, rightItem) =>
                        {
                            // Sorts by use count parsed as an int, highest first after the
                            // reverse.
                            return int.Parse(leftItem.use_num).CompareTo(int.Parse(rightItem.use_num));
                        });
                target.Reverse();
                break;
            case RoomSceneSort.Square:
                target.Sort((leftItem, rightItem) =>
                        {
                            // Sorts by area parsed as a float, largest first after the reverse.
                            return float.Parse(leftItem.square).CompareTo(float.Parse(rightItem.square));
                        });
                target.Reverse();
                break;
        }
        return target;
    }

    /// <summary>
    /// 移除 单个可用装修效果图缓存
    /// </summary>
    /// <param name="callback">Callback.</param>
    /// <param name="id">Identifier.</param>
    public static void OnDeleteDownloadRoomScene(Action<List<RoomSceneListItem>> callback, string id)
    {
        // Deletes one downloaded scene from the local cache. Nothing is deleted unless the server
        // list request succeeds, and on failure the callback gets an empty list.
        ModelInfo.GetRoomSceneList(AppConfig.IsLogined, kvp =>
            {
                List<RoomSceneListItem> detail = new List<RoomSceneListItem>();
                if (kvp.Key && kvp.Value.list != null)//可用装修效果图
                {

                    // Looks the id up in the local cache list, not in the server list.
                    List<RoomSceneListItem> temp = LocalRoomSceneModel.Read().List;//本地装修效果图缓存
                    if (temp != null)
                    {
                        RoomSceneListItem item = temp.Find(item1 =>
                            {
                                return item1.id.Equals(id);
                            });
                        if (item != null)
                        {
                            item.Delete();
                        }
                        // The callback gets the cache list that was read before Delete ran.
                        detail = temp;
                    }
                }
                if (callback != null)
                {
                    callback(detail);
                }
            }, false);
    }
    /// <summary>
    /// 移除 多个可用装修效果图缓存
    /// </summary>
    /// <param name="callback">Callback.</param>
    /// <param name="idList">Identifier list.</param>
    public static void OnDeleteDownloadRoomScene(Action<List<RoomSceneListItem>> callback, List<string> idList)
    {
        // A null or empty id list returns at once without calling the callback.
        if (idList == null || idList.Count < 1)
        {
            return;
        }
        ModelInfo.GetRoomSceneList(AppConfig.IsLogined, kvp =>
            {
                List<RoomSceneListItem> detail = new List<RoomSceneListItem>();
                if (kvp.Key && kvp.Value.list != null)
                {
                    List<RoomSceneListItem> temp = LocalRoomSceneModel.Read().List;//本地装修效果图缓存
                    if (temp != null)
                    {
                        // Find runs right away inside each loop pass, so the lambda reads
                        // idList[index] while index still holds that pass's value.
                        for (int index = 0, cmaxIndex = idList.Count; index < cmaxIndex; index++)
                        {
                            RoomSceneListItem item = temp.Find(item1 =>
                                {
                                    return item1.id.Equals(idList[index]);
                                });
                            if (item != null)
                            {
                                item.Delete();
                            }
                        }
                        detail = temp;
                    }
                }
                if (callback != null)
                {
                    callback(detail);
                }
            }, false);

    }
    /// <summary>
    /// 移除全部 装修效果图缓存
    /// </summary>
    /// <param name="callback">Callback.</param>
    public static void OnDeleteAllRoomScene(Action callback)
    {
        // Requests a single delete for every locally cached scene, each with no callback of its
        // own.
        List<RoomSceneListItem> temp = LocalRoomSceneModel.Read().List;//本地装修效果图缓存
        temp.ForEach(item =>
            {
                OnDeleteDownloadRoomScene(null, item.id);
            });
        if (callback != null)
        {
            // The callback runs as soon as the deletes have been requested, without waiting for
            // their GetRoomSceneList callbacks.
            callback();
        }
    }

    /// <summary>
    /// 根据指定ID加载对于的装修效果图  空间实例化并返回对应对象
    /// </summary>
    /// <param name="id">Identifier.</param>
    /// <param name="callback">Callback.</param>
    public static void OnOpenRoomSceneById(string id, Action<GameObject> callback = null)
    {
        ModelInfo.GetRoomSceneList(AppConfig.IsLogined, kvp =>
            {
                if (kvp.Key && kvp.Value.list != null)
                {
                    RoomSceneListItem item = kvp.Value.list.Find(item1 =>
                        {
                            return item1.id.Equals(id);
                        });
                    if (item != null)
                    {
                        // A found scene is opened by the item itself, which passes the created
                        // GameObject to the callback. An unknown id or a failed request gives
                        // null.
                        item.OpenRoomScene(callback);
                    }
                    else if (callback != null)
                    {
                        callback(null);
                    }
                }
                else
                {
                    if (callback != null)
                    {
                        callback(null);
                    }
                }
            }, false);
    }

    /// <summary>
    /// 获取已下载的装修效果图
    /// </summary>
    /// <param name="callback">Callback.</param>
    public static void OnGetDownloadRoomSceneList(Action<List<RoomSceneListItem>> callback)
    {
        // Reads the local download cache directly, with no server request.
        List<RoomSceneListItem> cache = LocalRoomSceneModel.Read().List;
        if (callback != null)
        {
            callback(cache);
        }
    }

    #endregion

    #region HouseScene
    /// <summary>
    /// 通过400个城市ID 获取 小区列表
    /// </summary>
    /// <param name="callback">Callback.</param>
    /// <param name="id">Identifier.</param>
    /// <param name="isUpdate">If set to <c>true</c> is update.</param>
    public static void OnGetHouseEstateListByCity(Action<List<HouseSceneEstateItem>> callback, string id = "1", bool isUpdate = false)
    {
        // Lists estates in one city. "1" or empty means no city filter, and the full estate list
        // object is passed back.
        ModelInfo.GetHousEstateList(kvp =>
            {
                List<HouseSceneEstateItem> detail = new List<HouseSceneEstateItem>();
                if (kvp.Key && kvp.Value.list != null)
                {
                    if (!string.IsNullOrEmpty(id) && id != "1")
                    {
                        List<HouseSceneEstateItem> temp = kvp.Value.list.FindAll(item =>
                            {
                                return item.city_id.Equals(id);
                            });
                        if (temp != null)
                        {
                            detail.AddRange(temp);
                        }
                    }
                    else
                    {
                        detail = kvp.Value.list;
                    }
                    if (callback != null)
                    {
                        callback(detail);
                    }
                }
                else if (callback != null)
                {
                    callback(detail);
                }
            }, isUpdate);
    }
    /// <summary>
    /// Gets the house scene list.
    /// </summary>
    /// <param name="callback">Callback.</param>
    /// <param name="housetypeid">Housetypeid.</param>
    /// <param name="styleid">Styleid.</param>
    /// <param name="cityId">City identifier.</param>
    /// <param name="estateId">Estate identifier.</param>
    /// <param name="sort">Sort.</param>
    /// <param name="condition">Condition.</param>
    /// <param name="state">State.缓存/非缓存/null(全部)</param>
    /// <param name="isUpdate">If set to <c>true</c> is update.</param>
    public static void OnGetHouseSceneList(Action<List<HouseSceneListItem>> callback, string housetypeid = "1", string styleid = "1", string cityId = "1", string estateId = null, RoomSceneSort sort = RoomSceneSort.None, string condition = null, DownloadState state = DownloadState.None, bool isUpdate = false)
    {
        // Narrows house scenes by sort, house type, style, name, city, estate and download state,
        // in that order.
        ModelInfo.GetHouseSceneList(AppConfig.IsLogined, kvp =>
            {
                List<HouseSceneListItem> detail = new List<HouseSceneListItem>();
                if (kvp.Key && kvp.Value.list != null)
                {
                    if (kvp.Value.list.Count > 0)
                    {
                        detail = kvp.Value.list;
                    }
                    // Sorts in place before filtering. Popular is not handled for house scenes, so
                    // it leaves the order unchanged.
                    detail = OnSortHouseSceneList(detail, sort);
                    if (housetypeid != "1" && !string.IsNullOrEmpty(housetypeid))
                    {
                        detail = detail.FindAll(item =>
                                {
                                    return item.house_type_id.Equals(housetypeid);
                                });
                    }
                    if (styleid != "1" && !string.IsNullOrEmpty(styleid))
                    {
                        detail = detail.FindAll(item =>
                                {
                                    return item.style_type_id.Equals(styleid);
                                });
                    }
                    if (condition != string.Empty && !string.IsNullOrEmpty(condition))
                    {
                        detail = detail.FindAll(item =>
                                {
                                    return item.name.Contains(condition);
                                });
                    }
                    // City filtering goes through estates. For example, city "5" with estates "a"
                    // and "b" keeps the houses whose real_estate_id is "a" or "b".
                    if (cityId != "1" && !string.IsNullOrEmpty(cityId))
                    {
                        //通过cityId获取小区列表
                        OnGetHouseEstateListByCity(Eestates =>
                            {
                                // A city with no estates empties the list completely instead of
                                // leaving it unfiltered.
                                if (Eestates.Count > 0)
                                {
                                    List<HouseSceneListItem> temp = new List<HouseSceneListItem>();
                                    foreach (HouseSceneEstateItem Eestate in Eestates)
                                    {
                                        List<HouseSceneListItem> houses = detail.FindAll(item =>
                                            {
                                                return item.real_estate_id.Equals(Eestate.id);
                                            });
                                        if (houses != null)
                                        {
                                            temp.AddRange(houses);
                                        }
                                    }
                                    detail = temp;
                                }
                                else
                                {
                                    detail = new List<HouseSceneListItem>();
                                }
                            }, cityId);
                    }
                    // The estate filter then narrows to one estate. A null or empty estateId skips
                    // it.
                    if (!string.IsNullOrEmpty(estateId))
                    {
                        detail = detail.FindAll(item =>
                                {
                                    return item.real_estate_id.Equals(estateId);
                                });
                    }
                    // Cache and NonCache split the houses by each item's isDownload callback.
                    // Detail is replaced by the collected list as soon as the ForEach loop
                    // finishes.
                    switch (state)
                    {
                        case DownloadState.Cache:
                            List<HouseSceneListItem> cache = new List<HouseSceneListItem>();
                            detail.ForEach(item =>
                                {
                                    item.isDownload(bDownload =>
                                        {
                                            if (bDownload)
                                            {
                                                cache.Add(item);
                                            }
                                        });
                                });
                            detail = cache;
                            break;
                        case DownloadState.NonCache:
                            List<HouseSceneListItem> noncache = new List<HouseSceneListItem>();
                            detail.ForEach(item =>
                                {
                                    item.isDownload(bDownload =>
                                        {
                                            if (!bDownload)
                                            {
                                                noncache.Add(item);
                                            }
                                        });
                                });
                            detail = noncache;
                            break;
                    }
                    if (callback != null)
                    {
                        callback(detail);
                    }
                }
                else
                {
                    Debug.LogError("OnGetHouseSceneList fail! pls check detail");
                    if (callback != null)
                    {
                        callback(detail);
                    }
                }
            }, isUpdate);
    }
    /// <summary>
    /// Same in-place, largest-first sorting as OnSortSceneList, except area is parsed as a double.
    /// There is no Popular case here.
    /// </summary>
    static List<HouseSceneListItem> OnSortHouseSceneList(List<HouseSceneListItem> target, RoomSceneSort sort)
    {
        switch (sort)
        {
            case RoomSceneSort.Use:
                target.Sort((leftItem, rightItem) =>
                        {
                            return leftItem.GetOpenTime().CompareTo(rightItem.GetOpenTime());
                        });
                target.Reverse();
                break;
            case RoomSceneSort.Time:
                target.Sort((leftItem, rightItem) =>
                        {
                            return int.Parse(leftItem.update_time).CompareTo(int.Parse(rightItem.update_time));
                        });
                target.Reverse();
                break;
            case RoomSceneSort.Square:
                target.Sort((leftItem, rightItem) =>
                        {
                            return double.Parse(leftItem.square).CompareTo(double.Parse(rightItem.square));
                        });
                target.Reverse();
                break;
        }
        return target;
    }

    /// <summary>
    /// 移除多个户型缓存
    /// </summary>
    /// <param name="callback">Callback.</param>
    /// <param name="ids">Identifiers.</param>
    public static void OnDeleteDownloadHouseScene(Action<List<HouseSceneListItem>> callback, string[] ids)
    {
        // Collects the downloaded houses and deletes the assets of the requested ids. The callback
        // gets the downloaded houses that remain.
        ModelInfo.GetHouseSceneList(AppConfig.IsLogined, kvp =>
            {
                List<HouseSceneListItem> detail = new List<HouseSceneListItem>();
                if (kvp.Key && kvp.Value.list != null)
                {
                    List<HouseSceneListItem> cache = new List<HouseSceneListItem>();
                    // Houses count as downloaded when their isDownload callback reports true. Only
                    // those can be deleted.
                    kvp.Value.list.ForEach(item =>
                        {
                            item.isDownload(bDownload =>
                                {
                                    if (bDownload)
                                    {
                                        cache.Add(item);
                                    }
                                });
                        });
                    if (cache != null)
                    {
                        // Ids not found among the downloaded houses are skipped. Each house that
                        // is found has its assets deleted and is removed from the list passed
                        // back.
                        foreach (string id in ids)
                        {
                            HouseSceneListItem item = cache.Find(item1 =>
                                {
                                    return item1.id.Equals(id);
                                });
                            if (item != null)
                            {
                                item.DeleteAsset();
                                cache.Remove(item);
                            }
                        }
                        detail = cache;
                    }
                }
                if (callback != null)
                {
                    callback(detail);
                }
            }, false);
    }

    /// <summary>
    /// 通过户型id找到对应的房间列表
    /// </summary>
    /// <param name="id"></param>
    /// <param name="callback"></param>
    public static void OnGetHouseRoomListByRoomId(string id, Action<List<RoomSceneListItem>> callback)
    {
        // Finds the house that contains the given room scene id and passes back that house's
        // rooms.
        ModelInfo.GetHouseSceneList(AppConfig.IsLogined, kvp =>
            {
                List<RoomSceneListItem> temp = new List<RoomSceneListItem>();
                if (kvp.Key && kvp.Value.list != null)
                {
                    // Takes the first house whose room list contains the id, so if several houses
                    // share a room scene, only the first one is used.
                    HouseSceneListItem house = kvp.Value.list.Find(item =>
                        {
                            //roomlist模型   每一个对应一个 room——scene——id
                            if (item.GetRoomList().Contains(id))
                            {
                                return true;
                            }
                            return false;
                        });
                    if (house != null)
                    {
                        // Temp is replaced by the list GetIncludeRoomList passes back. The outer
                        // callback gets whatever temp holds when it is called.
                        house.GetIncludeRoomList((roomlist =>
                            {
                                temp = roomlist;
                            }));
                    }
                }
                if (callback != null)
                {
                    callback(temp);
                }
            }, false);
    }

    #endregion

    #region Tag
    /// <summary>
    /// 热点 由返回的id与给定id匹配 相同返回对应的list对象
    /// </summary>
    /// <param name="id">Identifier.</param>
    /// <param name="callback">Callback.</param>
    public static void OnGetHotSpotListByRoomId(string id, Action<List<HotSpotListItem>> callback)
    {
        ModelInfo.GetHotSpotList(kvp =>
            {
                List<HotSpotListItem> temp = new List<HotSpotListItem>();
                if (kvp.Key && kvp.Value.list != null)
                {
                    // Takes the first entry for this room scene id and passes its hotspot list. No
                    // match or a failed request gives an empty list.
                    HotSpotListDictItem target = kvp.Value.list.Find(item =>
                        {
                            return item.room_scene_id.Equals(id);
                        });
                    if (target != null)
                    {
                        temp = target.list;
                    }
                }
                if (callback != null)
                {
                    callback(temp);
                }
            }, false);
    }

    #endregion

    #region PaveScheme

    /// <summary>
    /// 乐铺列表排序
    /// </summary>
    /// <param name="callback">Callback.</param>
    /// <param name="sort">Sort.</param>
    /// <param name="isUpdate">If set to <c>true</c> is update.</param>
    public static void OnGetPavingTypeListBySort(Action<List<PavingTypeItem>> callback, PavingSort sort = PavingSort.Single, bool isUpdate = false)
    {
        // Keeps the paving types whose name contains the fixed fragment for the chosen sort,
        // ordered by numeric id from smallest to largest.
        ModelInfo.GetPavingTypeList(kvp =>
            {
                List<PavingTypeItem> temp = new List<PavingTypeItem>();
                if (kvp.Key && kvp.Value.list != null)
                {
                    // A sort value with no name fragment calls back an empty list and stops.
                    string type = OnGetSortTypeName(sort);
                    if (string.IsNullOrEmpty(type) && callback != null)
                    {
                        callback(temp);
                        return;
                    }
                    temp = kvp.Value.list.FindAll(item =>
                        {
                            return item.name.Contains(type);
                        });
                    temp.Sort((leftItem, rightItem) =>
                        {
                            // Each id must parse as an int or Sort throws. Ids "10", "2" and "7"
                            // come out as 2, 7, 10, not in string order.
                            return int.Parse(leftItem.id).CompareTo(int.Parse(rightItem.id));
                        });
                    if (callback != null)
                    {
                        callback(temp);
                    }
                }
                else if (callback != null)
                {
                    callback(temp);
                }

            }, isUpdate);
    }
    /// <summary>
    /// 获取内容类型
    /// </summary>
    private static string OnGetSortTypeName(PavingSort sort)
    {
        // Maps each of the four paving sort values to a fixed name fragment. Any other value gives
        // string.Empty.
        string temp = string.Empty;
        switch (sort)
        {
            case PavingSort.Single:
                temp = "单片";
                break;
            case PavingSort.Double:
                temp = "双片";
                break;
            case PavingSort.More:
                temp = "多片";
                break;
            case PavingSort.Flower:
                temp = "拼花";
                break;
        }
        return temp;
    }
    /// <summary>
    /// 通过一级二级分类获取乐铺施工方式
    /// </summary>
    /// <param name="product">Product.</param>
    /// <param name="callback">Callback.</param>
    public static void OnGetPavingTypeByProductType(PavingCategoryItem product, Action<List<PavingTypeItem>> callback)
    {
        // A null product or callback returns at once, with no request and no callback.
        if (product == null || callback == null)
        {
            return;
        }
        ModelInfo.GetPavingTypeList(kvp =>
            {
                List<PavingTypeItem> temp = new List<PavingTypeItem>();
                if (kvp.Key && kvp.Value.list != null)
                {
                    temp = kvp.Value.list.FindAll(item =>
                        {
                            return item.category_id.Equals(product.id);
                        });
                    if (callback != null)
                    {
                        callback(temp);
                    }
                }
                else if (callback != null)
                {
                    callback(temp);
                }
            }, false);
    }


    /// <summary>
    /// 通过品牌使用类型获取乐铺分类 代入商品对象返回对应的商品id
    /// </summary>
    /// <param name="good">Good.</param>
    /// <param name="callback">Callback.</param>
    public static void OnGetPavingCategoryByGoodUse(GoodsListItem good, Action<List<PavingCategoryItem>> callback)
    {
        if (good == null || callback == null)
        {
            return;
        }
        ModelInfo.GetPavingCategory(kvp =>
            {
                if (kvp.Key && kvp.Value.list != null)
                {
                    // Matches the product type id against the goods item's goods_use field and
                    // passes back that entry's category list. No match or a failed request gives
                    // an empty list.
                    PavingCategoryDictItem temp = kvp.Value.list.Find(item =>
                        {
                            return item.product_type_id.Equals(good.goods_use);
                        });
                    if (temp != null)
                    {
                        if (callback != null)
                        {
                            callback(temp.category_list);
                        }
                    }
                    else
                    {
                        if (callback != null)
                        {
                            callback(new List<PavingCategoryItem>());
                        }
                    }
                }
                else if (callback != null)
                {
                    callback(new List<PavingCategoryItem>());
                }
            }, false);
    }
    #endregion

    #region Store
    /// <summary>
    /// 省级列表
    /// </summary>
    /// <param name="callback">Callback.</param>
    /// <param name="isUpdate">If set to <c>true</c> is update.</param>
    public static void OnGetAreaProvinceList(Action<List<StoreAreaListItem>> callback, bool isUpdate = false)
    {
        // Keeps the areas at depth "1", the top level of the area tree.
        ModelInfo.GetStoreAreaList(kvp =>
            {
                List<StoreAreaListItem> list = new List<StoreAreaListItem>();
                if (kvp.Key && kvp.Value.list != null)
                {
                    List<StoreAreaListItem> temp = kvp.Value.list.FindAll(item =>
                        {
                            return item.area_deep.Equals("1");
                        });
                    if (temp != null)
                    {
                        list.AddRange(temp);
                    }
                }
                if (callback != null)
                {
                    callback(list);
                }

            }, isUpdate);
    }
    /// <summary>
    /// 代入省id返回城市列表  代入城市id 返回地区列表
    /// </summary>
    /// <param name="id">Identifier.</param>
    /// <param name="deep">Deep.</param>
    /// <param name="callback">Callback.</param>
    /// <param name="isUpdate">If set to <c>true</c> is update.</param>
    public static void OnGetAreaCityListById(string id, AreaType deep, Action<List<StoreAreaListItem>> callback, bool isUpdate = false)
    {
        ModelInfo.GetStoreAreaList(kvp =>
            {
                List<StoreAreaListItem> listItem = new List<StoreAreaListItem>();
                if (kvp.Key && kvp.Value.list != null)
                {
                    // Picks depth "2" for City or "3" for Area, then keeps the children of the
                    // given id. For example, id "11" with City returns the depth "2" areas whose
                    // parent_id is "11".
                    switch (deep)
                    {
                        case AreaType.City:
                            List<StoreAreaListItem> tp = kvp.Value.list.FindAll(item =>
                                {
                                    return item.area_deep.Equals("2");
                                });
                            if (tp != null)
                            {
                                tp = tp.FindAll(item =>
                                    {
                                        return item.parent_id.Equals(id);
                                    });
                                tp.ForEach(item =>
                                    {
                                        listItem.Add(item);
                                    });
                            }
                            break;
                        case AreaType.Area:
                            List<StoreAreaListItem> temp = kvp.Value.list.FindAll(item =>
                                {
                                    return item.area_deep.Equals("3");
                                });
                            if (temp != null)
                            {
                                temp = temp.FindAll(item =>
                                    {
                                        return item.parent_id.Equals(id);
                                    });
                                temp.ForEach(item =>
                                    {
                                        listItem.Add(item);
                                    });
                            }
                            break;
                        // Any other AreaType logs an error and passes back an empty list.
                        default:
                            Debug.LogError("传入了错误的参数...AreaType deep ");
                            break;
                    }
                }
                if (callback != null)
                {
                    callback(listItem);
                }
            }, false);
    }

    /// <summary>
    /// 通过ID获取地址
    /// </summary>
    /// <param name="id">Identifier.</param>
    /// <param name="callback">Callback.</param>
    /// <param name="isUpdate">If set to <c>true</c> is update.</param>
    public static void OnGetAreaNameById(string id, Action<string> callback, bool isUpdate = false)
    {
        ModelInfo.GetStoreAreaList(kvp =>
            {
                if (kvp.Key && kvp.Value.list != null)
                {
                    StoreAreaListItem area = kvp.Value.list.Find(item =>
                        {
                            return item.id.Equals(id);
                        });
                    // An unknown id calls nothing back at all. Only a failed request calls back
                    // string.Empty.
                    if (area != null && callback != null)
                    {
                        callback(area.name);
                    }
                }
                else if (callback != null)
                {
                    callback(string.Empty);
                }
            }, isUpdate);
    }
    #endregion

    #region PaveScheme
    /// <summary>
    /// 根据房间ID获取铺贴方案列表
    /// </summary>
    /// <param name="roomId">Room identifier.</param>
    /// <param name="callback">Callback.</param>
    /// <param name="isUpdate">If set to <c>true</c> is update.</param>
    public static void OnGetPaveSchemeListByRoomId(string roomId, Action<List<PaveSchemeListItem>> callback, bool isUpdate = false)
    {
        ModelInfo.GetPaveSchemeList(kvp =>
            {
                List<PaveSchemeListItem> temp = new List<PaveSchemeListItem>();
                if (kvp.Key && kvp.Value.list != null)
                {
                    List<PaveSchemeListItem> order = kvp.Value.list.FindAll(item =>
                        {
                            // Keeps the pave schemes that belong to the given room scene id; a
                            // failed request gives an empty list.
                            return item.room_scene_id.Equals(roomId);
                        });
                    if (order != null)
                    {
                        temp.AddRange(order);
                    }
                }
                if (callback != null)
                {
                    callback(temp);
                }
            }, isUpdate);
    }

    /// <summary>
    /// 根据【套餐订单】状态返回对应的【】状态的订单
    /// </summary>
    /// <param name="callback">Callback.</param>
    /// <param name="state">State.</param>
    public static void OnGetMealOrderListByState(Action<List<MealOrderListItem>> callback, MealOrderState state = MealOrderState.None)
    {
        ModelInfo.GetMealOrderList(kvp =>
            {
                List<MealOrderListItem> temp = new List<MealOrderListItem>();
                if (kvp.Key && kvp.Value.list != null)
                {
                    // None returns the response's own list object. The other states filter it into
                    // a new list.
                    temp = kvp.Value.list;
                    switch (state)
                    {
                        case MealOrderState.None:
                            break;
                        // The order states map to the codes "0" to "4" in this order: cancelled,
                        // unpaid, paid, not yet sent, sent.
                        case MealOrderState.Cancle:
                            temp = temp.FindAll(item =>
                                {
                                    return item.state.Equals("0");
                                });
                            break;
                        case MealOrderState.UnPaid:
                            temp = temp.FindAll(item =>
                                {
                                    return item.state.Equals("1");
                                });
                            break;
                        case MealOrderState.Paid:
                            temp = temp.FindAll(item =>
                                {
                                    return item.state.Equals("2");
                                });
                            break;
                        case MealOrderState.UnSend:
                            temp = temp.FindAll(item =>
                                {
                                    return item.state.Equals("3");
                                });
                            break;
                        case MealOrderState.Send:
                            temp = temp.FindAll(item =>
                                {
                                    return item.state.Equals("4");
                                });
                            break;
                    }
                }
                if (callback != null)
                {
                    callback(temp);
                }
            });
    }

    /// <summary>
    /// 服务器返回套餐信息根据type返回对应价格列表SetMealItem对象
    /// </summary>
    /// <param name="callback">Callback.</param>
    /// <param name="type">续费类型.</param>
    public static void OnGetMealInfo(Action<List<SetMealItem>> callback, OrderType type)
    {
        ModelInfo.GetMealInfo(kvp =>
            {
                List<SetMealItem> temp = new List<SetMealItem>();
                if (kvp.Key && kvp.Value.list != null)
                {
                    // Each order type selects its own price list from the meal info. A type with
                    // no case, or a failed request, gives the empty list.
                    switch (type)
                    {
                        case OrderType.upgrade_grade:
                            temp = kvp.Value.list.upgrade_grade;
                            break;
                        case OrderType.tryout_time:
                            temp = kvp.Value.list.tryout_time;
                            break;
                        case OrderType.store_grade:
                            temp = kvp.Value.list.store_grade;
                            break;
                        case OrderType.buy_seller:
                            temp = kvp.Value.list.buy_seller;
                            break;
                        case OrderType.buy_pano:
                            temp = kvp.Value.list.buy_pano;
                            break;
                        case OrderType.buy_maintain:
                            temp = kvp.Value.list.buy_maintain;
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    Debug.Log("not found MealInfo List! pls check detail!");
                }
                if (callback != null)
                {
                    callback(temp);
                }
            }, false);
    }

    /// <summary>
    /// 获取账号允许最大子账号数量
    /// </summary>
    /// <param name="callback">Callback.</param>
    /// <param name="isUpdate">If set to <c>true</c> is update.</param>
    public static void OnGetSubAccount(Action<string> callback, bool isUpdate = false)
    {
        ModelInfo.GetSubAccount(kvp =>
            {
                // A failed request reports "0" sub-accounts. Otherwise the server's number is
                // passed through as text.
                if (!kvp.Key)
                {
                    if (callback != null)
                    {
                        callback("0");
                    }
                }
                else if (callback != null)
                {
                    callback(kvp.Value.number);
                }
            }, isUpdate);
    }
    #endregion

    #region Library
    /// <summary>
    /// 根据id获取对应案例
    /// </summary>
    /// <param name="isUser">If set to <c>true</c> is user.</param>
    /// <param name="id">Identifier.</param>
    /// <param name="callback">Callback.</param>
    /// <param name="isUpdate">If set to <c>true</c> is update.</param>
    public static void OnGetLibraryStyleCaseListById(bool isUser, string id, Action<StyleCaseListDictItem> callback, bool isUpdate = false)
    {
        ModelInfo.GetLibraryStyleCaseList(isUser, kvp =>
            {
                if (kvp.Key && kvp.Value.list != null)
                {
                    StyleCaseListDictItem detail = kvp.Value.list.Find(item =>
                        {
                            // Matches by id with ==. No match passes a new empty item. A failed
                            // request never calls the callback.
                            return item.id == id;
                        });
                    if (detail != null)
                    {
                        if (callback != null)
                        {
                            callback(detail);
                        }
                    }
                    else if (callback != null)
                    {
                        callback(new StyleCaseListDictItem());
                    }
                }
            }, isUpdate);
    }

    /// <summary>
    /// 获取空间案例
    /// </summary>
    /// <param name="isUser">If set to <c>true</c> is user.</param>
    /// <param name="id">Identifier.</param>
    /// <param name="callback">Callback.</param>
    /// <param name="isUpdate">If set to <c>true</c> is update.</param>
    public static void OnGetLibrarySpaceCaseListById(bool isUser, string id, Action<SpaceCaseListDictItem> callback, bool isUpdate = false)
    {
        ModelInfo.GetLibrarySpaceCaseList(isUser, kvp =>
            {
                if (kvp.Key && kvp.Value.list != null)
                {
                    SpaceCaseListDictItem detail = kvp.Value.list.Find(item =>
                        {
                            // Same lookup as the style cases, applied to the space case list.
                            return item.id == id;
                        });
                    if (detail != null)
                    {
                        if (callback != null)
                        {
                            callback(detail);
                        }
                    }
                    else if (callback != null)
                    {
                        callback(new SpaceCaseListDictItem());
                    }
                }
            }, isUpdate);
    }

    /// <summary>
    /// 获取相关方案集合
    /// </summary>
    /// <param name="styleId">Style identifier.</param>
    /// <param name="spaceId">Space identifier.</param>
    /// <param name="callback">Callback.</param>
    public static void OnGetMoreRoomScene(string styleId, string spaceId, Action<List<RoomSceneListItem>> callback)
    {
        ModelInfo.GetRoomSceneList(AppConfig.IsLogined, kvp =>
            {
                List<RoomSceneListItem> detail = new List<RoomSceneListItem>();
                if (kvp.Key && kvp.Value.list != null)
                {
                    // The style id takes precedence. The room type (space) id is used only when
                    // the style id is empty, and with both empty the list is empty.
                    if (!string.IsNullOrEmpty(styleId))
                    {
                        List<RoomSceneListItem> temp = kvp.Value.list.FindAll(item =>
                            {
                                return item.style_type_id.Equals(styleId);
                            });
                        if (temp != null)
                        {
                            detail.AddRange(temp);
                        }
                    }
                    else if (!string.IsNullOrEmpty(spaceId))
                    {
                        List<RoomSceneListItem> temp = kvp.Value.list.FindAll(item =>
                            {
                                return item.room_type_id.Equals(spaceId);
                            });
                        if (temp != null)
                        {
                            detail.AddRange(temp);
                        }
                    }
                }
                if (callback != null)
                {
                    callback(detail);
                }
            }, false);
    }
    /// <summary>
    /// 获取灵感库Image列表数据
    /// </summary>
    /// <param name="isStyle">If set to <c>true</c> is style.</param>
    /// <param name="callback">Callback.</param>
    /// <param name="isUpdate">If set to <c>true</c> is update.</param>
    public static void OnGetLibraryImageList(bool isStyle,Action<List<ImageListItem>> callback, bool isUpdate = false)
    {
        // Chooses the style image list or the space image list. A failed request gives an empty
        // list.
        if (isStyle)
        {
            ModelInfo.GetLibraryStyleList(AppConfig.IsLogined, kvp =>
                {
                    if (kvp.Key && kvp.Value.list != null)
                    {
                        if (callback != null)
                        {
                            callback(kvp.Value.list);
                        }
                    }
                    else if (callback != null)
                    {
                        callback(new List<ImageListItem>());
                    }
                }, isUpdate);
        }
        else
        {
            ModelInfo.GetLibrarySpaceList(AppConfig.IsLogined, kvp =>
                {
                    if (kvp.Key && kvp.Value.list != null)
                    {
                        if (callback != null)
                        {
                            callback(kvp.Value.list);
                        }
                    }
                    else if (callback != null)
                    {
                        callback(new List<ImageListItem>());
                    }
                }, isUpdate);
        }
    }
    #endregion

    #region Other

    /// <summary>
    /// 获取所有商品的资料大小
    /// </summary>
    /// <param name="callback">Callback.</param>
    public static void OnGetAllGoodsSize(Action<string> callback)
    {
        ModelInfo.GetGoodsFileCount(AppConfig.IsLogined, kvp =>
            {
                if (kvp.Key)
                {
                    if (callback != null)
                    {
                        // Passes the total file size as the server sent it, or null if the request
                        // fails.
                        callback(kvp.Value.file_total_size);
                    }
                }
                else if (callback != null)
                {
                    callback(null);
                }
            });
    }
    #endregion

    #region SceneCard

    /// <summary>
    /// 获取场景卡分类列表
    /// </summary>
    /// <param name="callback">Callback.</param>
    /// <param name="isUpdate">If set to <c>true</c> is update.</param>
    public static void OnGetSceneCardCatagory(Action<List<SceneCardCategoryListItem>> callback, bool isUpdate = false)
    {
        ModelInfo.GetSceneCardCatagory(AppConfig.IsLogined, kvp =>
            {
                List<SceneCardCategoryListItem> temp = new List<SceneCardCategoryListItem>();
                if (kvp.Key && kvp.Value.list != null)
                {
                    // On success this is the response's own category list object, not a copy.
                    temp = kvp.Value.list;
                    if (callback != null)
                    {
                        callback(temp);
                    }
                }
                else if(callback != null)
                {
                    callback(temp);
                }
            }, isUpdate);
    }
    /// <summary>
    /// 获取场景卡列表
    /// </summary>
    /// <param name="categroyId">Categroy identifier.</param>
    /// <param name="callback">Callback.</param>
    /// <param name="isUpdate">If set to <c>true</c> is update.</param>
    public static void OnGetSceneCardList(string categroyId, Action<List<SceneCardListItem>> callback, bool isUpdate = false)
    {
        ModelInfo.GetSceneCardList(AppConfig.IsLogined, kvp =>
            {
                List<SceneCardListItem> temp = new List<SceneCardListItem>();
                if (kvp.Key && kvp.Value.list != null)
                {
                    List<SceneCardListItem> detail = kvp.Value.list.FindAll(item =>
                        {
                            // Keeps the scene cards whose category_id equals the given id exactly,
                            // copied into a new list.
                            return item.category_id == categroyId;
                        });
                    if (detail != null)
                    {
                        temp.AddRange(detail);
                    }
                    if (callback != null)
                    {
                        callback(temp);
                    }
                }
                else if (callback != null)
                {
                    callback(temp);
                }
            }, isUpdate);
    }
    #endregion
}
}
