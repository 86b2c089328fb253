/*
 * Builds the hotspot markers for a room scene and handles jumps through navigation hotspots.
 * InstSpot walks the list and reuses pooled markers by index from two pools, navigation and
 * furniture, creating new ones only when a pool runs out. It registers each marker with
 * HotspotManager, then hides pooled markers beyond the counts used. A navigation click shows a
 * loading popup, fetches the target room and captures a screenshot for the transition overlay. It
 * then closes the current room and downloads the next one if needed before opening it. _fIndex and
 * _nIndex carry the next free pool slot between InstSpot and the per-spot helpers.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using com.sytelor;

public class Ipad_SceneHotspot : MonoBehaviour
{
    public static Ipad_SceneHotspot instance;

    [SerializeField]
    private GameObject _root;               // 根节点
    [SerializeField]
    private Transform _naviParent;          // 导航父节点
    [SerializeField]
    private Ipad_NavigateSpots _naviPrefab; // 导航
    [SerializeField]
    private Transform _furnParent;          // 家具节点父节点
    [SerializeField]
    private Ipad_FurnitureSpots _furnPrefab;// 家具
    [SerializeField]
    private Ipad_SceneTransition _transition;
    
    private int _fIndex;    // 家具热点索引
    private int _nIndex;    // 导航热区索引

    void Awake() {
        instance = this;
    }

    void OnDestroy() {
        instance = null;
    }

    void Start()
    {
        // clickDel is static, so every navigation marker's click goes to this instance, and any
        // later instance's Start overwrites it.
        Ipad_NavigateSpots.clickDel = _OnNavigateSpot;
    }
    
    // 实例化热区
    public void InstSpot(List<HotSpotListItem> list)
    {
        // 有热点时开启热区
        OnSwitchSpot1((null != list && list.Count > 0));
        // Both counters restart at zero so pooled markers are reused from the front. For example,
        // three navigation entries and two furniture entries fill navigation slots 0-2 and
        // furniture slots 0-1, and the remaining slots are hidden below.
        _fIndex = 0;//家具
        _nIndex = 0;//连接

        // A null list counts as empty: the root is switched off and every pooled marker is hidden.
        for (int i = 0, len = (null == list ? 0 : list.Count); i < len; i++)
        {
            // float.Parse throws on null or malformed coordinates; the decimal separator is a point.
            float x = float.Parse(list[i].world_position_x, System.Globalization.CultureInfo.InvariantCulture);
            float y = float.Parse(list[i].world_position_y, System.Globalization.CultureInfo.InvariantCulture);
            float z = float.Parse(list[i].world_position_z, System.Globalization.CultureInfo.InvariantCulture);
            Vector3 pos = new Vector3(x, y, z);

            // Every type other than Navigation, including unknown ones, becomes a furniture
            // marker.
            if (list[i].GetHotSpotType() == HotSpotType.Navigation)
            {
                Ipad_NavigateSpots spot = _NavigateSpot(list[i], pos);
                // 加入到字典
                Singleton<HotspotManager>.Instance.AddToHotSpotDict(spot.transform, spot.model);
                _nIndex++;
            }
            else
            {
                Ipad_FurnitureSpots spot = _FurnitureSpot(list[i], pos);
                // 加入到字典
                Singleton<HotspotManager>.Instance.AddToHotSpotDict(spot.transform, spot.model);                
                _fIndex++;
            }
        }

        // Navigation and furniture leftovers from a larger earlier scene are hidden here.
        _CloseNavigateItem(_nIndex);
        for (int i = _fIndex; i < _furnSpotList.Count; i++)
            _furnSpotList[i].obj.SetActive(false);
    }

    // 导航热点
    Ipad_NavigateSpots _NavigateSpot(HotSpotListItem model, Vector3 pos)
    {
        Ipad_NavigateSpots sp;
        // On reuse, the marker at slot _nIndex is reactivated and repositioned. A null model keeps
        // both its old label and its old position, since InfoSet is skipped.
        if (_nIndex < _naviSpotList.Count)
        {
            sp = _naviSpotList[_nIndex];
            sp.obj.SetActive(true);
            if (null != model)
                sp.InfoSet(model,_naviParent, pos);
        }
        else
        {
            // A new spot converts the position from world space, like reused spots.
            sp = _NavigateSpots(pos);
            if (null != model)
                sp.InfoSet(model);
        }

        return sp;
    }
    // 实例化导航热点
    Ipad_NavigateSpots _NavigateSpots(Vector3 pos)
    {
        Ipad_NavigateSpots sp = Instantiate(_naviPrefab);
        Transform trans = sp.transform;
        // Assigning parent keeps the world transform, so scale and local position are reset after
        // it.
        trans.parent = _naviParent;
        trans.localScale = Vector3.one;
        trans.localPosition = _naviParent.InverseTransformPoint(pos);
        trans.name = "NavigateName";
        _naviSpotList.Add(sp);
        return sp;
    }
    // 关闭多余的导航热点
    void _CloseNavigateItem(int index)
    {
        for (int i = index, len = _naviSpotList.Count; i < len; i++)
        {
            _naviSpotList[i].obj.SetActive(false);
        }
    }
    // 点击导航热点
    void _OnNavigateSpot(HotSpotListItem model)
    {
        PopupManager.ShowLoading("加载中……", true);

        // The flag is re-armed on each click and cleared just before OpenRoomScene. This way the
        // next room opens at most once, even if the download callback reports completion more than
        // once.
        _isOpenScene = true;
        model.GetNavigationRoom(delegate (RoomSceneListItem room) {
            // 下一场景为空
            if (null == room)
            {
                // A null room only closes the loading popup and prompts; hotspots and the current
                // room stay as they were.
                Loading.Close();
                PopupManager.Prompt("该场景数据未加载到，\n请换到其他场景看看!");
                return;
            }

            OnSwitchSpot1(false);
            ScreenshotUtility.CaptureScreenWithoutUI(delegate (Texture2D tex) {
                if (null != tex)
                {
                    UIManager.curSceneName = room.code;
                    Debug.Log("导航 " + room.code);

                    // The captured frame covers the scene change through the transition overlay,
                    // which starts fading out in the OpenRoomScene callback.
                    _transition.Open(tex);
                    // The steps run in order: the image is saved, then the current room is closed,
                    // and only inside that close callback is the next room downloaded or opened.
                    RoomSceneInfo.SaveImage(delegate {
                        AppConfig.CurrentRoomSceneInstance.CloseRoomScene(delegate
                        {
                            // 开始打开下一场景
                            // 未下载或需要更新时先下载
                            if (!room.IsDownLoad() || room.NeedUpdate())
                            {
                                // For a room not yet downloaded or flagged for update, the room
                                // opens once reported progress reaches 1.
                                room.DownloadAsset(delegate (float f) {
                                    if (f >= 1 && _isOpenScene)
                                    {
                                        _isOpenScene = false;
                                        room.OpenRoomScene(delegate (GameObject g) {
                                                Loading.Close();
                                            _transition.Close();
                                                Ipad_PreviewPanel.instance.ShowHideHotspotBtn();
                                                Ipad_PreviewPanel.instance.ShowHideBtn();
                                            });
                                    }
                                });
                            }
                            // 直接打开
                            else
                            {
                                if (!_isOpenScene)
                                    return;

                                _isOpenScene = false;
                                room.OpenRoomScene(delegate (GameObject g) {
                                        Loading.Close();
                                    _transition.Close();
                                        Ipad_PreviewPanel.instance.ShowHideHotspotBtn();
                                        Ipad_PreviewPanel.instance.ShowHideBtn();
                                    });
                            }                            
                        }, true);
                    });                    
                }
            }, false);
        });
    }
    
    // 家具热点
    Ipad_FurnitureSpots _FurnitureSpot(HotSpotListItem model, Vector3 pos)
    {
        Ipad_FurnitureSpots sp;
        if (_fIndex < _furnSpotList.Count)
        {
            // Uses the same reuse-or-create scheme as the navigation path, indexed by _fIndex and
            // appending new markers to _furnSpotList.
            sp = _furnSpotList[_fIndex];
            sp.obj.SetActive(true);
            if (null != model)
                sp.InfoSet(model,_furnParent, pos);
        }
        else
        {
            // Like the navigation path, new furniture spots convert the position with
            // InverseTransformPoint.
            sp = _FurnitureSpot(pos);
            if (null != model)
                sp.InfoSet(model);
        }

        return sp;
    }
    // 实例化家具
    Ipad_FurnitureSpots _FurnitureSpot(Vector3 pos)
    {
        Ipad_FurnitureSpots sp = Instantiate(_furnPrefab);
        Transform trans = sp.transform;
        trans.parent = _furnParent;                             //设置父对象
        trans.localScale = Vector3.one;                         //设置缩放
        trans.localPosition = _furnParent.InverseTransformPoint(pos);
        trans.name = "FurnitureTag";
        _furnSpotList.Add(sp);
        return sp;
    }


    public void OnSwitchSpot(bool open)
    {
    }

    // 开启热点  true开启  false关闭
    public void OnSwitchSpot1(bool open)
    {
        // Toggles only _root; each marker keeps the active state InstSpot gave it.
        _root.SetActive(open);
    }

    bool _isOpenScene = true;

    //连接点集合
    List<Ipad_NavigateSpots> _naviSpotList = new List<Ipad_NavigateSpots>();
    //家具集合
    List<Ipad_FurnitureSpots> _furnSpotList = new List<Ipad_FurnitureSpots>();
}
