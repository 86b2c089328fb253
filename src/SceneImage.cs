using System.Collections.Generic;
using UnityEngine;
using com.sytelor;

/// <summary>
/// One room row of the design list. A click opens the room through DownloadVsOpen, downloading it
/// first when it is not local. Rows filled while the list scrolls load their picture once the
/// list falls off or stops.
/// </summary>
public class SceneImage : MonoBehaviour
{
    [SerializeField]
    UITexture _image;
    [SerializeField]
    UILabel _name;
    [SerializeField]
    UILabel _useNum;

    RoomSceneListItem _model;
    bool _isImageUpdate;                                                /// 图片等待加载

    static List<SceneImage> _list = new List<SceneImage>();

    /// <summary>
    /// Row transform to its picture's transform, for the parallax of SceneImageMoveEffect.
    /// </summary>
    public static Dictionary<Transform, Transform> imageTrans = new Dictionary<Transform, Transform>();

    public static bool isFace;                                          /// 列表首屏加载中，图片立即加载
    public static bool isScene = true;                                  /// 当前是单间（否则户型）
    public static bool isClickScene;                                    /// 已点击打开场景，防止重复点击

    void Awake()
    {
        _list.Add(this);
        imageTrans[transform] = _image.transform;
    }

    void OnDestroy()
    {
        _list.Remove(this);
        imageTrans.Remove(transform);
    }

    public void InfoSetScene(RoomSceneListItem model)
    {
        _model = model;
        model.GetName(str =>
        {
            _name.text = str;
        });
        _useNum.text = model.use_num;
        _isImageUpdate = true;
        if (isFace)
        {
            _UpdateImage();
        }
    }

    /// <summary>
    /// Drop-down refresh: the row is filled again and its picture reloaded at once.
    /// </summary>
    public void RefreshSetScene(RoomSceneListItem model)
    {
        InfoSetScene(model);
        _UpdateImage();
    }

    void _UpdateImage()
    {
        if (!_isImageUpdate || _model == null)
        {
            return;
        }
        _isImageUpdate = false;
        RoomSceneListItem model = _model;
        model.GetSmallPicture(tex =>
        {
            // The row may have been refilled with another room while the picture loaded.
            if (null != tex && model == _model)
            {
                _image.mainTexture = tex;
            }
        });
    }

    void OnClick()
    {
        if (isClickScene || _model == null)
        {
            return;
        }
        isClickScene = true;

        // A room that is not local is downloaded with the panel showing progress; the panel fades
        // out when it ends and a second click opens the room.
        if (!_model.IsDownLoad())
        {
            _model.DownloadCallback(f =>
            {
                DownloadVsOpen.instance.SetProgress(f);
                if (f >= 1)
                {
                    Loading.Close();
                    isClickScene = false;
                }
            });
            _model.DownloadAsset();
        }
        DownloadVsOpen.instance.InfoSet(_model, this, true);
    }

    public static void UpdateInfo()
    {
        for (int i = 0; i < _list.Count; i++)
        {
            _list[i]._UpdateImage();
        }
    }

    public static void EnforceUpdateInfo()
    {
        UpdateInfo();
    }

    /// <summary>
    /// Shows the new use counts after a room was opened.
    /// </summary>
    public static void RefreshUse()
    {
        for (int i = 0; i < _list.Count; i++)
        {
            if (_list[i]._model != null)
            {
                _list[i]._useNum.text = _list[i]._model.use_num;
            }
        }
    }

    public static void ShowSceneImage()
    {
        isScene = true;
    }

    public static void ShowHouseImage()
    {
        isScene = false;
    }
}
