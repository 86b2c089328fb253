using UnityEngine;
using com.sytelor;

/// <summary>
/// 生成全景：起名后截取全景存到本地，然后按 shareType 打开分享面板，或上传后打开保存面板
/// </summary>
public class SceneShare : MonoBehaviour
{
    public static SceneShare instance;

    /// <summary>
    /// share 来自预览，save 来自编辑
    /// </summary>
    public ShareType shareType;

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        instance = null;
    }

    public void ShowShareType()
    {
        ModelManager.OnGetPanoramaTitle(title =>
        {
            PopupManager.ShowTitleInputContentBtns("为全景命名", "请输入全景名称", "确认", "取消", name =>
            {
                _MakeFullView(string.IsNullOrEmpty(name) ? title : name);
            }, _OnCancel, 1f, input => input.value = title);
        });
    }

    void _MakeFullView(string title)
    {
        PopupManager.ProgBar("正在生成全景……");
        LocalPanoramaListModel.Add(title, null, f => PopupManager.progressBarValue = f, item =>
        {
            ProgressBar.DestroyObj();
            LocalPanoramaModel.SetLast(item);
            if (shareType == ShareType.share)
            {
                ShareTo.instance.Show();
            }
            else
            {
                // 保存：全景上传到云端（成为当前全景），再带着它的二维码打开保存面板
                item.OnUpload(pano =>
                {
                    if (pano == null)
                    {
                        _OnCancel();
                        return;
                    }
                    pano.GetQRImage(tex =>
                    {
                        ViewManager.ShowVertical(ViewName.ShareTo_ShowQRCode);
                        ShareTo_ShowQRCode.instance.Show(tex);
                    });
                });
            }
        });
    }

    /// <summary>
    /// Cancelling brings back the buttons that were hidden for the share.
    /// </summary>
    void _OnCancel()
    {
        if (shareType == ShareType.share)
        {
            Preview.instance.Open();
            Preview.instance.ShowSwitchBtn();
        }
        else
        {
            ProductPanel.instance.Show();
            RightGroup.instance.Open();
            FunctionGroup.instance.Open();
            Preview.instance.ShowSwitchBtn();
        }
    }
}
