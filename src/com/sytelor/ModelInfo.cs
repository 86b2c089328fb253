/*
 * Wraps the app's server API as static calls that each answer through a callback taking a pair of
 * success flag and response model. Most calls first load the endpoint directory through
 * GetInterfaces. Then, through _Get, they get a login token, and for tryout accounts linked to an
 * experience store a store token as well. Finally they hand a request model to _Request, which
 * returns a saved JSON file instead of contacting the server when one exists and isUpdate is
 * false. Read results are cached in static pairs whose Key marks success, and Clear and ClearInfo
 * reset them; write calls refetch the lists they affect with isUpdate true.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace com.sytelor
{
    /// <summary>
    /// Holds only static members, so every cache pair, the token-refresh guard and the
    /// pending-callback queue are shared by all callers in the process, and no lock guards any of
    /// them. Nothing here is tied to an instance; callers use the static methods directly.
    /// </summary>
    public class ModelInfo
    {
        /// <summary>
        /// Each cache pair starts as the default value, whose Key is false and Value is null, so
        /// the "Key &amp;&amp; !isUpdate" test at the top of each getter treats it as empty and
        /// goes on to the request path. The directory cached here supplies the endpoint URLs that
        /// every other call reads from its Value.
        /// </summary>
        private static KeyValuePair<bool, InterfacesResponseModel> _interfaces = new KeyValuePair<bool, InterfacesResponseModel>();
        /// <summary>
        /// Holds the last login or refresh answer, failed ones included; GetToken only reuses it
        /// when Key is true and access_token is non-empty, so a cached failure never blocks a new
        /// login.
        /// </summary>
        private static KeyValuePair<bool, TokenResponseModel> _token = new KeyValuePair<bool, TokenResponseModel>();
        /// <summary>
        /// The experience-store login answer. GetExperienceStoreLogin reuses it while IsExpire is
        /// false and the requested id equals AppConfig.ExperienceStoreId, and a successful store
        /// logout resets it to the default pair.
        /// </summary>
        private static KeyValuePair<bool, ExperienceStoreLoginResponseModel> _storeToken = new KeyValuePair<bool, ExperienceStoreLoginResponseModel>();
        private static KeyValuePair<bool, RoomSceneTypeResponseModel> _roomType = new KeyValuePair<bool, RoomSceneTypeResponseModel>();
        private static KeyValuePair<bool, HouseSceneTypeResponseModel> _houseType = new KeyValuePair<bool, HouseSceneTypeResponseModel>();
        private static KeyValuePair<bool, SceneStyleResponseModel> _sceneStyle = new KeyValuePair<bool, SceneStyleResponseModel>();
        private static KeyValuePair<bool, RoomAccessoryResponseModel> _roomAccessory = new KeyValuePair<bool, RoomAccessoryResponseModel>();
        private static KeyValuePair<bool, NewsFineCategoryResponseModel> _newsfineCategory = new KeyValuePair<bool, NewsFineCategoryResponseModel>();
        private static KeyValuePair<bool, NewsFineListResponseModel> _newfineList = new KeyValuePair<bool, NewsFineListResponseModel>();
        private static KeyValuePair<bool, NewsHelpCategoryResponseModel> _helpCategory = new KeyValuePair<bool, NewsHelpCategoryResponseModel>();
        private static KeyValuePair<bool, NewsHelpListResponseModel> _helpList = new KeyValuePair<bool, NewsHelpListResponseModel>();
        private static KeyValuePair<bool, StoreInfoResponseModel> _storeInfo = new KeyValuePair<bool, StoreInfoResponseModel>();
        private static KeyValuePair<bool, StorePosterResponseModel> _posters = new KeyValuePair<bool, StorePosterResponseModel>();
        private static KeyValuePair<bool, StoreSellerListResponseModel> _storeSeller = new KeyValuePair<bool, StoreSellerListResponseModel>();
        private static KeyValuePair<bool, StoreAreaListResponseModel> _storeArea = new KeyValuePair<bool, StoreAreaListResponseModel>();
        /// <summary>
        /// Free seller-slot answer; AddStoreSeller reads it through CheckStoreSellerCount with
        /// isUpdate false, so a cached successful answer is what that check sees.
        /// </summary>
        private static KeyValuePair<bool, StoreSellerCheckResponseModel> _storeSellerCheck = new KeyValuePair<bool, StoreSellerCheckResponseModel>();
        private static KeyValuePair<bool, GoodsCategoryResponseModel> _goodsCategory = new KeyValuePair<bool, GoodsCategoryResponseModel>();
        private static KeyValuePair<bool, GoodsListResponseModel> _goodsList = new KeyValuePair<bool, GoodsListResponseModel>();
        private static KeyValuePair<bool, GoodsEffectListResponseModel> _goodsCaseList = new KeyValuePair<bool, GoodsEffectListResponseModel>();
        private static KeyValuePair<bool, UserResourceResponseModel> _userResourcePath = new KeyValuePair<bool, UserResourceResponseModel>();
        private static KeyValuePair<bool, OfficialResourceResponseModel> _officialResourcePath = new KeyValuePair<bool, OfficialResourceResponseModel>();
        private static KeyValuePair<bool, GuestListResponseModel> _guestList = new KeyValuePair<bool, GuestListResponseModel>();
        private static KeyValuePair<bool, QuotationListResponseModel> _quotationList = new KeyValuePair<bool, QuotationListResponseModel>();
        private static KeyValuePair<bool, GoodsFavoriteListResponseModel> _goodsFavouriteList = new KeyValuePair<bool, GoodsFavoriteListResponseModel>();
        private static KeyValuePair<bool, PanoramaListResponseModel> _panoramaList = new KeyValuePair<bool, PanoramaListResponseModel>();
        private static KeyValuePair<bool, PanoramaTitleResponseModel> _panoramaTitle = new KeyValuePair<bool, PanoramaTitleResponseModel>();
        private static KeyValuePair<bool, PaveSchemeCountResponseModel> _paveschemeCount = new KeyValuePair<bool, PaveSchemeCountResponseModel>();
        private static KeyValuePair<bool, PaveSchemeListResponseModel> _paveschemeList = new KeyValuePair<bool, PaveSchemeListResponseModel>();
        private static KeyValuePair<bool, RoomSceneListResponseModel> _roomsceneList = new KeyValuePair<bool, RoomSceneListResponseModel>();
        private static KeyValuePair<bool, HouseSceneCityResponseModel> _houseCity = new KeyValuePair<bool, HouseSceneCityResponseModel>();
        private static KeyValuePair<bool, HouseSceneEstateResponseModel> _houseEstate = new KeyValuePair<bool, HouseSceneEstateResponseModel>();
        private static KeyValuePair<bool, HouseSceneListResponseModel> _houseList = new KeyValuePair<bool, HouseSceneListResponseModel>();
        private static KeyValuePair<bool, ProductTypeResponseModel> _productType = new KeyValuePair<bool, ProductTypeResponseModel>();
        private static KeyValuePair<bool, PavingTypeResponseModel> _pavingType = new KeyValuePair<bool, PavingTypeResponseModel>();
        private static KeyValuePair<bool, StyleListResponseModel> _libraryStyleList = new KeyValuePair<bool, StyleListResponseModel>();
        private static KeyValuePair<bool, StyleCaseListResponseModel> _libraryStyleCaseList = new KeyValuePair<bool, StyleCaseListResponseModel>();
        private static KeyValuePair<bool, SpaceListResponseModel> _librarySpaceList = new KeyValuePair<bool, SpaceListResponseModel>();
        private static KeyValuePair<bool, SpaceCaseListResponseModel> _librarySpaceCaseList = new KeyValuePair<bool, SpaceCaseListResponseModel>();
        private static KeyValuePair<bool, OfficialContactInfoResponseModel> _officialInfo = new KeyValuePair<bool, OfficialContactInfoResponseModel>();
        private static KeyValuePair<bool, SeamColorResponseModel> _seamColorList = new KeyValuePair<bool, SeamColorResponseModel>();
        private static KeyValuePair<bool, PavingCategoryResponseModel> _pavingCategoryList = new KeyValuePair<bool, PavingCategoryResponseModel>();
        private static KeyValuePair<bool, HotSpotListResponseModel> _hotspot = new KeyValuePair<bool, HotSpotListResponseModel>();
        private static KeyValuePair<bool, SetMealResponseModel> _mealInfo = new KeyValuePair<bool, SetMealResponseModel>();
        private static KeyValuePair<bool, SubAccountResponseModel> _subAccount = new KeyValuePair<bool, SubAccountResponseModel>();
        private static KeyValuePair<bool, PanoramaCountResponseModel> _panoramaCount = new KeyValuePair<bool, PanoramaCountResponseModel>();
        private static KeyValuePair<bool, SceneCardCategoryResponseModel> _sceneCardCatagory = new KeyValuePair<bool, SceneCardCategoryResponseModel>();
        private static KeyValuePair<bool, SceneCardListResponseModel> _sceneCardList = new KeyValuePair<bool, SceneCardListResponseModel>();
        /// <summary>
        /// Guards the token-refresh path so only one refresh request is in flight at a time. It is
        /// cleared on entry to a refresh and set back to true when the refresh ends.
        /// </summary>
        private static bool IsRefreshToken = true;
        /// <summary>
        /// Callers of GetToken that arrive while a refresh is running wait in this list;
        /// _AnswerPendingTokenCallbacks later hands each of them the same pair the first caller
        /// got. Clear does not empty it.
        /// </summary>
        private static List<Action<KeyValuePair<bool, TokenResponseModel>>> _pendingTokenCallbacks = new List<Action<KeyValuePair<bool, TokenResponseModel>>>();
        /// <summary>
        /// Raised after a store login or logout with the StoreExperienceListItem whose id equals
        /// AppConfig.ExperienceStoreId, but only when the store list loads and such an item is
        /// found; a handler set on it runs before the caller's own callback.
        /// </summary>
        public static event Action<StoreExperienceListItem> onRefreshStoreExEvent;

        #region private

        /// <summary>
        /// Resets all cached pairs to their defaults so the next call to each getter goes to
        /// _Request. Only memory is cleared: saved JSON files stay on disk, so a getter called
        /// without isUpdate can still answer from them. IsRefreshToken, the pending token callbacks
        /// and AppConfig values are left as they are.
        /// </summary>
        public static void Clear()
        {
            _interfaces = new KeyValuePair<bool, InterfacesResponseModel>();
            _token = new KeyValuePair<bool, TokenResponseModel>();
            _storeToken = new KeyValuePair<bool, ExperienceStoreLoginResponseModel>();
            _roomType = new KeyValuePair<bool, RoomSceneTypeResponseModel>();
            _houseType = new KeyValuePair<bool, HouseSceneTypeResponseModel>();
            _sceneStyle = new KeyValuePair<bool, SceneStyleResponseModel>();
            _roomAccessory = new KeyValuePair<bool, RoomAccessoryResponseModel>();
            _newsfineCategory = new KeyValuePair<bool, NewsFineCategoryResponseModel>();
            _newfineList = new KeyValuePair<bool, NewsFineListResponseModel>();
            _helpCategory = new KeyValuePair<bool, NewsHelpCategoryResponseModel>();
            _helpList = new KeyValuePair<bool, NewsHelpListResponseModel>();
            _storeInfo = new KeyValuePair<bool, StoreInfoResponseModel>();
            _posters = new KeyValuePair<bool, StorePosterResponseModel>();
            _storeSeller = new KeyValuePair<bool, StoreSellerListResponseModel>();
            _storeArea = new KeyValuePair<bool, StoreAreaListResponseModel>();
            _storeSellerCheck = new KeyValuePair<bool, StoreSellerCheckResponseModel>();
            _goodsCategory = new KeyValuePair<bool, GoodsCategoryResponseModel>();
            _goodsList = new KeyValuePair<bool, GoodsListResponseModel>();
            _goodsFavouriteList = new KeyValuePair<bool, GoodsFavoriteListResponseModel>();
            _goodsCaseList = new KeyValuePair<bool, GoodsEffectListResponseModel>();
            _userResourcePath = new KeyValuePair<bool, UserResourceResponseModel>();
            _officialResourcePath = new KeyValuePair<bool, OfficialResourceResponseModel>();
            _guestList = new KeyValuePair<bool, GuestListResponseModel>();
            _quotationList = new KeyValuePair<bool, QuotationListResponseModel>();
            _panoramaList = new KeyValuePair<bool, PanoramaListResponseModel>();
            _panoramaTitle = new KeyValuePair<bool, PanoramaTitleResponseModel>();
            _paveschemeCount = new KeyValuePair<bool, PaveSchemeCountResponseModel>();
            _paveschemeList = new KeyValuePair<bool, PaveSchemeListResponseModel>();
            _roomsceneList = new KeyValuePair<bool, RoomSceneListResponseModel>();
            _houseCity = new KeyValuePair<bool, HouseSceneCityResponseModel>();
            _houseEstate = new KeyValuePair<bool, HouseSceneEstateResponseModel>();
            _houseList = new KeyValuePair<bool, HouseSceneListResponseModel>();
            _productType = new KeyValuePair<bool, ProductTypeResponseModel>();
            _pavingType = new KeyValuePair<bool, PavingTypeResponseModel>();
            _libraryStyleList = new KeyValuePair<bool, StyleListResponseModel>();
            _libraryStyleCaseList = new KeyValuePair<bool, StyleCaseListResponseModel>();
            _librarySpaceList = new KeyValuePair<bool, SpaceListResponseModel>();
            _librarySpaceCaseList = new KeyValuePair<bool, SpaceCaseListResponseModel>();
            _officialInfo = new KeyValuePair<bool, OfficialContactInfoResponseModel>();
            _seamColorList = new KeyValuePair<bool, SeamColorResponseModel>();
            _pavingCategoryList = new KeyValuePair<bool, PavingCategoryResponseModel>();
            _hotspot = new KeyValuePair<bool, HotSpotListResponseModel>();
            _mealInfo = new KeyValuePair<bool, SetMealResponseModel>();
            _subAccount = new KeyValuePair<bool, SubAccountResponseModel>();
            _panoramaCount = new KeyValuePair<bool, PanoramaCountResponseModel>();
            _sceneCardCatagory = new KeyValuePair<bool, SceneCardCategoryResponseModel>();
            _sceneCardList = new KeyValuePair<bool, SceneCardListResponseModel>();
        }

        /// <summary>
        /// Loads the endpoint directory every other call depends on. A successful cached directory
        /// is returned at once unless isUpdate is set; otherwise the answer, success or failure, is
        /// stored in _interfaces before the callback runs, so a failed load is tried again on the
        /// next call.
        /// </summary>
        public static void GetInterfaces(Action<KeyValuePair<bool, InterfacesResponseModel>> callback = null, bool isUpdate = false)
        {
            // With a null callback and a cached directory this does nothing at all, which is how a
            // warm-up call with no callback behaves.
            if (_interfaces.Key && !isUpdate)
            {
                if (callback != null)
                {
                    callback(_interfaces);
                }
                return;
            }
            // The URL is fixed here instead of being read from a directory, because this is the
            // call that fetches the directory; AppConfig.rIsEnableTest chooses which of the two
            // addresses is used.
            string url = AppConfig.rIsEnableTest ? "http://203.0.113.10:96/tileapp/v1/interfaces" : "https://api.tileapp.example/tileapp/v1/interfaces";
            // UserData is false, so the directory is kept in the official data directory as
            // InterfacesResponseModel.json, and when isUpdate is false a saved copy is returned
            // without any network request.
            _Request<InterfacesRequestModel, InterfacesResponseModel>(url, new InterfacesRequestModel(), (KeyValuePair<bool, InterfacesResponseModel> kvp) =>
            {
                // The pair is cached before the callback runs, so a callback that calls
                // GetInterfaces again gets the cached value instead of starting another request.
                _interfaces = kvp;
                if (callback != null)
                {
                    callback(_interfaces);
                }
            }, isUpdate, false);
        }

        /// <summary>
        /// Returns a login token by one of two paths. With a usable cached token and no isUpdate,
        /// CheckExpire decides: a true answer starts a refresh that sends the current token, a
        /// false answer hands back the cached pair. Otherwise it logs in with account and password.
        /// Both paths update the AppConfig login state on success and pass failures on with their
        /// errcode.
        /// </summary>
        public static void GetToken(string account, string password, Action<KeyValuePair<bool, TokenResponseModel>> callback, bool isUpdate = false)
        {
            // isUpdate true skips the cached token and goes straight to the account-and-password
            // login below, even when the cached token is still valid.
            if (_token.Key && !string.IsNullOrEmpty(_token.Value.access_token) && !isUpdate)
            {

                // CheckExpire answers through a callback, so the caller of GetToken may be
                // answered after GetToken itself has returned.
                _token.Value.CheckExpire((bool value) =>
                {
                    // A true value from CheckExpire leads to a refresh; a false value leads to
                    // returning the cached pair.
                    if(value)
                    {
                        // If a refresh is already running, the callback is queued and answered
                        // when that refresh ends.
                        if (IsRefreshToken == true)
                        {
                            // The guard is cleared before the asynchronous chain starts; each of
                            // the three exits below (directory failure, errcode 40318, normal
                            // answer) sets it back to true and then drains the pending queue, so
                            // queued callers are answered on all of those paths.
                            IsRefreshToken = false;
                            GetInterfaces((KeyValuePair<bool, InterfacesResponseModel> kvp) =>
                            {
                                // If the interface directory can't be loaded, the guard is
                                // released and every waiting caller gets a failed pair.
                                if (!kvp.Key)
                                {
                                    IsRefreshToken = true;
                                    // The failure pair carries a new TokenResponseModel rather
                                    // than null, so callers reading errcode or errmsg from Value
                                    // do not meet a null model.
                                    KeyValuePair<bool, TokenResponseModel> failKvp = new KeyValuePair<bool, TokenResponseModel>(false, new TokenResponseModel());
                                    if (callback != null)
                                    {
                                        callback(failKvp);
                                    }
                                    _AnswerPendingTokenCallbacks(failKvp);
                                    return;
                                }

                                // The refresh request is built from the current cached token.
                                // isUpdate is true so a saved token file never stands in for a
                                // fresh answer, and UserData false keeps the token file in the
                                // official directory.
                                _Request<TokenRequestModel, TokenResponseModel>(kvp.Value.token, new TokenRequestModel(_token.Value), (KeyValuePair<bool, TokenResponseModel> tokenKvp) =>
                                {
                                    // For errcode 40318 the account is marked as logged out and
                                    // the answer is passed on, but _token is not replaced, so the
                                    // old pair stays cached.
                                    if(tokenKvp.Value.errcode == 40318)
                                    {
                                        Debug.Log(kvp.Value.errmsg);
                                        
                                        // Setting IsLogined to false also changes later choices
                                        // that read it, such as the storage directory used by
                                        // GetPaveSchemeList.
                                        AppConfig.IsLogined = false;
                                        IsRefreshToken = true;
                                        if (callback != null)
                                        {
                                            callback(tokenKvp);
                                        }
                                        _AnswerPendingTokenCallbacks(tokenKvp);
                                        return;
                                    }

                                    // Any other answer replaces the cache, even a failed one; a
                                    // failed pair has Key false, so the next GetToken call skips
                                    // the refresh branch and goes to account-and-password login.
                                    _token = tokenKvp;
                                    if (tokenKvp.Key)
                                    {
                                        // On success the account id, login flag and account type
                                        // in AppConfig follow the new token; the account id is
                                        // also the per-user folder prefix that _Request builds
                                        // paths from.
                                        AppConfig.UsingAccountId = _token.Value.phone_number;
                                        AppConfig.IsLogined = true;
                                        AppConfig.AccountType = _token.Value.user_type;
                                    }

                                    if (callback != null)
                                    {
                                        callback(_token);
                                    }

                                    // The guard is released before the queue is drained, so a
                                    // queued callback that calls GetToken again can start its own
                                    // refresh instead of being queued behind one that has already
                                    // finished.
                                    IsRefreshToken = true;
                                    _AnswerPendingTokenCallbacks(_token);

                                }, true, false);
                            }, false);
                        }
                        else if (callback != null)
                        {
                            // A caller with a null callback that arrives during a refresh is not
                            // queued, since there is nothing to answer.
                            _pendingTokenCallbacks.Add(callback);
                        }
                    }
                    else
                    {
                        // Not expired: the cached pair is returned as it is. If this re-check does
                        // not pass, the callback is not called.
                        if (_token.Key && !string.IsNullOrEmpty(_token.Value.access_token))
                        {
                            if (callback != null)
                            {
                                callback(_token);
                            }
                        }
                    }
                });
            }
            else
            {
                // Login needs both values; an empty or null account or password ends here with Key
                // false and errcode -1, and no request is sent.
                if (string.IsNullOrEmpty(account) || string.IsNullOrEmpty(password))
                {
                    if (callback != null)
                    {
                        TokenResponseModel tokenErrResponse = new TokenResponseModel();
                        tokenErrResponse.errcode = -1;
                        tokenErrResponse.errmsg = "账号或密码不正确";
                        callback(new KeyValuePair<bool, TokenResponseModel>(false, tokenErrResponse));
                    }
                    return;
                }

                // The login goes through the directory first because the token endpoint's URL is
                // read from it.
                GetInterfaces((KeyValuePair<bool, InterfacesResponseModel> interfaceKvp) =>
                {
                    // Unlike the refresh, this passes the caller's isUpdate on to _Request, so
                    // with isUpdate false a saved TokenResponseModel file in the official
                    // directory answers the login without reaching the server.
                    _Request<TokenRequestModel, TokenResponseModel>(interfaceKvp.Value.token, new TokenRequestModel(account, password), (KeyValuePair<bool, TokenResponseModel> formatKvp) =>
                    {
                        // This path keeps no refresh guard: errcode 40318 only marks the account
                        // as logged out and forwards the answer, leaving _token as it was.
                        if (formatKvp.Value.errcode == 40318)
                        {

                            Debug.Log(formatKvp.Value.errmsg);
                            AppConfig.IsLogined = false;
                            if (callback != null)
                            {
                                callback(formatKvp);
                            }
                            return;
                        }

                        // The cache takes the new pair whether or not it succeeded; only a
                        // successful pair changes AppConfig.
                        _token = formatKvp;
                        if (formatKvp.Key)
                        {
                            AppConfig.UsingAccountId = _token.Value.phone_number;
                            AppConfig.IsLogined = true;
                            AppConfig.AccountType = _token.Value.user_type;
                        }

                        if (callback != null)
                        {
                            callback(_token);
                        }

                    }, isUpdate);

                }, false);
            }
        }

        /// <summary>
        /// Answers every queued GetToken caller with the same pair, whether it is a success or a
        /// failure.
        /// </summary>
        private static void _AnswerPendingTokenCallbacks(KeyValuePair<bool, TokenResponseModel> kvp)
        {
            // Works on a copy and clears the shared list first, so a callback that calls GetToken
            // and gets queued again lands in the emptied list for the next refresh instead of
            // changing the list being walked.
            List<Action<KeyValuePair<bool, TokenResponseModel>>> pending = new List<Action<KeyValuePair<bool, TokenResponseModel>>>(_pendingTokenCallbacks);
            _pendingTokenCallbacks.Clear();
            foreach (Action<KeyValuePair<bool, TokenResponseModel>> pendingCallback in pending)
            {
                pendingCallback(kvp);
            }
        }

        /// <summary>
        /// Asks the server about app updates without a token. If the directory fails to load the
        /// method returns and the callback is not called; with isUpdate false a saved
        /// UpdateResponseModel file, when one exists, answers instead of the server.
        /// </summary>
        public static void CheckUpdate(Action<KeyValuePair<bool, UpdateResponseModel>> callback)
        {
            GetInterfaces((KeyValuePair<bool, InterfacesResponseModel> kvp) =>
            {
                if (!kvp.Key)
                {
                    return;
                }
                _Request<UpdateRequestModel, UpdateResponseModel>(kvp.Value.check_update,
                    new UpdateRequestModel(), (KeyValuePair<bool, UpdateResponseModel> updateKvp) =>
                    {
                        if (callback != null)
                        {
                            callback(updateKvp);
                        }
                    }, false, false);
            }, false);
        }

        /// <summary>
        /// Logs the account out on the server. It loads the directory, then calls _Get, which loads
        /// it again from the _interfaces cache and fetches the token LogoutRequestModel is built
        /// from; the callback is skipped when the first directory load fails.
        /// </summary>
        public static void CheckLogOut(Action<KeyValuePair<bool, LogoutResponsetModel>> callback)
        {
            GetInterfaces((KeyValuePair<bool, InterfacesResponseModel> kvp) =>
            {
                if (!kvp.Key)
                {
                    return;
                }
                _Get((InterfacesResponseModel interfaces, TokenResponseModel token) =>
                {
                    _Request<LogoutRequestModel, LogoutResponsetModel>(interfaces.log_out,
                        new LogoutRequestModel(token), (KeyValuePair<bool, LogoutResponsetModel> kvpLogout) =>
                        {
                            if (callback != null)
                            {
                                callback(kvpLogout);
                            }
                        }, true, false);
                }, true);
            }, false);
        }

        /// <summary>
        /// Checks the device series with the server without a token. _Get uses this answer's
        /// errcode to choose between a token login and a forced logout.
        /// </summary>
        public static void CheckDeviceSeries(Action<KeyValuePair<bool, CheckSeriesResponseModel>> callback)
        {
            GetInterfaces((KeyValuePair<bool, InterfacesResponseModel> kvpInterfaces) =>
            {
                if (!kvpInterfaces.Key)
                {
                    return;
                }
                _Request<CheckSeriesRequestModel, CheckSeriesResponseModel>(kvpInterfaces.Value.check_series,
                    new CheckSeriesRequestModel(), (KeyValuePair<bool, CheckSeriesResponseModel> kvp) =>
                    {
                        if (callback != null)
                        {
                            callback(kvp);
                        }
                    }, true, false);
            }, false);
        }

        /// <summary>
        /// Fetches the server time with no token; isUpdate is true, so the answer always comes from
        /// the server rather than from a saved file.
        /// </summary>
        public static void GetServerTime(Action<KeyValuePair<bool, ServerTimeResponseModel>> callback)
        {
            GetInterfaces((KeyValuePair<bool, InterfacesResponseModel> kvpInterfaces) =>
            {
                if (!kvpInterfaces.Key)
                {
                    return;
                }
                _Request<ServerTimeRequestModel, ServerTimeResponseModel>(kvpInterfaces.Value.server_time,
                    new ServerTimeRequestModel(), (KeyValuePair<bool, ServerTimeResponseModel> kvp) =>
                    {
                        if (callback != null)
                        {
                            callback(kvp);
                        }
                    }, true, false);
            }, false);
        }

        //联网取数据的话在rquest.Send()方法中有个参数UserData；本地获取的数据的话到这！
        private static void _Request<T, R>(string url, T request, Action<KeyValuePair<bool, R>> callback, bool isUpdate = false, bool UserData = false) where T : RequestModel where R : ResponseModel, new()
        {
            // Central request step for every call. Given an endpoint url and request model T, it
            // either reads a saved R from disk or has the request send itself, and in both cases
            // answers through callback with a pair whose Key marks success. isUpdate forces the
            // network path; UserData chooses per-account storage over the shared official
            // directory.
            string storagePath = string.Empty;
            if (UserData)
            {
                // Per-account files use the user data directory followed directly by
                // AppConfig.UsingAccountId, so that id has to be set from a token first for the
                // files of different accounts to stay apart.
                storagePath = AppConfig.User_DataDirectory + AppConfig.UsingAccountId;
            }
            else
            {
                storagePath = AppConfig.Official_DataDirectory;
            }
            // The file is named after the response type: with UserData true, account id 1380 and R
            // being GuestListResponseModel, the path is the user data directory followed by
            // 1380GuestListResponseModel.json. Since only the type name is used, calls sharing a
            // response type and storage choice share one file.
            string path = storagePath + typeof(R).Name + ".json";

            // A saved file wins over the network unless isUpdate is true; its age is not checked.
            if (File.Exists(path) && !isUpdate)
            {
                R rObject = FileUtility.LoadObjectFromJsonFile<R>(path);
                // An answer loaded from a file is reported with Key true, whatever errcode the
                // saved model holds.
                KeyValuePair<bool, R> kvp = new KeyValuePair<bool, R>(true, rObject);
                if (callback != null)
                {
                    callback(kvp);
                }
            }
            else if (request != null)
            {
                // The request model's Send does the network work and answers callback; with no
                // saved file and a null request nothing is sent and callback is not called.
                request.Send<T, R>(url, request, UserData, callback);
            }
        }

        /// <summary>
        /// Gathers what an authenticated call needs: the endpoint directory and, when
        /// isRequireToken is true, a token from GetToken using the stored LoginInfo. Callers pass
        /// their isUser flag as isRequireToken, so a false value gives them a null token. A null
        /// callback ends the call at once.
        /// </summary>
        private static void _Get(Action<InterfacesResponseModel, TokenResponseModel> callback, bool isRequireToken = true)
        {
            if (callback == null)
            {
                return;
            }
            GetInterfaces((KeyValuePair<bool, InterfacesResponseModel> kvpInterfaces) =>
            {
                // On a failed directory the callback still runs, with the failed directory model
                // and an empty TokenResponseModel, so callers build their requests from whatever
                // URLs that model holds.
                if (!kvpInterfaces.Key)
                {
                    callback(kvpInterfaces.Value, new TokenResponseModel());
                    return;
                }
                if (isRequireToken)
                {
                    // Online, the device series check runs first; offline it is skipped and
                    // GetToken runs directly, where a cached token or a saved token file can still
                    // answer.
                    if (NetworkUtility.HasNetworkConnection)
                    {
                        // CheckDeviceSeries needs the directory too; it is served from the
                        // _interfaces cache at this point.
                        ModelInfo.CheckDeviceSeries((System.Collections.Generic.KeyValuePair<bool, CheckSeriesResponseModel> kvp)=>{
                            // A success with errcode 0 and any other answer except 40115 lead to
                            // the same GetToken call; only 40115 stops the chain.
                            if (kvp.Key && kvp.Value.errcode == 0){
                                LoginInfo loginInfo = LoginInfo.Read();
                                ModelInfo.GetToken(loginInfo.Account, loginInfo.Password, (KeyValuePair<bool, TokenResponseModel> kvpToken) =>
                                {
                                    // GetToken gets isUpdate false, so a cached token is checked
                                    // with CheckExpire and only an expired one triggers the
                                    // guarded refresh.
                                    callback(kvpInterfaces.Value, kvpToken.Value);
                                }, false);
                            }else if (kvp.Value.errcode == 40115){
                                // For errcode 40115 the user is told, ModelManager.OnLoginOut
                                // runs, and the callback given to _Get is never called, so the
                                // request waiting for a token is dropped.
                                Debug.Log("该账号已在别处登录，请重新登录账号！");
                                PopupManager.Prompt("该账号已在别处登录，请重新登录账号！");
                                ModelManager.OnLoginOut(true);
                                return;
                            }else{
                                // The else branch covers a failed check whose errcode is not
                                // 40115, for example a network error, and still logs in from
                                // LoginInfo.
                                LoginInfo loginInfo = LoginInfo.Read();
                                ModelInfo.GetToken(loginInfo.Account, loginInfo.Password, (KeyValuePair<bool, TokenResponseModel> kvpToken) =>
                                {
                                    callback(kvpInterfaces.Value, kvpToken.Value);
                                }, false);
                            }
                        });                        
                    }
                    else
                    {
                        // Offline path: the stored account and password go to GetToken as on the
                        // online path.
                        LoginInfo loginInfo = LoginInfo.Read();
                        ModelInfo.GetToken(loginInfo.Account, loginInfo.Password, (KeyValuePair<bool, TokenResponseModel> kvpToken) =>
                        {
                            callback(kvpInterfaces.Value, kvpToken.Value);
                        }, false);
                    }
                }
                else
                {
                    // Token-free path: the callback gets a null token, so the request models built
                    // from it receive null.
                    callback(kvpInterfaces.Value, null);
                }
            }, false);
        }

        /// <summary>
        /// Fetches the experience-store token for AppConfig.ExperienceStoreId through
        /// GetExperienceStoreLogin and passes on only its Value, so callers cannot see whether the
        /// login succeeded. A null callback returns at once.
        /// </summary>
        private static void _GetStoreToken(Action<ExperienceStoreLoginResponseModel> callback)
        {
            if (callback == null)
            {
                return;
            }
            // If GetExperienceStoreLogin returns early without answering, for example when
            // offline, this callback never runs and neither does the request that waited for the
            // store token.
            ModelInfo.GetExperienceStoreLogin((KeyValuePair<bool, ExperienceStoreLoginResponseModel> kvp) =>
            {
                callback(kvp.Value);
            }, AppConfig.ExperienceStoreId);
        }

        /// <summary>
        /// True only for a non-null token from a tryout account while an experience store id other
        /// than empty or "0" is set; "0" is the value this code writes when no store is joined.
        /// Example: a tryout token with ExperienceStoreId "0" gives false, so the user's own token
        /// is used.
        /// </summary>
        private static bool CheckIsExperienceStore(TokenResponseModel token)
        {
            if (token != null && token.IsTryoutAccount() && AppConfig.ExperienceStoreId != "0" && !string.IsNullOrEmpty(AppConfig.ExperienceStoreId))
            {
                return true;
            }
            return false;
        }

        #endregion

        #region public

        /// <summary>
        /// Joins, or reuses, the experience store with the given id. It refuses when offline or
        /// when a different store is already joined, reuses a cached unexpired store token for the
        /// same id, and otherwise logs in to the store with the user token, then reloads the store
        /// list and user resource paths before answering.
        /// </summary>
        public static void GetExperienceStoreLogin(Action<KeyValuePair<bool, ExperienceStoreLoginResponseModel>> callback, string id)
        {
            // Offline the call returns after logging, without calling callback.
            if (!NetworkUtility.HasNetworkConnection)
            {
                Debug.Log("您所使用的账号级别需要联网使用，请先连接网络！");
                return;
            }

            // One store at a time: with ExperienceStoreId "12" set, asking for "15" returns a
            // failure pair carrying a message and no request is sent, while asking for "12" goes
            // on.
            if (!string.IsNullOrEmpty(AppConfig.ExperienceStoreId) && AppConfig.ExperienceStoreId != "0" && AppConfig.ExperienceStoreId != id)
            {
                ExperienceStoreLoginResponseModel expResponse = new ExperienceStoreLoginResponseModel();
                expResponse.errmsg = "当前存在体验店铺，先退出才能接受下一个店铺！";
                callback(new KeyValuePair<bool, ExperienceStoreLoginResponseModel>(false, expResponse));
                Debug.Log("当前存在体验店铺，先退出才能接受下一个店铺！");
                return;
            }

            // Reuse needs all three conditions: a successful cached login, IsExpire false, and the
            // same id.
            if (_storeToken.Key && !_storeToken.Value.IsExpire() && AppConfig.ExperienceStoreId == id)
            {
                if (callback != null)
                {
                    callback(_storeToken);
                }
                return;
            }

            // _Get runs with isRequireToken true, so the store login is always made with a user
            // token.
            _Get((InterfacesResponseModel kvpInterfaces, TokenResponseModel token) =>
            {
                // isUpdate is true, so the store login always goes to the server instead of a
                // saved file.
                _Request<ExperienceStoreLoginRequestModel, ExperienceStoreLoginResponseModel>(
                    kvpInterfaces.experience_login, new ExperienceStoreLoginRequestModel(token, id), (KeyValuePair<bool, ExperienceStoreLoginResponseModel> kvp) =>
                {
                    // The answer is cached before any branch, so even a failure replaces an
                    // earlier store token.
                    _storeToken = kvp;
                    if (kvp.Key)
                    {
                        // Joining a first store sets the id and calls ClearInfo, which drops the
                        // cached and saved store-dependent lists so the next reads fetch them with
                        // the store token; an id that is already set skips this.
                        if (string.IsNullOrEmpty(AppConfig.ExperienceStoreId) || AppConfig.ExperienceStoreId == "0")
                        {
                            AppConfig.ExperienceStoreId = id;
                            ClearInfo();
                        }

                        // The store list is reloaded to find the joined store and raise
                        // onRefreshStoreExEvent; the callback is only reached inside the success
                        // branch of this reload.
                        GetStoreExperienceList((KeyValuePair<bool, StoreExperienceListResponseModel> kv) =>
                        {
                            if (kv.Key)
                            {
                                // Matching is by exact string equality of item.id with the current
                                // store id.
                                StoreExperienceListItem storeItem = kv.Value.list.Find((StoreExperienceListItem item) =>
                                {
                                    return item.id.Equals(AppConfig.ExperienceStoreId);
                                });

                                if (storeItem != null && onRefreshStoreExEvent != null)
                                {
                                    onRefreshStoreExEvent(storeItem);
                                }

                                if (callback != null)
                                {
                                    // User resource paths are fetched again with isUpdate true
                                    // before the caller is answered, since ClearInfo reset them
                                    // and CheckIsExperienceStore now chooses the store token; the
                                    // callback ignores the resource answer and returns
                                    // _storeToken.
                                    GetUserResourcePath(AppConfig.IsLogined, (KeyValuePair<bool, UserResourceResponseModel> kvpuser) =>
                                    {
                                        callback(_storeToken);
                                    }, true);
                                }
                            }
                        });
                    }
                    else
                    {
                        // For errcode 40116 or 40318 the store link is dropped: the id is set to
                        // "0", store data is cleared, resource paths are reloaded, and then the
                        // failed pair is returned.
                        if (kvp.Value.errcode == 40116 || kvp.Value.errcode == 40318){
                            AppConfig.ExperienceStoreId = "0";
                            ClearInfo();
                            if (callback != null)
                            {
                                GetUserResourcePath(AppConfig.IsLogined, (KeyValuePair<bool, UserResourceResponseModel> kvpuser) =>
                                {
                                    callback(_storeToken);
                                }, true);
                            }
                        }else{
                            Debug.Log("加入体验店铺失败");
                            // Other failures reset the id to "0" without ClearInfo and answer at
                            // once with the failed pair.
                            AppConfig.ExperienceStoreId = "0";
                            if (callback != null)
                            {
                                callback(_storeToken);
                            }
                        }
                    }

                }, true, false);

            }, true);
        }

        /// <summary>
        /// Leaves the current experience store. On server success it reloads the store list, raises
        /// onRefreshStoreExEvent for the store being left, then resets the id, cached data and
        /// store token before refreshing the user resource paths and answering.
        /// </summary>
        public static void CheckExperienceStoreLogout(Action<KeyValuePair<bool, ExperienceStoreLogoutResponseModel>> callback)
        {
            _Get((InterfacesResponseModel kvpInterfaces, TokenResponseModel token) =>
            {
                _Request<ExperienceStoreLogoutRequestModel, ExperienceStoreLogoutResponseModel>(kvpInterfaces.experience_log_out, new ExperienceStoreLogoutRequestModel(token),
                    (KeyValuePair<bool, ExperienceStoreLogoutResponseModel> kvp) =>
                {
                    // A successful logout still depends on the store list loading; if that reload
                    // fails, nothing is reset and the callback is not called.
                    if (kvp.Key)
                    {
                        GetStoreExperienceList((KeyValuePair<bool, StoreExperienceListResponseModel> kv) =>
                        {
                            if (kv.Key)
                            {
                                StoreExperienceListItem storeItem = kv.Value.list.Find((StoreExperienceListItem item) =>
                                    {
                                        return item.id.Equals(AppConfig.ExperienceStoreId);
                                    });

                                if (storeItem != null && onRefreshStoreExEvent != null)
                                {
                                    onRefreshStoreExEvent(storeItem);
                                }

                                // The id is reset only after the lookup above, because the lookup
                                // matches items against the id of the store being left.
                                AppConfig.ExperienceStoreId = "0";
                                Debug.Log("退出体验店铺成功");
                                // With the id now "0", later reads in this chain, such as
                                // GetUserResourcePath, see CheckIsExperienceStore return false and
                                // use the user token.
                                ClearInfo();

                                // Dropping the store token makes a later GetExperienceStoreLogin
                                // log in again instead of reusing it.
                                _storeToken = new KeyValuePair<bool, ExperienceStoreLoginResponseModel>();

                                if (callback != null)
                                {
                                    // The resource paths are fetched with isUpdate true and the
                                    // caller receives the logout answer, not the resource answer.
                                    GetUserResourcePath(AppConfig.IsLogined, (KeyValuePair<bool, UserResourceResponseModel> kvpuser) =>
                                    {
                                        callback(kvp);
                                    }, true);
                                }
                            }
                        });
                    }
                    else
                    {
                        // On failure nothing is reset and the server's answer is passed straight
                        // back.
                        Debug.Log("退出体验店铺失败");
                        if (callback != null)
                        {
                            callback(kvp);
                        }
                    }
                }, true, false);

            }, true);
        }

        /// <summary>
        /// Drops the caches that depend on which token, user or store, was used to fetch them, both
        /// in memory and on disk, so the next reads go to the server. Other caches, such as
        /// favourites, guests and scene types, are kept.
        /// </summary>
        private static void ClearInfo()
        {
            _storeInfo = new KeyValuePair<bool, StoreInfoResponseModel>();
            _posters = new KeyValuePair<bool, StorePosterResponseModel>();
            _goodsCategory = new KeyValuePair<bool, GoodsCategoryResponseModel>();
            _goodsList = new KeyValuePair<bool, GoodsListResponseModel>();
            _goodsCaseList = new KeyValuePair<bool, GoodsEffectListResponseModel>();
            _roomsceneList = new KeyValuePair<bool, RoomSceneListResponseModel>();
            _libraryStyleList = new KeyValuePair<bool, StyleListResponseModel>();
            _libraryStyleCaseList = new KeyValuePair<bool, StyleCaseListResponseModel>();
            _librarySpaceList = new KeyValuePair<bool, SpaceListResponseModel>();
            _librarySpaceCaseList = new KeyValuePair<bool, SpaceCaseListResponseModel>();
            _houseList = new KeyValuePair<bool, HouseSceneListResponseModel>();
            _userResourcePath = new KeyValuePair<bool, UserResourceResponseModel>();

            // These responses are requested with UserData false, so their files live in the
            // official directory, which is where they are deleted from.
            DeleteFile(false, typeof(StoreInfoResponseModel).Name);
            DeleteFile(false, typeof(StorePosterResponseModel).Name);
            DeleteFile(false, typeof(GoodsCategoryResponseModel).Name);
            DeleteFile(false, typeof(GoodsListResponseModel).Name);
            DeleteFile(false, typeof(GoodsEffectListResponseModel).Name);
            DeleteFile(false, typeof(RoomSceneListResponseModel).Name);
            DeleteFile(false, typeof(StyleListResponseModel).Name);
            DeleteFile(false, typeof(SpaceListResponseModel).Name);
            DeleteFile(false, typeof(StyleCaseListResponseModel).Name);
            DeleteFile(false, typeof(SpaceCaseListResponseModel).Name);
            DeleteFile(false, typeof(HouseSceneListResponseModel).Name);
            // The resource-path file is looked for in the user directory while logged in and in
            // the official directory otherwise.
            DeleteFile(AppConfig.IsLogined, typeof(UserResourceResponseModel).Name);

            // The local order car is cleaned as well when AppConfig.IsUsedLocalOrderCar is set.
            if(AppConfig.IsUsedLocalOrderCar)
            {
                LocalOrderCarManager.Clean();
            }
        }

        /// <summary>
        /// Deletes one saved response file named after a response type, if it exists. The path is
        /// the chosen directory followed by the name and .json.
        /// </summary>
        private static void DeleteFile(bool isUser, string name)
        {
            string path = string.Empty;
            if (isUser)
            {
                path = AppConfig.User_DataDirectory;
            }
            else
            {
                path = AppConfig.Official_DataDirectory;
            }
            string deletePath = path + name + ".json";
            // A missing file is skipped, so deleting the same name twice is harmless.
            if (File.Exists(deletePath))
            {
                File.Delete(deletePath);
            }
        }

        /// <summary>
        /// Asks the server which experience store the account is linked to and writes it to
        /// AppConfig.ExperienceStoreId, or "0" on failure, before answering. That value decides
        /// whether CheckIsExperienceStore picks a store token in later reads; _Get runs with its
        /// default, so a token is fetched.
        /// </summary>
        public static void GetExperiecneStoreId(Action<KeyValuePair<bool, StoreExperienceResponseModel>> callback = null)
        {
            _Get((InterfacesResponseModel kvpInterfaces, TokenResponseModel token) =>
            {
                _Request<StoreExperienceRequestModel, StoreExperienceResponseModel>(kvpInterfaces.store_experience,
                    new StoreExperienceRequestModel(token), (KeyValuePair<bool, StoreExperienceResponseModel> kvp) =>
                {
                    if (kvp.Key)
                    {
                        // The server's id is taken as it is; an empty value here also makes
                        // CheckIsExperienceStore return false.
                        AppConfig.ExperienceStoreId = kvp.Value.store_experience_id;
                    }
                    else
                    {
                        AppConfig.ExperienceStoreId = "0";
                    }
                    if (callback != null)
                    {
                        callback(kvp);
                    }
                }, false, false);
            });
        }

        /// <summary>
        /// Validates a phone number for the given check type. Like the other registration helpers
        /// below, it needs only the directory, sends no token and always contacts the server; the
        /// callback is not called when the directory fails to load.
        /// </summary>
        public static void CheckPhoneNumber(string num, MobilephoneCheckType type, Action<KeyValuePair<bool, mobilephoneResponseModel>> callback)
        {
            GetInterfaces((KeyValuePair<bool, InterfacesResponseModel> kvpInterfaces) =>
            {
                if (!kvpInterfaces.Key)
                {
                    return;
                }
                _Request<mobilephoneRequestModel, mobilephoneResponseModel>(kvpInterfaces.Value.mobile_phone_check,
                    new mobilephoneRequestModel(num, type), (KeyValuePair<bool, mobilephoneResponseModel> kvpMobile) =>
                {
                    if (callback != null)
                    {
                        callback(kvpMobile);
                    }
                }, true, false);
            }, false);
        }

        /// <summary>
        /// Asks the server whether an account name is acceptable, in the same token-free way as
        /// CheckPhoneNumber.
        /// </summary>
        public static void CheckUserName(string name, Action<KeyValuePair<bool, CheckAccountNameResponseModel>> callback)
        {
            GetInterfaces((KeyValuePair<bool, InterfacesResponseModel> kvpInterfaces) =>
            {
                if (!kvpInterfaces.Key)
                {
                    return;
                }
                _Request<CheckAccountNameRequestModel, CheckAccountNameResponseModel>(kvpInterfaces.Value.username_check,
                    new CheckAccountNameRequestModel(name), (KeyValuePair<bool, CheckAccountNameResponseModel> kvpName) =>
                {
                    if (callback != null)
                    {
                        callback(kvpName);
                    }
                }, true, false);
            }, false);
        }

        /// <summary>
        /// Checks an email address in the same token-free way; the answer is passed on unchanged.
        /// </summary>
        public static void CheckEmail(string email, Action<KeyValuePair<bool, CheckAccountEmailResponseModel>> callback)
        {
            GetInterfaces((KeyValuePair<bool, InterfacesResponseModel> kvpInterfaces) =>
            {
                if (!kvpInterfaces.Key)
                {
                    return;
                }
                _Request<CheckAccountEmailRequestModel, CheckAccountEmailResponseModel>(kvpInterfaces.Value.email_check,
                    new CheckAccountEmailRequestModel(email), (KeyValuePair<bool, CheckAccountEmailResponseModel> kvpEmail) =>
                {
                    if (callback != null)
                    {
                        callback(kvpEmail);
                    }
                }, true, false);
            }, false);
        }

        /// <summary>
        /// Asks the server to send a verification code for the number num.
        /// </summary>
        public static void GetVerifyCode(string num, Action<KeyValuePair<bool, VerificationCodeResponseModel>> callback)
        {
            GetInterfaces((KeyValuePair<bool, InterfacesResponseModel> kvpInterfaces) =>
            {
                if (!kvpInterfaces.Key)
                {
                    return;
                }
                _Request<VerificationCodeRequestModel, VerificationCodeResponseModel>(kvpInterfaces.Value.verification_code,
                    new VerificationCodeRequestModel(num), (KeyValuePair<bool, VerificationCodeResponseModel> kvpVerificode) =>
                {
                    if (callback != null)
                    {
                        callback(kvpVerificode);
                    }
                }, true, false);
            }, false);
        }

        /// <summary>
        /// Sends code and num to be checked by the server; the answer is forwarded unchanged.
        /// </summary>
        public static void CheckVerifyCode(string code, string num, Action<KeyValuePair<bool, CheckVerifyCodeResponseModel>> callback)
        {
            GetInterfaces((KeyValuePair<bool, InterfacesResponseModel> kvpInterfaces) =>
            {
                if (!kvpInterfaces.Key)
                {
                    return;
                }
                _Request<CheckVerifyCodeRequestModel, CheckVerifyCodeResponseModel>(kvpInterfaces.Value.verification_code_check,
                    new CheckVerifyCodeRequestModel(code, num), (KeyValuePair<bool, CheckVerifyCodeResponseModel> kvpCheck) =>
                {
                    if (callback != null)
                    {
                        callback(kvpCheck);
                    }
                }, true, false);
            }, false);
        }

        /// <summary>
        /// Submits name, password and number as a new account. No AppConfig or cache state changes
        /// here, so logging in afterwards is up to the caller.
        /// </summary>
        public static void SummitAccountInfo(string name, string pwd, string number, Action<KeyValuePair<bool, RegisterSaveResponseModel>> callback)
        {
            GetInterfaces((KeyValuePair<bool, InterfacesResponseModel> kvpInterfaces) =>
            {
                if (!kvpInterfaces.Key)
                {
                    return;
                }
                _Request<RegisterSaveRequestModel, RegisterSaveResponseModel>(kvpInterfaces.Value.register_save,
                    new RegisterSaveRequestModel(name, pwd, number), (KeyValuePair<bool, RegisterSaveResponseModel> kvpSave) =>
                {
                    if (callback != null)
                    {
                        callback(kvpSave);
                    }

                }, true, false);
            }, false);
        }

        /// <summary>
        /// Resets the password for a phone number without a token. On success the new password is
        /// also written to the stored LoginInfo, which _Get later reads when it calls GetToken, so
        /// automatic logins use the new password.
        /// </summary>
        public static void ChangePassword(string num, string pwd, Action<KeyValuePair<bool, ChangePasswordResponseModel>> callback)
        {
            GetInterfaces((KeyValuePair<bool, InterfacesResponseModel> kvpInterfaces) =>
            {
                if (!kvpInterfaces.Key)
                {
                    return;
                }
                _Request<ChangePasswordRequestModel, ChangePasswordResponseModel>(kvpInterfaces.Value.password_reset,
                    new ChangePasswordRequestModel(num, pwd), (KeyValuePair<bool, ChangePasswordResponseModel> kvp) =>
                    {
                        if(kvp.Key)
                        {
                            // Only the password is recorded; the cached _token is left as it is.
                            LoginInfo.RecordPassword(pwd);
                            Debug.Log("密码更改成功");
                        }
                        else
                        {
                            // Only errcode 40433 shows the server's message to the user; other
                            // failures are just logged. The callback runs in every case after
                            // that.
                            if(kvp.Value.errcode == 40433)
                            {
                                PopupManager.Prompt(kvp.Value.errmsg);
                            }
                            else
                            {
                                Debug.Log("密码更改失败");
                            }
                        }

                        if (callback != null)
                        {
                            callback(kvp);
                        }
                    }, true, false);
            }, false);
        }

        /// <summary>
        /// Fetches the user agreement model with no token; the request always goes to the server.
        /// </summary>
        public static void GetUserAgreement(Action<KeyValuePair<bool, UserAgreementResponseModel>> callback, bool isUpdate = false)
        {
            GetInterfaces((KeyValuePair<bool, InterfacesResponseModel> kvpInterfaces) =>
            {
                if (!kvpInterfaces.Key)
                {
                    return;
                }
                _Request<UserAgreementRequestModel, UserAgreementResponseModel>(kvpInterfaces.Value.agreement,
                    new UserAgreementRequestModel(), (KeyValuePair<bool, UserAgreementResponseModel> kvp) =>
                {
                    if (callback != null)
                    {
                        callback(kvp);
                    }
                }, true, false);
            }, false);
        }

        /// <summary>
        /// Gets goods categories. isUser decides whether a token is fetched; a tryout account
        /// linked to a store uses the store token instead of its own. Only the user-token branch
        /// assigns category depth indexes.
        /// </summary>
        public static void GetGoodsCategory(bool isUser, Action<KeyValuePair<bool, GoodsCategoryResponseModel>> callback, bool isUpdate = false)
        {
            // Cache first: a successful cached pair is returned unless isUpdate is set. Failed
            // results are cached too, but their Key is false, so they are requested again.
            if (_goodsCategory.Key && !isUpdate)
            {
                if (callback != null)
                {
                    callback(_goodsCategory);
                }
                return;
            }

            _Get((InterfacesResponseModel interfaces, TokenResponseModel token) =>
            {
                // The check runs on each fetch, so joining or leaving a store changes which token
                // the next fetch uses without any other change here.
                if (CheckIsExperienceStore(token))
                {
                    _GetStoreToken((ExperienceStoreLoginResponseModel storeToken) =>
                    {
                        // The store branch keeps UserData false, so the category file lives in the
                        // official directory, which ClearInfo wipes on store changes.
                        _Request<GoodsCategoryRequestModel, GoodsCategoryResponseModel>(interfaces.goods_category,
                        new GoodsCategoryRequestModel(storeToken), (KeyValuePair<bool, GoodsCategoryResponseModel> kvpGoods) =>
                        {
                            _goodsCategory = kvpGoods;
                            if (callback != null)
                            {
                                callback(_goodsCategory);
                            }
                        }, isUpdate);
                    });
                }
                else
                {
                    _Request<GoodsCategoryRequestModel, GoodsCategoryResponseModel>(interfaces.goods_category,
                    new GoodsCategoryRequestModel(token), (KeyValuePair<bool, GoodsCategoryResponseModel> kvpGoods) =>
                    {
                        _goodsCategory = kvpGoods;
                        // Indexes are set on the list objects that are now in the cache, including
                        // lists loaded from a saved file.
                        SetAllCategoryIndex(_goodsCategory.Value.list);
                        if (callback != null)
                        {
                            callback(_goodsCategory);
                        }
                    }, isUpdate);

                }
            }, isUser);
        }

        /// <summary>
        /// Gives each category its depth: 1 for a root (parent_id "0"), 2 for its child and 3 for a
        /// grandchild, found by walking up to two parents through list lookups. An item whose chain
        /// breaks or runs deeper than three levels keeps index 0. Example: A(id 1, root), B(id 2,
        /// parent 1), C(id 3, parent 2) gives A=1, B=2, C=3.
        /// </summary>
        private static void SetAllCategoryIndex(List<GoodsCategoryItem> list)
        {
            // A null or empty list returns at once.
            if (list == null || list.Count <= 0) 
            {
                return;
            }

            foreach (GoodsCategoryItem item in list)
            {
                // An item already indexed, for example one set as a parent earlier in the loop, is
                // skipped instead of being worked out again.
                if (item.GetIndex() != 0)
                {
                    continue;
                }
                int index = 1;
                // A root gets 1 and needs no lookup.
                if (item.parent_id == "0")
                {
                    item.SetIndex(index);
                    continue;
                }
                // Lookups scan the list, so the pass takes on the order of n times n comparisons
                // for n categories.
                GoodsCategoryItem parent = list.Find((GoodsCategoryItem c) =>
                {
                    return c.id == item.parent_id;
                });
                // A parent missing from the list leaves the item at 0.
                if (parent == null)
                {
                    continue;
                }
                index++;
                // A child of a root gets 2 and its parent is set to 1 along the way.
                if(parent.parent_id == "0")
                {
                    item.SetIndex(index);
                    parent.SetIndex(index - 1);
                    continue;
                }
                GoodsCategoryItem ancestor = list.Find((GoodsCategoryItem c) =>
                {
                    return c.id == parent.parent_id;
                });
                if(ancestor == null)
                {
                    continue;
                }
                index++;
                // With a root at the third step the whole chain is set to 3, 2 and 1; a deeper
                // chain ends here with nothing set for this item.
                if (ancestor.parent_id == "0")
                {
                    item.SetIndex(index);
                    parent.SetIndex(index - 1);
                    ancestor.SetIndex(index - 2);
                }
            }
        }

        /// <summary>
        /// Gets the goods list with the same cache, token and store-token choice as
        /// GetGoodsCategory, with no post-processing.
        /// </summary>
        public static void GetGoodsList(bool isUser, Action<KeyValuePair<bool, GoodsListResponseModel>> callback, bool isUpdate = false)
        {
            if (_goodsList.Key && !isUpdate)
            {
                if (callback != null)
                {
                    callback(_goodsList);
                }
                return;
            }
            _Get((InterfacesResponseModel interfaces, TokenResponseModel token) =>
            {
                if (CheckIsExperienceStore(token))
                {
                    _GetStoreToken((ExperienceStoreLoginResponseModel storeToken) =>
                    {
                        _Request<GoodsListRequestModel, GoodsListResponseModel>(interfaces.goods_list,
                        new GoodsListRequestModel(storeToken), (KeyValuePair<bool, GoodsListResponseModel> kvpList) =>
                        {
                            _goodsList = kvpList;
                            if (callback != null)
                            {
                                callback(_goodsList);
                            }
                        }, isUpdate);
                    });
                }
                else
                {
                    _Request<GoodsListRequestModel, GoodsListResponseModel>(interfaces.goods_list,
                    new GoodsListRequestModel(token), (KeyValuePair<bool, GoodsListResponseModel> kvpList) =>
                    {
                        _goodsList = kvpList;
                        if (callback != null)
                        {
                            callback(_goodsList);
                        }
                    }, isUpdate);
                }
            }, isUser);

        }

        /// <summary>
        /// Gets the account's favourite goods; UserData true keeps the file per account, and a
        /// token is always fetched.
        /// </summary>
        public static void GetGoodsFavourite(Action<KeyValuePair<bool, GoodsFavoriteListResponseModel>> callback, bool isUpdate = false)
        {
            if (_goodsFavouriteList.Key && !isUpdate)
            {
                if (callback != null)
                {
                    callback(_goodsFavouriteList);
                }
                return;
            }
            _Get((InterfacesResponseModel interfaces, TokenResponseModel token) =>
            {
                _Request<GoodsFavoriteListRequestModel, GoodsFavoriteListResponseModel>(interfaces.goods_favorite,
                    new GoodsFavoriteListRequestModel(token), (KeyValuePair<bool, GoodsFavoriteListResponseModel> kvpList) =>
                {
                    // The answer is cached whether or not it succeeded, as in the other getters.
                    _goodsFavouriteList = kvpList;
                    if (callback != null)
                    {
                        callback(_goodsFavouriteList);
                    }
                }, isUpdate, true);
            }, true);

        }

        /// <summary>
        /// Adds goods id to favourites, then answers with a favourites list instead of the add
        /// result. Success forces a fresh list; failure logs the server message and returns the
        /// list from cache or file.
        /// </summary>
        public static void AddGoodsFavourite(Action<KeyValuePair<bool, GoodsFavoriteListResponseModel>> callback, string id)
        {
            _Get((InterfacesResponseModel interfaces, TokenResponseModel token) =>
            {
                _Request<GoodsFavoriteAddRequestModel, GoodsFavoriteAddResponseModel>(interfaces.goods_favorite_add,
                    new GoodsFavoriteAddRequestModel(token, id), (KeyValuePair<bool, GoodsFavoriteAddResponseModel> kvpAdd) =>
                {
                    if (kvpAdd.Key)
                    {
                        // isUpdate true, so a new list is fetched and GetGoodsFavourite caches it
                        // before this callback runs.
                        GetGoodsFavourite((KeyValuePair<bool, GoodsFavoriteListResponseModel> kvpList) =>
                        {
                            // A loaded list is assigned to the cache again and returned; otherwise
                            // the failed pair is logged and passed on.
                            if (kvpList.Key && kvpList.Value.list != null)
                            {
                                _goodsFavouriteList = kvpList;
                                if (callback != null)
                                {
                                    callback(_goodsFavouriteList);
                                }
                            }
                            else
                            {
                                Debug.Log(kvpList.Value.errmsg);
                                if (callback != null)
                                {
                                    callback(kvpList);
                                }
                            }
                        }, true);
                    }
                    else
                    {
                        Debug.Log(kvpAdd.Value.errmsg);
                        // isUpdate false here, so the caller gets the list it had before the
                        // failed add.
                        GetGoodsFavourite((KeyValuePair<bool, GoodsFavoriteListResponseModel> kvpList) =>
                        {
                            if (callback != null)
                            {
                                callback(kvpList);
                            }
                        }, false);
                    }
                }, true, false);
            }, true);
        }

        /// <summary>
        /// Removes goods id from favourites and answers with the favourites list, in the same way
        /// as AddGoodsFavourite.
        /// </summary>
        public static void DeleteGoodsFavourite(Action<KeyValuePair<bool, GoodsFavoriteListResponseModel>> callback, string id)
        {
            _Get((InterfacesResponseModel interfaces, TokenResponseModel token) =>
            {
                _Request<GoodsFavoriteDeleteRequestModel, GoodsFavoriteDeleteResponseModel>(interfaces.goods_favorite_delete,
                    new GoodsFavoriteDeleteRequestModel(token, id), (KeyValuePair<bool, GoodsFavoriteDeleteResponseModel> kvpDel) =>
                {
                    if (kvpDel.Key)
                    {
                        // Success forces a fresh list so the removed item disappears from the
                        // cache.
                        GetGoodsFavourite((KeyValuePair<bool, GoodsFavoriteListResponseModel> kvpList) =>
                        {
                            if (kvpList.Key && kvpList.Value.list != null)
                            {
                                _goodsFavouriteList = kvpList;
                                if (callback != null)
                                {
                                    callback(_goodsFavouriteList);
                                }
                            }
                            else
                            {
                                Debug.Log(kvpList.Value.errmsg);
                                if (callback != null)
                                {
                                    callback(kvpList);
                                }
                            }
                        }, true);
                    }
                    else
                    {
                        Debug.Log(kvpDel.Value.errmsg);
                        GetGoodsFavourite((KeyValuePair<bool, GoodsFavoriteListResponseModel> kvpList) =>
                        {
                            if (callback != null)
                            {
                                callback(kvpList);
                            }
                        }, false);
                    }

                }, true, false);
            }, true);
        }

        /// <summary>
        /// Adds a goods category from name and id with a token. On success the category list is
        /// fetched again with a token and no callback, so its cache and file are replaced; the
        /// caller is answered without waiting for that.
        /// </summary>
        public static void AddGoodsCategory(Action<KeyValuePair<bool, GoodsCategoryAddResponseModel>> callback, string name, string id)
        {
            _Get((InterfacesResponseModel kvpInterfaces, TokenResponseModel token) =>
            {
                _Request<GoodsCategoryAddRequestModel, GoodsCategoryAddResponseModel>(kvpInterfaces.goods_category_add,
                    new GoodsCategoryAddRequestModel(token, name, id), (KeyValuePair<bool, GoodsCategoryAddResponseModel> kvp) =>
                {
                    if (kvp.Key)
                    {
                        // isUser true and isUpdate true: the refetch always uses a token and skips
                        // both the cache and the file.
                        GetGoodsCategory(true, null, true);
                    }
                    if (callback != null)
                    {
                        callback(kvp);
                    }
                }, true, false);

            }, true);
        }
        /// <summary>
        /// Edits the category with id to take name, then refreshes the category cache in the same
        /// way as AddGoodsCategory.
        /// </summary>
        public static void EditGoodsCategory(Action<KeyValuePair<bool, GoodsCategoryEditResponseModel>> callback, string name, string id)
        {
            _Get((InterfacesResponseModel kvpInterfaces, TokenResponseModel token) =>
            {
                _Request<GoodsCategoryEditRequestModel, GoodsCategoryEditResponseModel>(kvpInterfaces.goods_category_add,
                    new GoodsCategoryEditRequestModel(token, name, id), (KeyValuePair<bool, GoodsCategoryEditResponseModel> kvp) =>
                {
                    if (kvp.Key)
                    {
                        GetGoodsCategory(true, null, true);
                    }
                    if (callback != null)
                    {
                        callback(kvp);
                    }
                }, true, false);

            }, true);
        }

        /// <summary>
        /// Reads the uploaded-goods count with a token; the result is not cached.
        /// </summary>
        public static void GetGoodsUploadCount(Action<KeyValuePair<bool, GoodsUploadCountResponseModel>> callback)
        {
            _Get((InterfacesResponseModel kvpInterfaces, TokenResponseModel token) =>
            {
                _Request<GoodsUploadCountRequestModel, GoodsUploadCountResponseModel>(kvpInterfaces.goods_count,
                    new GoodsUploadCountRequestModel(token), (KeyValuePair<bool, GoodsUploadCountResponseModel> kvp) =>
                {
                    if (callback != null)
                    {
                        callback(kvp);
                    }
                }, true, false);

            }, true);
        }
        /// <summary>
        /// Asks the server about name for an uploaded goods item; the answer is passed on
        /// unchanged.
        /// </summary>
        public static void CheckGoodsUploadName(Action<KeyValuePair<bool, GoodsNameCheckResponseModel>> callback, string name)
        {
            _Get((InterfacesResponseModel kvpInterfaces, TokenResponseModel token) =>
            {
                _Request<GoodsNameCheckRequestModel, GoodsNameCheckResponseModel>(kvpInterfaces.goods_name_check,
                    new GoodsNameCheckRequestModel(token, name), (KeyValuePair<bool, GoodsNameCheckResponseModel> kvp) =>
                {
                    if (callback != null)
                    {
                        callback(kvp);
                    }
                }, true, false);

            }, true);
        }

        /// <summary>
        /// Uploads a goods item with its image, size, type, price and effect textures. On success
        /// both the goods list and the effect list are fetched again without callbacks; the caller
        /// is answered right away and may run before those fetches finish.
        /// </summary>
        public static void AddGoodsToGoodsList(Action<KeyValuePair<bool, GoodsAddResponseModel>> callback, string goodName, string id, string goodWidth, string goodHeight, string type, Texture2D image, string price, List<Texture2D> effects)
        {
            _Get((InterfacesResponseModel kvpInterfaces, TokenResponseModel token) =>
            {
                _Request<GoodsAddRequestModel, GoodsAddResponseModel>(kvpInterfaces.goods_add,
                    new GoodsAddRequestModel(token, goodName, id, goodWidth, goodHeight, type, image, price, effects), (KeyValuePair<bool, GoodsAddResponseModel> kvpAdd) =>
                {
                    if (kvpAdd.Key)
                    {
                        // Both refetches pass isUser true and isUpdate true, so they use a token
                        // and bypass cache and file.
                        GetGoodsList(true, null, true);
                        GetGoodsEffectList(true, null, true);
                    }
                    if (callback != null)
                    {
                        callback(kvpAdd);
                    }
                }, true, false);

            }, true);
        }

        /// <summary>
        /// Gets the goods effect list, cached in _goodsCaseList, with the same user or store token
        /// choice as the other store-scoped lists.
        /// </summary>
        public static void GetGoodsEffectList(bool isUser, Action<KeyValuePair<bool, GoodsEffectListResponseModel>> callback, bool isUpdate = false)
        {
            if (_goodsCaseList.Key && !isUpdate)
            {
                if (callback != null)
                {
                    callback(_goodsCaseList);
                }
                return;
            }

            _Get((InterfacesResponseModel kvpInterfaces, TokenResponseModel token) =>
            {
                if (CheckIsExperienceStore(token))
                {
                    _GetStoreToken((ExperienceStoreLoginResponseModel storeToken) =>
                    {
                        _Request<GoodsEffectListRequestModel, GoodsEffectListResponseModel>(kvpInterfaces.goods_effect_list,
                        new GoodsEffectListRequestModel(storeToken), (KeyValuePair<bool, GoodsEffectListResponseModel> kvp) =>
                        {
                            _goodsCaseList = kvp;
                            if (callback != null)
                            {
                                callback(_goodsCaseList);
                            }
                        }, isUpdate);
                    });
                }
                else
                {
                    _Request<GoodsEffectListRequestModel, GoodsEffectListResponseModel>(kvpInterfaces.goods_effect_list,
                    new GoodsEffectListRequestModel(token), (KeyValuePair<bool, GoodsEffectListResponseModel> kvp) =>
                    {
                        _goodsCaseList = kvp;
                        if (callback != null)
                        {
                            callback(_goodsCaseList);
                        }
                    }, isUpdate);
                }
            }, isUser);

        }

        /// <summary>
        /// Reads the goods file count; isUser decides whether a token is fetched, and the result is
        /// not cached.
        /// </summary>
        public static void GetGoodsFileCount(bool isUser, Action<KeyValuePair<bool, GoodsFileCountResponseModel>> callback)
        {
            _Get((InterfacesResponseModel kvpInterfaces, TokenResponseModel token) =>
            {
                _Request<GoodsFileCountRequestModel, GoodsFileCountResponseModel>(kvpInterfaces.goods_file_count,
                    new GoodsFileCountRequestModel(token), (KeyValuePair<bool, GoodsFileCountResponseModel> kvp) =>
                {
                    if (callback != null)
                    {
                        callback(kvp);
                    }
                }, true, false);
            }, isUser);
        }

        /// <summary>
        /// Gets scene styles without a token and sorts a successful list ascending by its numeric
        /// order field before caching.
        /// </summary>
        public static void GetSceneStyle(Action<KeyValuePair<bool, SceneStyleResponseModel>> callback, bool isUpdate = false)
        {

            if (_sceneStyle.Key && !isUpdate)
            {
                if (callback != null)
                {
                    callback(_sceneStyle);
                }
                return;
            }

            GetInterfaces((KeyValuePair<bool, InterfacesResponseModel> kvpInterfaces) =>
            {
                if (!kvpInterfaces.Key)
                {
                    return;
                }
                _Request<SceneStyleRequestModel, SceneStyleResponseModel>(kvpInterfaces.Value.style_type,
                    new SceneStyleRequestModel(), (KeyValuePair<bool, SceneStyleResponseModel> kvpStyle) =>
                {
                    if (kvpStyle.Key && kvpStyle.Value.list != null)
                    {
                        // order is a string parsed with int.Parse, so a non-numeric value throws
                        // inside the callback; "10" sorts after "9" here, unlike a string sort.
                        // List.Sort is not stable, so items with equal order may come out in
                        // either relative order.
                        kvpStyle.Value.list.Sort((SceneStyleItem leftItem, SceneStyleItem rightItem) =>
                        {
                            return int.Parse(leftItem.order).CompareTo(int.Parse(rightItem.order));
                        });
                    }

                    // The sorted model is what gets cached; a list loaded from a saved file passes
                    // through the same callback and is sorted again.
                    _sceneStyle = kvpStyle;
                    if (callback != null)
                    {
                        callback(_sceneStyle);
                    }
                }, isUpdate);

            }, false);
        }

        /// <summary>
        /// Gets room types and sorts them ascending by order, like GetSceneStyle.
        /// </summary>
        public static void GetRoomType(Action<KeyValuePair<bool, RoomSceneTypeResponseModel>> callback, bool isUpdate = false)
        {

            if (_roomType.Key && !isUpdate)
            {
                if (callback != null)
                {
                    callback(_roomType);
                }
                return;
            }

            GetInterfaces((KeyValuePair<bool, InterfacesResponseModel> kvpInterfaces) =>
            {
                if (!kvpInterfaces.Key)
                {
                    return;
                }
                _Request<RoomSceneTypeRequestModel, RoomSceneTypeResponseModel>(kvpInterfaces.Value.room_type,
                    new RoomSceneTypeRequestModel(), (KeyValuePair<bool, RoomSceneTypeResponseModel> kvpType) =>
                {
                    if (kvpType.Key && kvpType.Value.list != null)
                    {
                        kvpType.Value.list.Sort((RoomSceneTypeItem leftItem, RoomSceneTypeItem rightItem) =>
                        {
                            return int.Parse(leftItem.order).CompareTo(int.Parse(rightItem.order));
                        });
                    }

                    _roomType = kvpType;
                    if (callback != null)
                    {
                        callback(_roomType);
                    }
                }, isUpdate);

            }, false);
        }

        /// <summary>
        /// Gets house types without a token, ordered ascending by order.
        /// </summary>
        public static void GetHouseType(Action<KeyValuePair<bool, HouseSceneTypeResponseModel>> callback, bool isUpdate = false)
        {

            if (_houseType.Key && !isUpdate)
            {
                if (callback != null)
                {
                    callback(_houseType);
                }
                return;
            }

            GetInterfaces((KeyValuePair<bool, InterfacesResponseModel> kvpInterfaces) =>
            {
                if (!kvpInterfaces.Key)
                {
                    return;
                }
                _Request<HouseSceneTypeRequestModel, HouseSceneTypeResponseModel>(kvpInterfaces.Value.house_type,
                    new HouseSceneTypeRequestModel(), (KeyValuePair<bool, HouseSceneTypeResponseModel> kvpType) =>
                {
                    if (kvpType.Key && kvpType.Value.list != null)
                    {
                        kvpType.Value.list.Sort((HouseSceneTypeItem leftItem, HouseSceneTypeItem rightItem) =>
                        {
                            return int.Parse(leftItem.order).CompareTo(int.Parse(rightItem.order));
                        });
                    }

                    _houseType = kvpType;
                    if (callback != null)
                    {
                        callback(_houseType);
                    }
                }, isUpdate);
            }, false);
        }

        /// <summary>
        /// Gets room accessories without a token, sorted the same way.
        /// </summary>
        public static void GetRoomAccessory(Action<KeyValuePair<bool, RoomAccessoryResponseModel>> callback, bool isUpdate = false)
        {

            if (_roomAccessory.Key && !isUpdate)
            {
                if (callback != null)
                {
                    callback(_roomAccessory);
                }
                return;
            }

            GetInterfaces((KeyValuePair<bool, InterfacesResponseModel> kvpInterfaces) =>
            {
                if (!kvpInterfaces.Key)
                {
                    return;
                }
                _Request<RoomAccessoryRequestModel, RoomAccessoryResponseModel>(kvpInterfaces.Value.room_accessory,
                    new RoomAccessoryRequestModel(), (KeyValuePair<bool, RoomAccessoryResponseModel> kvpType) =>
                    {
                        if (kvpType.Key && kvpType.Value.list != null)
                        {
                            kvpType.Value.list.Sort((RoomAccessoryItem leftItem, RoomAccessoryItem rightItem) =>
                            {
                                return int.Parse(leftItem.order).CompareTo(int.Parse(rightItem.order));
                            });
                        }

                        _roomAccessory = kvpType;
                        if (callback != null)
                        {
                            callback(_roomAccessory);
                        }
                    }, isUpdate);
            }, false);
        }

        /// <summary>
        /// Gets news categories; the list sits in the news_find_category field and is sorted by
        /// order.
        /// </summary>
        public static void GetNewsCategory(Action<KeyValuePair<bool, NewsFineCategoryResponseModel>> callback, bool isUpdate = false)
        {
            if (_newsfineCategory.Key && !isUpdate)
            {
                if (callback != null)
                {
                    callback(_newsfineCategory);
                }
                return;
            }
            GetInterfaces((KeyValuePair<bool, InterfacesResponseModel> kvpInterfaces) =>
            {
                if (!kvpInterfaces.Key)
                {
                    return;
                }
                _Request<NewsFineCategoryRequestModel, NewsFineCategoryResponseModel>(kvpInterfaces.Value.news_fine_category,
                    new NewsFineCategoryRequestModel(), (KeyValuePair<bool, NewsFineCategoryResponseModel> kvpList) =>
                    {
                        if (kvpList.Key && kvpList.Value.news_find_category != null)
                        {
                            kvpList.Value.news_find_category.Sort((NewsFineCategoryItem leftItem, NewsFineCategoryItem rightItem) =>
                            {
                                return int.Parse(leftItem.order).CompareTo(int.Parse(rightItem.order));
                            });
                        }

                        _newsfineCategory = kvpList;
                        if (callback != null)
                        {
                            callback(_newsfineCategory);
                        }
                    }, isUpdate);
            }, false);
        }

        /// <summary>
        /// Gets the news list without a token; the list is kept in the order the server sent.
        /// </summary>
        public static void GetNewsList(Action<KeyValuePair<bool, NewsFineListResponseModel>> callback, bool isUpdate = false)
        {
            if (_newfineList.Key && !isUpdate)
            {
                if (callback != null)
                {
                    callback(_newfineList);
                }
                return;
            }
            GetInterfaces((KeyValuePair<bool, InterfacesResponseModel> kvpInterfaces) =>
            {
                if (!kvpInterfaces.Key)
                {
                    return;
                }
                _Request<NewsFineListRequestModel, NewsFineListResponseModel>(kvpInterfaces.Value.news_fine_list,
                    new NewsFineListRequestModel(), (KeyValuePair<bool, NewsFineListResponseModel> kvpList) =>
                    {
                        _newfineList = kvpList;
                        if (callback != null)
                        {
                            callback(_newfineList);
                        }
                    }, isUpdate);
            }, false);
        }

        /// <summary>
        /// Gets help categories without a token, sorted by order.
        /// </summary>
        public static void GetHelpsCategory(Action<KeyValuePair<bool, NewsHelpCategoryResponseModel>> callback, bool isUpdate = false)
        {
            if (_helpCategory.Key && !isUpdate)
            {
                if (callback != null)
                {
                    callback(_helpCategory);
                }
                return;
            }
            GetInterfaces((KeyValuePair<bool, InterfacesResponseModel> kvpInterfaces) =>
            {
                if (!kvpInterfaces.Key)
                {
                    return;
                }
                _Request<NewsHelpCategoryRequestModel, NewsHelpCategoryResponseModel>(kvpInterfaces.Value.news_help_category,
                    new NewsHelpCategoryRequestModel(), (KeyValuePair<bool, NewsHelpCategoryResponseModel> kvpList) =>
                    {
                        if (kvpList.Key && kvpList.Value.news_help_category != null)
                        {
                            kvpList.Value.news_help_category.Sort((NewsHelpCategoryItem leftItem, NewsHelpCategoryItem rightItem) =>
                            {
                                return int.Parse(leftItem.order).CompareTo(int.Parse(rightItem.order));
                            });
                        }

                        _helpCategory = kvpList;
                        if (callback != null)
                        {
                            callback(_helpCategory);
                        }
                    }, isUpdate);
            }, false);
        }

        /// <summary>
        /// Gets the help list as the server sends it.
        /// </summary>
        public static void GetHelpsList(Action<KeyValuePair<bool, NewsHelpListResponseModel>> callback, bool isUpdate = false)
        {
            if (_helpList.Key && !isUpdate)
            {
                if (callback != null)
                {
                    callback(_helpList);
                }
                return;
            }
            GetInterfaces((KeyValuePair<bool, InterfacesResponseModel> kvpInterfaces) =>
            {
                if (!kvpInterfaces.Key)
                {
                    return;
                }
                _Request<NewsHelpListRequestModel, NewsHelpListResponseModel>(kvpInterfaces.Value.news_help_list,
                    new NewsHelpListRequestModel(), (KeyValuePair<bool, NewsHelpListResponseModel> kvpList) =>
                    {
                        _helpList = kvpList;
                        if (callback != null)
                        {
                            callback(_helpList);
                        }
                    }, isUpdate);
            }, false);
        }

        /// <summary>
        /// Gets store info, using the store token when CheckIsExperienceStore is true and the user
        /// token otherwise. Both branches share the _storeInfo cache, which ClearInfo resets when
        /// the store changes.
        /// </summary>
        public static void GetStoreInfo(bool isUser, Action<KeyValuePair<bool, StoreInfoResponseModel>> callback, bool isUpdate = false)
        {
            if (_storeInfo.Key && !isUpdate)
            {
                if (callback != null)
                {
                    callback(_storeInfo);
                }
                return;
            }

            _Get((InterfacesResponseModel interfaces, TokenResponseModel token) =>
            {
                if (CheckIsExperienceStore(token))
                {
                    _GetStoreToken((ExperienceStoreLoginResponseModel storeToken) =>
                    {
                        _Request<StoreInfoRequestModel, StoreInfoResponseModel>(interfaces.store_info,
                        new StoreInfoRequestModel(storeToken), (KeyValuePair<bool, StoreInfoResponseModel> kvpStore) =>
                        {
                            _storeInfo = kvpStore;
                            if (callback != null)
                            {
                                callback(_storeInfo);
                            }
                        }, isUpdate);
                    });
                }
                else
                {
                    _Request<StoreInfoRequestModel, StoreInfoResponseModel>(interfaces.store_info,
                    new StoreInfoRequestModel(token), (KeyValuePair<bool, StoreInfoResponseModel> kvpStore) =>
                    {
                        _storeInfo = kvpStore;
                        if (callback != null)
                        {
                            callback(_storeInfo);
                        }
                    }, isUpdate);
                }

            }, isUser);

        }

        /// <summary>
        /// Gets store posters with the same token choice; cached in _posters and reset by
        /// ClearInfo.
        /// </summary>
        public static void GetPosters(bool isUser, Action<KeyValuePair<bool, StorePosterResponseModel>> callback, bool isUpdate = false)
        {
            if (_posters.Key && !isUpdate)
            {
                if (callback != null)
                {
                    callback(_posters);
                }
                return;
            }

            _Get((InterfacesResponseModel interfaces, TokenResponseModel token) =>
            {
                if (CheckIsExperienceStore(token))
                {
                    _GetStoreToken((ExperienceStoreLoginResponseModel storeToken) =>
                    {
                        _Request<StorePosterRequestModel, StorePosterResponseModel>(interfaces.store_poster,
                        new StorePosterRequestModel(storeToken), (KeyValuePair<bool, StorePosterResponseModel> kvpPoster) =>
                        {
                            _posters = kvpPoster;
                            if (callback != null)
                            {
                                callback(_posters);
                            }
                        }, isUpdate);
                    });
                }
                else
                {
                    _Request<StorePosterRequestModel, StorePosterResponseModel>(interfaces.store_poster,
                    new StorePosterRequestModel(token), (KeyValuePair<bool, StorePosterResponseModel> kvpPoster) =>
                    {
                        _posters = kvpPoster;
                        if (callback != null)
                        {
                            callback(_posters);
                        }
                    }, isUpdate);
                }
            }, isUser);
        }

        /// <summary>
        /// Sends edited store details, including logo and QR textures, with a token. Success
        /// refetches store info with a token so the cache matches; the caller is answered without
        /// waiting for it.
        /// </summary>
        public static void EditStoreInfo(Action<KeyValuePair<bool, StoreInfoEditResponseModel>> callback, Texture2D logoImage, string name, Texture2D QRImage, string contact, string province, string city, string area, string address, string description)
        {
            _Get((InterfacesResponseModel kvpInterface, TokenResponseModel token) =>
            {
                _Request<StoreInfoEditRequestModel, StoreInfoEditResponseModel>(kvpInterface.store_info_edit,
                    new StoreInfoEditRequestModel(token, logoImage, name, QRImage, contact, province, city, area, address, description),
                    (KeyValuePair<bool, StoreInfoEditResponseModel> kvp) =>
                {
                    if (kvp.Key)
                    {
                        GetStoreInfo(true, null, true);
                    }

                    if (callback != null)
                    {
                        callback(kvp);
                    }
                }, true, false);
            }, true);
        }

        /// <summary>
        /// Gets the sellers of the store with the user token; UserData true stores the list per
        /// account.
        /// </summary>
        public static void GetStoreSellerList(Action<KeyValuePair<bool, StoreSellerListResponseModel>> callback, bool isUpdate = false)
        {
            if (_storeSeller.Key && !isUpdate)
            {
                if (callback != null)
                {
                    callback(_storeSeller);
                }
                return;
            }

            _Get((InterfacesResponseModel kvpInterfaces, TokenResponseModel token) =>
            {
                _Request<StoreSellerListRequestModel, StoreSellerListResponseModel>(kvpInterfaces.store_seller_list,
                    new StoreSellerListRequestModel(token), (KeyValuePair<bool, StoreSellerListResponseModel> kvp) =>
                    {
                        // Sellers are always read with the user token, even for a tryout account
                        // linked to a store.
                        _storeSeller = kvp;
                        if (callback != null)
                        {
                            callback(_storeSeller);
                        }
                    }, isUpdate, true);

            }, true);

        }

        /// <summary>
        /// Gets the area list without a token; the file is shared in the official directory.
        /// </summary>
        public static void GetStoreAreaList(Action<KeyValuePair<bool, StoreAreaListResponseModel>> callback, bool isUpdate = false)
        {
            if (_storeArea.Key && !isUpdate)
            {
                if (callback != null)
                {
                    callback(_storeArea);
                }
                return;
            }

            GetInterfaces((KeyValuePair<bool, InterfacesResponseModel> kvpInterfaces) =>
            {
                if (!kvpInterfaces.Key)
                {
                    return;
                }
                _Request<StoreAreaListRequestModel, StoreAreaListResponseModel>(kvpInterfaces.Value.store_area_list,
                    new StoreAreaListRequestModel(), (KeyValuePair<bool, StoreAreaListResponseModel> kvp) =>
                    {
                        _storeArea = kvp;
                        if (callback != null)
                        {
                            callback(_storeArea);
                        }
                    }, isUpdate);

            }, false);

        }

        /// <summary>
        /// Gets how many seller slots are free, with a token; cached in memory and in a per-account
        /// file.
        /// </summary>
        public static void CheckStoreSellerCount(Action<KeyValuePair<bool, StoreSellerCheckResponseModel>> callback, bool isUpdate = false)
        {
            if (_storeSellerCheck.Key && !isUpdate)
            {
                if (callback != null)
                {
                    callback(_storeSellerCheck);
                }
                return;
            }

            _Get((InterfacesResponseModel kvpInterfaces, TokenResponseModel token) =>
            {
                _Request<StoreSellerCheckRequestModel, StoreSellerCheckResponseModel>(kvpInterfaces.store_seller_check,
                    new StoreSellerCheckRequestModel(token), (KeyValuePair<bool, StoreSellerCheckResponseModel> kvp) =>
                    {
                        _storeSellerCheck = kvp;
                        if (callback != null)
                        {
                            callback(_storeSellerCheck);
                        }
                    }, isUpdate, true);

            }, true);

        }

        /// <summary>
        /// Adds a seller only if the slot check reports at least one free slot. When the check
        /// fails or no slot is free, the method logs and the callback is not called.
        /// </summary>
        public static void AddStoreSeller(StoreSellerListItem item, Action<KeyValuePair<bool, StoreSellerAddResponseModel>> callback)
        {
            CheckStoreSellerCount((KeyValuePair<bool, StoreSellerCheckResponseModel> kvp) =>
            {
                if(kvp.Key)
                {
                    // number_offline is a string parsed as int; "0" or a negative value blocks the
                    // add, and a non-numeric value throws.
                    if (int.Parse(kvp.Value.number_offline) > 0)
                    {
                        _Get((InterfacesResponseModel kvpInterfaces, TokenResponseModel token) =>
                        {
                            _Request<StoreSellerAddRequestModel, StoreSellerAddResponseModel>(kvpInterfaces.store_seller_add,
                            new StoreSellerAddRequestModel(token, item), (KeyValuePair<bool, StoreSellerAddResponseModel> kvpAdd) =>
                            {
                                if (kvpAdd.Key)
                                {
                                    // On success the seller list is fetched again without a
                                    // callback to refresh its cache.
                                    GetStoreSellerList(null, true);
                                    Debug.Log("添加成功！");
                                }
                                else
                                {
                                    Debug.Log("添加失败！");
                                }

                                if (callback != null)
                                {
                                    callback(kvpAdd);
                                }
                            }, false, false);

                        }, true);
                    }
                    else
                    {
                        Debug.Log("没有空余位置添加子账号了！！");
                        Debug.Log("seller Count less 0!!");
                        return;
                    }
                }
                else
                {
                    Debug.Log("添加失败！");
                    Debug.LogError("AddStoreSeller failed!");
                    return;
                }
            },false);
        }

        /// <summary>
        /// Deletes seller id and fetches the seller list again on success; the caller gets the
        /// delete answer.
        /// </summary>
        public static void DeleteStoreSeller(Action<KeyValuePair<bool, StoreSellerDeleteResponseModel>> callback, string id)
        {
            _Get((InterfacesResponseModel kvpInterfaces, TokenResponseModel token) =>
            {
                _Request<StoreSellerDeleteRequestModel, StoreSellerDeleteResponseModel>(kvpInterfaces.store_seller_delete,
                    new StoreSellerDeleteRequestModel(token, id), (KeyValuePair<bool, StoreSellerDeleteResponseModel> kvp) =>
                    {
                        if (kvp.Key)
                        {
                            GetStoreSellerList(null, true);
                            Debug.Log("删除成功！");
                        }
                        else
                        {
                            Debug.Log("删除失败！");
                        }

                        if (callback != null)
                        {
                            callback(kvp);
                        }
                    }, true, false);

            }, true);
        }

        /// <summary>
        /// Edits seller id; a null argument leaves that field unchanged. On success the cached
        /// seller list is patched in place and written back to its file instead of being fetched
        /// again.
        /// </summary>
        public static void EditStoreSeller(Action<KeyValuePair<bool, StoreSellerEditResponseModel>> callback, string id,
            string password = null, string name = null, string email = null, string province_id = null, string city_id = null, string area_id = null, string address = null)
        {
            _Get((InterfacesResponseModel kvpInterfaces, TokenResponseModel token) =>
            {
                _Request<StoreSellerEditRequestModel, StoreSellerEditResponseModel>(kvpInterfaces.store_seller_edit,
                    new StoreSellerEditRequestModel(token, id, password, name, email, province_id, city_id, area_id, address), (KeyValuePair<bool, StoreSellerEditResponseModel> kvp) =>
                    {
                        if (kvp.Key)
                        {
                            // isUpdate false, so the patch is applied to the cached list or to one
                            // read from file; the success prompt below runs without waiting for
                            // it.
                            GetStoreSellerList((KeyValuePair<bool, StoreSellerListResponseModel> kvpList) =>
                            {
                                if (kvpList.Key && kvpList.Value.list != null)
                                {
                                    StoreSellerListItem item = kvpList.Value.list.Find((StoreSellerListItem i) => 
                                    {
                                        return i.id.Equals(id);
                                    });

                                    if(item != null)
                                    {
                                        // Only the matching item is changed; the rest of the
                                        // cached list stays as it was.
                                        ChangeSellerInfo(item, password, name, email, province_id, city_id, area_id, address);
                                        string path = AppConfig.User_DataDirectory + typeof(StoreSellerListResponseModel).Name + ".json";
                                        // The file is rewritten only if it already exists, so no
                                        // new file is created here.
                                        if(File.Exists(path))
                                        {
                                            FileUtility.SaveObjectToJsonFile(path, kvpList.Value);
                                        }
                                    }
                                }
                            }, false);
                            Debug.Log("编辑成功！");
                            PopupManager.Prompt("修改成功！");
                        }
                        else
                        {
                            Debug.Log("编辑失败！");
                        }

                        if (callback != null)
                        {
                            callback(kvp);
                        }
                    }, true, false);
            }, true);
        }

        /// <summary>
        /// Copies non-null edit values onto target. Password is the one exception: it must be
        /// non-blank after trimming, so "  " leaves it unchanged while an empty name "" still
        /// overwrites the name.
        /// </summary>
        private static void ChangeSellerInfo(StoreSellerListItem target, string password = null, string name = null,
            string email = null, string province_id = null, string city_id = null, string area_id = null, string address = null)
        {
            if(password != null && !string.IsNullOrEmpty(password.Trim()))
            {
                target.SetPassword(password);
            }

            if (name != null)
            {
                target.SetName(name);
            }

            if (email != null)
            {
                target.SetEmail(email);
            }

            if (province_id != null)
            {
                target.SetProvince_id(province_id);
            }

            if (city_id != null)
            {
                target.SetCity_id(city_id);
            }

            if (area_id != null)
            {
                target.SetArea_id(area_id);
            }

            if (address != null)
            {
                target.SetAddress(address);
            }
        }

        /// <summary>
        /// Gets the experience stores linked to the account, always from the server and stored per
        /// account; store login and logout use it to find the current store.
        /// </summary>
        public static void GetStoreExperienceList(Action<KeyValuePair<bool, StoreExperienceListResponseModel>> callback)
        {
            _Get((InterfacesResponseModel kvpInterfaces, TokenResponseModel token) =>
            {
                _Request<StoreExperienceListRequestModel, StoreExperienceListResponseModel>(kvpInterfaces.store_experience_list,
                    new StoreExperienceListRequestModel(token), (KeyValuePair<bool, StoreExperienceListResponseModel> kvp) =>
                    {
                        if(callback != null)
                        {
                            callback(kvp);
                        }
                    }, true, true);
            }, true);
        }

        /// <summary>
        /// Gets the guest list newest first, with a per-account cache and file.
        /// </summary>
        public static void GetGuestList(Action<KeyValuePair<bool, GuestListResponseModel>> callback, bool isUpdate = false)
        {
            if (_guestList.Key && !isUpdate)
            {
                if (callback != null)
                {
                    callback(_guestList);
                }
                return;
            }

            _Get((InterfacesResponseModel interfaces, TokenResponseModel token) =>
            {
                _Request<GuestListRequestModel, GuestListResponseModel>(interfaces.guest_list,
                    new GuestListRequestModel(token), (KeyValuePair<bool, GuestListResponseModel> kvpList) =>
                    {
                        if(kvpList.Key)
                        {
                            if(kvpList.Value.list != null)
                            {
                                // creation_time is parsed as int and sorted ascending, then
                                // reversed: times 100, 300 and 200 end as 300, 200, 100.
                                kvpList.Value.list.Sort((GuestListItem leftItem, GuestListItem rightItem) =>
                                {
                                    return int.Parse(leftItem.creation_time).CompareTo(int.Parse(rightItem.creation_time));
                                });
                                kvpList.Value.list.Reverse();
                            }
                            else
                            {
                                // A successful answer with no list gets an empty one, so later
                                // inserts and lookups work on a list.
                                kvpList.Value.list = new List<GuestListItem>();
                            }
                        }

                        // Failed answers are cached too; their Key is false, so the next call asks
                        // again.
                        _guestList = kvpList;
                        if (callback != null)
                        {
                            callback(_guestList);
                        }
                    }, isUpdate, true);
            }, true);
        }

        /// <summary>
        /// Adds a guest with a token; on success the new guest from the answer is put at the front
        /// of the cached list and saved instead of fetching the list again.
        /// </summary>
        public static void AddGuestInfo(Action<KeyValuePair<bool, GuestAddResponseModel>> callback, string name, string num, string sex, bool invite, string address = "", string remark = "")
        {
            _Get((InterfacesResponseModel interfaces, TokenResponseModel token) =>
            {
                _Request<GuestAddRequestModel, GuestAddResponseModel>(interfaces.guest_add,
                    new GuestAddRequestModel(token, name, num, sex, invite, address, remark), (KeyValuePair<bool, GuestAddResponseModel> kvpAdd) =>
                    {
                        if (kvpAdd.Key)
                        {
                            // isUpdate false, so the cached list is changed in place; the caller's
                            // callback below does not wait for it.
                            GetGuestList((KeyValuePair<bool, GuestListResponseModel> kvpGuest) =>
                            {
                                // Front insertion keeps the newest-first order that GetGuestList
                                // builds.
                                kvpGuest.Value.list.Insert(0, kvpAdd.Value.guest);
                                _guestList = kvpGuest;
                                string path = AppConfig.User_DataDirectory + typeof(GuestListResponseModel).Name + ".json";
                                // The saved file is rewritten only when it already exists.
                                if(File.Exists(path))
                                {
                                    FileUtility.SaveObjectToJsonFile(path, _guestList.Value);
                                }
                            }, false);
                        }

                        if (callback != null)
                        {
                            callback(kvpAdd);
                        }
                    }, true, false);
            }, true);
        }

        /// <summary>
        /// Edits guest id; the invite and favourite flags are always sent, other fields only as
        /// given. Success fetches the whole guest list again.
        /// </summary>
        public static void EditGuestInfo(Action<KeyValuePair<bool, GuestEditResponseModel>> callback, string id, bool invite,
            string name = null, string phone = null, string sex = null, bool is_favorited = false, string address = null, string remark = null)
        {
            _Get((InterfacesResponseModel interfaces, TokenResponseModel token) =>
            {
                _Request<GuestEditRequestModel, GuestEditResponseModel>(interfaces.guest_edit,
                    new GuestEditRequestModel(token, id, invite, name, phone, sex, is_favorited, address, remark), (KeyValuePair<bool, GuestEditResponseModel> kvpEdit) =>
                    {
                        if (kvpEdit.Key)
                        {
                            GetGuestList(null, true);
                        }
                        else
                        {
                            Debug.Log("编辑失败");
                        }

                        if (callback != null)
                        {
                            callback(kvpEdit);
                        }
                    }, false, false);
            }, true);
        }

        /// <summary>
        /// Deletes guest id, then removes it from the cached list and saves that list. If the id is
        /// not in the list, Find returns null, Remove returns false, and the list is saved
        /// unchanged.
        /// </summary>
        public static void DeleteGuestInfo(Action<KeyValuePair<bool, GuestDeleteResponseModel>> callback, string id)
        {
            _Get((InterfacesResponseModel interfaces, TokenResponseModel token) =>
            {
                _Request<GuestDeleteRequestModel, GuestDeleteResponseModel>(interfaces.guest_delete,
                    new GuestDeleteRequestModel(token, id), (KeyValuePair<bool, GuestDeleteResponseModel> kvpDel) =>
                    {
                        if (kvpDel.Key)
                        {
                            GetGuestList((KeyValuePair<bool, GuestListResponseModel> kvpGuest) =>
                            {
                                GuestListItem gst = kvpGuest.Value.list.Find((GuestListItem item) =>
                                {
                                    return item.id.Equals(id);
                                });

                                // The list is edited in place and then assigned to the cache, so
                                // the model in memory and the one on disk match.
                                kvpGuest.Value.list.Remove(gst);
                                _guestList = kvpGuest;
                                string path = AppConfig.User_DataDirectory + typeof(GuestListResponseModel).Name + ".json";
                                if(File.Exists(path))
                                {
                                    FileUtility.SaveObjectToJsonFile(path, _guestList.Value);
                                }
                                Debug.Log("删除成功");
                            }, false);
                        }
                        else
                        {
                            Debug.Log(kvpDel.Value.errmsg);
                        }

                        if (callback != null)
                        {
                            callback(kvpDel);
                        }
                    }, true, false);
            }, true);
        }

        /// <summary>
        /// Gets the quotation list for the account, with a per-account cache and file.
        /// </summary>
        public static void GetQuotationList(Action<KeyValuePair<bool, QuotationListResponseModel>> callback, bool isUpdate = false)
        {
            if (_quotationList.Key && !isUpdate)
            {
                if (callback != null)
                {
                    callback(_quotationList);
                }
                return;
            }

            _Get((InterfacesResponseModel interfaces, TokenResponseModel token) =>
            {
                _Request<QuotationListRequestModel, QuotationListResponseModel>(interfaces.quotation_list,
                    new QuotationListRequestModel(token), (KeyValuePair<bool, QuotationListResponseModel> kvpList) =>
                    {
                        _quotationList = kvpList;
                        if (callback != null)
                        {
                            callback(_quotationList);
                        }
                    }, isUpdate, true);
            }, true);

        }

        /// <summary>
        /// Creates a quotation for id. A tryout account linked to a store sends its own token and
        /// the store token; others send null for the store token. Success fetches both the
        /// quotation list and the guest list again.
        /// </summary>
        public static void AddQuotation(Action<KeyValuePair<bool, QuotationAddResponseModel>> callback, string id)
        {
            _Get((InterfacesResponseModel kvpInterfaces, TokenResponseModel token) =>
            {
                // The choice is made per call, from the token _Get returned.
                if(CheckIsExperienceStore(token))
                {
                    _GetStoreToken((ExperienceStoreLoginResponseModel storeToken) =>
                        {
                            _Request<QuotationAddRequestModel, QuotationAddResponseModel>(kvpInterfaces.quotation_add,
                                new QuotationAddRequestModel(token, id, storeToken), (KeyValuePair<bool, QuotationAddResponseModel> kvpAdd) =>
                                {
                                    if (kvpAdd.Key)
                                    {
                                        GetQuotationList(null, true);
                                        GetGuestList(null, true);

                                        Debug.Log("报价单添加成功");
                                    }
                                    else
                                    {
                                        Debug.Log("报价单添加失败");
                                    }

                                    if (callback != null)
                                    {
                                        callback(kvpAdd);
                                    }
                                }, false, false);
                        });
                }
                else
                {
                    _Request<QuotationAddRequestModel, QuotationAddResponseModel>(kvpInterfaces.quotation_add,
                    new QuotationAddRequestModel(token, id, null), (KeyValuePair<bool, QuotationAddResponseModel> kvpAdd) =>
                    {
                        if (kvpAdd.Key)
                        {
                            GetQuotationList(null, true);
                            GetGuestList(null, true);

                            Debug.Log("报价单添加成功");
                        }
                        else
                        {
                            Debug.Log("报价单添加失败");
                        }

                        if (callback != null)
                        {
                            callback(kvpAdd);
                        }
                    }, false, false);
                }

            }, true);
        }

        /// <summary>
        /// Reports product id to the analysis endpoint with a token; nothing is cached.
        /// </summary>
        public static void AnalysisProduct(Action<KeyValuePair<bool, AnalysisProductResponseModel>> callback, string id)
        {
            _Get((InterfacesResponseModel interfaces, TokenResponseModel token) =>
            {
                _Request<AnalysisProductRequestModel, AnalysisProductResponseModel>(interfaces.analysis_product,
                    new AnalysisProductRequestModel(token, id), (KeyValuePair<bool, AnalysisProductResponseModel> kvpAnalusis) =>
                    {

                        if (callback != null)
                        {
                            callback(kvpAnalusis);
                        }
                    }, true, false);
            }, true);
        }

        /// <summary>
        /// Reports scene id to the analysis endpoint; isUser decides whether a token goes with it.
        /// </summary>
        public static void AnalysisScene(bool isUser, Action<KeyValuePair<bool, AnalysisSceneResponseModel>> callback, string id)
        {
            _Get((InterfacesResponseModel interfaces, TokenResponseModel token) =>
            {
                _Request<AnalysisSceneResquestModel, AnalysisSceneResponseModel>(interfaces.analysis_scene,
                    new AnalysisSceneResquestModel(token, id), (KeyValuePair<bool, AnalysisSceneResponseModel> kvpAnalusis) =>
                    {

                        if (callback != null)
                        {
                            callback(kvpAnalusis);
                        }
                    }, true, false);
            }, isUser);
        }

        /// <summary>
        /// Reports a login event with the user token.
        /// </summary>
        public static void AnalysisLogin(Action<KeyValuePair<bool, AnalysisLoginResponseModel>> callback)
        {
            _Get((InterfacesResponseModel interfaces, TokenResponseModel token) =>
            {
                _Request<AnalysisLoginRequestModel, AnalysisLoginResponseModel>(interfaces.analysis_login,
                    new AnalysisLoginRequestModel(token), (KeyValuePair<bool, AnalysisLoginResponseModel> kvpAnalusis) =>
                    {

                        if (callback != null)
                        {
                            callback(kvpAnalusis);
                        }
                    }, true, false);
            }, true);
        }

        /// <summary>
        /// Records location without a token; the callback is skipped when the directory fails to
        /// load.
        /// </summary>
        public static void AnalysisLocation(Action<KeyValuePair<bool, LocationResponseModel>> callback, string location)
        {
            GetInterfaces((KeyValuePair<bool, InterfacesResponseModel> kvpInterfaces) =>
            {
                if (!kvpInterfaces.Key)
                {
                    return;
                }
                _Request<LocationRequestModel, LocationResponseModel>(kvpInterfaces.Value.location_record,
                    new LocationRequestModel(location), (KeyValuePair<bool, LocationResponseModel> kvp) =>
                    {
                        if (callback != null)
                        {
                            callback(kvp);
                        }
                    }, true, false);
            }, false);
        }

        /// <summary>
        /// Gets the panorama count with a token; cached in _panoramaCount and fetched again after
        /// panorama adds and deletes.
        /// </summary>
        public static void GetPanoramaCount(Action<KeyValuePair<bool, PanoramaCountResponseModel>> callback, bool isUpdate = false)
        {
            if (_panoramaCount.Key && !isUpdate)
            {
                if (callback != null)
                {
                    callback(_panoramaCount);
                }
                return;
            }
            _Get((InterfacesResponseModel interfaces, TokenResponseModel token) =>
            {
                _Request<PanoramaCountRequestModel, PanoramaCountResponseModel>(interfaces.panorama_count,
                    new PanoramaCountRequestModel(token), (KeyValuePair<bool, PanoramaCountResponseModel> kvpCount) =>
                    {
                        _panoramaCount = kvpCount;
                        if (callback != null)
                        {
                            callback(_panoramaCount);
                        }
                    }, isUpdate);
            }, true);
        }

        /// <summary>
        /// Gets panoramas ordered by clicks, most first, and among equal clicks newer first; cached
        /// per account.
        /// </summary>
        public static void GetPanoramaList(Action<KeyValuePair<bool, PanoramaListResponseModel>> callback, bool isUpdate = false)
        {
            if (_panoramaList.Key && !isUpdate)
            {
                if (callback != null)
                {
                    callback(_panoramaList);
                }
                return;
            }

            _Get((InterfacesResponseModel interfaces, TokenResponseModel token) =>
            {
                _Request<PanoramaListRequestModel, PanoramaListResponseModel>(interfaces.panorama_list,
                    new PanoramaListRequestModel(token), (KeyValuePair<bool, PanoramaListResponseModel> kvpList) =>
                    {
                        if (kvpList.Key && kvpList.Value.list != null)
                        {
                            kvpList.Value.list.Sort((PanoramaListItem leftItem, PanoramaListItem rightItem) =>
                            {
                                // Ascending by clicks, then by creation_time, then reversed:
                                // clicks 5 at time 10, 5 at time 20 and 9 become 9, then 5 at 20,
                                // then 5 at 10. Both fields are strings parsed with int.Parse.
                                int compareResult = int.Parse(leftItem.clicks).CompareTo(int.Parse(rightItem.clicks));
                                compareResult = compareResult == 0 ? int.Parse(leftItem.creation_time).CompareTo(int.Parse(rightItem.creation_time)) : compareResult;
                                return compareResult;
                            });
                            kvpList.Value.list.Reverse();
                        }

                        _panoramaList = kvpList;
                        if (callback != null)
                        {
                            callback(_panoramaList);
                        }
                    }, isUpdate, true);
            }, true);
        }

        /// <summary>
        /// Raised by GetPayOrderResult with the success flag and AppConfig.CurrentOrderItem: once
        /// for a failed payment, and once after a confirmed payment has been synced.
        /// </summary>
        public static event Action<bool, MealOrderListItem> _payCallback;

        /// <summary>
        /// Gets panorama titles without a token; cached in _panoramaTitle.
        /// </summary>
        public static void GetPanoramaTitle(Action<KeyValuePair<bool, PanoramaTitleResponseModel>> callback, bool isUpdate = false)
        {
            if (_panoramaTitle.Key && !isUpdate)
            {
                if (callback != null)
                {
                    callback(_panoramaTitle);
                }
                return;
            }

            GetInterfaces((KeyValuePair<bool, InterfacesResponseModel> interfaces) =>
            {
                if (!interfaces.Key)
                {
                    return;
                }
                _Request<PanoramaTitleRequestModel, PanoramaTitleResponseModel>(interfaces.Value.panorama_title,
                    new PanoramaTitleRequestModel(), (KeyValuePair<bool, PanoramaTitleResponseModel> kvpTitle) =>
                    {
                        _panoramaTitle = kvpTitle;
                        if (callback != null)
                        {
                            callback(_panoramaTitle);
                        }
                    }, isUpdate);
            }, false);
        }

        /// <summary>
        /// Uploads a panorama: six face images and a thumbnail as base64 strings, plus the products
        /// and seams used. On success the returned item is added to the cached list unless an item
        /// with its id is already there.
        /// </summary>
        public static void AddPanorama(Action<KeyValuePair<bool, PanoramaAddResponseModel>> callback,
            string[] products, string[] seams, string panorama_name, string thumbnail_base64, string front_base64, string back_base64, string left_base64, string right_base64, string up_base64, string down_base64)
        {
            _Get((InterfacesResponseModel interfaces, TokenResponseModel token) =>
            {
                _Request<PanoramaAddRequestModel, PanoramaAddResponseModel>(interfaces.panorama_add,
                    new PanoramaAddRequestModel(token, products, seams, panorama_name, thumbnail_base64, front_base64, back_base64, left_base64, right_base64, up_base64, down_base64),
                    (KeyValuePair<bool, PanoramaAddResponseModel> kvpAdd) =>
                    {
                        if (kvpAdd.Key)
                        {
                            // isUpdate false, so the item is added to the cached or saved list
                            // instead of fetching one that may already contain it.
                            GetPanoramaList((KeyValuePair<bool, PanoramaListResponseModel> kvpList) =>
                            {
                                if (kvpList.Key && kvpList.Value.list != null)
                                {
                                    PanoramaListItem panorama = kvpList.Value.list.Find((PanoramaListItem item) =>
                                    {
                                        return item.id.Equals(kvpAdd.Value.item.id);
                                    });

                                    // The item is inserted at the front, the list saved and the
                                    // count fetched again; when the id was already present none of
                                    // this happens.
                                    if (panorama == null)
                                    {
                                        kvpList.Value.list.Insert(0, kvpAdd.Value.item);
                                        _panoramaList = kvpList;
                                        string path = AppConfig.User_DataDirectory + typeof(PanoramaListResponseModel).Name + ".json";
                                        if(File.Exists(path))
                                        {
                                            FileUtility.SaveObjectToJsonFile(path, _panoramaList.Value);
                                        }
                                        GetPanoramaCount(null, true);
                                    }
                                }
                            }, false);
                        }
                        else
                        {
                            Debug.Log(kvpAdd.Value.errmsg);
                        }

                        if (callback != null)
                        {
                            callback(kvpAdd);
                        }
                    }, false, false);
            }, true);
        }
        /// <summary>
        /// Deletes panorama id and answers with the updated panorama list. On success the item's
        /// local assets are deleted, it is removed from the cached list, the list is saved and the
        /// count fetched again. If the item is not found, the callback is not called.
        /// </summary>
        public static void DeletePanorama(Action<KeyValuePair<bool, PanoramaListResponseModel>> callback, string id)
        {
            _Get((InterfacesResponseModel interfaces, TokenResponseModel token) =>
            {
                _Request<PanoramaDeleteRequestModel, PanoramaDeleteResponseModel>(interfaces.panorama_delete,
                    new PanoramaDeleteRequestModel(token, id), (KeyValuePair<bool, PanoramaDeleteResponseModel> kvpDel) =>
                    {
                        if (kvpDel.Key)
                        {
                            GetPanoramaList((KeyValuePair<bool, PanoramaListResponseModel> kvpList) =>
                            {
                                if(kvpList.Key && kvpList.Value.list != null)
                                {
                                    PanoramaListItem item = kvpList.Value.list.Find((PanoramaListItem i) => 
                                    {
                                        return i.id.Equals(id);
                                    });

                                    if(item != null)
                                    {
                                        // Local assets go first, while the item is still in hand,
                                        // before it is removed from the list.
                                        item.DeleteAsset();
                                        kvpList.Value.list.Remove(item);
                                        _panoramaList = kvpList;
                                        string path = AppConfig.User_DataDirectory + typeof(PanoramaListResponseModel).Name + ".json";
                                        if(File.Exists(path))
                                        {
                                            FileUtility.SaveObjectToJsonFile(path, _panoramaList.Value);
                                        }
                                        GetPanoramaCount(null, true);
                                        if (callback != null)
                                        {
                                            callback(_panoramaList);
                                        }
                                    }
                                }
                            }, false);
                        }
                        else
                        {
                            Debug.Log(kvpDel.Value.errmsg);
                            // On failure the caller gets the current list from cache or file
                            // instead of the delete answer.
                            GetPanoramaList((KeyValuePair<bool, PanoramaListResponseModel> kvpList) =>
                            {
                                if (callback != null)
                                {
                                    callback(kvpList);
                                }
                            }, false);
                        }
                    }, false, false);
            }, true);
        }

        /// <summary>
        /// Gets the count of pave schemes with a token; cached per account.
        /// </summary>
        public static void GetPaveSchemeCount(Action<KeyValuePair<bool, PaveSchemeCountResponseModel>> callback, bool isUpdate = false)
        {
            if (_paveschemeCount.Key && !isUpdate)
            {
                if (callback != null)
                {
                    callback(_paveschemeCount);
                }
                return;
            }
            _Get((InterfacesResponseModel interfaces, TokenResponseModel token) =>
            {
                _Request<PaveSchemeCountRequestModel, PaveSchemeCountResponseModel>(interfaces.pave_scheme_number,
                    new PaveSchemeCountRequestModel(token), (KeyValuePair<bool, PaveSchemeCountResponseModel> kvpCount) =>
                    {
                        _paveschemeCount = kvpCount;
                        if (callback != null)
                        {
                            callback(_paveschemeCount);
                        }
                    }, isUpdate, true);
            }, true);
        }
        /// <summary>
        /// Gets pave schemes. AppConfig.IsLogined decides both whether a token is fetched and
        /// whether the file is per account, so a logged-out user reads the shared official file.
        /// </summary>
        public static void GetPaveSchemeList(Action<KeyValuePair<bool, PaveSchemeListResponseModel>> callback, bool isUpdate = false)
        {
            if (_paveschemeList.Key && !isUpdate)
            {
                if (callback != null)
                {
                    callback(_paveschemeList);
                }
                return;
            }

            _Get((InterfacesResponseModel interfaces, TokenResponseModel token) =>
            {
                // IsLogined is read again when this inner call runs, after _Get has finished.
                _Request<PaveSchemeListRequestModel, PaveSchemeListResponseModel>(interfaces.pave_scheme_list,
                    new PaveSchemeListRequestModel(token), (KeyValuePair<bool, PaveSchemeListResponseModel> kvpList) =>
                    {
                        _paveschemeList = kvpList;
                        if (callback != null)
                        {
                            callback(_paveschemeList);
                        }
                    }, isUpdate, AppConfig.IsLogined);
            }, AppConfig.IsLogined); 
        }
        /// <summary>
        /// Saves the current room scene through RoomSceneInfo.Save, then uploads its image with the
        /// scheme name, visibility flag and optional id. A null texture ends with a default pair,
        /// Key false and Value null.
        /// </summary>
        public static void AddPaveScheme(Action<KeyValuePair<bool, PaveSchemeAddResponseModel>> callback, string paveschemeName,bool isShow,string id = null)
        {
            RoomSceneInfo.Save((Texture2D tex2D) =>
            {
                if (tex2D == null)
                {
                    if(callback != null)
                    {
                        callback(new KeyValuePair<bool, PaveSchemeAddResponseModel>());
                    }
                    return;
                }
                
                // JPG at quality 100, the top of the range EncodeToJPG takes.
                byte[] tex2Dbytes = UnityEngine.ImageConversion.EncodeToJPG(tex2D, 100);
                // The base64 text is prefixed with a data URI header naming image/jpg.
                string base64 = "data:image/jpg;base64," + CryptographyUtility.EncryptBase64(tex2Dbytes);

                _Get((InterfacesResponseModel interfaces, TokenResponseModel token) =>
                {  
                    _Request<PaveSchemeAddRequestModel, PaveSchemeAddResponseModel>(interfaces.pave_scheme_add,
                        new PaveSchemeAddRequestModel(token, paveschemeName, isShow, base64, id), (KeyValuePair<bool, PaveSchemeAddResponseModel> kvpAdd) =>
                        {
                            // Success needs both Key and a dictItem; then the list is fetched
                            // again and the same texture is kept as the returned item's thumbnail.
                            if (kvpAdd.Key && kvpAdd.Value.dictItem != null)
                            {
                                GetPaveSchemeList(null, true);
                                kvpAdd.Value.dictItem.item.SaveThumbnial(tex2D);
                                Debug.LogError("添加成功");
                                PopupManager.Prompt("添加成功");
                            }
                            else
                            {
                                Debug.LogError("添加失败");
                                PopupManager.Prompt("添加失败");
                            }

                            if (callback != null)
                            {
                                callback(kvpAdd);
                            }
                        }, false, false);
                },true);
            });
        }
        /// <summary>
        /// Asks whether pave scheme id has failed, with a token; the answer is passed on and not
        /// cached.
        /// </summary>
        public static void CheckPaveSchemeFailure(Action<KeyValuePair<bool, PaveeschemeCheckResponseModel>> callback, string id)
        {
            _Get((InterfacesResponseModel interfaces, TokenResponseModel token) =>
            {
                _Request<PaveeschemeCheckRequestModel, PaveeschemeCheckResponseModel>(interfaces.pave_scheme_is_failure,
                    new PaveeschemeCheckRequestModel(token, id), (KeyValuePair<bool, PaveeschemeCheckResponseModel> kvp) =>
                    {
                        if (callback != null)
                        {
                            callback(kvp);
                        }
                    }, true, false);
            }, true);
        }
        /// <summary>
        /// Gets room scenes with the user or store token, sorted most used first, and newer first
        /// among equal use counts.
        /// </summary>
        public static void GetRoomSceneList(bool isUser, Action<KeyValuePair<bool, RoomSceneListResponseModel>> callback, bool isUpdate = false)
        {
            if (_roomsceneList.Key && !isUpdate)
            {
                if (callback != null)
                {
                    callback(_roomsceneList);
                }
                return;
            }

            _Get((InterfacesResponseModel interfaces, TokenResponseModel token) =>
            {

                if (CheckIsExperienceStore(token))
                {
                    _GetStoreToken((ExperienceStoreLoginResponseModel storeToken) =>
                    {
                        _Request<RoomSceneListRequestModel, RoomSceneListResponseModel>(interfaces.room_scene_list,
                        new RoomSceneListRequestModel(storeToken), (KeyValuePair<bool, RoomSceneListResponseModel> kvpList) =>
                        {
                            if (kvpList.Key && kvpList.Value.list != null)
                            {
                                kvpList.Value.list.Sort((RoomSceneListItem leftItem, RoomSceneListItem rightItem) =>
                                {
                                    // use_num and update_time are int-parsed; with use counts 3, 7
                                    // and 3 at times 50 and 80, the order after Reverse is 7, then
                                    // 3 at 80, then 3 at 50.
                                    int compareResult = int.Parse(leftItem.use_num).CompareTo(int.Parse(rightItem.use_num));
                                    compareResult = compareResult == 0 ? int.Parse(leftItem.update_time).CompareTo(int.Parse(rightItem.update_time)) : compareResult;
                                    return compareResult;
                                });
                                kvpList.Value.list.Reverse();
                            }

                            _roomsceneList = kvpList;
                            if (callback != null)
                            {
                                callback(_roomsceneList);
                            }
                        }, isUpdate);
                    });
                }
                else
                {
                    // The user-token branch sorts exactly as the store branch does; both write the
                    // same _roomsceneList cache.
                    _Request<RoomSceneListRequestModel, RoomSceneListResponseModel>(interfaces.room_scene_list,
                    new RoomSceneListRequestModel(token), (KeyValuePair<bool, RoomSceneListResponseModel> kvpList) =>
                    {
                        if (kvpList.Key && kvpList.Value.list != null)
                        {
                            kvpList.Value.list.Sort((RoomSceneListItem leftItem, RoomSceneListItem rightItem) =>
                            {
                                int compareResult = int.Parse(leftItem.use_num).CompareTo(int.Parse(rightItem.use_num));
                                compareResult = compareResult == 0 ? int.Parse(leftItem.update_time).CompareTo(int.Parse(rightItem.update_time)) : compareResult;
                                return compareResult;
                            });
                            kvpList.Value.list.Reverse();
                        }

                        _roomsceneList = kvpList;
                        if (callback != null)
                        {
                            callback(_roomsceneList);
                        }
                    }, isUpdate);
                }

            }, isUser);

        }

        /// <summary>
        /// Gets house cities ordered by order. _Get is called with isRequireToken false, so the
        /// token is null and only the directory is used.
        /// </summary>
        public static void GetHouseCityList(Action<KeyValuePair<bool, HouseSceneCityResponseModel>> callback, bool isUpdate = false)
        {

            if (_houseCity.Key && !isUpdate)
            {
                if (callback != null)
                {
                    callback(_houseCity);
                }
                return;
            }

            _Get((InterfacesResponseModel interfaces, TokenResponseModel token) =>
            {
                _Request<HouseSceneCityRequestModel, HouseSceneCityResponseModel>(interfaces.house_city,
                    new HouseSceneCityRequestModel(), (KeyValuePair<bool, HouseSceneCityResponseModel> kvpCity) =>
                    {
                        if (kvpCity.Key && kvpCity.Value.list != null)
                        {
                            kvpCity.Value.list.Sort((HouseSceneCityItem leftItem, HouseSceneCityItem rightItem) =>
                            {
                                return int.Parse(leftItem.order).CompareTo(int.Parse(rightItem.order));
                            });
                        }

                        _houseCity = kvpCity;
                        if (callback != null)
                        {
                            callback(_houseCity);
                        }
                    }, isUpdate);
            }, false);

        }
        /// <summary>
        /// Gets housing estates in the same token-free way, sorted by order.
        /// </summary>
        public static void GetHousEstateList(Action<KeyValuePair<bool, HouseSceneEstateResponseModel>> callback, bool isUpdate = false)
        {

            if (_houseEstate.Key && !isUpdate)
            {
                if (callback != null)
                {
                    callback(_houseEstate);
                }
                return;
            }

            _Get((InterfacesResponseModel interfaces, TokenResponseModel token) =>
            {
                _Request<HouseSceneEstateRequestModel, HouseSceneEstateResponseModel>(interfaces.house_real_estate,
                    new HouseSceneEstateRequestModel(), (KeyValuePair<bool, HouseSceneEstateResponseModel> kvpEstate) =>
                    {
                        if (kvpEstate.Key && kvpEstate.Value.list != null)
                        {
                            kvpEstate.Value.list.Sort((HouseSceneEstateItem leftItem, HouseSceneEstateItem rightItem) =>
                            {
                                return int.Parse(leftItem.order).CompareTo(int.Parse(rightItem.order));
                            });
                        }

                        _houseEstate = kvpEstate;
                        if (callback != null)
                        {
                            callback(_houseEstate);
                        }
                    }, isUpdate);
            }, false);
        }

        /// <summary>
        /// Gets house scenes with the user or store token, newest first by update_time.
        /// </summary>
        public static void GetHouseSceneList(bool isUser, Action<KeyValuePair<bool, HouseSceneListResponseModel>> callback, bool isUpdate = false)
        {

            if (_houseList.Key && !isUpdate)
            {
                if (callback != null)
                {
                    callback(_houseList);
                }
                return;
            }

            _Get((InterfacesResponseModel interfaces, TokenResponseModel token) =>
            {
                if (CheckIsExperienceStore(token))
                {
                    _GetStoreToken((ExperienceStoreLoginResponseModel storeToken) =>
                    {
                        _Request<HouseSceneListRequestModel, HouseSceneListResponseModel>(interfaces.house_scene_list,
                        new HouseSceneListRequestModel(storeToken), (KeyValuePair<bool, HouseSceneListResponseModel> kvpList) =>
                        {
                            if (kvpList.Key && kvpList.Value.list != null)
                            {
                                kvpList.Value.list.Sort((HouseSceneListItem leftItem, HouseSceneListItem rightItem) =>
                                {
                                    return int.Parse(leftItem.update_time).CompareTo(int.Parse(rightItem.update_time));
                                });
                                // Ascending by update_time, then reversed: times 5, 9 and 7 end as
                                // 9, 7, 5.
                                kvpList.Value.list.Reverse();
                            }

                            _houseList = kvpList;
                            if (callback != null)
                            {
                                callback(_houseList);
                            }
                        }, isUpdate);
                    });
                }
                else
                {
                    _Request<HouseSceneListRequestModel, HouseSceneListResponseModel>(interfaces.house_scene_list,
                    new HouseSceneListRequestModel(token), (KeyValuePair<bool, HouseSceneListResponseModel> kvpList) =>
                    {
                        if (kvpList.Key && kvpList.Value.list != null)
                        {
                            kvpList.Value.list.Sort((HouseSceneListItem leftItem, HouseSceneListItem rightItem) =>
                            {
                                return int.Parse(leftItem.update_time).CompareTo(int.Parse(rightItem.update_time));
                            });
                            kvpList.Value.list.Reverse();
                        }

                        _houseList = kvpList;
                        if (callback != null)
                        {
                            callback(_houseList);
                        }
                    }, isUpdate);
                }
            }, isUser);
        }

        /// <summary>
        /// Gets product types without a token, with no sorting.
        /// </summary>
        public static void GetProductTypeList(Action<KeyValuePair<bool, ProductTypeResponseModel>> callback, bool isUpdate = false)
        {
            if (_productType.Key && !isUpdate)
            {
                if (callback != null)
                {
                    callback(_productType);
                }
                return;
            }

            GetInterfaces((KeyValuePair<bool, InterfacesResponseModel> kvpInterfaces) =>
            {
                if (!kvpInterfaces.Key)
                {
                    return;
                }
                _Request<ProductTypeRequestModel, ProductTypeResponseModel>(kvpInterfaces.Value.product_type,
                    new ProductTypeRequestModel(), (KeyValuePair<bool, ProductTypeResponseModel> kvpType) =>
                    {
                        _productType = kvpType;
                        if (callback != null)
                        {
                            callback(_productType);
                        }
                    }, isUpdate);
            }, false);
        }

        /// <summary>
        /// Gets paving types; unlike most type lists this one always fetches and sends a token.
        /// </summary>
        public static void GetPavingTypeList(Action<KeyValuePair<bool, PavingTypeResponseModel>> callback, bool isUpdate = false)
        {
            if (_pavingType.Key && !isUpdate)
            {
                if (callback != null)
                {
                    callback(_pavingType);
                }
                return;
            }

            _Get((InterfacesResponseModel interfaces, TokenResponseModel token) =>
            {
                _Request<PavingTypeRequestModel, PavingTypeResponseModel>(interfaces.paving_type,
                    new PavingTypeRequestModel(token), (KeyValuePair<bool, PavingTypeResponseModel> kvpList) =>
                    {
                        _pavingType = kvpList;
                        if (callback != null)
                        {
                            callback(_pavingType);
                        }
                    }, isUpdate);
            }, true);
        }

        /// <summary>
        /// Gets seam colours without a token; the file is shared in the official directory.
        /// </summary>
        public static void GetSeamColorList(Action<KeyValuePair<bool, SeamColorResponseModel>> callback, bool isUpdate = false)
        {
            if (_seamColorList.Key && !isUpdate)
            {
                if (callback != null)
                {
                    callback(_seamColorList);
                }
                return;
            }
            GetInterfaces((KeyValuePair<bool, InterfacesResponseModel> kvpInterfaces) =>
            {
                if (!kvpInterfaces.Key)
                {
                    return;
                }
                _Request<SeamColorRequestModel, SeamColorResponseModel>(kvpInterfaces.Value.gap_color_list,
                    new SeamColorRequestModel(), (KeyValuePair<bool, SeamColorResponseModel> kvp) =>
                    {
                        _seamColorList = kvp;
                        if(callback != null)
                        {
                            callback(_seamColorList);
                        }
                    }, isUpdate);
            }, false);
        }

        /// <summary>
        /// Gets paving categories in the same token-free way.
        /// </summary>
        public static void GetPavingCategory(Action<KeyValuePair<bool, PavingCategoryResponseModel>> callback, bool isUpdate = false)
        {
            if (_pavingCategoryList.Key && !isUpdate)
            {
                if (callback != null)
                {
                    callback(_pavingCategoryList);
                }
                return;
            }
            GetInterfaces((KeyValuePair<bool, InterfacesResponseModel> kvpInterfaces) =>
            {
                if(!kvpInterfaces.Key)
                {
                    return;
                }
                _Request<PavingCategoryRequestModel, PavingCategoryResponseModel>(kvpInterfaces.Value.paving_category,
                    new PavingCategoryRequestModel(), (KeyValuePair<bool, PavingCategoryResponseModel> kvp) =>
                    {
                        _pavingCategoryList = kvp;
                        if(callback != null)
                        {
                            callback(_pavingCategoryList);
                        }
                    }, isUpdate);
            }, false);
        }

        /// <summary>
        /// Gets the set meal info with a token; cached in _mealInfo and saved in the official
        /// directory, since UserData is false.
        /// </summary>
        public static void GetMealInfo(Action<KeyValuePair<bool, SetMealResponseModel>> callback, bool isUpdate = false)
        {
            if(_mealInfo.Key && !isUpdate)
            {
                if(callback != null)
                {
                    callback(_mealInfo);
                }
                return;
            }

            _Get((InterfacesResponseModel kvpInterfaces, TokenResponseModel token) =>
            {
                _Request<SetMealRequestModel, SetMealResponseModel>(kvpInterfaces.set_meal,
                    new SetMealRequestModel(token), (KeyValuePair<bool, SetMealResponseModel> kvp) =>
                    {
                        _mealInfo = kvp;
                        if (callback != null)
                        {
                            callback(_mealInfo);
                        }
                    }, isUpdate);
            }, true);
        }

        /// <summary>
        /// Gets the account's orders, always from the server and not cached; CreatePayOrder and
        /// ChangeOrderStatus read it to check for and find orders.
        /// </summary>
        public static void GetMealOrderList(Action<KeyValuePair<bool, MealOrderListResponseModel>> callback)
        {
            _Get((InterfacesResponseModel kvpInterfaces, TokenResponseModel token) =>
            {
                _Request<MealOrderListRequestModel, MealOrderListResponseModel>(kvpInterfaces.order_list,
                    new MealOrderListRequestModel(token), (KeyValuePair<bool, MealOrderListResponseModel> kvpList) =>
                    {
                        if(callback != null)
                        {
                            callback(kvpList);
                        }
                    },true, false);
            }, true);
        }

        /// <summary>
        /// Creates a payment order after checking the current orders. If the order list fails or
        /// has no list, the callback is not called; if an order of the same service type with state
        /// "1" exists, a local failure with errcode 88038688 is returned and no request is sent.
        /// </summary>
        public static void CreatePayOrder(Action<KeyValuePair<bool, PayOrderResponseModel>> callback, string price,
            PayWay way, OrderType type, string num, string level = null)
        {
            GetMealOrderList((KeyValuePair<bool, MealOrderListResponseModel> kvpOrder) =>
            {
                if(!kvpOrder.Key)
                {
                    return;
                }

                if(kvpOrder.Value.list == null)
                {
                    return;
                }

                MealOrderListItem order = kvpOrder.Value.list.Find((MealOrderListItem item) =>
                {
                    // type is compared by its enum name with service_type, and state "1" is the
                    // only state that blocks a new order.
                    return item.service_type.Equals(type.ToString()) && item.state.Equals("1");
                });

                if(order != null)
                {
                    PayOrderResponseModel responseError = new PayOrderResponseModel();
                    responseError.errcode = 88038688;
                    responseError.errmsg = "您有一个相同服务的订单尚未处理，不能重复下单哦！";
                    callback(new KeyValuePair<bool, PayOrderResponseModel>(false, responseError));
                    return;
                }
                

                // The check and the create are separate requests, so two calls made close together
                // can both pass the check.
                _Get((InterfacesResponseModel interfaces, TokenResponseModel token) =>
                {
                    _Request<PayOrderRequestModel, PayOrderResponseModel>(interfaces.order_add,
                        new PayOrderRequestModel(token, price, way, type, num, level), (KeyValuePair<bool, PayOrderResponseModel> kvp) =>
                        {
                            if (kvp.Key)
                            {
                                // On success the returned item records itself through SetOrder,
                                // the order list is fetched again, and AddressManager is asked for
                                // pay order info.
                                kvp.Value.item.SetOrder();
                                GetMealOrderList(null);                         //获取订单列表,用于本地判断是否有之前已有下过相同服务的订单信息
                                Singleton<AddressManager>.Instance.GetPayOrderInfo();
                            }
                            else
                            {
                                // Failure shows a prompt; the caller still receives the failed
                                // pair below.
                                PopupManager.Prompt("创建订单失败，请稍后再试!");
                            }

                            if (callback != null)
                            {
                                callback(kvp);
                            }
                        }, true, false);
                }, true);
            });
        }

        /// <summary>
        /// Handles the outcome of a payment for AppConfig.CurrentOrderItem. Without a current order
        /// it only logs. A failed payment prompts, raises _payCallback with false and keeps the
        /// current order; a success is confirmed to the server with ticketId and state.
        /// </summary>
        public static void GetPayOrderResult(bool isSuccess,string ticketId,string state)
        {
            if(AppConfig.CurrentOrderItem == null)
            {
                Debug.Log("当前没有订单信息");
                return;
            }

            if(!isSuccess)
            {
                Debug.Log("支付失败!");
                PopupManager.Prompt("订单支付失败");
                if(_payCallback != null)
                {
                    _payCallback(isSuccess, AppConfig.CurrentOrderItem);
                }
                return;
            }

            _Get((InterfacesResponseModel interfaces, TokenResponseModel token) =>
            {
                _Request<PayOrderResultRequestModel, PayOrderResultResponseModel>(interfaces.order_edit_success,
                    new PayOrderResultRequestModel(token, ticketId, state), (KeyValuePair<bool, PayOrderResultResponseModel> kvp) =>
                    {
                        // Only a confirmed server answer goes on: ModelManager.OnSyncAll runs
                        // first, and in its completion the user is told, _payCallback is raised
                        // with true and the current order is cleared. A failed confirmation does
                        // nothing further.
                        if(kvp.Key)
                        {
                            Debug.Log("成功支付订单");
                            ModelManager.OnSyncAll(() =>
                            {
                                PopupManager.Prompt("成功" + AppConfig.CurrentOrderItem.GetContent());
                                if (_payCallback != null)
                                {
                                    _payCallback(isSuccess, AppConfig.CurrentOrderItem);
                                }
                                // Cleared last, because the prompt and the event both read it.
                                AppConfig.CurrentOrderItem = null;
                            }, true);
                        }
                    }, true, false);
            }, true);
        }

        /// <summary>
        /// Gets the account's sub accounts with a token; cached in memory and in a per-account
        /// file.
        /// </summary>
        public static void GetSubAccount(Action<KeyValuePair<bool, SubAccountResponseModel>> callback, bool isUpdate = false)
        {
            if(_subAccount.Key && !isUpdate)
            {
                if(callback != null)
                {
                    callback(_subAccount);
                }
                return;
            }

            _Get((InterfacesResponseModel kvpInterfaces, TokenResponseModel token) =>
            {
                _Request<SubAccountRequestModel, SubAccountResponseModel>(kvpInterfaces.sub_account,
                    new SubAccountRequestModel(token), (KeyValuePair<bool, SubAccountResponseModel> kvp) =>
                    {
                        _subAccount = kvp;
                        if (callback != null)
                        {
                            callback(_subAccount);
                        }
                    }, isUpdate, true);
            }, true);
        }

        /// <summary>
        /// Changes the status of order id, then reloads the order list and answers with that
        /// order's item. A null item means the change or the lookup failed; if the reloaded list
        /// itself fails, the callback is not called.
        /// </summary>
        public static void ChangeOrderStatus(Action<MealOrderListItem> callback, string id)
        {
            _Get((InterfacesResponseModel kvpInterfaces, TokenResponseModel token) =>
            {
                _Request<MealOrderStatusEditRequestModel, MealOrderStatusEditResponseModel>(kvpInterfaces.order_status_edit,
                    new MealOrderStatusEditRequestModel(token, id), (KeyValuePair<bool, MealOrderStatusEditResponseModel> kvp) =>
                    {
                        if(kvp.Key)
                        {
                            // The list is always fetched from the server, so the item reflects the
                            // new status.
                            GetMealOrderList((KeyValuePair<bool, MealOrderListResponseModel> kvpOrder) =>
                            {
                                if(kvpOrder.Key && kvpOrder.Value.list != null)
                                {
                                    MealOrderListItem item = kvpOrder.Value.list.Find((MealOrderListItem order) =>
                                    {
                                        return order.id.Equals(id);
                                    });

                                    if(item != null)
                                    {
                                        if(callback != null)
                                        {
                                            callback(item);
                                        }
                                    }
                                    else
                                    {
                                        PopupManager.Prompt("订单状态更改失败，请稍后再试");
                                        if (callback != null)
                                        {
                                            callback(null);
                                        }
                                    }
                                }
                            });
                        }
                        else
                        {
                            PopupManager.Prompt("订单状态更改失败，请稍后再试");
                            if (callback != null)
                            {
                                callback(null);
                            }
                        }
                    }, true, false);
            }, true);
        }

        /// <summary>
        /// Gets the user's resource paths with the user or store token. GetExperienceStoreLogin and
        /// CheckExperienceStoreLogout call it with isUpdate true after ClearInfo, so the paths
        /// match the new scope before they answer.
        /// </summary>
        public static void GetUserResourcePath(bool isUser, Action<KeyValuePair<bool, UserResourceResponseModel>> callback, bool isUpdate = false)
        {
            if (_userResourcePath.Key && !isUpdate)
            {
                if (callback != null)
                {
                    callback(_userResourcePath);
                }
                return;
            }
            _Get((InterfacesResponseModel interfaces, TokenResponseModel token) =>
            {
                if (CheckIsExperienceStore(token))
                {
                    _GetStoreToken((ExperienceStoreLoginResponseModel storeToken) =>
                    {
                        _Request<UserResourceRequestModel, UserResourceResponseModel>(interfaces.resources_user,
                        new UserResourceRequestModel(storeToken), (KeyValuePair<bool, UserResourceResponseModel> kvpUser) =>
                        {
                            _userResourcePath = kvpUser;
                            if (callback != null)
                            {
                                callback(_userResourcePath);
                            }
                        }, isUpdate);
                    });
                }
                else
                {
                    _Request<UserResourceRequestModel, UserResourceResponseModel>(interfaces.resources_user,
                    new UserResourceRequestModel(token), (KeyValuePair<bool, UserResourceResponseModel> kvpUser) =>
                    {
                        _userResourcePath = kvpUser;
                        if (callback != null)
                        {
                            callback(_userResourcePath);
                        }
                    }, isUpdate);
                }

            }, isUser);
        }

        /// <summary>
        /// Gets the official resource paths without a token; cached in _officialResourcePath.
        /// </summary>
        public static void GetOfficialResourcePath(Action<KeyValuePair<bool, OfficialResourceResponseModel>> callback, bool isUpdate = false)
        {
            if (_officialResourcePath.Key && !isUpdate)
            {
                if (callback != null)
                {
                    callback(_officialResourcePath);
                }
                return;
            }
            GetInterfaces((KeyValuePair<bool, InterfacesResponseModel> kvpInterfaces) =>
            {
                if (!kvpInterfaces.Key)
                {
                    return;
                }
                _Request<OfficialResourceRequestModel, OfficialResourceResponseModel>(kvpInterfaces.Value.resources_official,
                            new OfficialResourceRequestModel(), (KeyValuePair<bool, OfficialResourceResponseModel> kvpOffi) =>
                            {
                                _officialResourcePath = kvpOffi;
                                if (callback != null)
                                {
                                    callback(_officialResourcePath);
                                }
                            }, isUpdate);
            }, false);
        }

        /// <summary>
        /// Gets the library style list with the user or store token; ClearInfo resets its cache and
        /// file on store changes.
        /// </summary>
        public static void GetLibraryStyleList(bool isUser, Action<KeyValuePair<bool, StyleListResponseModel>> callback,
            bool isUpdate = false)
        {
            if (_libraryStyleList.Key && !isUpdate)
            {
                if (callback != null)
                {
                    callback(_libraryStyleList);
                }
                return;
            }

            _Get((InterfacesResponseModel kvpInterfaces, TokenResponseModel token) =>
            {
                if (CheckIsExperienceStore(token))
                {
                    _GetStoreToken((ExperienceStoreLoginResponseModel storeToken) =>
                    {
                        _Request<StyleListRequestModel, StyleListResponseModel>(kvpInterfaces.library_style_list,
                            new StyleListRequestModel(storeToken), (KeyValuePair<bool, StyleListResponseModel> kvpList) =>
                            {
                                _libraryStyleList = kvpList;
                                if (callback != null)
                                {
                                    callback(_libraryStyleList);
                                }
                            }, isUpdate);
                    });
                }
                else
                {
                    _Request<StyleListRequestModel, StyleListResponseModel>(kvpInterfaces.library_style_list,
                    new StyleListRequestModel(token), (KeyValuePair<bool, StyleListResponseModel> kvpList) =>
                    {
                        _libraryStyleList = kvpList;
                        if (callback != null)
                        {
                            callback(_libraryStyleList);
                        }
                    }, isUpdate);
                }

            }, isUser);

        }
        /// <summary>
        /// Gets library style cases with the same token choice and cache rules.
        /// </summary>
        public static void GetLibraryStyleCaseList(bool isUser, Action<KeyValuePair<bool, StyleCaseListResponseModel>> callback,
            bool isUpdate = false)
        {
            if (_libraryStyleCaseList.Key && !isUpdate)
            {
                if (callback != null)
                {
                    callback(_libraryStyleCaseList);
                }
                return;
            }

            _Get((InterfacesResponseModel kvpInterfaces, TokenResponseModel token) =>
            {
                if(CheckIsExperienceStore(token))
                {
                    _GetStoreToken((ExperienceStoreLoginResponseModel storeToken) =>
                    {
                        _Request<StyleCaseListRequestModel, StyleCaseListResponseModel>(kvpInterfaces.library_style_case_list,
                            new StyleCaseListRequestModel(storeToken), (KeyValuePair<bool, StyleCaseListResponseModel> kvpList) =>
                            {
                                _libraryStyleCaseList = kvpList;
                                if (callback != null)
                                {
                                    callback(_libraryStyleCaseList);
                                }
                            }, isUpdate);
                    });
                }
                else
                {
                    _Request<StyleCaseListRequestModel, StyleCaseListResponseModel>(kvpInterfaces.library_style_case_list,
                    new StyleCaseListRequestModel(token), (KeyValuePair<bool, StyleCaseListResponseModel> kvpList) =>
                    {
                        _libraryStyleCaseList = kvpList;
                        if (callback != null)
                        {
                            callback(_libraryStyleCaseList);
                        }
                    }, isUpdate);
                }

            }, isUser);

        }
        /// <summary>
        /// Gets library spaces with the same token choice and cache rules.
        /// </summary>
        public static void GetLibrarySpaceList(bool isUser, Action<KeyValuePair<bool, SpaceListResponseModel>> callback,
            bool isUpdate = false)
        {
            if (_librarySpaceList.Key && !isUpdate)
            {
                if (callback != null)
                {
                    callback(_librarySpaceList);
                }
                return;
            }

            _Get((InterfacesResponseModel kvpInterfaces, TokenResponseModel token) =>
            {
                if(CheckIsExperienceStore(token))
                {
                    _GetStoreToken((ExperienceStoreLoginResponseModel storeToken) =>
                    {
                        _Request<SpaceListRequestModel, SpaceListResponseModel>(kvpInterfaces.library_space_list,
                            new SpaceListRequestModel(storeToken), (KeyValuePair<bool, SpaceListResponseModel> kvpList) =>
                            {
                                _librarySpaceList = kvpList;
                                if (callback != null)
                                {
                                    callback(_librarySpaceList);
                                }
                            }, isUpdate);
                    });
                }
                else
                {
                    _Request<SpaceListRequestModel, SpaceListResponseModel>(kvpInterfaces.library_space_list,
                    new SpaceListRequestModel(token), (KeyValuePair<bool, SpaceListResponseModel> kvpList) =>
                    {
                        _librarySpaceList = kvpList;
                        if (callback != null)
                        {
                            callback(_librarySpaceList);
                        }
                    }, isUpdate);
                }

            }, isUser);
        }
        /// <summary>
        /// Gets library space cases with the same token choice and cache rules.
        /// </summary>
        public static void GetLibrarySpaceCaseList(bool isUser, Action<KeyValuePair<bool, SpaceCaseListResponseModel>> callback,
            bool isUpdate = false)
        {
            if (_librarySpaceCaseList.Key && !isUpdate)
            {
                if (callback != null)
                {
                    callback(_librarySpaceCaseList);
                }
                return;
            }

            _Get((InterfacesResponseModel kvpInterfaces, TokenResponseModel token) =>
            {
                if(CheckIsExperienceStore(token))
                {
                    _GetStoreToken((ExperienceStoreLoginResponseModel storeToken) =>
                    {
                        _Request<SpaceCaseListRequestModel, SpaceCaseListResponseModel>(kvpInterfaces.library_space_case_list,
                            new SpaceCaseListRequestModel(storeToken), (KeyValuePair<bool, SpaceCaseListResponseModel> kvpList) =>
                            {
                                _librarySpaceCaseList = kvpList;
                                if (callback != null)
                                {
                                    callback(_librarySpaceCaseList);
                                }
                            }, isUpdate);
                    });
                }
                else
                {
                    _Request<SpaceCaseListRequestModel, SpaceCaseListResponseModel>(kvpInterfaces.library_space_case_list,
                    new SpaceCaseListRequestModel(token), (KeyValuePair<bool, SpaceCaseListResponseModel> kvpList) => 
                    {
                        _librarySpaceCaseList = kvpList;
                        if (callback != null)
                        {
                            callback(_librarySpaceCaseList);
                        }
                    }, isUpdate);
                }

            }, isUser);
        }

        /// <summary>
        /// Gets official contact info without a token; cached in _officialInfo.
        /// </summary>
        public static void GetOfficialInfo(Action<KeyValuePair<bool, OfficialContactInfoResponseModel>> callback, bool isUpdate = false)
        {
            if (_officialInfo.Key && !isUpdate)
            {
                if (callback != null)
                {
                    callback(_officialInfo);
                }
                return;
            }
            GetInterfaces((KeyValuePair<bool, InterfacesResponseModel> kvpInterfaces) =>
            {
                if (!kvpInterfaces.Key)
                {
                    return;
                }
                _Request<OfficialContactInfoRequestModel, OfficialContactInfoResponseModel>(kvpInterfaces.Value.official_contact_info,
                            new OfficialContactInfoRequestModel(), (KeyValuePair<bool, OfficialContactInfoResponseModel> kvp) =>
                            {
                                _officialInfo = kvp;
                                if (callback != null)
                                {
                                    callback(_officialInfo);
                                }
                            }, isUpdate);
            }, false);
        }

        /// <summary>
        /// Gets hot spots without a token; AddHotSpot and DeleteHotSpot fetch it again after a
        /// change.
        /// </summary>
        public static void GetHotSpotList(Action<KeyValuePair<bool, HotSpotListResponseModel>> callback, bool isUpdate = false)
        {
            if (_hotspot.Key && !isUpdate)
            {
                if (callback != null)
                {
                    callback(_hotspot);
                }
                return;
            }
            GetInterfaces((KeyValuePair<bool, InterfacesResponseModel> kvpInterfaces) =>
            {
                if (!kvpInterfaces.Key)
                {
                    return;
                }
                _Request<HotSpotListRequestModel, HotSpotListResponseModel>(kvpInterfaces.Value.hotspot_list,
                            new HotSpotListRequestModel(), (KeyValuePair<bool, HotSpotListResponseModel> kvp) =>
                            {
                                _hotspot = kvp;
                                if (callback != null)
                                {
                                    callback(_hotspot);
                                }
                            }, isUpdate);
            }, false);
        }

        /// <summary>
        /// Adds a hot spot item with a token and fetches the hot spot list again on success; the
        /// caller gets the add answer.
        /// </summary>
        public static void AddHotSpot(Action<KeyValuePair<bool, HotSpotAddResponseModel>> callback, HotSpotListItem item)
        {
            _Get((InterfacesResponseModel kvpInterfaces, TokenResponseModel token) =>
            {
                _Request<HotSpotAddRequestModel, HotSpotAddResponseModel>(kvpInterfaces.hotspot_add,
                    new HotSpotAddRequestModel(token, item), (KeyValuePair<bool, HotSpotAddResponseModel> kvp) =>
                    {
                        if(kvp.Key)
                        {
                            Debug.Log("添加成功");
                            GetHotSpotList(null, true);
                        }
                        else
                        {
                            Debug.Log("添加失败");
                        }
                        if (callback != null)
                        {
                            callback(kvp);
                        }
                    }, true, false);
            },true);
        }

        /// <summary>
        /// Deletes hot spot id with a token and fetches the list again on success.
        /// </summary>
        public static void DeleteHotSpot(Action<KeyValuePair<bool, HotSpotDeleteResponseModel>> callback, string id)
        {
            _Get((InterfacesResponseModel kvpInterfaces, TokenResponseModel token) =>
            {
                _Request<HotSpotDeleteRequestModel, HotSpotDeleteResponseModel>(kvpInterfaces.hotspot_delete,
                    new HotSpotDeleteRequestModel(token, id), (KeyValuePair<bool, HotSpotDeleteResponseModel> kvp) =>
                    {
                        if (kvp.Key)
                        {
                            Debug.Log("删除成功");
                            GetHotSpotList(null, true);
                        }
                        else
                        {
                            Debug.Log("删除失败");
                        }
                        if (callback != null)
                        {
                            callback(kvp);
                        }
                    }, false, false);
            }, true);
        }
        /// <summary>
        /// Records id at the igetui_record endpoint with a token; the answer is passed on and not
        /// cached.
        /// </summary>
        public static void RecordGeTui(Action<KeyValuePair<bool, GeTuiRecordResponseModel>> callback, string id)
        {
            _Get((InterfacesResponseModel kvpInterfaces, TokenResponseModel token) =>
            {
                _Request<GeTuiRecordRequestModel, GeTuiRecordResponseModel>(kvpInterfaces.igetui_record,
                    new GeTuiRecordRequestModel(token, id), (KeyValuePair<bool, GeTuiRecordResponseModel> kvp) =>
                    {
                        if (callback != null)
                        {
                            callback(kvp);
                        }
                    }, true, false);

            }, true);

        }

        /// <summary>
        /// Gets scene card categories; isUser decides whether a token is sent, and the result is
        /// cached in _sceneCardCatagory.
        /// </summary>
        public static void GetSceneCardCatagory(bool isUser, Action<KeyValuePair<bool, SceneCardCategoryResponseModel>> callback, bool isUpdate = false)
        {
            if (_sceneCardCatagory.Key && !isUpdate)
            {
                if (callback != null)
                {
                    callback(_sceneCardCatagory);
                }
                return;
            }

            _Get((InterfacesResponseModel interfaces, TokenResponseModel token) =>
            {
                _Request<SceneCardCategoryRequestModel, SceneCardCategoryResponseModel>(interfaces.scene_card_category,
                    new SceneCardCategoryRequestModel(token), (KeyValuePair<bool, SceneCardCategoryResponseModel> kvp) =>
                    {
                        _sceneCardCatagory = kvp;
                        if (callback != null)
                        {
                            callback(_sceneCardCatagory);
                        }
                    }, isUpdate);
            }, isUser);
        }

        /// <summary>
        /// Gets scene cards in the same way, cached in _sceneCardList.
        /// </summary>
        public static void GetSceneCardList(bool isUser, Action<KeyValuePair<bool, SceneCardListResponseModel>> callback, bool isUpdate = false)
        {
            if (_sceneCardList.Key && !isUpdate)
            {
                if (callback != null)
                {
                    callback(_sceneCardList);
                }
                return;
            }

            _Get((InterfacesResponseModel interfaces, TokenResponseModel token) =>
            {
                _Request<SceneCardListRequestModel, SceneCardListResponseModel>(interfaces.scene_card_list,
                    new SceneCardListRequestModel(token), (KeyValuePair<bool, SceneCardListResponseModel> kvp) =>
                    {
                        _sceneCardList = kvp;
                        if (callback != null)
                        {
                            callback(_sceneCardList);
                        }
                    }, isUpdate);
            }, isUser);
        }
        #endregion
    }
}
