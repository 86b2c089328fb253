using System.Collections.Generic;
using UnityEngine;
using com.sytelor;

/// <summary>
/// One house row of the design list. A click keeps the house for the house map and opens its
/// first room through DownloadVsOpen. Pictures of rows filled during a drag wait for the list to
/// fall off or stop.
/// </summary>
public class HouseImage : MonoBehaviour
{
    [SerializeField]
    UITexture _image;
    [SerializeField]
    UILabel _name;
    [SerializeField]
    UILabel _useNum;

    HouseSceneListItem _model;
    bool _isImageUpdate;                                                /// 图片等待加载

    static List<HouseImage> _list = new List<HouseImage>();

    public static HouseSceneListItem houseModel;                        /// 当前打开的户型
    public static bool isUpdate;                                        /// 列表拖动中，图片稍后加载

    void Awake()
    {
        _list.Add(this);
    }

    void OnDestroy()
    {
        _list.Remove(this);
    }

    public void InfoSetHouse(HouseSceneListItem model)
    {
        _model = model;
        model.GetName(str =>
        {
            _name.text = str;
        });
        model.GetTotalUseCount(count =>
        {
            _useNum.text = count.ToString();
        });
        _isImageUpdate = true;
        if (!isUpdate)
        {
            _UpdateImage();
        }
    }

    public void DropDownRefresh(HouseSceneListItem model)
    {
        InfoSetHouse(model);
        _UpdateImage();
    }

    void _UpdateImage()
    {
        if (!_isImageUpdate || _model == null)
        {
            return;
        }
        _isImageUpdate = false;
        HouseSceneListItem model = _model;
        model.GetImage(tex =>
        {
            if (null != tex && model == _model)
            {
                _image.mainTexture = tex;
            }
        }, HouseSceneImageType.Small);
    }

    void OnClick()
    {
        if (SceneImage.isClickScene || _model == null)
        {
            return;
        }
        SceneImage.isClickScene = true;
        houseModel = _model;

        _model.GetIncludeRoomList(list =>
        {
            if (list == null || list.Count < 1)
            {
                SceneImage.isClickScene = false;
                PopupManager.Prompt("这个户型数据不存在，\n请查看后台数据！", 2, 1);
                return;
            }

            RoomSceneListItem room = list[0];
            if (!room.IsDownLoad())
            {
                room.DownloadCallback(f =>
                {
                    DownloadVsOpen.instance.SetProgress(f);
                    if (f >= 1)
                    {
                        Loading.Close();
                        SceneImage.isClickScene = false;
                    }
                });
                room.DownloadAsset();
            }
            DownloadVsOpen.instance.InfoSet(room, null, true);
        });
    }

    public static void UpdateInfo()
    {
        isUpdate = false;
        for (int i = 0; i < _list.Count; i++)
        {
            _list[i]._UpdateImage();
        }
    }

    public static void EnforceUpdateInfo()
    {
        UpdateInfo();
    }
}
