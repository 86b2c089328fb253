using UnityEngine;
using System;
using com.sytelor;

/// <summary>
/// 生成全景和上传全景（Ipad）
/// </summary>
public class Ipad_SceneShare : MonoBehaviour
{
    public static Ipad_SceneShare instance;

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        instance = null;
    }

    /// <summary>
    /// Asks for a name, captures the panorama and stores it as the newest local one, uploads it as a
    /// share does, then calls show with its QR code. Cancelling, or a failed upload, calls back.
    /// </summary>
    public void MakeFullView(ShareType type, Action<Texture2D> show, Action back)
    {
        ModelManager.OnGetPanoramaTitle(title =>
        {
            PopupManager.ShowTitleInputContentBtns(type == ShareType.save ? "保存全景" : "分享全景", "请输入全景名称", "确认", "取消", name =>
            {
                PopupManager.ProgBar("正在生成全景……");
                LocalPanoramaListModel.Add(string.IsNullOrEmpty(name) ? title : name, null, f => PopupManager.progressBarValue = f, item =>
                {
                    ProgressBar.DestroyObj();
                    LocalPanoramaModel.SetLast(item);
                    OnSbumit(pano =>
                    {
                        if (null == pano)
                        {
                            back();
                            return;
                        }
                        pano.GetQRImage(show);
                    });
                });
            }, back, 1f, input => input.value = title);
        });
    }

    /// <summary>
    /// Uploads the newest local panorama before a share and calls back with the cloud item. With no
    /// local panorama it passes UIManager.CurrentPanorama, or null when there is none. When the
    /// upload cannot happen (storage full, request failed) the callback is not called.
    /// </summary>
    public void OnSbumit(Action<PanoramaListItem> callback)
    {
        LocalPanoramaModel last = LocalPanoramaModel.GetLast();
        if (last == null || last.isUploaded)
        {
            if (last == null && UIManager.CurrentPanorama == null)
            {
                PopupManager.ShowTitleBtn("请先生成一个全景吧", "好的", null);
            }
            if (callback != null)
            {
                callback(UIManager.CurrentPanorama);
            }
            return;
        }
        PopupManager.ShowLoading("正在获取全景仓位，请稍后……");
        ModelInfo.GetPanoramaCount((kv) =>
        {
            if (!kv.Key)
            {
                Loading.Close();
                string msg = string.IsNullOrEmpty(kv.Value.errmsg) ? "获取全景二维码失败，请检查您的网络。" : kv.Value.errmsg;
                PopupManager.ShowTitleBtn(msg, "知道了", null);
                return;
            }
            int remainder;
            int.TryParse(kv.Value.remainder, out remainder);
            if (remainder > 0)
            {
                PopupManager.ShowLoading("正在上传全景到云端，请稍后……");
                last.Submit((item) =>
                {
                    Loading.Close();
                    if (callback != null)
                    {
                        callback(item);
                    }
                });
                return;
            }
            Loading.Close();
            PopupManager.ShowTitleBtn("您的全景仓位已满，请到“我的-我的设计“，长按删除部分全景，或者购买仓位", "知道了", null);
        });
    }
}
