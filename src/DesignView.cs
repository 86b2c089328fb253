/*
 * Runs a design screen with two lists, single rooms and house layouts, and switches between them
 * through _isSingle. Each list keeps its own filter fields, and the shared properties styleId,
 * downloadState and sortType read or write whichever set matches the active list. Changing most
 * filters reloads that list through ModelManager. Its callback stores the result and passes the
 * count and a per-row fill delegate to a SingleListView, which calls back for each row. Start
 * wires the buttons, search and pull-to-refresh, and OnEnable resets the room search text only on
 * later enables.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using com.sytelor;
using System;
using SmartVR.BuildSystem;

/// <summary>
/// 设计
/// </summary>
public class DesignView :MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so other code reaches the live screen through it. It
    /// is null whenever no screen exists.
    /// </summary>
    public static DesignView instance;
    [Header("单间和户型按钮")]
    [SerializeField]
    GameObject _single;
    [SerializeField]
    GameObject _house;
    [SerializeField]
    SingleListView _sceneList;
    [SerializeField]
    SingleListView _houseList;
    [SerializeField]
    GameObject _sceneListItemParent;
    [SerializeField]
    GameObject _houseListItemParent;
    [SerializeField]
    BackToTop _sceneBackTop;
    [SerializeField]
    BackToTop _houseBackTop;
    DownloadState _mSceneDownload;
    bool _mIsRecommend;

    DownloadState _mHouseDownload;

    string _mHouseSearch;
    #region 共用
    /// <summary>
    /// Stays true until Start finishes. Unity calls OnEnable before Start, so the first enable
    /// skips the search reset.
    /// </summary>
    bool _isStart=true;
    bool _isSingle = true;
    [SerializeField]
    GameObject _sync;
    [SerializeField]
    GameObject _search;
    [Header("刷新单间列表")]
    [SerializeField]
    DropDownRefresh _refreshScene;
    [SerializeField]
    RefreshPrompt _refreshPrompt;
    #endregion
    #region 单间
    /// <summary>
    /// Room filters start at space and style "1", and RestSceneId puts them back to these values.
    /// </summary>
    string _mSceneSpaceId = "1";
    string _mSceneStyleId = "1";
    List<string> _mAreaIdList = new List<string>();
    RoomSceneSort _mSceneSort = RoomSceneSort.Time;
    string _mSceneSearch = string.Empty;
    /// <summary>
    /// InstScene loads the room list only while this is true. Every load through _InstScene clears
    /// it, so after the first load InstScene does nothing.
    /// </summary>
    bool _isInstSceneInStart = true;
    List<RoomSceneListItem> _sceneDataList = new List<RoomSceneListItem>();
    /// <summary>
    /// Maps each row object created by the room list to its SceneImage. _CacheSceneImageIten adds
    /// an entry when a row is created, and the fill methods read it.
    /// </summary>
    Dictionary<GameObject, SceneImage> _sceneImageItemList = new Dictionary<GameObject, SceneImage>();
    #endregion
    #region 户型
    string _mHouseId= string.Empty;
    string _mHouseStyleId=string.Empty;
    string _mCityId=string.Empty;
    string _mEstateId=string.Empty;

    RoomSceneSort _mHouseSort = RoomSceneSort.Time;

    [Header("刷新户型")]
    [SerializeField]
    DropDownRefresh _refreshHouse;
    [SerializeField]
    RefreshPrompt _houseRefreshPrompt;
    List<HouseSceneListItem> _houseDataList=new List<HouseSceneListItem>();
    Dictionary<GameObject, HouseImage> _houseImageItemList= new Dictionary<GameObject, HouseImage>();
    #endregion

    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        instance = null;
    }

    void OnEnable()
    {
        // The frame rate is set to 60 on every enable. DownloadVsOpen lowers it to 30 when a room
        // scene opens.
        UIManager.SetFPS(60);
        if (_isStart)
        {
            return;
        }
        _mSceneSearch = string.Empty;

    }

    void Start()
    {
        #region 单间和户型按钮
        UIEventListener.Get(_single).onClick+=_OnSingle;
        UIEventListener.Get(_house).onClick += _OnHouse;
        #endregion

        #region 共用
        UIEventListener.Get(_sync).onClick += _OnSync;

        // Rows update their info lazily through the list's falloff action and when scrolling
        // stops. Each BackToTop button reloads its own list.
        _UpdateSceneInfo();
        _UpdateHouseInfo();
        _AddSearchEvent();
        _AddRefreshEvent();
        _sceneBackTop.backDel = _InstScene;
        _houseBackTop.backDel = _InstHouse;
        #endregion

        _isStart = false;
    }

    #region 单间和户型按钮
    /// <summary>
    /// 是否是单间场景
    /// </summary>
    public bool isSingle
    {
        get{ return _isSingle; }
    }

    void _OnSingle(GameObject g)
    {
        _OnSingle();
        _InstScene();
    }

    public void OnSingle()
    {
        _OnSingle();
        
        // Unlike the button handler, which reloads the room list, this public entry forwards the
        // click to the button's SingleHouse component.
        _single.GetComponent<SingleHouse>().ClickUI();
    }

    void _OnSingle()
    {
        _houseListItemParent.SetActive(false);
        _sceneListItemParent.SetActive(true);
        _isSingle = true;
        SceneImage.ShowSceneImage();
        SceneCategoryPanel.instance.CloseLast();
        SceneCategoryPanel.instance.OnSwitchCategoryBtn(true);
        _backTopStatus();
    }

    void _OnHouse(GameObject g)
    {
        OnHouse();
        _InstHouse();
    }

    public void OnHouse()
    {
        _houseListItemParent.SetActive(true);
        _sceneListItemParent.SetActive(false);
        _isSingle = false;
        SceneImage.ShowHouseImage();
        SceneCategoryPanel.instance.CloseLast();
        SceneCategoryPanel.instance.OnSwitchCategoryBtn(false);
        _backTopStatus();
    }

    /// <summary>
    /// 场景 户型的类型
    /// </summary>
    public string styleId
    {
        // Reading gives the style filter of the active list. Writing stores the value into that
        // list's filter and reloads the list at once.
        get
        {
            if (_isSingle)
            {
                return _mSceneStyleId;
            }
            else
            {
                return _mHouseStyleId;
            }
        }
        set
        {
            if (_isSingle)
            {
                _mSceneStyleId = value;
                _InstScene();
            }
            else
            {
                _mHouseStyleId = value;
                _InstHouse();
            }
        }
    }
    /// <summary>
    /// 场景 户型 下载状态
    /// </summary>
    public DownloadState downloadState
    {
        get
        {
            if (_isSingle)
            {
                return _mSceneDownload;
            }
            else
            {
                return _mHouseDownload;
            }
        }
        // Unlike styleId, the downloadState and sortType setters only store the value, so it takes
        // effect at the next reload, for example through InstImage.
        set
        {
            if (_isSingle)
            {
                _mSceneDownload = value;
            }
            else
            {
                _mHouseDownload= value;
            }
        }
    }

    public RoomSceneSort sortType
    {
        get {
            if (_isSingle)
            {
                return _mSceneSort;
            }
            else
            {
                return _mHouseSort;
            }
        }
        set {
            if (_isSingle)
            {
                _mSceneSort = value;
            }
            else
            {
                _mHouseSort = value;
            }
        }
    }

    /// <summary>
    /// Reloads whichever list is active, using its current filters.
    /// </summary>
    public void InstImage()
    {
        if (_isSingle)
        {
            _InstScene();
        }
        else {
            _InstHouse();
        }
    }

    public UIScrollView sceneScrollView
    {
        get { return _sceneList.ScrollView; }
    }

    public UIScrollView houseScrollView
    {
        get { return _houseList.ScrollView; }
    }

    /// <summary>
    /// Only the BackToTop button of the active list is shown.
    /// </summary>
    void _backTopStatus()
    {
        _sceneBackTop.ShowVsHide(isSingle);
        _houseBackTop.ShowVsHide(!isSingle);
    }
    #endregion

    #region 单间
    /// <summary>
    /// Resets the room filters without reloading. House filters are left untouched.
    /// </summary>
    public void RestSceneId()
    {
        _mSceneSpaceId = "1";
        _mSceneStyleId = "1";
        _mAreaIdList.Clear();
        _mSceneDownload = DownloadState.None;
        _mSceneSort = RoomSceneSort.Time;
        _mIsRecommend = false;
        _mSceneSearch = string.Empty;
    }
    /// <summary>
    /// 单间空间
    /// </summary>
    public string sceneSpaceId
    {
        get { return _mSceneSpaceId; }
        set {
            _mSceneSpaceId = value;
            _InstScene();
        }
    }
    /// <summary>
    /// 单间面积
    /// </summary>
    public List<string> areaIdList
    {
        get { return _mAreaIdList; }
        set {
            _mAreaIdList = value;
            _InstScene();
        }
    }
    /// <summary>
    /// 是否是推荐
    /// </summary>
    public bool recommend
    {
        get { return _mIsRecommend; }
        set {
            _mIsRecommend = value;
        }
    }

    /// <summary>
    /// Write-only. Setting a term reloads the room list filtered by it.
    /// </summary>
    public string sceneSearch
    {
        set {
            _mSceneSearch = value;
            _InstScene();
        }
    }

    /// <summary>
    /// 实例单间场景
    /// </summary>
    public void InstScene()
    {
        if (!_isInstSceneInStart)
        {
            return;
        }
        _InstScene();
    }
    void _InstScene()
    {
        _isInstSceneInStart = false;
        StartCoroutine(_IEInstScene());
    }

    /// <summary>
    /// Shows the loading popup and waits 0.3 s, then requests rooms with every room filter. The
    /// need-update flag is read before the request and passed along, and it is cleared in the
    /// callback, so later loads stop asking for refreshed local data. SceneImage.isFace is true
    /// only while the request is pending.
    /// </summary>
    IEnumerator _IEInstScene()
    {
        PopupManager.ShowLoading("正在加载，请稍后……",false, -15f,1f);
        yield return new WaitForSeconds(0.3f);
        SceneImage.isFace = true;
        bool _isRefreshLocalData = LoginInfo.Read().IsNeedUpdateRoom;
        ModelManager.OnGetRoomSceneListByType((List<RoomSceneListItem> list) => {

            if (_isRefreshLocalData)
            {
                LoginInfo.RecordIsNeedUpdateRoom(false);
            }
            
            _InstScene(list);
            _sceneList.RestItemPos();
            _sceneList.RestScrollView();
            PopupManager.CloseLoading();
            SceneImage.isFace = false;
        }, _mSceneSpaceId, _mSceneStyleId, _mAreaIdList, _mSceneSort, _mSceneSearch, _mSceneDownload, _mIsRecommend, _isRefreshLocalData);
    }
    /// <summary>
    /// Fills rows through InfoSetScene. _RefreshScene below differs only in filling rows through
    /// RefreshSetScene.
    /// </summary>
    void _InstScene(List<RoomSceneListItem> list)
    {
        _sceneDataList = list;
        _sceneList.SetItemInfo(list.Count, _SetSceneImage, _CacheSceneImageIten);
        
        SceneImageMoveEffect.instance.InitItemPos();
    }
    void _RefreshScene(List<RoomSceneListItem> list)
    {
        _sceneDataList = list;
        _sceneList.SetItemInfo(list.Count, _RefreshSceneImage, _CacheSceneImageIten);

        SceneImageMoveEffect.instance.InitItemPos();
    }

    /// <summary>
    /// The list calls this for each row. index picks the item in _sceneDataList, so it stays below
    /// the count passed to SetItemInfo.
    /// </summary>
    void _SetSceneImage(Transform t, int index)
    {
        SceneImage item = _sceneImageItemList[t.gameObject];
        if (item == null)
        {
            item = t.GetComponent<SceneImage>();
            _sceneImageItemList.Add(t.gameObject, item);
            Debug.Log("场景组件为空，请检查");
        }
        item.InfoSetScene(_sceneDataList[index]);
    }

    void _RefreshSceneImage(Transform t, int index)
    {
        SceneImage item = _sceneImageItemList[t.gameObject];
        if (item == null)
        {
            item = t.GetComponent<SceneImage>();
            _sceneImageItemList.Add(t.gameObject, item);
            Debug.Log("场景组件为空，请检查");
        }
        item.RefreshSetScene(_sceneDataList[index]);
    }

    void _CacheSceneImageIten(GameObject g)
    {
        _sceneImageItemList.Add(g, g.GetComponent<SceneImage>());
    }
    void _UpdateSceneInfo()
    {
        _sceneList.falloffAction = SceneImage.UpdateInfo;
        _sceneList.ScrollView.onStoppedMoving += SceneImage.EnforceUpdateInfo;
    }

    /// <summary>
    /// Serves as the search panel's search callback. It stores the term so later reloads keep it,
    /// then tells the panel whether any room matched before filling the list. Unlike _IEInstScene,
    /// it shows no loading popup and asks for no local data refresh.
    /// </summary>
    void _SearchScene(string search,Action<bool> callBack)
    {
        _mSceneSearch = search;
        ModelManager.OnGetRoomSceneListByType((List<RoomSceneListItem> list) => {

            if (list == null)
            {
                list = new List<RoomSceneListItem>();
            }
            // A null list is replaced by an empty one, so it gives false here and the rows are cleared.
            if (list==null||list.Count < 1)
            {
                callBack(false);
            }
            else
            {
                callBack(true);
            }
            
            _sceneDataList = list;
            _sceneList.SetItemInfo(list.Count, _SetSceneImage, _CacheSceneImageIten);
            _sceneList.RestItemPos();
            _sceneList.RestScrollView();
            SceneImageMoveEffect.instance.InitItemPos();
        }, _mSceneSpaceId, _mSceneStyleId, _mAreaIdList, _mSceneSort, _mSceneSearch, _mSceneDownload, _mIsRecommend, false);
    }
    #endregion

    #region 户型
    /// <summary>
    /// 户型Id
    /// </summary>
    public string houseId
    {
        set {
            _mHouseId = value;
            _InstHouse();
        }
        get{ return _mHouseId; }
    }

    public string cityId {
        set {
            _mCityId = value;
        }
        get{ return _mCityId; }
    }

    public string estateId
    {
        set {
            _mEstateId = value;
        }
        get { return _mEstateId; }
    }

    public string houseSearch
    {
        set {
            _mHouseSearch = value;
            _InstHouse();
        }
        get {
            return _mHouseSearch;
        }
    }

    /// <summary>
    /// Follows the same flow as the room load but runs without a coroutine or delay. The flag is
    /// read first and cleared in the callback. A null or empty result shows a prompt that nothing
    /// matched, and the list is still emptied.
    /// </summary>
    void _InstHouse()
    {
        PopupManager.ShowLoading("正在加载，请稍后……", false, -15f, 1f);
        bool _isRefreshLocalData = LoginInfo.Read().IsNeedUpdateHosue;
        ModelManager.OnGetHouseSceneList((List<HouseSceneListItem> list) => {

            if (_isRefreshLocalData)
            {
                LoginInfo.RecordIsNeedUpdateHouse(false);
            }

            if (list == null)
            {
                list = new List<HouseSceneListItem>();
            }
            if (list == null||(list!=null&&list.Count<=0))
            {
                PopupManager.Prompt("当前搜索条件下没有找到对应户型", 2f);
            }
            _InstHouseList(list);
            _houseList.RestItemPos();
            _houseList.RestScrollView();
            // The loading shown through PopupManager is closed here through Loading.Close.
            Loading.Close();
        }, _mHouseId, _mHouseStyleId, _mCityId, _mEstateId, _mHouseSort, _mHouseSearch, _mHouseDownload, _isRefreshLocalData);
    }
    void _InstHouseList(List<HouseSceneListItem> list)
    {
        _houseDataList = list;
        _houseList.SetItemInfo(list.Count, _SetHouseImage, _CacheHouseImageIten);
    }
    void _RefreshHouseList(List<HouseSceneListItem> list)
    {
        _houseDataList = list;
        _houseList.SetItemInfo(list.Count, RefreshHouseImage, _CacheHouseImageIten);
    }

    void _SetHouseImage(Transform t, int index)
    {
        HouseImage item = _houseImageItemList[t.gameObject];
        if (item == null)
        {
            item = t.GetComponent<HouseImage>();
            _houseImageItemList.Add(t.gameObject, item);
            Debug.Log("场景组件为空，请检查");
        }
        item.InfoSetHouse(_houseDataList[index]);
    }

    void RefreshHouseImage(Transform t, int index)
    {
        HouseImage item = _houseImageItemList[t.gameObject];
        if (item == null)
        {
            item = t.GetComponent<HouseImage>();
            _houseImageItemList.Add(t.gameObject, item);
            Debug.Log("场景组件为空，请检查");
        }
        item.DropDownRefresh(_houseDataList[index]);
    }

    void _CacheHouseImageIten(GameObject g)
    {
        _houseImageItemList.Add(g, g.GetComponent<HouseImage>());
    }

    /// <summary>
    /// Unlike the room list, starting a drag on the house list also sets HouseImage.isUpdate.
    /// </summary>
    void _UpdateHouseInfo()
    {
        _houseList.falloffAction = HouseImage.UpdateInfo;
        _houseList.ScrollView.onStoppedMoving += HouseImage.EnforceUpdateInfo;
        _houseList.ScrollView.onDragStarted += delegate () {
            HouseImage.isUpdate = true;
        };
    }

    /// <summary>
    /// Serves as the house search callback: it stores the term, reports whether any house matched,
    /// then fills the list. It uses no loading popup and no local refresh.
    /// </summary>
    void _SearchHouse(string search, Action<bool> callBack)
    {
        _mHouseSearch = search;
        ModelManager.OnGetHouseSceneList((List<HouseSceneListItem> list) => {
            if (list == null)
            {
                list = new List<HouseSceneListItem>();
            }
            Debug.Log("户型场景 " + list.Count);

            if (list==null||list.Count < 1)
            {
                callBack(false);
            }
            else
            {
                callBack(true);
            }

            _houseDataList = list;
            _houseList.SetItemInfo(list.Count, _SetHouseImage, _CacheHouseImageIten);
            _houseList.RestItemPos();
            _houseList.RestScrollView();
        }, _mHouseId, _mHouseStyleId, _mCityId, _mEstateId, _mHouseSort, _mHouseSearch, _mHouseDownload, false);
    }
    #endregion

    #region 共用

    /// <summary>
    /// Syncs all data, then deletes the cached views so they are rebuilt the next time they are
    /// shown. It reloads only the list active when the sync finishes, and closes the loading popup
    /// with the completion text.
    /// </summary>
    void _OnSync(GameObject g)
    {
        PopupManager.ShowLoading("数据同步中，请稍候……", false, -15f, 1f);
        ModelManager.OnSyncAll(  ()=> {
            ViewManager.Delete(ViewName.MainView);
            ViewManager.Delete(ViewName.ProductView);
            ViewManager.Delete(ViewName.My);
            ViewManager.Delete(ViewName.MyDesign);
            ViewManager.Delete(ViewName.scene);
            
            if (isSingle)
            {
                SceneImage.isFace = true;
                _LogSceneIds();
                ModelManager.OnGetRoomSceneListByType((List<RoomSceneListItem> list) => {
                    _InstScene(list);
                    _sceneList.RestItemPos();
                    _sceneList.RestScrollView();
                    PopupManager.CloseLoading("同步完成！");
                    SceneImage.isFace = false;
                }, _mSceneSpaceId, _mSceneStyleId, _mAreaIdList, _mSceneSort, _mSceneSearch, _mSceneDownload, _mIsRecommend, false);
            }
            else {
                ModelManager.OnGetHouseSceneList((List<HouseSceneListItem> list) => {
                    _InstHouseList(list);
                    _houseList.RestItemPos();
                    _houseList.RestScrollView();
                    PopupManager.CloseLoading("同步完成！");
                }, _mHouseId, _mHouseStyleId, _mCityId, _mEstateId, _mHouseSort, _mHouseSearch, _mHouseDownload, false);
            }

        },true);
    }

    void _AddSearchEvent()
    {
        UIEventListener.Get(_search).onClick += _OnSearch;
    }

    /// <summary>
    /// The panel's search and cancel callbacks are replaced on every open, based on the list active
    /// at that moment. Cancelling clears only that list's term and reloads it.
    /// </summary>
    void _OnSearch(GameObject g)
    {
        ViewManager.ShowVertical(ViewName.SearchPanel, UIManager.ScreenWidthRadio);
        if (_isSingle)
        {
            SearchPanel.instance.Open(SearchHistoryState.Room,  "请输入场景名称", SearchType.Phone);
            SearchPanel.instance.searchEvent= _SearchScene;
            SearchPanel.instance.cancelEvent = delegate () {
                
                _mSceneSearch = string.Empty;
                _InstScene();
            };
        }
        else
        {
            SearchPanel.instance.Open(SearchHistoryState.House, "请输入户型名称", SearchType.Phone);
            SearchPanel.instance.searchEvent = _SearchHouse;
            SearchPanel.instance.cancelEvent = delegate () {
                
                _mHouseSearch = string.Empty;
                _InstHouse();
            };
        }
        
    }
    #endregion

    /// <summary>
    /// Both handlers take an Action&lt;Action&gt;, which selects this _RefreshScene overload over
    /// the one taking a list.
    /// </summary>
    void _AddRefreshEvent()
    {
        
        _refreshScene.refreshFinish = _RefreshScene;

        _refreshHouse.refreshFinish = _RefreshRoom;
    }
    /// <summary>
    /// Pull-to-refresh for rooms. It syncs the room data, then reloads with the current filters and
    /// updates rows through RefreshSetScene. It hands the prompt's Hide to the refresh control's
    /// callback, which decides when the prompt closes.
    /// </summary>
    void _RefreshScene(Action<Action> callback)
    {
        _refreshPrompt.Show("正在刷新，请稍后……");
        ModelManager.OnSyncRoomScene(() => {
            ModelManager.OnGetRoomSceneListByType((List<RoomSceneListItem> list) => {

                _RefreshScene(list);
                _refreshPrompt.SetText = "刷新完成！";
                if (callback != null)
                {
                    callback(_refreshPrompt.Hide);
                }
               
            }, _mSceneSpaceId, _mSceneStyleId, _mAreaIdList, _mSceneSort, _mSceneSearch, _mSceneDownload, _mIsRecommend, false);
        });
    }

    /// <summary>
    /// Pull-to-refresh for houses, built the same way as the room refresh. Rows are updated through
    /// HouseImage.DropDownRefresh, and the hide action is wrapped in a lambda.
    /// </summary>
    void _RefreshRoom(Action<Action> callback)
    {
        Debug.Log("刷新户型");
        _houseRefreshPrompt.Show("正在刷新，请稍后……");
        ModelManager.OnSyncHouseScene(() => {
            Debug.Log("户型表拿完");
            ModelManager.OnGetHouseSceneList((List<HouseSceneListItem> list) => {
                Debug.Log("户型场景拿完");
                _RefreshHouseList(list);
                _houseRefreshPrompt.SetText = "刷新完成！";
                if (callback != null)
                {
                    callback(() => {
                        Debug.Log("执行回调");
                        _houseRefreshPrompt.Hide();
                    });
                }

            }, _mHouseId, _mHouseStyleId, _mCityId, _mEstateId, _mHouseSort, _mHouseSearch, _mHouseDownload, false);
        });
    }

    void _LogSceneIds()
    {
    }
}
