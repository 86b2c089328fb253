/*
 * Drives the in-scene viewing screen, with a portrait layout for browsing the room and a landscape
 * layout for editing it. Start wires every button and hands AutoRotate two callbacks: turning to
 * portrait runs _OnPortrait, and turning to landscape runs _OnToEditor, which requires a login
 * before _OnLandscape switches the layout. _ShowHideBtn is the one place that splits the buttons
 * between the two layouts using isPreview. Music state lives across several flags, so opening the
 * share screen can silence audio and leaving it can restore audio. Leaving the scene saves an
 * image, closes the room scene and clears the room root.
 */
using UnityEngine;
using System;
using com.sytelor;
using System.Collections.Generic;

public class Preview : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so other code finds the live screen only while it
    /// exists.
    /// </summary>
    public static Preview instance;
    /// <summary>
    /// True while the portrait layout is shown; _ShowHideBtn is the only code here that changes it.
    /// </summary>
    public bool isPreview = true;

    [SerializeField]
    private GameObject _root;

    [SerializeField]
    private TweenAlpha _tween;
    /// <summary>
    /// Guards _Show and _Hide so the fade tween plays only on a real change of visibility.
    /// </summary>
    private bool _isShow = true;

    [Header("竖屏")]
    [SerializeField]
    private GameObject _back;
    [SerializeField]
    private GameObject _toEditor;

    public Action backEvent;

    [Header("横屏")]
    [SerializeField]
    private GameObject _backPortrait;
    [SerializeField]
    private GameObject _VR;
    [SerializeField]
    private GameObject _switch;
    [SerializeField]
    private TweenRotation _switchIcon;

    [Header("右侧按钮")]
    [SerializeField]
    private UIGrid _grid;
    [SerializeField]
    private GameObject _describe;
    [SerializeField]
    private GameObject _music;
    [SerializeField]
    private GameObject _scheme;
    [SerializeField]
    private GameObject _map;
    [SerializeField]
    private GameObject _hotspot;
    [SerializeField]
    private GameObject _share;
    /// <summary>
    /// Whether the current room supports VR; the VR button appears only when this is true and the
    /// landscape layout is active.
    /// </summary>
    private bool _isShowVR;

    [Header("旋转屏是UI相关")]
    [SerializeField]
    private UIWidget _top;

    //分享页面的时候不需要更改音乐的开启情况
    private bool _isCloseMusicWhenShare = false;
    //音乐是否开启
    private bool _isOpenMusic = true;
    //默认打开音乐是否要开启
    private bool _isOpenMusicInShare = true;
    //音乐的当前开启情况
    private bool _musicOpenState = false;

    /// <summary>
    /// True while the share screen owns the audio; OnDisable then leaves AudioManager as it is.
    /// </summary>
    private bool _isOpenShare = false;

    [Header("方案")]
    //是否是主要方案
    private bool _isPrimary = false;
    //是否有方案
    private bool _hasScheme = false;
    private bool _showHotspot = true;
    /// <summary>
    /// Filled by _SchemeState's callback and passed unchanged to SchemePanel when the scheme button
    /// is clicked.
    /// </summary>
    private List<PaveSchemeListItem> _schemeList = new List<PaveSchemeListItem>();
    /// <summary>
    /// Backing cache for the _hotsoptSp property; do not read it directly.
    /// </summary>
    private UISprite _mhotspotSp;
    /// <summary>
    /// Nothing here sets this true, so the list refresh in _OnBack runs only if it becomes true
    /// elsewhere.
    /// </summary>
    private bool _isRefreshSceneList = false;

    //是否切换到编辑器界面
    private bool _isSwitchToEditor = false;
    //是否是首次进入产品面板
    private bool _isFirstToEditor = true;

    [Header("显示家具相关")]
    [SerializeField]
    private GameObject _roomShow;
    private bool _isOpenRoom = false;
    /// <summary>
    /// Portrait view restored on back when no backEvent is set; OnDestroy resets it to Design.
    /// </summary>
    public static ViewName lastView = ViewName.Design;

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        instance = null;
        lastView = ViewName.Design;
    }

    void OnEnable()
    {
        // The map button is hidden when SceneImage.isScene is set, and the grid is then
        // repositioned to close the gap.
        if (SceneImage.isScene)
        {
            _map.SetActive(false);
        }
        else
        {
            _map.SetActive(true);
        }

        _grid.Reposition();

        // Two delayed checks, at 1s and 5s, so camera auto-rotation starts even if a flag turned
        // it off after enabling.
        Invoke("_AutoRotate", 1f);
        Invoke("_AutoRotate", 5f);

        if (null != AutoRotate.instance)
        {
            AutoRotate.instance.Enable();
        }
    }

    void OnDisable()
    {
        if (null != AutoRotate.instance)
        {
            AutoRotate.instance.Disable();
        }

        // Restores audio to the state captured by SetMusicStatus, unless the share screen has
        // taken over the music.
        if (null == AudioManager.Instance)
        {
            return;
        }
        if (_isOpenShare)
        {
            return;
        }
        if (_musicOpenState)
        {
            AudioManager.Instance.Enable();
        }
        else
        {
            AudioManager.Instance.Disable();
        }
    }

    void Start()
    {
        UIEventListener.Get(_back).onClick += _OnBack;
        UIEventListener.Get(_describe).onClick += _OnDescribe;
        UIEventListener.Get(_music).onClick += _OnMusic;
        UIEventListener.Get(_scheme).onClick += _OnScheme;
        UIEventListener.Get(_map).onClick += _OnMap;
        UIEventListener.Get(_share).onClick += _OnShare;
        UIEventListener.Get(_hotspot).onClick += _OnHotsopt;
        UIEventListener.Get(_toEditor).onClick += _OnToEditor;

        UIEventListener.Get(_backPortrait).onClick += _OnBackPortrait;
        UIEventListener.Get(_VR).onClick += _OnVR;
        UIEventListener.Get(_switch).onClick += _OnSwitch;

        UIEventListener.Get(_roomShow).onClick += _OnRoomShow;

        // The order matters: the icon is read from saved data, _OnPortrait builds the portrait
        // layout, and only then are iPhone X offsets applied to the placed buttons.
        _SetRoomShowState();
        _OnPortrait();
        _SetUIPos();


        if (null != AutoRotate.instance)
        {
            // Rotating to landscape runs the same path as the editor button, including its login
            // check.
            AutoRotate.instance.portraitEvent = _OnPortrait;
            AutoRotate.instance.landscapeEvent = _OnToEditor;
            AutoRotate.instance.SetToAutorotate();
        }
    }

    public void Open()
    {
        _root.SetActive(true);
    }

    public void Close()
    {
        _root.SetActive(false);
    }

    /// <summary>
    /// _Show plays the tween backward and _Hide plays it forward, so the tween's forward direction
    /// is the hidden state.
    /// </summary>
    private void _Show()
    {
        if (_isShow)
        {
            return;
        }
        _isShow = true;
        _tween.Play(false);
    }

    private void _Hide()
    {
        if (!_isShow)
        {
            return;
        }
        _isShow = false;
        _tween.Play(true);
    }

    /// <summary>
    /// With no current room scene, VR is treated as unsupported.
    /// </summary>
    public void InitView()
    {
        if (AppConfig.CurrentRoomSceneInstance == null)
        {
            this._isShowVR = false;
        }
        else
        {
            this._isShowVR = AppConfig.CurrentRoomSceneInstance.IsSupportVR();
        }
        _VR.SetActive(_isShowVR && !isPreview);
    }

    /// <summary>
    /// Captures the audio state for OnDisable to restore. The icon shows on only if audio, the
    /// global music setting and the pre-share state are all on. _isOpenMusicInShare is then reset
    /// to true, so a share-time "off" affects just one call.
    /// </summary>
    public void SetMusicStatus()
    {
        if (null != AutoRotate.instance)
        {
            AutoRotate.instance.SetToAutorotate();
        }

        _musicOpenState = AudioManager.Instance.Enabled;
        _MusicState(_musicOpenState && UIManager.isOpenMusic && _isOpenMusicInShare);
        _isOpenMusicInShare = true;
    }

    /// <summary>
    /// Shows a loading popup and saves the scene image. Once saving finishes it closes the room
    /// scene, and in that callback either returns to lastView or runs backEvent. Then it hides the
    /// scene and destroys every child of "Room Root". The HouseMap clear and the FPS change run
    /// right after the save starts, not inside the callbacks.
    /// </summary>
    private void _OnBack(GameObject g)
    {
        PopupManager.ShowLoading("加载中……");
        RoomSceneInfo.SaveImage(() =>
        {
            AppConfig.CurrentRoomSceneInstance.CloseRoomScene(() =>
            {
                if (backEvent == null)
                {
                    ViewManager.ShowVertical(lastView, 1);
                    ViewManager.ShowVertical(ViewName.ViewExchange, 1);
                    if (_isRefreshSceneList && lastView == ViewName.Design)
                    {
                        Debug.Log("刷新一次");
                        DesignView.instance.InstScene();
                        _isRefreshSceneList = false;
                    }
                }
                else
                {
                    backEvent();
                    if (SearchPanel.instance != null)
                    {
                        SearchPanel.instance.Show();
                    }
                    if (_isRefreshSceneList && null != DesignView.instance)
                    {
                        Debug.Log("刷新一次");
                        DesignView.instance.InstScene();
                        _isRefreshSceneList = false;
                    }
                }
                SceneHotspot.instance.OnSwitchSpot(false);
                ViewManager.Hide(ViewName.scene);
                Loading.Close();
                SceneImage.isClickScene = false;
                if (null != AutoRotate.instance)
                {
                    AutoRotate.instance.SetToPortrait();
                }
                GameObject a = GameObject.Find("Room Root");
                if (null == a)
                {
                    return;
                }
                Transform root = a.transform;
                // CurrentRoomSceneInstance is cleared only when the root actually has children to
                // destroy.
                if (root.childCount > 0)
                {
                    AppConfig.CurrentRoomSceneInstance = null;
                    for (int i = 0; i < root.childCount; i++)
                    {
                        Destroy(root.GetChild(i).gameObject);
                    }
                }
            }, true);
        });
        HouseMap.instance.Clear();
        UIManager.SetFPS(60);
    }

    /// <summary>
    /// Runs only in portrait mode; it turns the camera rotation back on and schedules one more
    /// check a second later.
    /// </summary>
    private void _AutoRotate()
    {
        if (isPreview && !AppConfig.IsAutoRotateCamera)
        {
            AppConfig.IsAutoRotateCamera = true;
            Invoke("_AutoRotate", 1f);
        }
    }

    private void _OnDescribe(GameObject g)
    {
        if (null != AutoRotate.instance)
        {
            AutoRotate.instance.DisenableAutoRotate();
        }

        Describe.instance.Open();
    }

    /// <summary>
    /// Toggles the user's music choice and applies it straight to AudioManager, unlike _MusicState,
    /// which only sets the icon.
    /// </summary>
    private void _OnMusic(GameObject g)
    {
        _isOpenMusic = !_isOpenMusic;

        if (_isOpenMusic)
        {
            _music.GetComponent<UISprite>().spriteName = "scene_music";
            AudioManager.Instance.Enable();
            ControlSystemVolume.Instance.Open();
        }
        else
        {
            _music.GetComponent<UISprite>().spriteName = "scene_music_off";
            AudioManager.Instance.Disable();
        }
    }

    /// <summary>
    /// Remembers whether music was on so that OpenMusicInShare re-enables audio only in that case.
    /// </summary>
    public void CloseMusicInShare()
    {
        _isCloseMusicWhenShare = _isOpenMusic;
        if (_isOpenMusic)
        {
            AudioManager.Instance.Disable();
        }
    }

    public void OpenMusicInShare()
    {
        if (_isCloseMusicWhenShare)
        {
            AudioManager.Instance.Enable();
        }
    }

    /// <summary>
    /// Updates the flag and icon without enabling or disabling AudioManager.
    /// </summary>
    public void _MusicState(bool isOpen)
    {
        _isOpenMusic = isOpen;

        if (_isOpenMusic)
        {
            _music.GetComponent<UISprite>().spriteName = "scene_music";
            ControlSystemVolume.Instance.Open();
        }
        else
        {
            _music.GetComponent<UISprite>().spriteName = "scene_music_off";
        }
    }

    public void OpenMusic()
    {
        _isOpenShare = false;
        if (_isOpenMusic)
        {
            AudioManager.Instance.Enable();
            ControlSystemVolume.Instance.Open();
        }
    }

    /// <summary>
    /// Called when sharing starts: it records the current music choice for SetMusicStatus, marks
    /// sharing active and silences audio. OpenMusic clears the sharing mark and turns music back on
    /// if the choice was on.
    /// </summary>
    public void CloseMusic()
    {
        _isOpenShare = true;
        _isOpenMusicInShare = _isOpenMusic;
        if (_isOpenMusic)
        {
            AudioManager.Instance.Disable();
        }
    }

    public bool isPrimay
    {
        get { return _isPrimary; }
    }

    private void _OnScheme(GameObject g)
    {
        if (null != AutoRotate.instance)
        {
            AutoRotate.instance.DisenableAutoRotate();
        }

        SchemePanel.instance.Open(AppConfig.AccountType == "0", _schemeList);
    }

    /// <summary>
    /// The button is enabled when the fetched list is non-empty or AccountType is "0", even with an
    /// empty list; it is disabled when there is no room scene at all.
    /// </summary>
    private void _SchemeState()
    {
        if (AppConfig.CurrentRoomSceneInstance == null)
        {
            _SchemeDisable();
            return;
        }
        AppConfig.CurrentRoomSceneInstance.GetPaveSchemeList((List<PaveSchemeListItem> list) =>
        {
            _schemeList = list;
            if (list.Count > 0 || AppConfig.AccountType == "0")
            {
                _SchemeEnabled();
            }
            else
            {
                _SchemeDisable();
            }
        });
    }

    /// <summary>
    /// Marks schemes as available but shows the button only in landscape; _ShowHideBtn shows it
    /// later when the layout changes.
    /// </summary>
    private void _SchemeEnabled()
    {
        _hasScheme = true;
        if (!isPreview)
        {
            _scheme.gameObject.SetActive(true);
        }

        _grid.Reposition();
    }

    private void _SchemeDisable()
    {
        _hasScheme = false;
        _scheme.gameObject.SetActive(false);
        _grid.Reposition();
    }

    private void _OnMap(GameObject g)
    {
        if (null != AutoRotate.instance)
        {
            AutoRotate.instance.DisenableAutoRotate();
        }

        HouseMap.instance.Show();
    }

    /// <summary>
    /// Fetches the hotspot UISprite on first use and caches it.
    /// </summary>
    private UISprite _hotsoptSp
    {
        get
        {
            if (null == _mhotspotSp)
            {
                _mhotspotSp = _hotspot.transform.GetComponent<UISprite>();
            }
            return _mhotspotSp;
        }
    }

    /// <summary>
    /// When hotspots are off the button is tinted UIManager.Color47, and when on it is white;
    /// SceneHotspot is told the new state either way.
    /// </summary>
    private void _OnHotsopt(GameObject g)
    {
        _showHotspot = !_showHotspot;

        if (_showHotspot)
        {
            _hotsoptSp.color = Color.white;
        }
        else
        {
            _hotsoptSp.color = UIManager.Color47;
        }

        SceneHotspot.instance.OnSwitchSpot(_showHotspot);
    }

    private void _OnShare(GameObject g)
    {
        if (null != AutoRotate.instance)
        {
            AutoRotate.instance.SetToLandscape();
        }

        Close();
        CloseSwitchBtn();
        SceneShare.instance.shareType = ShareType.share;
        SceneShare.instance.ShowShareType();
    }

    /// <summary>
    /// Returns early when the state already matches. Otherwise it also hides or shows the button
    /// itself, which the click handler never does, and resets its tint to white.
    /// </summary>
    public void SwitchHotspotBtn(bool isShow)
    {
        if (isShow == _showHotspot)
        {
            return;
        }

        _hotspot.SetActive(isShow);
        _hotsoptSp.color = Color.white;
        _showHotspot = isShow;
        _grid.Reposition();
    }

    /// <summary>
    /// The click version forces landscape first; the parameterless overload is also AutoRotate's
    /// landscape callback and does not force the orientation.
    /// </summary>
    private void _OnToEditor(GameObject g)
    {
        if (null != AutoRotate.instance)
        {
            AutoRotate.instance.ForceToLandscape();
        }
        _OnToEditor();
    }

    private void _OnToEditor()
    {
        // Without a login the screen is pushed back to portrait and a prompt is shown. Choosing to
        // log in opens the login view, deletes the scene view, stops audio and closes the room
        // scene. After login or back, the "my" tab is shown.
        if (!AppConfig.IsLogined)
        {
            Debug.Log("切换横屏，强制竖屏");
            if (null != AutoRotate.instance)
            {
                AutoRotate.instance.ForceToPortrait();
            }
            PopupManager.ShowTitleBtns("您还没登录，请先登录", "登录", "取消", () =>
            {
                ViewManager.ShowVertical(ViewName.My_Login, UIManager.ScreenWidthRadio);
                ViewManager.ShowVertical(ViewName.ViewExchange, 1);
                ViewManager.Delete(ViewName.scene);
                AudioManager.Instance.Stop();
                AppConfig.CurrentRoomSceneInstance.CloseRoomScene(() =>
                {
                }, true);
                SceneImage.isClickScene = false;
                My_Login.backAction = () =>
                {
                    ViewExchangeView.instance.my.Click();
                    ViewManager.Delete(ViewName.My_Login);
                };
                My_Login.loginSuccessAction = () =>
                {
                    ViewExchangeView.instance.my.Click();
                    ViewManager.Delete(ViewName.My_Login);
                    My_Login.loginSuccessBackView = ViewName.My;
                };

                Debug.Log("----------------------");
                if (null != AutoRotate.instance)
                {
                    Debug.Log("设置为竖屏： " + UIManager.isIpad);
                    AutoRotate.instance.SetToPortrait();
                    AutoRotate.instance.Disable();
                }
            });
            return;
        }
        _OnLandscape();
        // The product panel and categories are set up only on the first entry to landscape.
        if (_isFirstToEditor)
        {
            ProductPanel.instance.OpenRoot();
            ProdCategoryForScene.instance.InitFirstCategory();
            ProductPanel.instance.InitProduct();
            _isFirstToEditor = false;
        }
    }

    private void _OnBackPortrait(GameObject g)
    {
        if (null != AutoRotate.instance)
        {
            AutoRotate.instance.ForceToPortrait();
        }
        _OnPortrait();
    }

    private void _OnVR(GameObject g)
    {
        if (null != AutoRotate.instance)
        {
            AutoRotate.instance.DisenableAutoRotate();
        }
        ViewManager.ShowVertical(ViewName.VR, 1);
        ViewManager.Hide(ViewName.scene);
        VRUtility.Enable(true);
        VRViewModel.instance.closeVRDel = () =>
        {
            ViewManager.ShowVertical(ViewName.scene, 1);
            ViewManager.Delete(ViewName.VR);
            if (null != AutoRotate.instance)
            {
                AutoRotate.instance.SetToAutorotate();
            }
        };
    }

    public bool isToEditor
    {
        get
        {
            return _isSwitchToEditor;
        }
    }

    public void SetAutoRotate()
    {
        AppConfig.IsAutoRotateCamera = !_isSwitchToEditor;
    }

    /// <summary>
    /// Toggles editor mode inside landscape. Editing turns off camera auto-rotation, fades out this
    /// UI, opens the editing panels and disables AutoRotate so the device cannot flip the layout.
    /// Leaving reverses each step and resets the group selection.
    /// </summary>
    private void _OnSwitch(GameObject g)
    {
        _isSwitchToEditor = !_isSwitchToEditor;
        _switchIcon.Play(_isSwitchToEditor);

        AppConfig.IsAutoRotateCamera = !_isSwitchToEditor;

        if (_isSwitchToEditor)
        {
            if (null != AutoRotate.instance)
            {
                AutoRotate.instance.SetToLandscape();
            }
            _Hide();

            FunctionGroup.instance.Open();
            ProductPanel.instance.Show();
            ProductPanel.instance.SetBgBox();
            RightGroup.instance.Open();

            if (null != AutoRotate.instance)
            {
                AutoRotate.instance.Disable();
            }
        }
        else
        {
            if (null != AutoRotate.instance)
            {
                AutoRotate.instance.Enable();
                AutoRotate.instance.SetToAutorotate();
            }
            _Show();

            FunctionGroup.instance.Close();
            ProductPanel.instance.Hide();
            RightGroup.instance.Close();
            SelectSelfRestGroupBtn.Rest();
        }
    }

    public void ShowSwitchBtn()
    {
        _switch.SetActive(true);
    }

    public void CloseSwitchBtn()
    {
        _switch.SetActive(false);
    }

    /// <summary>
    /// Portrait uses a screen height of 2001 and a top anchor of 0, which gives bottom -2. It
    /// always hides the scheme button without clearing the fetched list.
    /// </summary>
    private void _OnPortrait()
    {
        _ShowHideBtn(true);
        ViewManager.ScreenHeight = 2001;
        _SetTopAnchor(0);
        _SchemeDisable();
        _InvokeSetToAuto();
    }

    /// <summary>
    /// Landscape uses a screen height of 1125 and a top anchor of 25, which gives bottom 23. It
    /// refetches the scheme list each time, so the scheme button appears only after the callback
    /// returns.
    /// </summary>
    private void _OnLandscape()
    {
        _ShowHideBtn(false);
        ViewManager.ScreenHeight = 1125;
        _SetTopAnchor(25);
        RightGroup.instance.StartOpen();
        _SchemeState();
        _InvokeSetToAuto();
    }

    private void _InvokeSetToAuto()
    {
    }

    private void _RefreshLightMap()
    {
        AppConfig.RoomSceneMeshRoot.parent.Find("SceneRender/Main Camera/Lightmap Camera").GetComponent<RenderTextureSetting>().Refresh();
    }

    private void _SetScreenToAuto()
    {
        Screen.orientation = ScreenOrientation.AutoRotation;
        Debug.Log("延时执行旋转屏 " + Screen.orientation);
    }

    /// <summary>
    /// preview true shows the portrait buttons (back, editor, describe) and false shows the
    /// landscape buttons (back-to-portrait, switch, VR, scheme, share). describe, VR and scheme
    /// also need a description, VR support and schemes respectively. It reads
    /// CurrentRoomSceneInstance.describe, so a room scene must be current.
    /// </summary>
    private void _ShowHideBtn(bool preview)
    {
        isPreview = preview;
        _back.SetActive(isPreview);
        _toEditor.SetActive(isPreview);
        if (string.IsNullOrEmpty(AppConfig.CurrentRoomSceneInstance.describe))
        {
            _describe.SetActive(false);
        }
        else
        {
            _describe.SetActive(isPreview);
        }
        _backPortrait.SetActive(!isPreview);
        _switch.SetActive(!isPreview);
        if (this._isShowVR)
        {
            _VR.SetActive(!isPreview);
        }
        else
        {
            _VR.SetActive(false);
        }

        if (_hasScheme)
        {
            _scheme.SetActive(!isPreview);
        }
        else
        {
            _scheme.SetActive(false);
        }
        _share.SetActive(!isPreview);

        if (AppConfig.IsNewScene)
        {
            _roomShow.SetActive(true);
        }
        else
        {
            _roomShow.SetActive(false);
        }

        _grid.Reposition();
    }

    /// <summary>
    /// The bottom anchor always stays 2 below the top anchor, so the strip keeps a fixed height
    /// while it moves.
    /// </summary>
    private void _SetTopAnchor(int dis)
    {
        _top.topAnchor.absolute = dis;
        _top.bottomAnchor.absolute = dis - 2;
        _top.ResetAnchors();
    }

    /// <summary>
    /// Applies only on iPhone X. It moves buttons to fixed positions and shifts three anchored
    /// widgets by fixed offsets.
    /// </summary>
    private void _SetUIPos()
    {
        if (!UIManager.isIphoneX)
        {
            return;
        }
        _back.transform.localPosition = new Vector3(-275 - 74, 877, 0);

        _describe.transform.parent.localPosition = new Vector3(-216 + 72, -66 * 2, 0);

        UIWidget topRight = _backPortrait.transform.GetComponent<UIWidget>();
        _SetAnchor(ref topRight, 59, -34);

        UIWidget topLeft = _VR.transform.GetComponent<UIWidget>();
        _SetAnchor(ref topLeft, 54, 34);


        UIWidget middleRight = _switch.transform.GetComponent<UIWidget>();
        _SetAnchor(ref middleRight, -40, 33);
        _switch.transform.localPosition = new Vector3(1075, -212 * 2, 0);

        _backPortrait.transform.localPosition = new Vector3(1070, 218 * 2, 0);
        _VR.transform.localPosition = new Vector3(-1075, -437, 0);
    }

    /// <summary>
    /// The same amount is added to both horizontal anchors and to both vertical anchors, so the
    /// widget moves without resizing. For example, (59, -34) shifts it 59 along x and -34 along y.
    /// </summary>
    private void _SetAnchor(ref UIWidget widget, int horizontal, int vertical)
    {
        if (null == widget)
        {
            return;
        }

        widget.leftAnchor.absolute += horizontal;
        widget.rightAnchor.absolute += horizontal;
        widget.bottomAnchor.absolute += vertical;
        widget.topAnchor.absolute += vertical;
    }

    private void _OnRoomShow(GameObject go)
    {
        //显示隐藏灯光和天空盒
        _isOpenRoom = !_isOpenRoom;
        if (_isOpenRoom)
        {
            _roomShow.GetComponent<UISprite>().spriteName = "11";
        }
        else
        {
            _roomShow.GetComponent<UISprite>().spriteName = "10";
        }
        Transform parent = AppConfig.RoomSceneMeshRoot.parent;
        Transform modelFur = parent.Find("SceneRender/Box Group");
        Transform noFur = parent.Find("SceneRender/No Furniture Group");

        // The two environment groups are each flipped, so they swap as long as exactly one of them
        // starts active.
        modelFur.gameObject.SetActive(!modelFur.gameObject.activeSelf);
        noFur.gameObject.SetActive(!noFur.gameObject.activeSelf);

        if (noFur.gameObject.activeSelf)
        {
            //显示无家具环境
            noFur.Find("Lightmap").GetComponent<SkyboxSetting>().Refresh();
            noFur.Find("Skybox").GetComponent<SkyboxSetting>().Refresh();

            // Saving the choice lets _SetRoomShowState restore the icon the next time the screen
            // starts.
            RoomSceneInfo.Read().IsNoFurniture = true;
        }
        else
        {
            //显示模型家具的环境
            modelFur.Find("Lightmap").GetComponent<SkyboxSetting>().Refresh();
            modelFur.Find("Skybox").GetComponent<SkyboxSetting>().Refresh();

            RoomSceneInfo.Read().IsNoFurniture = false;
        }

    }

    /// <summary>
    /// Sets only the icon and flag from saved data; it does not switch the scene groups.
    /// </summary>
    private void _SetRoomShowState()
    {
        _isOpenRoom = RoomSceneInfo.Read().IsNoFurniture;

        if (_isOpenRoom)
        {
            //显示无家具环境
            _roomShow.GetComponent<UISprite>().spriteName = "11";
        }
        else
        {
            _roomShow.GetComponent<UISprite>().spriteName = "10";
        }
    }
}
