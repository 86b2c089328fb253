/*
 * Settings screen that toggles background music through AudioManager, downloads all products and
 * pavings according to the network type, and syncs all data. Start wires the clicks and then reads
 * the current audio state, so the switch tweens match it. A sync deletes the cached content views
 * after it completes.
 */
using UnityEngine;

using com.sytelor;

public class Ipad_SetView : MonoBehaviour
{
    #region Window

    [Header("语言")]
    [SerializeField]
    private GameObject _language;

    [Header("音乐")]
    [SerializeField]
    private GameObject _music;
    [SerializeField]
    private TweenPosition _tweenP;
    [SerializeField]
    private TweenColor _tweenC;

    /// <summary>
    /// This mirrors AudioManager.Instance.Enabled as read in _MusicState. Each click flips it and
    /// then enables or disables audio to match.
    /// </summary>
    private bool _isOpenMusic;

    [Header("下载")]
    [SerializeField]
    private GameObject _dounload;

    [Header("更新")]
    [SerializeField]
    private GameObject _sync;

    #endregion

    #region MonoBehaviour

    private void Start()
    {
        UIEventListener.Get(_language).onClick += _OnLanguage;
        UIEventListener.Get(_music).onClick += _OnMusic;

        UIEventListener.Get(_dounload).onClick += _OnCacheProd;
        UIEventListener.Get(_sync).onClick += _OnSync;

        _MusicState();
    }

    #endregion

    #region Click

    private void _OnLanguage(GameObject g)
    {
        Debug.Log("语言");
    }

    private void _OnMusic(GameObject g)
    {
        _isOpenMusic = !_isOpenMusic;

        if (_isOpenMusic)
        {
            AudioManager.Instance.Enable();
            // Play(true) runs the tweens forward to the "on" look, and Play(false) runs them back.
            _tweenC.Play(true);
            _tweenP.Play(true);
        }
        else
        {
            AudioManager.Instance.Disable();
            _tweenC.Play(false);
            _tweenP.Play(false);
        }
    }
    private void _MusicState()
    {
        _isOpenMusic = AudioManager.Instance.Enabled;

        // The tweens are played only when music is enabled. The "off" state is whatever pose the
        // tweens start in.
        if (_isOpenMusic)
        {
            _tweenC.Play(true);
            _tweenP.Play(true);
        }
    }

    private void _OnCacheProd(GameObject g)
    {
        // Downloading requires a logged-in session; otherwise a prompt is shown and nothing
        // starts.
        if (!AppConfig.IsLogined)
        {
            PopupManager.Prompt("只有登录后才能使用该功能！", 2f);
            return;
        }

        // There are three cases. With no network, only a notice is shown. On a local area network
        // (Wi-Fi), the download starts at once. On any other connection (carrier data), the user
        // is asked to confirm first.
        if (Application.internetReachability == NetworkReachability.NotReachable)
            PopupManager.ShowTitleBtn("未能检测到可用的网络，请设置您的网络", "知道了");
        else if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            PopupManager.ProgBar("卖力下载中……");
            AssetManager.Instance.DownloadAllProductsAndPavings();
            // The progress callback is assigned right after the download starts, and it feeds the
            // popup's progress bar value.
            AssetManager.Instance.ProgressCallback = f => PopupManager.progressBarValue = f;
        }
        else
            PopupManager.ShowTitleBtns("下载全部产品资源数据，需要耗费\n您的部分流量和等待时间哦~", "耐心下载", "残忍离开",
                new System.Action(() =>
                {
                    PopupManager.ProgBar("卖力下载中……");
                    AssetManager.Instance.DownloadAllProductsAndPavings();
                    AssetManager.Instance.ProgressCallback = f => PopupManager.progressBarValue = f;
                }));
    }
    private void _OnSync(GameObject g)
    {
        string strprom = "正在同步数据，请稍后……";
        Transform tran = Ipad_ViewManager.RootTrans;
        PopupManager.ShowLoading(strprom, false, -15f, 1f, tran);

        // After the sync completes, the content views are deleted and the loading popup is closed
        // with a completion message.
        ModelManager.OnSyncAll(() =>
        {
            Ipad_ViewManager.Delete(Ipad_ViewName.CoverView);
            Ipad_ViewManager.Delete(Ipad_ViewName.ProductView);
            Ipad_ViewManager.Delete(Ipad_ViewName.DesignView);
            Ipad_ViewManager.Delete(Ipad_ViewName.CartView);
            Ipad_ViewManager.Delete(Ipad_ViewName.SceneView);

            PopupManager.CloseLoading("同步完成！");
        }, true);
    }

    #endregion
}
