/*
 * Boots the app: Awake classifies the screen by aspect ratio as tablet or phone, Start builds the
 * matching UI root and shows the first view one second later, and the logout event is routed to a
 * tablet or phone quit path. The phone path coordinates through _isQuit and _firstIntoApp, so a
 * logout that arrives during the start-up delay keeps the delayed first view from opening the
 * design view. Both quit paths close popups, switch to the personal page, close any open room
 * scene and clear the local panorama list.
 */
using UnityEngine;
using UnityEngine.UI;
using com.sytelor;

/// <summary>
/// 工程初始化入口
/// </summary>
public class InitApp : MonoBehaviour
{
    /****************************************游戏启动****************************************
     * 
     ***************************************游戏启动*****************************************/
    public static InitApp instance;
    /// <summary>
    /// Set by a phone logout; the delayed _InitView skips opening the design view while this is
    /// set, then clears it.
    /// </summary>
    private bool _isQuit = false;
    /// <summary>
    /// True from Awake until the first view is built or a phone reset runs; _Quit uses it to decide
    /// whether to delay its reset.
    /// </summary>
    private bool _firstIntoApp = false;

    private void OnDestroy()
    {
        instance = null;
    }

    private void Awake()
    {
        instance = this;
        _firstIntoApp = true;

        // 判断是否是ipad系列的横屏机型
        float _screenWidthRadio = ((float)Screen.width / (float)Screen.height);
        // Ratio is width over height, so 4:3 screens match in either orientation: 2048x1536 gives
        // about 1.33 and 1536x2048 gives 0.75, while 1080x1920 gives 0.5625 and takes the phone
        // branch.
        if ((_screenWidthRadio > 0.7f && _screenWidthRadio < 0.8f) || (_screenWidthRadio > 1.3f && _screenWidthRadio < 1.4f))
        {
            UIManager.isIpad = true;
            Screen.orientation = ScreenOrientation.LandscapeLeft;
            Ipad_ViewManager.InstUIRoot("UIRoot");
        }
        else
        {
            UIManager.isIpad = false;
        }
    }

    private void Start()
    {
        if (UIManager.isIpad)
        {
            UIManager.ScreenWidth = 2048;
            UIManager.ScreenHeight = 1536;
            // Invoke finds the method by its name string, so this must match _Init_View.
            Invoke("_Init_View", 1);
            ModelManager.onLogoutEvent += _Ipad_Quit;
            Singleton<AudioManager>.Instance.Disable();
        }
        else
        {
            // The phone branch locks portrait by also disabling every autorotation direction.
            ViewManager.InstVerticalRoot("UI Root");
            ViewManager.ScreenHeight = 2001;
            Screen.orientation = ScreenOrientation.Portrait;
            Screen.autorotateToLandscapeLeft = false;
            Screen.autorotateToPortrait = false;
            Screen.autorotateToLandscapeRight = false;
            Screen.autorotateToPortraitUpsideDown = false;
            Invoke("_InitView", 1);
            ModelManager.onLogoutEvent += _Quit;
            Singleton<AudioManager>.Instance.Disable();
        }
    }

    #region 手机端UI处理
    private void _InitView()
    {
        // 关闭启动图
        SplashImage.Instance.Close();

        Debug.Log("-----------9999999999999999");
        // Stored login info decides whether the new-user guide still has to be shown.
        if (LoginInfo.Read().IsHiddenGuide == false)
        {
            // 没隐藏，显示新手导航视图
            GuidePanel.instance.Show();
            // In the guided flow the main views open only after the guide finishes, ending on the
            // product tab.
            GuidePanel.instance.finishEcent = delegate ()
            {
                ViewManager.ShowVertical(ViewName.PromptView, UIManager.ScreenWidthRadio);
                ViewManager.ShowVertical(ViewName.ProductView, 1f);
                ViewManager.ShowVertical(ViewName.ViewExchange, 1f);
                ViewExchangeView.instance.product.Click();
            };
        }
        else
        {
            // 隐藏掉新手导航视图
            GuidePanel.instance.Delete();
            // A logout during the start-up delay leaves _isQuit set, so the design view is not
            // opened.
            if (!_isQuit)
            {
                ViewManager.ShowVertical(ViewName.Design, UIManager.ScreenWidthRadio);
                ViewManager.ShowVertical(ViewName.ViewExchange, 1f);
                DesignView.instance.InstScene();
            }
        }
        // Start-up is done, so later logouts reset the UI immediately.
        _firstIntoApp = false;
        _isQuit = false;

    }
    public bool isQuit { get; set; }
    /// <summary>
    /// Phone logout handler; it marks a forced quit on the download component, and _InvokeRestValue
    /// clears that mark two seconds after the reset.
    /// </summary>
    private void _Quit()
    {
        // 设置为需要退出
        _isQuit = true;
        isQuit = true;
        if (null != DownloadVsOpen.instance)
        {
            DownloadVsOpen.instance.isFoceQuit = true;
        }
        else
        {
            UIManager.Debug("空的");
        }
        UIManager.DebugErr("触发强退 : " + _firstIntoApp);
        // If the first view is not built yet, the reset is delayed one second. The pending
        // _InitView was scheduled earlier with the same delay, so it runs first.
        if (_firstIntoApp)
        {
            Invoke("_Phone_Quit", 1);
        }
        else
        {
            _Phone_Quit();
        }
    }
    private void _Phone_Quit()
    {
        UIManager.Debug("强退了");
        _firstIntoApp = false;

        // 强制退出弹出框处理
        UIManager.ForcedQuit();

        // 关闭所有弹出框
        PopupManager.DestroyAll();

        // Switches to the personal tab and refreshes its info.
        ViewExchangeView.instance.my.Click();
        My.instance.SetUIVsInfo(true, true);

        if (null != SplashImage.Instance)
        {
            SplashImage.Instance.Close();
        }

        if (AppConfig.CurrentRoomSceneInstance != null)
        {
            // Any open room scene is closed with an empty completion callback.
            AppConfig.CurrentRoomSceneInstance.CloseRoomScene(delegate
            {
            }, true);
        }
        LocalPanoramaListModel.Clear();

        // The forced-quit mark stays set for two more seconds before it is cleared.
        Invoke("_InvokeRestValue", 2.0f);
    }
    void _InvokeRestValue()
    {
        if (null != DownloadVsOpen.instance)
        {
            DownloadVsOpen.instance.isFoceQuit = false;
        }
    }
    #endregion

    #region Ipad处理

    /// <summary>
    /// Tablet logout path: the same reset as on phones, but through the tablet view manager and
    /// with no start-up delay handling.
    /// </summary>
    void _Ipad_Quit()
    {
        UIManager.ForceQuit_Ipad();
    
        // 关闭所有弹出框
        PopupManager.DestroyAll();

        Ipad_ViewManager.Show(Ipad_ViewName.My, 1f);
        Ipad_MyView.instance.SetUI();
        Ipad_MyView.instance.SelectFount();

        // The main menu panel is created first if missing, since OnMyUI is called on its instance
        // next.
        if (null == Ipad_MainMenuPanel.instance)
        {
            Ipad_ViewManager.Show(Ipad_ViewName.MainMenuPanel, 1f);       
        }
        Ipad_MainMenuPanel.instance.OnMyUI();

        if (AppConfig.CurrentRoomSceneInstance != null)
        {
            AppConfig.CurrentRoomSceneInstance.CloseRoomScene(delegate
            {

            }, true);
        }
        LocalPanoramaListModel.Clear();
    }

    /// <summary>
    /// Runs one second after Start on tablets. It shows the design view, then removes the splash
    /// image if it is still present.
    /// </summary>
    private void _Init_View()
    {
        Ipad_ViewManager.Show(Ipad_ViewName.DesignView, 1f);
        // 关闭启动图
        if (null != Ipad_SplashImage.instance)
        {
            Ipad_SplashImage.instance.Close();
        }
    }

    #endregion
}
