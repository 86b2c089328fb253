/*
 * Builds the hotspot tags for the current room scene and drives the switch to another room when a
 * navigation tag is clicked. InstSpot fetches the room's hotspot list and parses each world
 * position. It fills navigation and furniture tags from two pools, reusing tags by index, creating
 * new ones past the end and hiding the rest. _nIndex and _fIndex are cursors shared between
 * InstSpot and the helper methods. A navigation click takes a screenshot and shows the transition
 * overlay, saves scene info and closes the current scene. It then downloads the target room if
 * needed, opens it and calls InstSpot again.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using com.sytelor;
using ixvorix.unity;
using com.sytelor.panorama.web.module;
using com.sytelor.panorama.utils;

public class SceneHotspot : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy.
    /// </summary>
    public static SceneHotspot instance;

    [SerializeField]
    private GameObject _root;

    #region  导航相关
    [SerializeField]
    private Transform _naviParent;
    [SerializeField]
    private NavigateSpots _naviPrefab;
    #endregion

    #region 工装相关
    [SerializeField]
    private Transform _furnParent;
    [SerializeField]
    private FurnitureSpots _furnPrefab;
    #endregion
      

    /// <summary>
    /// These count the tags used so far in the current InstSpot pass. Example: a pool of 5
    /// navigation tags and a list with 3 navigation items reuses tags 0 to 2, ends with _nIndex at
    /// 3, then hides tags 3 and 4.
    /// </summary>
    private int _fIndex;
    private int _nIndex;


    #region ==============导航相关
    /// <summary>
    /// Tags are added here and are hidden rather than destroyed when a later room needs fewer.
    /// </summary>
    private List<NavigateSpots> _naviSpotList = new List<NavigateSpots>();
    /// <summary>
    /// Every navigation click sets this to true. It is set to false just before a room is opened,
    /// so OpenRoomScene runs once per click.
    /// </summary>
    private bool _isOpenScene = true;
    #endregion

    #region ==============场景过度
    [SerializeField]
    private SceneTransition _transition;
    #endregion


    #region ===============工装过度
    private List<FurnitureSpots> _furnSpotList = new List<FurnitureSpots>();
    #endregion



    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    { instance = null; }


    void Start()
    {
        // Assigns the static delegate, replacing any earlier one, so that a click on any
        // NavigateSpots tag runs _OnNavigateSpot.
        NavigateSpots.clickDel = _OnNavigateSpot;
    }

    



    /// <summary>
    /// The work happens in the callback, after the list arrives. The pool cursors are only valid
    /// inside that callback.
    /// </summary>
    public void InstSpot()
    {
		if(AppConfig.CurrentRoomSceneInstance == null) {
			Debug.LogWarning("空的");
		}

        ModelManager.OnGetHotSpotListByRoomId(AppConfig.CurrentRoomSceneInstance.id, list =>
        {
            // The root and the preview hotspot button are shown only when the list has at least
            // one item.
            OnSwitchSpot(null != list && list.Count > 0);

            // Resetting the cursors makes this pass reuse pooled tags from index 0.
            _fIndex = 0;
            _nIndex = 0;
            for (int i = 0, n = list.Count; i < n; i++)
            {
                // Coordinates arrive as strings with a decimal point. float.Parse throws on text it
                // cannot read.
                float px = float.Parse(list[i].world_position_x, System.Globalization.CultureInfo.InvariantCulture);
                float py = float.Parse(list[i].world_position_y, System.Globalization.CultureInfo.InvariantCulture);
                float pz = float.Parse(list[i].world_position_z, System.Globalization.CultureInfo.InvariantCulture);             
                Vector3 pos = new Vector3(px, py, pz);
                // Any type other than Navigation is treated as a furniture tag.
                if (list[i].GetHotSpotType() == HotSpotType.Navigation)
                {
                    // 导航
                    var spot = _NavigateSpot(list[i], pos);
                    // Each tag's transform is registered with its model in HotspotManager, for
                    // reused and new tags alike.
                    HotspotManager.Instance.AddToHotSpotDict(spot.transform, spot.model);
                    _nIndex ++;
                }
                else
                {
                    // 工装
                    var spot = _FurnitureSpot(list[i], pos);
                    HotspotManager.Instance.AddToHotSpotDict(spot.transform, spot.model);
                    _fIndex++;
                }
            }

            // Hides the pooled navigation and furniture tags past those used this pass.
            _CloseNavigateItem(_nIndex);            
            // Furniture tags from _fIndex up to the end of the pool are hidden. If this pass used
            // the whole pool, nothing is hidden.
            for (int i = _fIndex, n = _furnSpotList.Count; i < n; i++)
            { _furnSpotList[i].obj.SetActive(false); }
        });
    }


    #region ================导航
    /// <summary>
    /// 生成导航用的名牌
    /// </summary>
    /// <param name="model"></param>
    private NavigateSpots _NavigateSpot(HotSpotListItem model, Vector3 pos)
    {
        NavigateSpots spot;
        // Reused tags are positioned through InfoSet. New tags get pos in _NavigateSpots instead,
        // converted the same way, and the model-only InfoSet leaves that position alone.
        if (_nIndex < _naviSpotList.Count)
        {
            spot = _naviSpotList[_nIndex];
            spot.obj.SetActive(true);
            // With a null model the reused tag keeps its previous item and position, and is only
            // reactivated.
            if (null != model)
            { spot.InfoSet(model, _naviParent, pos); }
        }
        else
        {
            spot = _NavigateSpots(pos);
            if (null != model)
            { spot.InfoSet(model); }
        }
        return spot;
    }
    /// <summary>
    /// 创建款项
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    private NavigateSpots _NavigateSpots(Vector3 pos)
    {
        // Setting Transform.parent keeps the clone's world scale, so localScale is set back to one
        // afterwards.
        NavigateSpots spots = Instantiate(_naviPrefab);
        Transform trans = spots.transform;
        trans.parent = _naviParent;
        trans.localScale = Vector3.one;
        // pos is converted from world space, like reused tags and furniture tags.
        trans.localPosition = _naviParent.InverseTransformPoint(pos);
        trans.name = "NavigateName";

        // Adding the new tag to the pool lets the next pass reuse it at the same index.
        _naviSpotList.Add(spots);
        return spots;
    }

    /// <summary>
    /// 关闭未被使用的导航名牌
    /// </summary>
    /// <param name="index"></param>
    void _CloseNavigateItem(int index)
    {
        // If index is equal to or past the pool size, the loop does nothing.
        for (int i = index, n = _naviSpotList.Count; i < n; i++)
        {
            _naviSpotList[i].obj.SetActive(false);
        }
    }


    /// <summary>
    /// 导航热点点击
    /// </summary>
    /// <param name="model"></param>
    void _OnNavigateSpot(HotSpotListItem model)
    {
        // Auto-rotation is stopped and a loading popup is shown before the async room lookup. Both
        // are undone when the room comes back null.
        AutoRotate.instance.DisenableAutoRotate();
        PopupManager.ShowLoading("加载中……",false,-15f);
        _isOpenScene = true;

        // 打开目标场景
        model.GetNavigationRoom(room =>
        {
            if (null == room)
            { 
                Loading.Close();
                PopupManager.Prompt("该场景数据未加载到，\n请换到其他场景看看!",2f);
				AutoRotate.instance.SetToAutorotate();
            }
            else
            { 
                // Only the hotspot root is hidden. The preview hotspot button is left alone,
                // unlike with OnSwitchSpot.
                OnSwitchSpot1(false);

                // 截图
                ScreenshotUtility.CaptureScreenWithoutUI(tex =>
                {
                    // The switch continues only when a screenshot texture came back.
                    if (null != tex)
                    {
                        UIManager.curSceneName = room.code;
                        Debug.Log("导航 " + room.code);
                        // 显示过度页
                        _transition.Open(tex);

                        // 转场:保存场景信息
                        RoomSceneInfo.SaveImage(() =>
                        {
                            // 关闭当前场景
                            AppConfig.CurrentRoomSceneInstance.CloseRoomScene(() =>
                            {
                                // The asset is downloaded when it isn't local yet or needs an
                                // update. Otherwise the room opens straight away.
                                if (!room.IsDownLoad() || room.NeedUpdate())
                                {
                                    room.DownloadAsset(f =>
                                    {
                                        // The progress callback can report many values. Opening
                                        // waits for f to reach 1, and the flag keeps a repeated 1
                                        // from opening the room twice.
                                        if (f >= 1 && _isOpenScene)
                                        {
                                            _isOpenScene = false;
                                            // Once the room is open, the loading popup and
                                            // transition close, InstSpot rebuilds the tags for the
                                            // new room, and rotation is restored.
                                            room.OpenRoomScene(g =>
                                            {
                                                Loading.Close();
                                                _transition.Close();
                                                
                                               
                                                // 加载并显示导航点
                                                InstSpot();
                                                // 展示场景按钮
                                                Preview.instance.SetAutoRotate();
                                                // 设置为自动旋转
                                                AutoRotate.instance.SetToAutorotate();
                                            });
                                        }
                                    });
                                }
                                else
                                {
                                    // The same one-open guard applies on the path with no
                                    // download.
                                    if (!_isOpenScene) return;
                                    _isOpenScene = false;
                                    room.OpenRoomScene(g =>
                                    {
                                        Loading.Close();
                                        _transition.Close();
                          
                                        // 加载并显示导航点
                                        InstSpot();
                                        AutoRotate.instance.SetToAutorotate();
                                    });
                                }
                            }, true);
                        });
                    }
                }, false);
            }
        });
    }
    #endregion


    #region ===================工装
    /// <summary>
    /// 生成工装用的名牌
    /// </summary>
    /// <param name="model"></param>
    private FurnitureSpots _FurnitureSpot(HotSpotListItem model,Vector3 pos)
    {
        FurnitureSpots spot;
        // This matches the navigation pooling: the tag at _fIndex is reused while the pool has
        // one, otherwise a new tag is made.
        if (_fIndex < _furnSpotList.Count)
        {
            spot = _furnSpotList[_fIndex];
            spot.obj.SetActive(true);
            if (null != model)
            { spot.InfoSet(model, _furnParent, pos); }           
        }
        else
        {
            spot = _FurnitureSpot(pos);      
            if (null != model)
            { spot.InfoSet(model); }
            
        }
        return spot;
    }
    /// <summary>
    /// 创建款项
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    private FurnitureSpots _FurnitureSpot(Vector3 pos)
    {
        // The position comes from pos converted into _furnParent's local space, and scale is reset
        // after reparenting.
        FurnitureSpots spots = Instantiate(_furnPrefab);
        Transform trans = spots.transform;
        trans.parent = _furnParent;
        trans.localScale = Vector3.one;
        trans.localPosition = _furnParent.InverseTransformPoint(pos);
        trans.name = "FurnitureTag";

        _furnSpotList.Add(spots);
        return spots;
    }

    #endregion
    /// <summary>
    /// 切换热点是否显示
    /// </summary>
    /// <param name="open"></param>
    public void OnSwitchSpot(bool open)
    {
        // Shows or hides the tags and the preview's hotspot button together.
        _root.SetActive(open);
        Preview.instance.SwitchHotspotBtn(open);
    }

    /// <summary>
    /// Toggles only the tag root. It is used during navigation.
    /// </summary>
    public void OnSwitchSpot1(bool open)
    {
        _root.SetActive(open);
    }
}
