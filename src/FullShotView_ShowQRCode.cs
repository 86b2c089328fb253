/*
 * Shows a panel with the current panorama's QR code and buttons to save or print it. Show plays
 * the show tween and starts a coroutine that, after 0.3 s, asks UIManager.CurrentPanorama for the
 * QR image and caches it in _qrCodeTex only when it is non-null. Save uses the cached texture
 * after a confirmation, or fetches the image again when none is cached. Print needs the cached
 * texture, hides this panel, opens the print view, and sets that view's back event to Show.
 */
using UnityEngine;
using System.Collections;

public class FullShotView_ShowQRCode : MonoBehaviour
{
    public static FullShotView_ShowQRCode instance;

    [SerializeField]
    private UITexture _qrCode;

    [SerializeField]
    private GameObject _save;
    [SerializeField]
    private GameObject _print;

    [SerializeField]
    private ShowHideTween _showHide;

    [SerializeField]
    private GameObject _fg;
    /// <summary>
    /// _isShow makes Show and _Hide ignore repeated calls.
    /// </summary>
    private bool _isShow;

    private Texture2D _qrCodeTex;

    private void Awake()
    {
        instance = this;
    }
    private void OnDestroy()
    {
        instance = null;
    }
	void Start () {
        // 保存二维码, 重新播放alpha,会透视不正确.
        UIEventListener.Get(_save).onClick += _OnSave;
        // 打印二维码, 打印界面 scale从0.1 - 1 
        UIEventListener.Get(_print).onClick += _OnPrint;
        // 关闭
        UIEventListener.Get(_fg).onClick += _Hide;
	}
    public void Show()
    {
        if (_isShow) { return; }
        _isShow = true;

        _showHide.Show();
        StartCoroutine(_SetQRCode());
        Debug.Log("应该在这里显示二维码,还没上传的就上传");
    }

    private void _Hide(GameObject g)
    {
        _Hide();
    }
    private void _Hide()
    {
        if (!_isShow) { return; }
        _isShow = false;

        _showHide.Hide();
    }

    // 获取二维码，赋值,控制在这里.有时候生成二维码也会变慢，要保证设置的二维码正确.
    IEnumerator _SetQRCode()
    {
        yield return new WaitForSeconds(0.3f);
        // Clearing the cache first means save and print cannot use an old code while the new one
        // is still being fetched.
        _qrCodeTex = null;
        if (null == UIManager.CurrentPanorama)
        {
            PopupManager.ShowTitleBtn("全景数据不存在请重新生成", "知道了");
            yield break;
        }
        // The image arrives through a callback; a null result leaves _qrCodeTex empty so print is
        // refused.
        UIManager.CurrentPanorama.GetQRImage(tex =>
            {
                if (null != tex)
                {
                    _qrCode.mainTexture = tex;
                    _qrCodeTex = tex;
                }
                else
                {
                    // tex为空的话就直接赋值成默认灰图
                    _qrCode.mainTexture = UIManager.defauleGray;
                }
            });
    }

    private void _OnSave(GameObject g)
    {
        if (null != _qrCodeTex)
        {
            PopupManager.ShowTitleBtns("保存二维码到本地相册", "确认", "取消", () =>
                {
                    UIManager.CurrentPanorama.ShareToAlbum(_qrCodeTex);
                    PopupManager.Prompt("保存成功");
                });
        }
        else
        {
            if (null == UIManager.CurrentPanorama)
            {
                PopupManager.ShowTitleBtn("全景数据不存在请重新生成", "知道了");
                return;
            }
            // Without a cached code it fetches one and saves it directly, with no confirmation or
            // success prompt.
            UIManager.CurrentPanorama.GetQRImage(tex =>
            {
                if (null != tex)
                {
                    UIManager.CurrentPanorama.ShareToAlbum(tex);
                }
                else
                {
                    PopupManager.ShowTitleBtn("二维码保存失败~", "确认");
                }
            });
        }
    }

    private void _OnPrint(GameObject g)
    {
        if (null == _qrCodeTex)
        {
            PopupManager.Prompt("没有生成二维码，不能打印，请重新生成二维码");
            return;
        }
        // Hiding first clears _isShow, so Show can run again when the print view calls backEvent.
        _Hide();
        ViewManager.ShowVertical(ViewName.ShareTo_PrintQRCode);
        PrintPanel.instance.OnShow(_qrCodeTex);
        PrintPanel.instance.backEvent = Show;
    }
}
