/*
 * One recommended-scene card. It holds either a style case or a space case, shows that case's
 * image, and opens something when clicked. InfoSet picks the mode and the model, and it must run
 * before a click has any target. OnClick shows a loading popup, then looks up the case's room
 * scene by id through _GetSceneCode. It opens that scene, swaps views, and installs a back handler
 * on the preview panel. A case without a room scene instead opens the design view, filtered to
 * that style or space. A card with no model simply returns to the design view.
 */
using System;
using UnityEngine;
using com.sytelor;


public class Ipad_RecommendScene : MonoBehaviour
{
    /// <summary>
    /// Shows the case image; InfoSet puts a placeholder here until the real texture arrives.
    /// </summary>
    [SerializeField]
    UITexture _image;
    /// <summary>
    /// Serialized position, exposed read-only through index and not changed by this class.
    /// </summary>
    [SerializeField]
    private int _index;
    public int index
    {
        get { return _index; }
    }
    /// <summary>
    /// At most one of these two models is non-null; InfoSet sets one and clears the other.
    /// </summary>
    private StyleCaseListItem _styleModel;
    private SpaceCaseListItem _spaceModel;
    /// <summary>
    /// Defaults to true, so a card never given InfoSet takes the style branch with a null model and
    /// just goes back to the design view.
    /// </summary>
    private bool _isStyle = true;
    /// <summary>
    /// Name of the scene object this card opened last. If OpenRoomScene returns an object with the
    /// same name again, that object is destroyed instead of shown. For example, a second click that
    /// yields another "Room" after a first "Room" is discarded.
    /// </summary>
    private string _lastName = string.Empty;


    void OnClick()
    {
        Debug.Log("_isStyle "+_isStyle);
       string _str_loading = "正在打开，请稍候……";
       Transform _trans_loading = Ipad_ViewManager.RootTrans;
       // The loading popup goes up before any branch runs, and the branches below close it through
       // Loading.Close or the _OpenMore methods.
       PopupManager.ShowLoading(_str_loading,false,-15, 1f, _trans_loading);

        if (_isStyle)
        {
            if (_styleModel != null)
            {
                Debug.Log(_styleModel.HasRoomScene());
                if (_styleModel.HasRoomScene())
                {
                    _GetSceneCode(_styleModel.room_scene_id,
                        (scene) =>
                        {
                            // A null scene means the id was not found in the room scene list.
                            if (scene == null)
                            {
                                Loading.Close();
                                return;
                            }
                      
                            scene.OpenRoomScene(
                                (g) =>
                                {
                                    if (g != null)
                                    {
                                        // A repeat of the last opened scene name is discarded, and
                                        // no view change happens.
                                        if (g.name == _lastName)
                                        {
                                            UnityEngine.Object.Destroy(g.gameObject);
                                            Resources.UnloadUnusedAssets();
                                            return;
                                        }
                                        _lastName = g.name;

                                        // Shows the scene view, then deletes the recommended view.
                                        // The space branch below only hides that view.
                                        Ipad_ViewManager.Show(Ipad_ViewName.SceneView);
                                        Ipad_ViewManager.Delete(Ipad_ViewName.RecommendSceneView);
                                        Ipad_PreviewPanel.instance.ShowHideBtn();

                                        Loading.Close();

                                        // Replaces any earlier back handler. Going back shows the
                                        // cover view, hides the scene view, and then runs the
                                        // caller's callback if one is given.
                                        Ipad_PreviewPanel.instance.backEvent =
                                            (callback) =>
                                            {
                                                Ipad_ViewManager.Show(Ipad_ViewName.CoverView);
                                                Ipad_ViewManager.Hide(Ipad_ViewName.SceneView);

                                                if (callback != null)
                                                {
                                                    callback();
                                                }
                                            };
                                    }
                                });
                        });
                }
                else
                {
                    // Style case without a linked room scene: jump to the design view filtered by
                    // this style.
                    _OpenMoreStyleScene();
                }
            }
            else
            {
                // No model was set, so return straight to the design view.
                Loading.Close();
                Ipad_ViewManager.Show(Ipad_ViewName.DesignView);
                Ipad_ViewManager.Delete(Ipad_ViewName.RecommendSceneView);
                Debug.Log("_styleModel 是空的了");
            }
        }
        else
        {
            if (_spaceModel != null)
            {
                if (_spaceModel.HasRoomScene())
                {
                    _GetSceneCode(_spaceModel.room_scene_id,
                        (scene) =>
                        {
                            if (scene == null)
                            {
                                Loading.Close();
                                return;
                            }
                            
                            scene.OpenRoomScene(
                                (g) =>
                                {
                                    if (g == null)
                                    {
                                        Loading.Close();
                                        return;
                                    }
                                    // Same duplicate-name rule as the style branch.
                                    if (g.name == _lastName)
                                    {
                                        UnityEngine.Object.Destroy(g.gameObject);
                                        Resources.UnloadUnusedAssets();
                                        return;
                                    }
                                    _lastName = g.name;
                                    Ipad_ViewManager.Show(Ipad_ViewName.SceneView);
                                    // Hidden rather than deleted here, so the recommended view
                                    // object stays alive.
                                    Ipad_ViewManager.Hide(Ipad_ViewName.RecommendSceneView);
                                    Ipad_PreviewPanel.instance.ShowHideBtn();
                                    Loading.Close();

                                    Ipad_PreviewPanel.instance.backEvent =
                                        (callback) =>
                                        {
                                            Ipad_ViewManager.Show(Ipad_ViewName.CoverView);
                                            Ipad_ViewManager.Hide(Ipad_ViewName.SceneView);

                                            if (callback != null)
                                            {
                                                callback();
                                            }
                                        };
                                });
                        });
                }
                else
                {
                    _OpenMoreSpaceScene();

                }
            }
            else
            {
                Loading.Close();
                Ipad_ViewManager.Show(Ipad_ViewName.DesignView);
                Ipad_ViewManager.Delete(Ipad_ViewName.RecommendSceneView);
            }
        }
    }

    /// <summary>
    /// Fetches the room scene list, passing the login state, and finds the first item whose id
    /// equals id. On a match it passes the item to callback; otherwise it passes null and clears
    /// UIManager.curSceneName. The callback runs before curSceneName is updated, so code inside it
    /// still sees the previous name. If the request reports failure or the list is null, callback
    /// is not invoked.
    /// </summary>
    private void _GetSceneCode(string id, Action<RoomSceneListItem> callback)
    {
        ModelInfo.GetRoomSceneList(AppConfig.IsLogined,
            kvp =>
            {
                if (kvp.Key && kvp.Value.list != null)
                {
                    RoomSceneListItem _scene = kvp.Value.list.Find(item => item.id.Equals(id));
                    if (callback != null)
                    {
                        if (_scene != null)
                        {
                            callback(_scene);
                            UIManager.curSceneName = _scene.code;

                        }
                        else
                        {
                            callback(null);
                            UIManager.curSceneName = string.Empty;
                        }
                    }
                }
            });
    }

    /// <summary>
    /// 更多场景 而且直接到 风格那里
    /// </summary>
    void _OpenMoreStyleScene()
    {
        Ipad_ViewManager.Show(Ipad_ViewName.DesignView);
        Ipad_ViewManager.Delete(Ipad_ViewName.RecommendSceneView);

        // The next line uses Ipad_MainMenuPanel.instance directly, so when it is null the nav
        // guide is marked hidden and the panel is shown first.
        if (Ipad_MainMenuPanel.instance == null)
        {
            //在首页 新建产品标志就不存在
            LoginInfo.RecordIsHiddenNavGuide(true);
            Ipad_ViewManager.Show(Ipad_ViewName.MainMenuPanel);
        }

        Ipad_MainMenuPanel.instance.OnDesignUI();

        // Switches to single-image listing and resets all filters, so the style selection below is
        // the only filter applied.
        Ipad_ImageListType.instance.OnSingle();
        Ipad_DesignView.instance.RestAllFilter();

        // Selects this case's style by id and name.
        Ipad_SceneMenuPanel.instance.SetStyleSelect(_styleModel.style_id, _styleModel.name);

        Loading.Close();
    }

    /// <summary>
    /// 更多场景 而且直接到 空间那里
    /// </summary>
    void _OpenMoreSpaceScene()
    {
        Ipad_ViewManager.Show(Ipad_ViewName.DesignView);
        Ipad_ViewManager.Delete(Ipad_ViewName.RecommendSceneView);

        if (Ipad_MainMenuPanel.instance == null)
        {
            //在首页 新建产品标志就不存在
            LoginInfo.RecordIsHiddenNavGuide(true);
            Ipad_ViewManager.Show(Ipad_ViewName.MainMenuPanel);
        }

        Ipad_MainMenuPanel.instance.OnDesignUI();

        // Same reset as the style path, before the space filter is applied.
        Ipad_ImageListType.instance.OnSingle();
        Ipad_DesignView.instance.RestAllFilter();

        // Selects this case's space by id and name.
        Ipad_SceneMenuPanel.instance.SetSpaceSelect(_spaceModel.space_id, _spaceModel.name);

        Loading.Close();
    }




    /// <summary>
    /// Puts the card in style mode and clears the space model. It shows the default texture, then
    /// swaps in the loaded image only when a non-null texture comes back.
    /// </summary>
    public void InfoSet(StyleCaseListItem model)
    {
        _isStyle = true;
        _styleModel = model;
        _spaceModel = null;
        _image.mainTexture = UIManager.defaule;
        model.GetImage(
            (tex) =>
            {
                if (null != tex)
                {
                    _image.mainTexture = tex;
                }
            });
    }

    /// <summary>
    /// Space-mode counterpart of the style InfoSet, with the same placeholder-then-image behaviour.
    /// </summary>
    public void InfoSet(SpaceCaseListItem model)
    {
        _isStyle = false;
        _styleModel = null;
        _spaceModel = model;
        _image.mainTexture = UIManager.defaule;
        model.GetImage(
            (tex) =>
            {
                if (null != tex )
                {
                    _image.mainTexture = tex;
                }
            });
    }

    private GameObject _mObj = null;
    /// <summary>
    /// Caches gameObject on first use.
    /// </summary>
    private GameObject _obj
    {
        get
        {
            if (null == _mObj)
            {
                _mObj = this.gameObject;
            }
            return _mObj;
        }
    }

    /// <summary>
    /// Starts true on the assumption that the card begins active. Show and Hide call SetActive only
    /// when this flag changes, so repeated calls do nothing.
    /// </summary>
    private bool _isShow = true;

    public void Show()
    {
        if (_isShow)
        {
            return;
        }
        _isShow = true;
        _obj.SetActive(true);
    }

    public void Hide()
    {
        if (!_isShow)
        {
            return;
        }
        _isShow = false;
        _obj.SetActive(false);
    }
}
