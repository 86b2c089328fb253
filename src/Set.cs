/*
 * Runs the settings page. Start wires its buttons and sets the music switch and
 * UIManager.isOpenMusic from the audio manager. The music switch turns audio on or off. The
 * product-cache button asks guests to log in and otherwise downloads all products and pavings,
 * asking first when on carrier data. The sync button syncs all data and drops several views when
 * it is done.
 */
using UnityEngine;

public class Set : MonoBehaviour
{
    [SerializeField]
	private GameObject _back;

    [Header("语言"), SerializeField]
    private GameObject _language;

    [Header("音乐"), SerializeField]
    private SwitchButton _music;

    [SerializeField]
    private GameObject _cacheProd;

    [SerializeField]
    private GameObject _sync;

	private void Start ()
	{
		UIEventListener.Get(_back).onClick += _OnBack;

        UIEventListener.Get(_language).onClick += _OnLanguage;

        _music.clickDel = _OnMusic;

        UIEventListener.Get(_cacheProd).onClick += _OnCacheProd;

        UIEventListener.Get(_sync).onClick += _OnSync;

        // Assigning Value does not call clickDel, so this only mirrors the audio state without
        // enabling or disabling audio.
        _music.Value = Singleton<com.sytelor.AudioManager>.Instance.Enabled;
        UIManager.isOpenMusic = Singleton<com.sytelor.AudioManager>.Instance.Enabled;
    }

	private void _OnBack(GameObject g)
	{
		ViewManager.ShowVertical (ViewName.My, 1);
		ViewManager.Delete (ViewName.Set);
	}

    private void _OnLanguage(GameObject g)
    {
        ViewManager.ShowVertical(ViewName.Language, UIManager.ScreenWidthRadio);
        ViewManager.Hide(ViewName.Set);
    }

    /// <summary>
    /// Called only from clicks on the switch, with the switch's new value.
    /// </summary>
    private void _OnMusic(bool b)
    {
        UIManager.isOpenMusic = b;
        if (b)
        {
            Singleton<com.sytelor.AudioManager>.Instance.Enable();
            Debug.Log("打开音乐");
        }
        else
        {
            Singleton<com.sytelor.AudioManager>.Instance.Disable();
            Debug.Log("关闭音乐");
        }
    }

    private void _OnCacheProd(GameObject g)
    {
        // Guests are offered a login. Both back and login success click the My tab and delete the
        // login view, and success also sets My as the view to return to.
        if (!com.sytelor.AppConfig.IsLogined)
        {
            PopupManager.ShowTitleBtns("您还没登录，请先登录", "登录", "取消", () => 
            {
                ViewManager.ShowVertical(ViewName.My_Login, UIManager.ScreenWidthRadio);
                My_Login.backAction = () => 
                {
                    ViewExchangeView.instance.my.Click();
                    ViewManager.Delete(ViewName.My_Login);
                };
                My_Login.loginSuccessAction = () => 
                {
                    ViewExchangeView.instance.my.Click();
                    ViewManager.Delete(ViewName.My_Login);
                    My_Login.loginSuccessBackView = ViewName.My;
                };
            });
        }
        else
        {
            // 无网络
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                // With no connection, only a notice is shown.
                PopupManager.ShowTitleBtn("未能检测到可用的网络，请设置您的网络", "知道了", null);
            }
            //Wifi
            else if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
            {
                // On a local network the download starts at once, and each progress value is
                // passed to the progress bar.
                PopupManager.ProgBar("卖力下载中……");
                Singleton<com.sytelor.AssetManager>.Instance.DownloadAllProductsAndPavings();
                Singleton<com.sytelor.AssetManager>.Instance.ProgressCallback = (f) =>
                {
                    PopupManager.progressBarValue = f;
                };
            }
            //4G
            else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
            {
                // On carrier data the same download runs only after the user confirms.
                PopupManager.ShowTitleBtns("下载全部产品资源数据，需要耗费\n您的部分流量和等待时间哦~", "耐心下载", "残忍离开", () => 
                {
                    PopupManager.ProgBar("卖力下载中……");
                    Singleton<com.sytelor.AssetManager>.Instance.DownloadAllProductsAndPavings();
                    Singleton<com.sytelor.AssetManager>.Instance.ProgressCallback = (f) =>
                    {
                        PopupManager.progressBarValue = f;
                    };
                });
            }
        }
    }
    
    private void _OnSync(GameObject g)
    {
        // A loading popup stays up until the sync callback runs, and these views are deleted
        // before the popup closes.
        PopupManager.ShowLoading("正在同步数据，请稍后……");
        com.sytelor.ModelManager.OnSyncAll(() => 
        {
            ViewManager.Delete(ViewName.MainView);
            ViewManager.Delete(ViewName.ProductView);
            ViewManager.Delete(ViewName.Design);
            ViewManager.Delete(ViewName.MyDesign);
            ViewManager.Delete(ViewName.scene);
            PopupManager.CloseLoading("同步完成！");
        }, true);
    }
}
