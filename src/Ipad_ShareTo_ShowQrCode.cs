/*
 * Runs the QR-code panel for the current panorama. Show(qrCode) keeps the texture, displays it,
 * and opens both the panel and the QR view. Hide clears the texture and brings back the product,
 * paving, function and switch-button panels, while Hide1 closes only the two views. Save writes
 * the kept texture to the album, or asks the current panorama for one when none is kept. Print
 * hands the kept texture to the print panel.
 */
using UnityEngine;
using System;
using com.sytelor;
using System.Collections.Generic;

public class Ipad_ShareTo_ShowQrCode : MonoBehaviour
{
    public static Ipad_ShareTo_ShowQrCode instance;

    [SerializeField]
    private Ipad_ShowHideTween _showHide;
    [SerializeField]
    private GameObject _cancel;
    /// <summary>
    /// Set by Show(qrCode) and cleared by Hide. Show() and Hide1 leave it as it is, so Save and
    /// Print use the last texture passed in.
    /// </summary>
    private Texture2D _qrCodeTex;

    [SerializeField, Header("分享途径")]
    private GameObject _wechat;
    [SerializeField]
    private GameObject _qq;
    [SerializeField]
    private GameObject _preview;

    [SerializeField, Header("显示二维码面板")]
    private UITexture _qrCde;
    [SerializeField]
    private GameObject _save;
    [SerializeField]
    private GameObject _print;
    [SerializeField]
    private Ipad_ShowHideTween _showHide_QrCode;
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
        UIEventListener.Get(_preview).onClick += _OnPreview;
        UIEventListener.Get(_save).onClick += _OnSave;
        UIEventListener.Get(_print).onClick += _OnPrint;
        // Cancel uses the full Hide, which restores the other scene panels, whereas Print closes
        // through Hide1.
        UIEventListener.Get(_cancel).onClick += _Hide;
    }

    public void Show(Texture2D qrCode)
    {
        _qrCodeTex = qrCode;
        _SetQrCode(qrCode);
        _showHide.Show();
        _Show_QRCode();
    }
    public void Show()
    {
        _showHide.Show();
        _Show_QRCode();
    }

    void _Hide(GameObject g)
    {
        Hide();
    }

    public void Hide()
    {
        // Resets the image to UIManager.defaule and drops the kept texture, so the next Save
        // fetches a fresh QR image.
        _qrCde.mainTexture = UIManager.defaule;
        _qrCodeTex = null;
        _showHide.Hide();
        _Hide_QRCode();

        Ipad_SceneProdPanel.instance.Show();
        Ipad_CurPave.instance.Show();
        Ipad_FunctionPanel.instance.Show();
        Ipad_PreviewPanel.instance.ShowSwitchBtn();
    }
    /// <summary>只关闭二维码面板</summary>
    public void Hide1()
    {
        _showHide.Hide();
        _Hide_QRCode();
    }

    void _OnWechat(GameObject g)
    {
        // WeChat and QQ share UIManager.CurrentPanorama directly, without the submit step the
        // share panel uses.
        UIManager.CurrentPanorama.ShareToWeChat();
    }
    void _OnQQ(GameObject g)
    {
        UIManager.CurrentPanorama.ShareToQQ();
    }

    void _OnPreview(GameObject g)
    {
        // This is the same preview flow as in the share panel: GetLast is re-read at each step,
        // OpenAsset drives the progress bar, and the back action restores the scene view.
        if (LocalPanoramaModel.GetLast() == null)
            PopupManager.ShowTitleBtn("全景数据有误，请联系官网人员", "好的");
        else
        {
            PopupManager.ProgBar("正在打开全景", () =>
            {
                LocalPanoramaModel.GetLast().GetProducts((System.Action<System.Collections.Generic.List<GoodsListItem>>)delegate (System.Collections.Generic.List<GoodsListItem> list)
                {
                    ProgressBar.DestroyObj();
                    Ipad_ViewManager.Show(Ipad_ViewName.FullshotView, 1f);
                    Ipad_ViewManager.Hide(Ipad_ViewName.SceneView);
                    AppConfig.RoomSceneMeshRoot.gameObject.SetActive(false);
                    Ipad_FullShotView.instance.Open(list, LocalPanoramaModel.GetLast(), true);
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
            LocalPanoramaModel.GetLast().OpenAsset(delegate (float f) {
                PopupManager.progressBarValue = f;
            }
            );

            Debug.Log("last isLocal = " + LocalPanoramaModel.GetLast().isUploaded);
        }
    }

    void _Show_QRCode()
    {
        _showHide_QrCode.Show();
    }
    void _Hide_QRCode()
    {
        _showHide_QrCode.Hide();
    }
    void _SetQrCode(Texture2D tex)
    {
        // A null texture shows UIManager.defaule and a prompt instead of leaving the previous code
        // visible.
        if (null == tex)
        {
            _qrCde.mainTexture = UIManager.defaule;
            PopupManager.Prompt("生成二维码失败，请重新生成。");
        }
        else
        {
            _qrCde.mainTexture = tex;
        }
    }

    void _OnSave(GameObject g)
    {
        // With a kept texture, Save writes it to the album only when CurrentPanorama is set.
        // Without one, it fetches the QR image from CurrentPanorama and prompts if none comes
        // back.
        if (null != _qrCodeTex)
        {
            if (UIManager.CurrentPanorama != null)
            {
                UIManager.CurrentPanorama.ShareToAlbum(_qrCodeTex);
                PopupManager.Prompt("您的二维码已保存到本地相册");
            }
        }
        else
        {
            UIManager.CurrentPanorama.GetQRImage(delegate (Texture2D tex)
            {
                if (null == tex)
                {
                    PopupManager.Prompt("没有二维码，请重新生成！");
                    return;
                }

                UIManager.CurrentPanorama.ShareToAlbum(tex);
                PopupManager.Prompt("您的二维码已保存到本地相册");
            }
            );
        }
    }

    void _OnPrint(GameObject g)
    {
        _printPanel.OnShow(_qrCodeTex);
        Hide1();
    }
}
