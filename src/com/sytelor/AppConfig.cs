/*
 * Holds application-wide settings and session state in static members and lays out the on-disk
 * folder tree. The static constructor runs once, before the first use of any non-const member, and
 * starts the app in a fixed order: frame-rate settings, interface addresses, the auto-login check,
 * touch input, the manager singletons, a daily location refresh, platform setup, the update check
 * and language, then a token request if logged in, and finally the local room list. Most directory
 * getters build on a parent getter and create the folder if it is missing, so reading a deep path
 * creates the whole chain under SaveDirectory. The remaining members are flags and current-session
 * values that other code reads and writes.
 */
using System;
using System.IO;
using UnityEngine;

namespace com.sytelor
{
    /// <summary>
    /// Every member is static or const, so all state here is shared by all callers for the life of
    /// the app.
    /// </summary>
    public sealed class AppConfig
    {
        /// <summary>
        /// Static readonly, so it is fixed once the type is initialized and is read at run time,
        /// unlike the const strings below.
        /// </summary>
        public static readonly bool rIsEnableTest = false;                                                 /// 是否启用测试接口

        /// <summary>
        /// Const strings are copied into calling code at compile time, so reading them does not run
        /// the static constructor, and changing them only takes effect in callers that are rebuilt.
        /// </summary>
        public const string cInterfaceURL = "https://api.tileshop.example/tileshop/v1/interfaces";         /// 常规接口地址，接口地址URL
        public const string cInterfaceURLTest = "http://192.168.8.92:96/tileshop/v1/interfaces";           /// 测试接口地址，接口地址URL

        /// <summary>
        /// Backing field for RoomRoot; it stays null until that getter first runs.
        /// </summary>
        private static Transform _roomRoot;                                                               /// 房间场景根节点
        private static bool _isAutoRotateCamera = true;                                                   /// 训练相机是否自旋转，默认打开自旋转
        /// <summary>
        /// These four tile flags start false, the default for a static bool, and change only
        /// through their matching properties.
        /// </summary>
        private static bool _isEnableTileOffset;                                                          /// 瓷砖是否启用偏移
        private static bool _isEnableTileScale;                                                           /// 瓷砖是否启用缩放
        private static bool _isEnableTileRotation;                                                        /// 瓷砖是否启用旋转
        private static bool _isEnableTileGap;                                                             /// 瓷砖是否启用缝隙
        /// <summary>
        /// Field initializers run before the static constructor body, so this is false when the
        /// constructor reaches its login branch unless something sets it through IsLogined in
        /// between.
        /// </summary>
        private static bool islogined = false;                                                            /// 用户是否登录
        /// <summary>
        /// These local-cache switches all default to true and are exposed through read-write
        /// properties with matching names.
        /// </summary>
        private static bool _isUsedSearchHistory = true;                                                  /// 是否启用本地搜索历史
        private static bool _isUsedLocalQuotation = true;                                                 /// 是否启用本地报价单
        private static bool _isUsedLocalOrderCar = true;                                                  /// 是否启用本地订货单
        private static bool _isUsedClientInfo = true;                                                     /// 是否启用累计用户信息
        private static bool _isUsedLocalRoomScene = true;                                                 /// 是否试用本地图片房间信息
        private static bool _isUsedRoomSceneInfo = true;                                                  /// 是否使用在线房间信息

        public static float UpDown_MinDistance = 0.00011f;                                                /// 头部，底部的Model对象中心点的最小距离

        /// <summary>
        /// Object names used to find or match scene objects; UndoScheme.Undo matches MeshRootName
        /// as a substring of a paving area's parent name.
        /// </summary>
        public static string MeshPlane = "Plane";                                                         /// 铺贴区域名字
        public static string MeshBorder = "Border";                                                       /// 边框名字
        public static string MeshCorner = "Corner";                                                       /// 转角名字
        public static string MeshController = "Control";                                                  /// 控制点名字
        public static string MeshRootName = "DM";                                                         /// 选中的Mesh父物体名字
        public static string Horizon = "-Hor";                                                            /// 选中的水平Mesh名字
        public static string Vertical = "-Ver";                                                           /// 选中的垂直Mesh名字

        /// <summary>
        /// Defaults to false, unlike the other local-cache flags above, and is reached through
        /// IsUsedLocalCullInfo.
        /// </summary>
        private static bool _isUsedLocalCullInfo;                                                         /// 是否使用本地Cull图缓存

        /// <summary>
        /// CheckVersion compares this against the number formed by joining the first two parts of
        /// Application.version, so a version of 3.2 gives 32 and matches it.
        /// </summary>
        public static int VersionCode = 32;                                                               /// 当前应用程序版本号

        /// <summary>
        /// Runs once per app domain on first access to a non-const member. If any step here throws,
        /// the type fails to initialize and later accesses to AppConfig raise
        /// TypeInitializationException for the rest of the run.
        /// </summary>
        static AppConfig()
        {
            // With vSyncCount at 0, frames are no longer tied to the display refresh, so pacing is
            // left to the frame-rate setting made on the next line.
            QualitySettings.vSyncCount = 0;                                                    /// 初始化垂直同步
            QualitySettingUtility.SetFPS(30);                                                  /// 初始化当前目标帧数为30

            if (Application.isEditor)                                                          /// 控制台是否显示在屏幕上
            {
                Debug.developerConsoleVisible = true;
            }
            else
            {
                Debug.developerConsoleVisible = false;
            }

            ModelInfo.GetInterfaces();                                                         /// 初始化接口地址

            ModelManager.OnCheckAutoLogin();                                                   /// 检查自动登录

            // Because the static constructor runs only once, this adds exactly one touch-input
            // object per run, named after the LeanTouch type.
            GameObject lt = new GameObject(typeof(Lean.Touch.LeanTouch).Name); /// 手势识别初始化，最先开启，代码先后顺序有影响
            lt.AddComponent<Lean.Touch.LeanTouch>();

            // Reading each Instance forces that singleton into existence now; of these locals,
            // only addressManager is used later in this constructor.
            AppManager appManager = Singleton<AppManager>.Instance;                            /// App管理
            PavingManager pavingManager = Singleton<PavingManager>.Instance;                   /// 铺贴管理
            ShareManager shareManager = Singleton<ShareManager>.Instance;                      /// 分享管理器
            HotspotManager hotspotManager = Singleton<HotspotManager>.Instance;                /// 热点管理器
            AddressManager addressManager = Singleton<AddressManager>.Instance;                /// 地理位置管理器

            string positionTime = LoginInfo.Read().LocationTime;                                             /// 本地保存的地理位置时间戳
            // A null or empty stored value counts as 0, so the difference is the whole current
            // timestamp and the location is refreshed; a non-numeric value makes int.Parse throw
            // and type initialization fail.
            int beforeTimeStamp = string.IsNullOrEmpty(positionTime) ? 0 : int.Parse(positionTime);
            int nowTimeStamp = DateTimeUtility.ConvertToTimeStamp(DateTime.UtcNow);                          /// 当前时间戳
            // The threshold is 24*60*60 = 86400, one day if the timestamps count seconds. Example:
            // stored 1000 and now 80000 gives 79000, so there is no refresh; now 90000 gives
            // 89000, so GetLocation runs.
            if ((nowTimeStamp - beforeTimeStamp) >= 24 * 60 * 60)                                            /// 时间超过一天，更新位置信息
            {
                addressManager.GetLocation();
            }

            // Windows and macOS standalone players get the fixed resolution. Mobile builds and the
            // editor take the push branch instead, and any other platform gets neither.
            if (Application.platform == RuntimePlatform.WindowsPlayer     ||
                Application.platform == RuntimePlatform.OSXPlayer)                 /// PC端，设置固定分辨率；如果是Android，是不让设置的
            {
                ResolutionUtility.SetResolution(false);
            }
            else if (Application.isMobilePlatform || Application.isEditor)        /// 移动端发布，PC端发布使用个推
            {
                // The instance is fetched only so that it gets created; the local is not used
                // afterwards.
                GetuiPushDemo getuiPushDemo = Singleton<GetuiPushDemo>.Instance;  /// 个推推送初始化
                // The current version is recorded when LoginInfo reports this as the first login
                // under it.
                if ("GalnenexAppOnLine2017".Equals("GalnenexAppOnLine2017") && LoginInfo.IsFirstLoginInCurrentVersion())       /// 当前版本是外网版本   并且   本地缓存中不含最新版本的信息，保存当前版本，同时也需要清空数据
                {
                    LoginInfo.RecordVersoin();
                }
            }

            ModelManager.OnCheckUpdate();                                                                   /// 检查更新

            // A stored language takes priority; a null or empty value falls back to the system
            // language from LanguageManager.
            string fromlocalLanguage = LoginInfo.Read().Language;
            Lean.LeanLocalization.CurrentLanguage = string.IsNullOrEmpty(fromlocalLanguage) ? Singleton<LanguageManager>.Instance.SystemLanguage : fromlocalLanguage;

            if (islogined)                                                                          /// 如果登录，过了自动登录验证之后，说明token没过期
            {
                LoginInfo loginInfo = LoginInfo.Read();                                             /// 从本地读取登录信息，保存下本地登录信息，否则一启动会清空缓存的登录信息
                // The stored account and password are passed to GetToken. GetExperiecneStoreId is
                // called only inside the callback, so it runs after GetToken delivers its result.
                ModelInfo.GetToken(loginInfo.Account, loginInfo.Password, kvpToken =>
                {
                    ModelInfo.GetExperiecneStoreId();
                });
            }

            // The local room list is read last, after the language and login steps above.
            LocalRoomSceneModel.Read();                                                   /// 读取本地房间列表
        }

        /// <summary>
        /// App程序保存的根目录
        /// </summary>
        public static string SaveDirectory
        {
            get
            {
                // Builds on persistentDataPath plus a slash. In the Windows editor and Windows
                // player, the company and product name segments are swapped for fixed folder
                // names, so the location does not follow the project settings. String.Replace
                // changes every occurrence, including any other part of the path that contains
                // those names.
                string saveDirector = Application.persistentDataPath + "/";
                if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
                {
                    saveDirector = saveDirector.Replace(Application.companyName, "SYTELOR");
                    saveDirector = saveDirector.Replace(Application.productName, "GalnenexAppOnLine2017");
                }
                // The folder is created on read, so callers can write into it straight away, at
                // the cost of a file-system check on every access.
                if (!Directory.Exists(saveDirector))
                {
                    Directory.CreateDirectory(saveDirector);
                }
                return saveDirector;
            }
        }

        /// <summary>
        /// 更新apk要下载目录
        /// </summary>
        public static string DownloadDirectory
        {
            get
            {
                string downLoadDirector = string.Empty;
                // Mobile downloads go under SaveDirectory/Install/, which also creates
                // SaveDirectory; every other platform, the editor included, uses the user's
                // desktop folder.
                if (Application.isMobilePlatform)
                {
                    downLoadDirector = SaveDirectory + "Install/";
                }
                else
                {
                    // GetFolderPath returns the desktop path without a trailing separator, so a
                    // backslash is appended before file names are added.
                    downLoadDirector = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + "\\";
                }
                if (!Directory.Exists(downLoadDirector))
                {
                    Directory.CreateDirectory(downLoadDirector);
                }
                return downLoadDirector;
            }
        }

        /// <summary>
        /// 默认方式缝隙图
        /// </summary>
        public static Texture2D DefaultGap
        {
            get
            {
                // The texture is cached by key in CacheManager's list: the first read loads the
                // resource and adds it, and later reads find the cached entry. The key and the
                // resource name differ: key Gap-001 holds Textures/Gap/Gap-101. If Resources.Load
                // finds nothing it returns null, and that null is what is handed to the cache.
                bool exitsImage = Singleton<CacheManager>.Instance.GetPavingGapList.Exists(kvp =>
                {
                    return kvp.Key == "Gap-001";
                });
                if (!exitsImage)
                {
                    Singleton<CacheManager>.Instance.AddImageToPavingGapList("Gap-001", Resources.Load<Texture2D>("Textures/Gap/Gap-101"));
                }
                return Singleton<CacheManager>.Instance.GetPavingGapList.Find(kvp =>
                {
                    return kvp.Key == "Gap-001";
                }).Value;
            }
        }

        /// <summary>
        /// 印象效果缝隙图
        /// </summary>
        public static Texture2D GapYX
        {
            get
            {
                // Uses the same load-once pattern as DefaultGap, with the key and the resource
                // both named Gap-YX.
                bool exitsImage = Singleton<CacheManager>.Instance.GetPavingGapList.Exists(kvp =>
                {
                    return kvp.Key == "Gap-YX";
                });
                if (!exitsImage)
                {
                    Singleton<CacheManager>.Instance.AddImageToPavingGapList("Gap-YX", Resources.Load<Texture2D>("Textures/Gap/Gap-YX"));
                }
                return Singleton<CacheManager>.Instance.GetPavingGapList.Find(kvp =>
                {
                    return kvp.Key == "Gap-YX";
                }).Value;
            }
        }

        /// <summary>
        /// 获取弹窗资源目录
        /// </summary>
        public static string PopupsResourcesDirectory
        {
            get
            {
                // A Resources-relative path with a trailing slash, for appending a prefab name;
                // unlike the disk folders, it creates nothing.
                return "Prefabs/Popups/";
            }
        }

        public static GameObject ExplosionEffects
        {
            get
            {
                // Resources.Load runs again on every read and nothing is cached here, so callers
                // that need the prefab repeatedly should keep the result.
                return Resources.Load<GameObject>("Prefabs/Effects/Explosion");
            }
        }

        /// <summary>
        /// 获取真实项目下的根节点
        /// </summary>
        public static Transform RoomRoot
        {
            get
            {
                // Unity's overloaded null check also treats a destroyed object as null, so if the
                // root is destroyed, for example by a scene change, the next read creates a new
                // Room Root.
                if (_roomRoot != null)
                {
                    return _roomRoot;
                }
                _roomRoot = new GameObject("Room Root").transform;
                return _roomRoot;
            }
        }
        /// <summary>
        /// 获取当前房间场景的模型根节点
        /// </summary>
        public static Transform RoomSceneMeshRoot { get; set; }
        /// <summary>
        /// 获取当前的房间场景
        /// </summary>
        public static RoomSceneListItem CurrentRoomSceneInstance { get; set; }
        /// <summary>
        /// 获取或设置相机是否自动旋转
        /// </summary>
        public static bool IsAutoRotateCamera
        {
            get { return _isAutoRotateCamera; }
            set { _isAutoRotateCamera = value; }
        }
        /// <summary>
        /// 是否可以偏移瓷砖
        /// </summary>
        public static bool IsEnableTileOffset
        {
            get { return _isEnableTileOffset; }
            set { _isEnableTileOffset = value; }
        }
        /// <summary>
        /// 是否可以缩放瓷砖
        /// </summary>
        public static bool IsEnableTileScale
        {
            get { return _isEnableTileScale; }
            set { _isEnableTileScale = value; }
        }
        /// <summary>
        /// 是否可以旋转瓷砖
        /// </summary>
        public static bool IsEnableTileRotation
        {
            get { return _isEnableTileRotation; }
            set { _isEnableTileRotation = value; }
        }
        /// <summary>
        /// 是否使用缝隙
        /// </summary>
        public static bool IsEnableTileGap
        {
            get { return _isEnableTileGap; }
            set { _isEnableTileGap = value; }
        }
        /// <summary>
        /// 是否正在同步数据
        /// </summary>
        public static bool IsSyncing { get; set; }
        /// <summary>
        /// 同步完成后的回调
        /// </summary>
        public static Action OnSyncFinished { get; set; }
        /// <summary>
        /// 显示取消按钮
        /// </summary>
        public static bool ShowShutdownButton
        {
            get
            {
                // True in the Windows editor, or in a Windows standalone player on a touch-capable
                // device; false everywhere else, including macOS and mobile.
                if (Application.platform == RuntimePlatform.WindowsEditor ||
                    (Application.platform == RuntimePlatform.WindowsPlayer && Input.touchSupported))
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// 用户是否登录
        /// </summary>
        public static bool IsLogined { get { return islogined; } set { islogined = value; } }
        #region Solution
        /// <summary>
        /// Solution
        /// </summary>
        public static string OfficialDirectory
        {
            get
            {
                // Root of the Official tree, SaveDirectory + "Official/". The getters below chain
                // from it: Official_Image_Paving_GapDirectory reads
                // Official_Image_PavingDirectory, which reads Official_ImageDirectory, and so on,
                // each creating its folder. The result is
                // SaveDirectory/Official/Image/Paving/Gap/.
                string officialDirectory = SaveDirectory + "Official/";
                if (!Directory.Exists(officialDirectory))
                {
                    Directory.CreateDirectory(officialDirectory);
                }
                return officialDirectory;
            }
        }
        /// <summary>
        /// Asset
        /// </summary>
        public static string Official_AssetDirectory
        {
            get
            {
                // The HouseScene and RoomScene asset folders hang off this one.
                string officialAssetDirectory = OfficialDirectory + "Asset/";
                if (!Directory.Exists(officialAssetDirectory))
                {
                    Directory.CreateDirectory(officialAssetDirectory);
                }
                return officialAssetDirectory;
            }
        }
        /// <summary>
        /// Asset/HouseScene
        /// </summary>
        public static string Official_Asset_HouseDirectory
        {
            get
            {
                string official_Asset_HouseDirectory = Official_AssetDirectory + "HouseScene/";
                if (!Directory.Exists(official_Asset_HouseDirectory))
                {
                    Directory.CreateDirectory(official_Asset_HouseDirectory);
                }
                return official_Asset_HouseDirectory;
            }
        }
        /// <summary>
        /// Asset/RoomScene
        /// </summary>
        public static string Official_Asset_RoomDirectory
        {
            get
            {
                string official_Asset_RoomDirectory = Official_AssetDirectory + "RoomScene/";
                if (!Directory.Exists(official_Asset_RoomDirectory))
                {
                    Directory.CreateDirectory(official_Asset_RoomDirectory);
                }
                return official_Asset_RoomDirectory;
            }
        }
        /// <summary>
        /// Audio
        /// </summary>
        public static string Official_AudioDirectory
        {
            get
            {
                string official_AudioDirectory = OfficialDirectory + "Audio/";
                if (!Directory.Exists(official_AudioDirectory))
                {
                    Directory.CreateDirectory(official_AudioDirectory);
                }
                return official_AudioDirectory;
            }
        }
        /// <summary>
        /// Data
        /// </summary>
        public static string Official_DataDirectory
        {
            get
            {
                string official_DataDirectory = OfficialDirectory + "Data/";
                if (!Directory.Exists(official_DataDirectory))
                {
                    Directory.CreateDirectory(official_DataDirectory);
                }
                return official_DataDirectory;
            }
        }
        /// <summary>
        /// Image
        /// </summary>
        public static string Official_ImageDirectory
        {
            get
            {
                // Eight folders hang off Image: House, News, Paving, Product, Store, Posters, Room
                // and Library.
                string official_ImageDirectory = OfficialDirectory + "Image/";
                if (!Directory.Exists(official_ImageDirectory))
                {
                    Directory.CreateDirectory(official_ImageDirectory);
                }
                return official_ImageDirectory;
            }
        }
        /// <summary>
        /// Image/House
        /// </summary>
        public static string Official_Image_HouseDirectory
        {
            get
            {
                string official_Image_HouseDirectory = Official_ImageDirectory + "House/";
                if (!Directory.Exists(official_Image_HouseDirectory))
                {
                    Directory.CreateDirectory(official_Image_HouseDirectory);
                }
                return official_Image_HouseDirectory;
            }
        }
        /// <summary>
        /// Image/House/Small
        /// </summary>
        public static string Official_Image_House_SmallDirectory
        {
            get
            {
                string official_Image_House_SmallDirectory = Official_Image_HouseDirectory + "Small/";
                if (!Directory.Exists(official_Image_House_SmallDirectory))
                {
                    Directory.CreateDirectory(official_Image_House_SmallDirectory);
                }
                return official_Image_House_SmallDirectory;
            }
        }
        /// <summary>
        /// Image/News
        /// </summary>
        public static string Official_Image_NewsDirectory
        {
            get
            {
                string official_Image_NewsDirectory = Official_ImageDirectory + "News/";
                if (!Directory.Exists(official_Image_NewsDirectory))
                {
                    Directory.CreateDirectory(official_Image_NewsDirectory);
                }
                return official_Image_NewsDirectory;
            }
        }
        /// <summary>
        /// Image/Paving
        /// </summary>
        public static string Official_Image_PavingDirectory
        {
            get
            {
                // Paving has three subfolders: Gap, Mask and Thumbnail.
                string official_Image_PavingDirectory = Official_ImageDirectory + "Paving/";
                if (!Directory.Exists(official_Image_PavingDirectory))
                {
                    Directory.CreateDirectory(official_Image_PavingDirectory);
                }
                return official_Image_PavingDirectory;
            }
        }
        /// <summary>
        /// Image/Paving/Gap
        /// </summary>
        public static string Official_Image_Paving_GapDirectory
        {
            get
            {
                string official_Image_Paving_GapDirectory = Official_Image_PavingDirectory + "Gap/";
                if (!Directory.Exists(official_Image_Paving_GapDirectory))
                {
                    Directory.CreateDirectory(official_Image_Paving_GapDirectory);
                }
                return official_Image_Paving_GapDirectory;
            }
        }
        /// <summary>
        /// Image/Paving/Mask
        /// </summary>
        public static string Official_Image_Paving_MaskDirectory
        {
            get
            {
                string official_Image_Paving_MaskDirectory = Official_Image_PavingDirectory + "Mask/";
                if (!Directory.Exists(official_Image_Paving_MaskDirectory))
                {
                    Directory.CreateDirectory(official_Image_Paving_MaskDirectory);
                }
                return official_Image_Paving_MaskDirectory;
            }
        }
        /// <summary>
        /// Image/Paving/Thumbnail
        /// </summary>
        public static string Official_Image_Paving_ThumbnailDirectory
        {
            get
            {
                string official_Image_Paving_ThumbnailDirectory = Official_Image_PavingDirectory + "Thumbnail/";
                if (!Directory.Exists(official_Image_Paving_ThumbnailDirectory))
                {
                    Directory.CreateDirectory(official_Image_Paving_ThumbnailDirectory);
                }
                return official_Image_Paving_ThumbnailDirectory;
            }
        }
        /// <summary>
        /// Image/Product
        /// </summary>
        public static string Official_Image_ProductDirectory
        {
            get
            {
                string official_Image_ProductDirectory = Official_ImageDirectory + "Product/";
                if (!Directory.Exists(official_Image_ProductDirectory))
                {
                    Directory.CreateDirectory(official_Image_ProductDirectory);
                }
                return official_Image_ProductDirectory;
            }
        }
        /// <summary>
        /// Image/Product/Case
        /// </summary>
        public static string Official_Image_Product_CaseDirectory
        {
            get
            {
                string official_Image_Product_CaseDirectory = Official_Image_ProductDirectory + "Case/";
                if (!Directory.Exists(official_Image_Product_CaseDirectory))
                {
                    Directory.CreateDirectory(official_Image_Product_CaseDirectory);
                }
                return official_Image_Product_CaseDirectory;
            }
        }
        /// <summary>
        /// Image/Store
        /// </summary>
        public static string Official_Image_StoreDirectory
        {
            get
            {
                string official_Image_StoreDirectory = Official_ImageDirectory + "Store/";
                if (!Directory.Exists(official_Image_StoreDirectory))
                {
                    Directory.CreateDirectory(official_Image_StoreDirectory);
                }
                return official_Image_StoreDirectory;
            }
        }
        /// <summary>
        /// Image/Posters
        /// </summary>
        public static string Official_Image_PostersDirectory
        {
            get
            {
                string postersDirectory = Official_ImageDirectory + "Posters/";
                if (!Directory.Exists(postersDirectory))
                {
                    Directory.CreateDirectory(postersDirectory);
                }
                return postersDirectory;
            }
        }
        /// <summary>
        /// Image/Room
        /// </summary>
        public static string Official_Image_RoomDirectory
        {
            get
            {
                string official_Image_RoomDirectory = Official_ImageDirectory + "Room/";
                if (!Directory.Exists(official_Image_RoomDirectory))
                {
                    Directory.CreateDirectory(official_Image_RoomDirectory);
                }
                return official_Image_RoomDirectory;
            }
        }
        /// <summary>
        /// Image/Room/Small
        /// </summary>
        public static string Official_Image_Room_SamllDirectory
        {
            get
            {
                // The property name is spelled Samll, but the folder on disk is Small/.
                string official_Image_Room_SamllDirectory = Official_Image_RoomDirectory + "Small/";
                if (!Directory.Exists(official_Image_Room_SamllDirectory))
                {
                    Directory.CreateDirectory(official_Image_Room_SamllDirectory);
                }
                return official_Image_Room_SamllDirectory;
            }
        }
        /// <summary>
        /// Image/Room/Large
        /// </summary>
        public static string Official_Image_Room_LargeDirectory
        {
            get
            {
                string official_Image_Room_LargeDirectory = Official_Image_RoomDirectory + "Large/";
                if (!Directory.Exists(official_Image_Room_LargeDirectory))
                {
                    Directory.CreateDirectory(official_Image_Room_LargeDirectory);
                }
                return official_Image_Room_LargeDirectory;
            }
        }
        /// <summary>
        /// Image/Library
        /// </summary>
        public static string Official_Image_LibraryDirectory
        {
            get
            {
                string official_Image_LibrariesDirectory = Official_ImageDirectory + "Library/";
                if (!Directory.Exists(official_Image_LibrariesDirectory))
                {
                    Directory.CreateDirectory(official_Image_LibrariesDirectory);
                }
                return official_Image_LibrariesDirectory;
            }
        }
        #endregion Solution

        #region User
        public static string UserRootDirectory
        {
            get
            {
                // Data for each account sits under SaveDirectory/User/ followed by the account id.
                string userDirectory = SaveDirectory + "User/";
                if (!Directory.Exists(userDirectory))
                {
                    Directory.CreateDirectory(userDirectory);
                }
                return userDirectory;
            }
        }
        /// <summary>
        /// 获取或设置当前正在使用的账户ID
        /// </summary>
        public static string UsingAccountId { get; set; }
        /// <summary>
        /// 获取用户数据目录
        /// </summary>
        public static string UserDirectory
        {
            get
            {
                // The account id is inserted as is, so it has to be a valid folder name. Changing
                // UsingAccountId moves every User_* path, and User_GoodsCullDirectory, to another
                // folder.
                string userDirectory = UserRootDirectory + UsingAccountId + "/";
                if (!Directory.Exists(userDirectory))
                {
                    Directory.CreateDirectory(userDirectory);
                }
                return userDirectory;
            }
        }
        /// <summary>
        /// Data
        /// </summary>
        public static string User_DataDirectory
        {
            get
            {
                // Each User_* getter reads UserDirectory first, so every read repeats the
                // existence checks from SaveDirectory downward.
                string user_DataDirectory = UserDirectory + "Data/";
                if (!Directory.Exists(user_DataDirectory))
                {
                    Directory.CreateDirectory(user_DataDirectory);
                }
                return user_DataDirectory;
            }
        }
        /// <summary>
        /// Panorama
        /// </summary>
        public static string User_PanoramaDirectory
        {
            get
            {
                string user_PanoramaDirectory = UserDirectory + "Panorama/";
                if (!Directory.Exists(user_PanoramaDirectory))
                {
                    Directory.CreateDirectory(user_PanoramaDirectory);
                }
                return user_PanoramaDirectory;
            }
        }
        /// <summary>
        /// RoomScene
        /// </summary>
        public static string User_Data_RoomSceneDirectory
        {
            get
            {
                // Despite its name, this folder sits directly under the account folder as
                // RoomScene/, not under Data/.
                string user_Data_RoomSceneDirectory = UserDirectory + "RoomScene/";
                if (!Directory.Exists(user_Data_RoomSceneDirectory))
                {
                    Directory.CreateDirectory(user_Data_RoomSceneDirectory);
                }
                return user_Data_RoomSceneDirectory;
            }
        }
        /// <summary>
        /// PaveScheme
        /// </summary>
        public static string User_PaveSchemeDirectory
        {
            get
            {
                string pavingSchemeDirectory = UserDirectory + "PaveScheme/";
                if (!Directory.Exists(pavingSchemeDirectory))
                {
                    Directory.CreateDirectory(pavingSchemeDirectory);
                }
                return pavingSchemeDirectory;
            }
        }
        /// <summary>
        /// Library
        /// </summary>
        public static string User_LibraryDirectory
        {
            get
            {
                string user_LibrariesDirectory = UserDirectory + "Library/";
                if (!Directory.Exists(user_LibrariesDirectory))
                {
                    Directory.CreateDirectory(user_LibrariesDirectory);
                }
                return user_LibrariesDirectory;
            }
        }
        /// <summary>
        /// Store
        /// </summary>
        public static string User_StoreDirectory
        {
            get
            {
                string user_StoreDirectory = UserDirectory + "Store/";
                if (!Directory.Exists(user_StoreDirectory))
                {
                    Directory.CreateDirectory(user_StoreDirectory);
                }
                return user_StoreDirectory;
            }
        }

        /// <summary>
        /// Store/Posters图文件存储路径
        /// </summary>
        public static string User_Store_PostersDirectory
        {
            get
            {
                // Posters for the account sit inside its Store folder, which is created first.
                string postersDirectory = User_StoreDirectory + "Posters/";
                if (!Directory.Exists(postersDirectory))
                {
                    Directory.CreateDirectory(postersDirectory);
                }
                return postersDirectory;
            }
        }

        /// <summary>
        /// Product
        /// </summary>
        public static string User_ProductDirectory
        {
            get
            {
                string user_ProductDirectory = UserDirectory + "Product/";
                if (!Directory.Exists(user_ProductDirectory))
                {
                    Directory.CreateDirectory(user_ProductDirectory);
                }
                return user_ProductDirectory;
            }
        }
        /// <summary>
        /// Product/Case
        /// </summary>
        public static string User_Product_CaseDirectory
        {
            get
            {
                string user_Product_CaseDirectory = User_ProductDirectory + "Case/";
                if (!Directory.Exists(user_Product_CaseDirectory))
                {
                    Directory.CreateDirectory(user_Product_CaseDirectory);
                }
                return user_Product_CaseDirectory;
            }
        }
        #endregion User

        /// <summary>
        /// 获取个人分享信息存储跟目录
        /// </summary>
        public static string Official_ShareDirectory
        {
            get
            {
                // Share data sits in the Official tree, not under the account folder, so these
                // paths do not change with UsingAccountId.
                string shareDirectory = OfficialDirectory + "Share/";
                if (!Directory.Exists(shareDirectory))
                {
                    Directory.CreateDirectory(shareDirectory);
                }

                return shareDirectory;
            }
        }

        /// <summary>
        /// 获取分享模块用户的登录信息存储目录
        /// </summary>
        public static string Official_Share_LoginInfoDirectory
        {
            get
            {
                string loginInfoDirectory = Official_ShareDirectory + "LoginInfo/";
                if (!Directory.Exists(loginInfoDirectory))
                {
                    Directory.CreateDirectory(loginInfoDirectory);
                }

                return loginInfoDirectory;
            }
        }

        /// <summary>
        /// 获取分享模块截图存储目录
        /// </summary>
        public static string Official_Share_ScreenShotDirectory
        {
            get
            {
                string screenShotDirectory = Official_ShareDirectory + "ScreenShot/";
                if (!Directory.Exists(screenShotDirectory))
                {
                    Directory.CreateDirectory(screenShotDirectory);
                }

                return screenShotDirectory;
            }
        }

        /// <summary>
        /// 获取搜索历史信息存储跟目录
        /// </summary>
        public static string Official_Share_SearchHistoryDirectory
        {
            get
            {
                // Search history is filed under Share/, next to LoginInfo, ScreenShot and Scene.
                string searchHistoryDirectory = Official_ShareDirectory + "SearchHistory/";
                if (!Directory.Exists(searchHistoryDirectory))
                {
                    Directory.CreateDirectory(searchHistoryDirectory);
                }

                return searchHistoryDirectory;
            }
        }

        /// <summary>
        /// 获取存储分享场景的根目录
        /// </summary>
        public static string Official_Share_SceneDirectory
        {
            get
            {
                string sceneDirectory = Official_ShareDirectory + "Scene/";
                if (!Directory.Exists(sceneDirectory))
                {
                    Directory.CreateDirectory(sceneDirectory);
                }

                return sceneDirectory;
            }
        }

        #region 本地缓存
        /// <summary>
        /// 是否使用本地缓存搜索历史
        /// </summary>
        public static bool IsUsedSearchHistory
        {
            get { return _isUsedSearchHistory; }
            set { _isUsedSearchHistory = value; }
        }

        /// <summary>
        /// 是否使用本地缓存报价单
        /// </summary>
        public static bool IsUsedLocalQuotation
        {
            get { return _isUsedLocalQuotation; }
            set { _isUsedLocalQuotation = value; }
        }

        /// <summary>
        /// 是否使用本地缓存订货单
        /// </summary>
        public static bool IsUsedLocalOrderCar
        {
            get { return _isUsedLocalOrderCar; }
            set { _isUsedLocalOrderCar = value; }
        }

        /// <summary>
        /// 是否使用云客户信息
        /// </summary>
        public static bool IsUsedClientInfo
        {
            get { return _isUsedClientInfo; }
            set { _isUsedClientInfo = value; }
        }

        /// <summary>
        /// 是否使用本地图片房间
        /// </summary>
        public static bool IsUsedLocalRoomScene
        {
            get { return _isUsedLocalRoomScene; }
            set { _isUsedLocalRoomScene = value; }
        }
        /// <summary>
        /// 是否使用在线房间
        /// </summary>
        public static bool IsUsedRoomSceneInfo
        {
            get { return _isUsedRoomSceneInfo; }
            set { _isUsedRoomSceneInfo = value; }
        }

        /// <summary>
        /// 获取或设置登录账户类型
        /// </summary>
        public static string AccountType { get; set; }

        /// <summary>
        /// 获取或设置账户的报价等级，只针对普通会员
        /// </summary>
        public static string AccountMealLevel { get; set; }

        /// <summary>
        /// 获取或设置当前流程中选中订单项
        /// </summary>
        public static MealOrderListItem CurrentOrderItem { get; set; }

        /// <summary>
        /// 获取或设置体验店id
        /// </summary>
        public static string ExperienceStoreId { get; set; }
        #endregion
        #region 裁剪
        /// <summary>
        /// 房间列表区域索引
        /// </summary>
        public static int MeshIndex
        {
            // Auto-property with no backing logic; it reads 0 until something assigns it.
            get;
            set;
        }
        /// <summary>
        /// 铺贴设计师是否从创建新单或者查询历史单子进来
        /// </summary>
        public static bool IsNewScene
        {
            get;
            set;
        }

        /// <summary>
        /// 是否裁剪
        /// </summary>
        public static bool IsEnableMesh
        {
            // Starts false, like IsNewScene, until assigned.
            get;
            set;
        }

        /// <summary>
        /// 是否使用本地GoodCull缓存图片
        /// </summary>
        public static bool IsUsedLocalCullInfo
        {
            get { return _isUsedLocalCullInfo; }
            set { _isUsedLocalCullInfo = value; }
        }

        /// <summary>
        /// 获取用户GoodsCull图存储目录
        /// </summary>
        public static string User_GoodsCullDirectory
        {
            get
            {
                // Stored per account under CullPicture/, so switching UsingAccountId also switches
                // this cache folder.
                string goodsCullDirectory = UserDirectory + "CullPicture/";
                if (!Directory.Exists(goodsCullDirectory))
                {
                    Directory.CreateDirectory(goodsCullDirectory);
                }
                return goodsCullDirectory;
            }
        }
        #endregion

        /// <summary>
        /// 检测应用程序版本
        /// </summary>
        /// <returns></returns>
        public static bool CheckVersion()
        {
            // Joins the first two dot-separated parts of Application.version as text and parses
            // the result. Examples: 3.2.0 gives "32", which passes against VersionCode 32; 3.1
            // gives 31 and fails; 3.10 gives 310. A version with no dot makes the [1] index throw,
            // and a non-numeric part makes int.Parse throw.
            int version = int.Parse(Application.version.Split('.')[0] + Application.version.Split('.')[1]);

            if (version >= VersionCode)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 获取场景卡存储根目录
        /// </summary>
        public static string Official_SceneCard
        {
            get
            {
                // The scene-card folder sits in the Official tree, with Image/ and Asset/ below
                // it.
                string sceneCard = OfficialDirectory + "SceneCard/";
                if (!Directory.Exists(sceneCard))
                {
                    Directory.CreateDirectory(sceneCard);
                }

                return sceneCard;
            }
        }

        /// <summary>
        /// 获取场景卡中图片存放的目录
        /// </summary>
        public static string Official_SceneCardImage
        {
            get
            {
                string sceneCardImage = Official_SceneCard + "Image/";
                if (!Directory.Exists(sceneCardImage))
                {
                    Directory.CreateDirectory(sceneCardImage);
                }

                return sceneCardImage;
            }
        }

        /// <summary>
        /// 获取场景卡中资源存放的目录
        /// </summary>
        public static string Official_SceneCardAsset
        {
            get
            {
                string sceneCardAsset = Official_SceneCard + "Asset/";
                if (!Directory.Exists(sceneCardAsset))
                {
                    Directory.CreateDirectory(sceneCardAsset);
                }

                return sceneCardAsset;
            }
        }
    }
}
