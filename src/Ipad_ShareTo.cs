/*
 * Drives the share panel for a saved scene. The WeChat, QQ and Save buttons first call
 * Ipad_SceneShare.instance.OnSbumit and act only when it returns a panorama. Save fetches a QR
 * image, shows it and writes it to the album. Preview opens the last local panorama in the
 * full-shot view and restores the scene when that view's back action runs. Print passes the last
 * stored QR texture to the print panel.
 */
using UnityEngine;
using com.sytelor;

public class Ipad_ShareTo : MonoBehaviour
{
    public static Ipad_ShareTo instance;

    /// <summary>
    /// Kept by Show(tex) and ShowQRPrinter and read by print.
    /// </summary>
    private Texture2D _qrCodeTex;

    [SerializeField]
    private Ipad_ShowHideTween _showHide;

    [SerializeField, Header("分享途径")]
    private GameObject _qq;
    
    [SerializeField]
    private GameObject _wechat;
    
    [SerializeField]
    private GameObject _save;
        
    [SerializeField]
    private GameObject _preview;
    
    [SerializeField]
    private GameObject _cancel;

    [SerializeField, Header("显示二维码面板")]
    private Ipad_ShowHideTween _showHideQrCode;
    
    [SerializeField]
    private UITexture _qrCode;
    
    // 打印按钮
    [SerializeField]
    private GameObject _print;
    // 打印二维码
    [SerializeField]
    private GameObject _QRPrinterPanel;
    [SerializeField]
    private Ipad_PrintPanel _printPanel;

    void Awake()
    {
        instance = this;
    }
    void OnDestroy()
    {
        instance = null;
    }

    void Start()
    {
        UIEventListener.Get(_wechat).onClick += _OnWechat;
        UIEventListener.Get(_qq).onClick += _OnQQ;
        UIEventListener.Get(_save).onClick += _OnSave;
        UIEventListener.Get(_preview).onClick += _OnPreview;
        UIEventListener.Get(_print).onClick += _OnPrint;
        UIEventListener.Get(_cancel).onClick += _OnCancel;
    }

    /// <summary>
    /// 显示分享二维码
    /// </summary>
    public void Show(Texture2D tex)
    {
        // Even a null texture is stored here for Print, but _ShowQrCode then leaves the displayed
        // image unchanged.
        _QRPrinterPanel.SetActive(true);

        _qrCodeTex = tex;
        _ShowQrCode(tex);

        _showHide.Show();
    }
    /// <summary>
    /// 打印二维码
    /// </summary>
    public void ShowQRPrinter(Texture2D tex)
    {
        // Same as Show(tex), except that it does not open the share panel itself.
        _QRPrinterPanel.SetActive(true);
        _qrCodeTex = tex;
        _ShowQrCode(tex);
    }
    /// <summary>
    /// 打开分享面板
    /// </summary>
    public void Show()
    {
        // Hides the printer panel without touching _qrCodeTex, so Print still sends the texture
        // stored earlier.
        _showHide.Show();
        _QRPrinterPanel.SetActive(false);
    }

    void _Hide(GameObject g)
    {
        Hide();
    }
    /// <summary>
    /// 关闭分享面板
    /// </summary>
    public void Hide()
    {
        _showHide.Hide();
    }

    void _OnWechat(GameObject g)
    {
        Ipad_SceneShare.instance.OnSbumit(delegate (PanoramaListItem pano)
        {
            if (pano == null)
                return;
            pano.ShareToWeChat();
        }
        );
    }
    void _OnQQ(GameObject g)
    {
        Ipad_SceneShare.instance.OnSbumit(delegate (PanoramaListItem pano)
        {
            if (pano == null)
                return;
            pano.ShareToQQ();
        }
        );
    }

    void _OnSave(GameObject g)
    {
        Debug.Log("save");

        Ipad_SceneShare.instance.OnSbumit(delegate (PanoramaListItem pano)
        {
            if (pano == null)
                return;

            PopupManager.ShowLoading("正在获取二维码，请稍后……");

            // Uses the submitted panorama's QR image first and falls back to
            // UIManager.CurrentPanorama's, prompting only if both are null. The album save always
            // goes through CurrentPanorama.
            pano.GetQRImage(delegate (Texture2D tex)
            {
                if (null != tex)
                {
                    Loading.Close();
                    Show(tex);
                    UIManager.CurrentPanorama.ShareToAlbum(tex);
                    PopupManager.Prompt("图片已保存到本地相册");
                }
                else
                {
                    UIManager.CurrentPanorama.GetQRImage(delegate (Texture2D tex1)
                    {
                        Loading.Close();
                        if (null == tex1)
                        {
                            PopupManager.Prompt("没有二维码，请重新生成！");
                            return;
                        }

                        Show(tex1);
                        UIManager.CurrentPanorama.ShareToAlbum(tex1);
                        PopupManager.Prompt("图片已保存到本地相册");
                    }
                    );
                }
            }
            );
        }
        );

    }

    void _OnPreview(GameObject g)
    {
        if (LocalPanoramaModel.GetLast() == null)
            PopupManager.ShowTitleBtn("全景数据有误，请联系官网人员", "好的");
        else
        {
            // The progress popup is set up first, then OpenAsset feeds its progress into
            // PopupManager.progressBarValue. The ProgBar callback loads the products, swaps the
            // scene view for the full-shot view and hides the room mesh; GetLast is re-read at
            // each step.
            PopupManager.ProgBar("正在打开全景", () =>
            {
                LocalPanoramaModel.GetLast().GetProducts((System.Action<System.Collections.Generic.List<GoodsListItem>>)delegate (System.Collections.Generic.List<GoodsListItem> list)
                {
                    ProgressBar.DestroyObj();
                    Ipad_ViewManager.Show(Ipad_ViewName.FullshotView, 1f);
                    Ipad_ViewManager.Hide(Ipad_ViewName.SceneView);
                    AppConfig.RoomSceneMeshRoot.gameObject.SetActive(false);
                    Ipad_FullShotView.instance.Open(list, LocalPanoramaModel.GetLast(), true);
                    // Going back closes the panorama asset, and only in that callback restores the
                    // scene view, deletes the full-shot view and shows the room mesh again.
                    Ipad_FullShotView.instance.backDel = () =>
                    {
                        LocalPanoramaModel.GetLast().CloseAsset(delegate (float f)
                        {
                            Ipad_ViewManager.Show(Ipad_ViewName.SceneView, 1f);
                            Ipad_ViewManager.Delete(Ipad_ViewName.FullshotView);
                            AppConfig.RoomSceneMeshRoot.gameObject.SetActive(true);
                        }
                        );
                    };
                }
                );
            }
            );
            LocalPanoramaModel.GetLast().OpenAsset(delegate (float f)
            {
                PopupManager.progressBarValue = f;
            });

            Debug.Log("last isLocal = " + LocalPanoramaModel.GetLast().isUploaded);
        }
    }

    void _OnCancel(GameObject g)
    {
        Ipad_PreviewPanel.instance.Show();
        _Hide();
        Hide();
    }

    #region 全景图分享二维码
    void _ShowQrCode(Texture2D tex)
    {
        _showHideQrCode.Show();

        if(null != tex)
        {
            _qrCode.mainTexture = tex;
        }
    }

    /// <summary>
    /// Resets only the displayed image, not _qrCodeTex, so a later Print still sends the last
    /// stored texture.
    /// </summary>
    void _Hide()
    {
        _qrCode.mainTexture = UIManager.defaule;
        _showHideQrCode.Hide();
    }
    #endregion
    #region 打印
    void _OnPrint(GameObject g)
    {
        _printPanel.OnShow(_qrCodeTex);
        Hide();
    }
    #endregion
}
