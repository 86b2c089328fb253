/*
 * Runs the share panel that shows a QR code texture. Start binds its buttons for save, print,
 * WeChat, QQ, preview and close. Show opens the panel and can set the texture. Save and print use
 * the cached texture, and save generates a new one when none is cached. Hiding through cancel or
 * the background also reopens the other scene panels. Preview switches to a full-shot view while a
 * progress bar follows the asset loading, and backDel restores the scene views.
 */
using UnityEngine;
using com.sytelor;
using com.sytelor.panorama.web.pages;

public class ShareTo_ShowQRCode : MonoBehaviour
{
    public static ShareTo_ShowQRCode instance;

    [Header("显示关闭")]
    [SerializeField]
    private ShowHideTween _showHide;
    [SerializeField]
    private GameObject _cancel;
    [SerializeField]
    private GameObject _bg;

    [Header("二维码图片")]
    [SerializeField]
    private UITexture _qrCode;
    /// <summary>
    /// Holds the texture last passed to Show. It stays null when that texture was null, even though
    /// a gray placeholder is displayed.
    /// </summary>
    private Texture2D _qrCodeTex;
    [Header("保存")]
    [SerializeField]
    private GameObject _save;
    [Header("打印二维码")]
    [SerializeField]
    private GameObject _print;
    [Header("微信")]
    [SerializeField]
    private GameObject _wechat;
    [Header("QQ")]
    [SerializeField]
    private GameObject _qq;
    

    [Header("预览")]
    [SerializeField]
    private GameObject _preview;




    void Awake()
    { instance = this; }

    void OnDestroy()
    { instance = null; }

    void Start()
    {
        // These handlers are added with += in Start, so each is bound once per component.
        UIEventListener.Get(_save).onClick += _OnSave;
        UIEventListener.Get(_print).onClick += _OnPrint;
        UIEventListener.Get(_wechat).onClick += _OnWechat;
        UIEventListener.Get(_qq).onClick += _OnQQ;
        UIEventListener.Get(_preview).onClick += _OnPreview;
        UIEventListener.Get(_cancel).onClick += _Hide;
        UIEventListener.Get(_bg).onClick += _Hide;
    }

    public void Show(Texture2D qrcode)
    {
        _showHide.Show();

        _SetQRCode(qrcode);
    }

    /// <summary>
    /// The previous QR texture is kept.
    /// </summary>
    public void Show()
    {
        _showHide.Show();
    }

    /// <summary>
    /// Used by the cancel and background buttons. It hides the panel and reopens the product,
    /// right, function, switch and music UI.
    /// </summary>
    void _Hide(GameObject g)
    {
        Debug.Log("Hide------------------");
        _Hide();
        ProductPanel.instance.Show();
        RightGroup.instance.Open();
        FunctionGroup.instance.Open();
        Preview.instance.ShowSwitchBtn();
        Preview.instance.OpenMusicInShare();
    }

    /// <summary>
    /// Hides only this panel. Print uses it because it moves on to another view.
    /// </summary>
    void _Hide()
    {
        _showHide.Hide();
    }

    // 制作二维码-》生成二维码
    void _SetQRCode(Texture2D tex)
    {
        _qrCodeTex = tex;
        if (null != tex)
        {
            _qrCode.mainTexture = tex;
        }
        else
        {
            _qrCode.mainTexture = UIManager.defauleGray;
        }
    }

    /// <summary>
    /// Example: with no cached texture, GetQRImage makes one and saves it. That texture isn't
    /// stored in _qrCodeTex, and no prompt is shown.
    /// </summary>
    void _OnSave(GameObject g)
    {
        if (null != _qrCodeTex)
        {
            // 有就保存
            UIManager.CurrentPanorama.ShareToAlbum(_qrCodeTex);
            PopupManager.Prompt("图片已保存到本地相册", 2);
        }
        else
        {
            // 没有则生成后保存
            UIManager.CurrentPanorama.GetQRImage((Texture2D tex) =>
            {
                UIManager.CurrentPanorama.ShareToAlbum(tex);
            });
        }
    }

    void _OnPrint(GameObject g)
    {
        // Printing needs the cached texture. A generated-on-save image doesn't count.
        if (null == _qrCodeTex)
        {
            PopupManager.Prompt("没有生成二维码，不能打印，请重新生成二维码", 2);
        }
        else
        {
            _Hide();
            // 打开打印二维码界面
            ViewManager.ShowVertical(ViewName.ShareTo_PrintQRCode);
            PrintPanel.instance.OnShow(_qrCodeTex);
        }

    }

    void _OnWechat(GameObject g)
    {
        UIManager.CurrentPanorama.ShareToWeChat();
    }

    void _OnQQ(GameObject g)
    {
        UIManager.CurrentPanorama.ShareToQQ();
    }

    void _OnPreview(GameObject g)
    {
        // Preview requires a current panorama. Without one, a prompt is shown and nothing else
        // happens.
        if(UIManager.CurrentPanorama == null)
        {
            PopupManager.Prompt("全景数据已丢失，再制作一个看看！");
            return;
        }

        
        // The callback handed to ProgBar swaps the views. The bar's value is set by the OpenAsset
        // progress below.
        PopupManager.ProgBar("全景打开中……", () => 
        {
            ViewManager.ShowVertical(ViewName.FullShotPreview);
            ViewManager.Hide(ViewName.scene);
            ViewManager.Hide(ViewName.ShareTo_ShowQRCode);
            // The room mesh is hidden during the preview, and backDel turns it back on.
            AppConfig.RoomSceneMeshRoot.gameObject.SetActive(false);

            FullShotViewModel.instance.backDel = () =>
            {
                ViewManager.ShowVertical(ViewName.scene);
                ViewManager.ShowVertical(ViewName.ShareTo_ShowQRCode);

                // 显示相关
                Preview.instance.InitView();
                AppConfig.RoomSceneMeshRoot.gameObject.SetActive(true);
            };
        }, 1f);

        // OpenAsset progress values go straight into the popup's bar.
        UIManager.CurrentPanorama.OpenAsset(f => 
        {
            PopupManager.progressBarValue = f;
        });
    }
}
