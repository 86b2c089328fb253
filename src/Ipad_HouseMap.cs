/*
 * A popup that shows the current house's floor plan with clickable room hotspots. Show loads the
 * plan under _parent only when the house model changed or nothing is loaded, then plays the fade
 * and scale tweens forward. A background click plays them back, and the fade's finish callback
 * deactivates the root if the popup is still hidden. A hotspot click recolours the hotspot, closes
 * the popup and runs a nested chain: screen transition, image save, closing the current room,
 * opening the chosen one, then loading its hotspots.
 */
using System;
using UnityEngine;
using com.sytelor;

public class Ipad_HouseMap : MonoBehaviour {


    public static Ipad_HouseMap instance;


    [SerializeField]
    private GameObject _root;
    [SerializeField]
    private BgShowHide _bg;
    [SerializeField]
    private TweenAlpha _tweenA;
    [SerializeField]
    private TweenScale _tweenS;

    private HouseSceneListItem _model;

    private bool _isShow = false;
    private UIButtonColor _lastHotSpot;
    /// <summary>
    /// Colour for the current room's hotspot in its default, hover and pressed states.
    /// </summary>
    private Color32 _hotSpotColor = new Color32(104, 255, 0, 255);
    /// <summary>
    /// Hover and pressed colour given back to a hotspot when it stops being current.
    /// </summary>
    private Color32 _tweenFrom = new Color32(200, 200, 200, 255);
    [SerializeField]
    private Transform _parent;

    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        instance = null;
    }

    private void Start()
    {
        EventDelegate.Add(_tweenA.onFinished,_Close);
        _bg.clickEvent = _Hide;
    }

    public void Show()
    {
        if (_isShow)
        {
            return;
        }
        // When no house model is set, the popup still opens and shows whatever is already under
        // _parent.
        if (Ipad_HouseImage.houseModel!=null)
        {
            if(_model!=Ipad_HouseImage.houseModel|| _parent.childCount<1)
            {
                _model = Ipad_HouseImage.houseModel;
                _Open();
            }
        }

        _bg.Show();
        _parent.parent.localScale = Vector3.one;
        _root.SetActive(true);
        // _Hide clears _isShow at once, so Show can run during a fade-out; resetting both tweens
        // makes them play again from the start.
        _tweenA.ResetToBeginning();
        _tweenA.Play(true);
        _tweenS.ResetToBeginning();
        _tweenS.Play(true);

        _isShow = true;
    }

    private void _Hide()
    {
        if (!_isShow)
        {
            return;
        }
        _bg.Hide();
        _tweenA.Play(false);
        _tweenS.Play(false);
        _isShow = false;
    }

    private void _OnClose()
    {

        _root.SetActive(false);
        _isShow = false;

    }

    /// <summary>
    /// Bound to the fade's onFinished, so it runs after both forward and backward plays. The flag
    /// check stops it from deactivating the root right after a show.
    /// </summary>
    private void _Close()
    {
        if (!_isShow)
        {
            _root.SetActive(false);
        }
    }

    /// <summary>
    /// Destroys only the first child of _parent before loading. The loading overlay is closed in
    /// the callback once the hotspots are wired.
    /// </summary>
    private void _Open()
    {
        if(_parent.childCount>0)
        {
            Destroy(_parent.GetChild(0).gameObject);
        }
        PopupManager.ShowLoading("加载中……", true, -15);
        _model.OpenHouseScene(_parent, (go) =>
        {

            // Hotspots are the children of the loaded object's first child. The one named after
            // the current room's code starts out highlighted, and _lastHotSpot stays null if none
            // matches.
            Transform trans = go.transform.GetChild(0);
            _lastHotSpot = null;
            for (int i = 0; i < trans.childCount; i++)
            {
                UIEventListener.Get(trans.GetChild(i).gameObject).onClick += _ClickHotSpot;
                if (trans.GetChild(i).name == AppConfig.CurrentRoomSceneInstance.code)
                {
                    _lastHotSpot = trans.GetChild(i).GetComponent<UIButtonColor>();
                    _lastHotSpot.defaultColor = _hotSpotColor;
                    _lastHotSpot.hover = _hotSpotColor;
                    _lastHotSpot.pressed = _hotSpotColor;
                }
            }

            Loading.Close();
        });

    }

    private void _ClickHotSpot(GameObject g)
    {
        
        if (null!=_lastHotSpot)
        {
            _lastHotSpot.defaultColor = Color.white;
            _lastHotSpot.hover = _tweenFrom;
            _lastHotSpot.pressed = _tweenFrom;
        }
        else
        {
            Debug.Log("空 了");
        }
        _lastHotSpot = g.GetComponent<UIButtonColor>();
        _lastHotSpot.defaultColor = _hotSpotColor;
        _lastHotSpot.hover = _hotSpotColor;
        _lastHotSpot.pressed = _hotSpotColor;
        // The room switch runs only when a house model has been loaded. Otherwise a prompt is
        // shown, although the clicked hotspot has already been recoloured.
        if(_model!=null)
        {
            _OnClose();
            ScreenSprint.instance.Show(
                delegate {
                    PopupManager.ShowLoading("加载中……", true, -15);
                    RoomSceneInfo.SaveImage(
                        delegate
                        {
                            AppConfig.CurrentRoomSceneInstance.CloseRoomScene(
                            delegate
                            {
                                // The target room code is read from the clicked hotspot's
                                // HotSpotInfo only after the current room has closed.
                                string model = g.GetComponent<HotSpotInfo>().RoomSceneCode;
                                UIManager.curSceneName = model;
                                _model.OpenRoomScene(model,
                                    delegate
                                    (GameObject obj) {
                                        Loading.Close();
                                        ScreenSprint.instance.Hide(
                                            delegate
                                            {
                                                ModelManager.OnGetHotSpotListByRoomId(AppConfig.CurrentRoomSceneInstance.id, (list) =>
                                                {
                                                    Ipad_SceneHotspot.instance.InstSpot(list);
                                                });
                                            }
                                        );
                                    }
                                    );
                            }
                            , true);
                        }
                    );
                }
            );
        }
        else
        {
            PopupManager.Prompt("这个户型数据不存在，\n请查看后台数据！", 2, 1, false, null);
        }
    }

    /// <summary>
    /// Removes the loaded plan, then asks Unity to unload unused assets and runs a garbage
    /// collection.
    /// </summary>
    public void Clear()
    {
        if(_parent.childCount>0)
        {
            Destroy(_parent.GetChild(0).gameObject);
        }
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }
}
