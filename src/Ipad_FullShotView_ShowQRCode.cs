/*
 * Shows the QR code of UIManager.CurrentPanorama in a pop-up that can save it to the album or send
 * it to the print panel. Show plays the show tween, then a coroutine waits 0.3 s and requests the
 * image, caching it in _qrCodeTex. Tapping the foreground hides the pop-up and restores the
 * full-shot menu. Printing hides the pop-up and restores the menu when the print panel reports
 * back.
 */
using UnityEngine;
using System.Collections;

public class Ipad_FullShotView_ShowQRCode : MonoBehaviour
{
    #region 初始化
    [SerializeField] UITexture _qrCode;
    [SerializeField] GameObject _save;
    [SerializeField] GameObject _print;

    [SerializeField] Ipad_ShowHideTween _showHide;
    [SerializeField] GameObject _fg;

    bool _isShow;
    Texture2D _qrCodeTex;

    public static Ipad_FullShotView_ShowQRCode instance;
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
        UIEventListener.Get(_save).onClick += _OnSave;
        UIEventListener.Get(_print).onClick += _OnPrint;
        UIEventListener.Get(_fg).onClick += _Hide;
    }

    public void Show()
    {
        if (_isShow)
        {
            return;
        }
        _isShow = true;

        _showHide.Show();

        StartCoroutine(_SetQRCode());
    }

    void _Hide(GameObject g)
    {
        // Only the foreground tap restores the menu here; _OnPrint calls the parameterless _Hide
        // and leaves that to the print panel's backEvent.
        _Hide();
        Ipad_FullShotView.instance.ShowMenu();
    }

    void _Hide()
    {
        if (!_isShow)
        {
            return;
        }
        _isShow = false;

        _showHide.Hide();
    }
    #endregion

    #region 二维码
    [SerializeField] Ipad_PrintPanel _printPanel;

    IEnumerator _SetQRCode()
    {
        yield return new WaitForSeconds(0.3f);

        // Cleared before the request, so Save and Print treat a pending or failed image as
        // missing.
        _qrCodeTex = null;
        UIManager.CurrentPanorama.GetQRImage(delegate (Texture2D tex)
        {
            if (null != tex)
            {
                _qrCode.mainTexture = tex;
                _qrCodeTex = tex;
            }
            else
            {
                _qrCode.mainTexture = UIManager.defauleGray;
            }
        });
    }

    void _OnSave(GameObject g)
    {
        if (null != _qrCodeTex)
        {
            // With a cached image the user confirms before saving; without one, the image is
            // fetched again and saved without a prompt.
            PopupManager.ShowTitleBtns("保存二维码到本地相册", "确认", "取消", delegate ()
            {
                UIManager.CurrentPanorama.ShareToAlbum(_qrCodeTex);
                PopupManager.Prompt("保存成功");
            });
        }
        else
        {
            // Without a current panorama there is nothing to fetch a QR image from.
            if (null == UIManager.CurrentPanorama)
            {
                PopupManager.ShowTitleBtn("全景数据不存在请重新生成", "知道了");
                return;
            }
            UIManager.CurrentPanorama.GetQRImage(delegate (Texture2D tex)
            {
                if (null == tex)
                {
                    PopupManager.ShowTitleBtn("二维码保存失败~", "确认");
                    return;
                }
                UIManager.CurrentPanorama.ShareToAlbum(tex);
            });
        }
    }

    void _OnPrint(GameObject g)
    {
        // Printing needs the cached image; it doesn't refetch as Save does.
        if (null == _qrCodeTex)
        {
            PopupManager.Prompt("没有生成二维码，不能打印，请重新生成二维码");
            return;
        }

        _Hide();
        _printPanel.OnShow(_qrCodeTex);
        // backEvent is assigned after OnShow and restores the menu that was hidden when the QR
        // pop-up opened.
        _printPanel.backEvent = delegate ()
        {
            Ipad_FullShotView.instance.ShowMenu();
            Debug.Log("关闭打印");
        };
    }
    #endregion
}
