using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using com.sytelor;

/// <summary>
/// 设计（Ipad）：单间场景列表和它的筛选条件；每个条件设置后重新加载列表
/// </summary>
public class Ipad_DesignView : MonoBehaviour
{
    public static Ipad_DesignView instance;

    [SerializeField]
    MatrixList _sceneList;
    [SerializeField]
    MatrixList _houseList;

    [Header("打开左侧菜单")]
    [SerializeField]
    GameObject _openMenu;

    string _mSceneSpaceId = "1";
    string _mSceneStyleId = "1";
    List<string> _mAreaIdList = new List<string>();
    // 下载状态："0" 全部，"1" 未下载，"2" 已下载
    string _mSceneDownload = "0";
    // 排序："1" 发布时间，"2" 最高人气，"3" 面积大小
    string _mSceneSort = "1";
    bool _mIsRecommend;

    List<RoomSceneListItem> _sceneDataList = new List<RoomSceneListItem>();
    Dictionary<GameObject, Ipad_SceneImage> _sceneImageItemList = new Dictionary<GameObject, Ipad_SceneImage>();
    List<HouseSceneListItem> _houseDataList = new List<HouseSceneListItem>();
    Dictionary<GameObject, Ipad_HouseImage> _houseImageItemList = new Dictionary<GameObject, Ipad_HouseImage>();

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
        _InstScene();
        _InstHouse();
        UIEventListener.Get(_openMenu).onClick += _OnOpenMenu;
    }

    void _OnOpenMenu(GameObject g)
    {
        Ipad_ViewManager.Show(Ipad_ViewName.MainMenuPanel);
        Ipad_MainMenuPanel.instance.Show();
    }

    public string sceneSpaceId
    {
        get { return _mSceneSpaceId; }
        set
        {
            _mSceneSpaceId = value;
            _InstScene();
        }
    }

    public string sceneStyleId
    {
        get { return _mSceneStyleId; }
        set
        {
            _mSceneStyleId = value;
            _InstScene();
        }
    }

    public List<string> areaIdList
    {
        get { return _mAreaIdList; }
        set
        {
            _mAreaIdList = value;
            _InstScene();
        }
    }

    public string sceneDownload
    {
        get { return _mSceneDownload; }
        set
        {
            _mSceneDownload = value;
            _InstScene();
        }
    }

    public string sceneSort
    {
        get { return _mSceneSort; }
        set
        {
            _mSceneSort = value;
            _InstScene();
        }
    }

    public bool isRecommend
    {
        get { return _mIsRecommend; }
        set
        {
            _mIsRecommend = value;
            _InstScene();
        }
    }

    /// <summary>
    /// Clears every filter without reloading; the filter set next reloads the list.
    /// </summary>
    public void RestAllFilter()
    {
        _mSceneSpaceId = "1";
        _mSceneStyleId = "1";
        _mAreaIdList = new List<string>();
        _mSceneDownload = "0";
        _mSceneSort = "1";
        _mIsRecommend = false;
    }

    DownloadState _downloadState
    {
        get
        {
            if (_mSceneDownload == "1") return DownloadState.NonCache;
            if (_mSceneDownload == "2") return DownloadState.Cache;
            return DownloadState.None;
        }
    }

    RoomSceneSort _sort
    {
        get
        {
            if (_mSceneSort == "2") return RoomSceneSort.Popular;
            if (_mSceneSort == "3") return RoomSceneSort.Square;
            return RoomSceneSort.Time;
        }
    }

    void _InstScene()
    {
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        StopCoroutine("_IEInstScene");
        StartCoroutine("_IEInstScene");
    }

    /// <summary>
    /// The loading popup shows first; the request waits 0.3 seconds as on the phone.
    /// </summary>
    IEnumerator _IEInstScene()
    {
        PopupManager.ShowLoading("正在加载，请稍后……", false, -15f, 1f);
        yield return new WaitForSeconds(0.3f);
        bool isRefreshLocalData = LoginInfo.Read().IsNeedUpdateRoom;
        ModelManager.OnGetRoomSceneListByType((List<RoomSceneListItem> list) =>
        {
            if (isRefreshLocalData)
            {
                LoginInfo.RecordIsNeedUpdateRoom(false);
            }
            _sceneDataList = list ?? new List<RoomSceneListItem>();
            _sceneList.SetItemInfo(_sceneDataList.Count, _SetSceneImage, _CacheSceneImageItem);
            _sceneList.RestScrollView();
            PopupManager.CloseLoading();
        }, _mSceneSpaceId, _mSceneStyleId, _mAreaIdList, _sort, string.Empty, _downloadState, _mIsRecommend, isRefreshLocalData);
    }

    /// <summary>
    /// The house list (shown by Ipad_ImageListType) loads once with the default filters.
    /// </summary>
    void _InstHouse()
    {
        ModelManager.OnGetHouseSceneList((List<HouseSceneListItem> list) =>
        {
            _houseDataList = list ?? new List<HouseSceneListItem>();
            _houseList.SetItemInfo(_houseDataList.Count,
                (t, index) => _houseImageItemList[t.gameObject].InfoSetHouse(_houseDataList[index]),
                g => _houseImageItemList.Add(g, g.GetComponent<Ipad_HouseImage>()));
        });
    }

    void _SetSceneImage(Transform t, int index)
    {
        _sceneImageItemList[t.gameObject].InfoSetScene(_sceneDataList[index]);
    }

    void _CacheSceneImageItem(GameObject g)
    {
        _sceneImageItemList.Add(g, g.GetComponent<Ipad_SceneImage>());
    }
}
