using UnityEngine;
using System;
using com.sytelor;

/// <summary>
/// 我的设计里的一个全景（手机、Ipad）：点击下载后交给界面打开，长按确认后删除
/// </summary>
public class MyDesignItem : MonoBehaviour
{
    [SerializeField]
    UITexture _image;
    [SerializeField]
    UILabel _name;

    PanoramaListItem _model;
    Action<PanoramaListItem> _clickEvent;
    Action _deleteEvent;

    /// <summary>
    /// deleteEvent runs once the panorama is gone, for the view to list again.
    /// </summary>
    public void InfoSet(PanoramaListItem model, Action<PanoramaListItem> clickEvent, Action deleteEvent)
    {
        _model = model;
        _clickEvent = clickEvent;
        _deleteEvent = deleteEvent;
        _name.text = model.name;
        model.GetPicture(tex =>
        {
            if (null != tex)
            {
                _image.mainTexture = tex;
            }
        });
    }

    /// <summary>
    /// A cloud panorama's faces are downloaded first unless the device has them.
    /// </summary>
    void OnClick()
    {
        if (_model.isDownload())
        {
            _clickEvent(_model);
            return;
        }
        PopupManager.ProgBar("全景下载中……", () => _clickEvent(_model), 1f);
        _model.DownloadPanorama(f =>
        {
            PopupManager.progressBarValue = f;
        });
    }

    void OnLongPress()
    {
        PopupManager.ShowTitleBtns("确定删除全景\n" + _model.name, "删除", "取消", () =>
        {
            PopupManager.ShowLoading("正在删除，请稍后……");
            ModelInfo.DeletePanorama(kv =>
            {
                Loading.Close();
                _deleteEvent();
            }, _model.id);
        });
    }
}
