/*
 * Holds app-wide UI state as statics: screen size and width ratio written at startup, safe-area
 * insets, device flags, shared colours, lazily loaded default textures and cameras, and cached
 * panorama titles. Its other members forward to other managers for view cleanup, frame rate and
 * paving selections, or call the Android activity to open the photo album.
 */
using System.Collections.Generic;
using UnityEngine;
using com.sytelor;

public static class UIManager
{
    #region 变量

    public static string curSceneName { get; set; }

    /// <summary>
    /// These defaults hold until StartGetScreenWidth writes measured values. A ratio of 1 means no
    /// scaling.
    /// </summary>
    private static float _screenWidth = 1125;

    private static float _screenHeight = 2001;

    private static float _screenWidthRadio = 1;

    private static float _topSpace = 0;

    private static float _bottomSpace = 0;

    private static float _leftSpace = 0;

    private static Texture2D _mDefault;

    private static Texture2D _mDefaultGray;

    private static Camera _camera;

    public static Color32 Select = new Color32(0xF0, 0x81, 0x29, 0xFF);

    public static Color32 F1 = new Color32(0xF1, 0xF1, 0xF1, 0xFF);

    public static Color32 Color47 = new Color32(0x47, 0x47, 0x47, 0xFF);

    public static Color32 A1 = new Color32(0xA1, 0xA1, 0xA1, 0xFF);

    public static Color32 F0 = new Color32(0xF0, 0xF0, 0xF0, 0xFF);

    public static Color32 Color102 = new Color32(0x66, 0x66, 0x66, 0xFF);

    public static Color32 BgSelect = new Color32(0xFF, 0xE5, 0xCE, 0xFF);

    public static Color32 Red = new Color32(0xF3, 0x1C, 0x1C, 0xFF);

    public static bool isIphoneX = false;

    public static bool isIpad = false;

    #endregion

    /// <summary>
    /// 当前全景图信息-用于非列表存储
    /// </summary>
    public static PanoramaListItem CurrentPanorama = null;

    /// <summary>
    /// Cache for GetPanoTitle. Only a successful, non-empty fetch replaces it.
    /// </summary>
    private static List<PanoramaTitleItem> _panoTitle = new List<PanoramaTitleItem>();

    /// <summary>
    /// 获取全景图题目
    /// </summary>
    /// <param name="callback"></param>
    /// <param name="update"></param>
    public static void GetPanoTitle(System.Action<string> callback, bool update = false)
    {
        // Fetches when forced or when nothing is cached. The callback then runs only if the fetch
        // succeeds with at least one title, so a failed fetch never calls back.
        if (update || _panoTitle == null || _panoTitle.Count < 1)
        {
            ModelInfo.GetPanoramaTitle((kvp) =>
            {
                if (kvp.Key && kvp.Value.list != null && kvp.Value.list.Count > 0)
                {
                    _panoTitle = kvp.Value.list;
                    // Random.Range with ints excludes the upper bound, so num is an index from 0
                    // to Count - 1.
                    int num = Random.Range(0, _panoTitle.Count);
                    if (callback != null)
                    {
                        callback(_panoTitle[num].name);
                    }
                }
            },update);
        }
        else
        {
            // Served from the cache, so no request is made and the callback runs at once.
            int num = Random.Range(0, _panoTitle.Count);
            if (callback != null)
            {
                callback(_panoTitle[num].name);
            }
        }
    }

    /// <summary>
    /// Sets the FPS.
    /// </summary>
    /// <param name="value">Value.</param>
    public static void SetFPS(int value)
    {
        QualitySettingUtility.SetFPS(value);
    }

    /// <summary>
    /// 强制退出使用
    /// </summary>
    public static void ForcedQuit()
    {
        // Deletes every view except the two listed.
        ViewManager.DeleteAllExcept(ViewName.My, ViewName.ViewExchange);
    }

    public static void ForceQuit_Ipad()
    {
        Ipad_ViewManager.DeleteAllExcept(Ipad_ViewName.My, Ipad_ViewName.MainMenuPanel, Ipad_ViewName.FindView);
    }

    #region 获取与设置UI的访问和获取值的操作

    /// <summary>
    /// 屏幕宽度(以IPhone6分辨率为参考值)
    /// </summary>
    public static float ScreenWidth { get { return _screenWidth; } set { _screenWidth = value; } }

    /// <summary>
    /// 高度之 3D_UI中非手机分辨率屏幕的高度(以摄像机视野为准) 手机在服务端适配，此参数不需要
    /// </summary>
    public static float ScreenHeight { get { return _screenHeight; } set { _screenHeight = value; } }

    /// <summary>
    /// 根据当前屏幕和D60分辨率，得到屏幕缩放比
    /// </summary>
    public static float ScreenWidthRadio { get { return _screenWidthRadio; } set { _screenWidthRadio = value; } }

    /// <summary>
    /// Unitl3D的尺寸需要根据屏幕缩放调整
    /// </summary>
    public static float TopSpace { get { return _topSpace; } set { _topSpace = value; } }

    /// <summary>
    /// Bottom and left insets are set to 66 by StartGetScreenWidth for the matched device and
    /// otherwise stay 0.
    /// </summary>
    public static float BottomSpace { get { return _bottomSpace; } set { _bottomSpace = value; } }

    public static float LeftSpace { get { return _leftSpace; } set { _leftSpace = value; } }
    #endregion

    #region 公共资源
    /// <summary>
    /// 默认图片
    /// </summary>
    public static Texture2D defaule
    {
        get
        {
            // Loaded on first access. Unity's null check also triggers a reload after the texture
            // is destroyed, and a missing resource stays null and is retried on the next read.
            if (null == _mDefault)
            {
                _mDefault = Resources.Load<Texture2D>("Default/White");
            }
            return _mDefault;
        }
    }

    /// <summary>
    /// 默认灰色图片
    /// </summary>
    public static Texture2D defauleGray
    {
        get
        {
            if (null == _mDefaultGray)
            {
                _mDefaultGray = Resources.Load<Texture2D>("Default/Gray");
            }
            return _mDefaultGray;
        }
    }

    /// <summary>
    /// 和3DUI匹配的摄像机
    /// </summary>
    public static Camera UICamera
    {
        get
        {
            if (null == _camera)
            {
                // Found by child name under the view root on first access, then cached.
                _camera = ViewManager.verticalRoot.Find("Camera").GetComponent<Camera>();
            }

            return _camera;
        }
    }

    /// <summary>
    /// ipad UI摄像机
    /// </summary>
    public static Camera IpadUICamera
    {
        get
        {
            if (null == _camera)
            {
                _camera = Ipad_ViewManager.RootTrans.Find("Camera").GetComponent<Camera>();
            }
            return _camera;
        }
    }

    #endregion

    #region 调用安卓方法

   public static void OpenAlbum()
    {
        // The using blocks dispose both JNI wrappers, freeing their Java references. The current
        // activity must define _OpenPhotoAlbum, and these classes work only on Android.
        using (AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject ajo = ajc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                ajo.Call("_OpenPhotoAlbum");
                UnityEngine.Debug.Log("打开成功");
            }
        }
    }



    #endregion

    /// <summary>
    ///是否在编辑器(一套编辑器用的是测试，正式使用时，此参数改为false
    /// </summary>
    public static bool isTest
    {
        get
        {
            // Returns a constant true, while IsEditorTest below returns a constant false.
            return true;
        }
    }

    public static bool IsEditorTest
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// 设置铺装
    /// </summary>
    /// <param name="pave"></param>
    public static void SetPave(PavingTypeItem pave)
    {
        // Forwards the choice to PavingManager. SetMain, SetRed, SetGreen and SetBlue do the same
        // for their product slots.
        PavingManager.PavingTypeItem = pave;
    }

    public static void SetMain(GoodsListItem model)
    {
        PavingManager.ProductItem_Main = model;
    }

    public static void SetRed(GoodsListItem model)
    {
        PavingManager.ProductItem_Red = model;
    }

    public static void SetGreen(GoodsListItem model)
    {
        PavingManager.ProductItem_Green = model;
    }

    public static void SetBlue(GoodsListItem model)
    {
        PavingManager.ProductItem_Blue = model;
    }

    public static bool isUpdatePano { get; set; }

    /// <summary>
    /// 打开音乐开关
    /// </summary>
    public static bool isOpenMusic = true;

    public static void Debug(object o)
    {
    }
    public static void DebugErr(object o)
    {
    }
}
