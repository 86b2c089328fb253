/// <summary>
/// Displays one preview card in a scrolling list of scenes and opens the matching scene when the
/// card is clicked. InfoSet binds either a style item or a space item, loads its image into the
/// texture and records which kind is bound. OnClick looks up the item's room scene through
/// _GetSceneCode, opens it and switches views, or falls back to the design screen through the
/// OpenMore methods when there is no room scene. _lastName carries over between clicks, so a
/// returned scene object with the same name as the last one is destroyed instead of shown. Show and
/// Hide keep _isShow in step with the GameObject's active state.
/// </summary>
public class CoverScene : UnityEngine.MonoBehaviour
{
    [UnityEngine.SerializeField]
    private UITexture _image;
    [UnityEngine.SerializeField]
    private string _index;

    private UnityEngine.GameObject _mObj;

    /// <summary>
    /// Chooses which model OnClick and OpenMoreScene use; whichever InfoSet overload ran last sets
    /// it.
    /// </summary>
    private bool _isStyle = true;
    private com.sytelor.StyleCaseListItem _styleModel;
    private com.sytelor.SpaceCaseListItem _spaceModel;
    /// <summary>
    /// Name of the scene object this card last opened. A later open that returns an object with
    /// this name is discarded; the Preview back handler clears it so the same scene can open again.
    /// </summary>
    private string _lastName = string.Empty;

    /// <summary>
    /// Starts true, so Show does nothing until Hide has run once.
    /// </summary>
    private bool _isShow = true;

    public int imageW
    {
        // Resets anchors before reading the width so an anchored widget reports its current size.
        // imageH does not do this, which is why callers read imageW first.
        get
        {
            _image.ResetAnchors();
            return _image.width;
        }
    }

    public int imageH
    {
        get
        {
            return _image.height;
        }
    }

    public string index
    {
        get
        {
            return _index;
        }
    }

    /// <summary>
    /// Caches gameObject in _mObj on first use.
    /// </summary>
    private UnityEngine.GameObject _obj
    {
        get
        {
            if (null == _mObj)
            {
                _mObj = gameObject;
            }

            return _mObj;
        }
    }

    public com.sytelor.StyleCaseListItem styleModel
    {
        get
        {
            return _styleModel;
        }
    }

    public com.sytelor.SpaceCaseListItem spaceModel
    {
        get
        {
            return _spaceModel;
        }
    }

    /// <summary>
    /// NGUI sends OnClick to the clicked collider. A loading popup is shown and the frame rate
    /// drops to 30 before any work starts; RecommendSceneView.OnEnable raises it back to 60.
    /// </summary>
    private void OnClick()
    {
        UnityEngine.Debug.Log("_isStyle " + _isStyle);

        PopupManager.ShowLoading("正在打开，请稍候……", false, -15, 1, null);
        UIManager.SetFPS(30);

        if (_isStyle)
        {
            if (null != _styleModel)
            {
                if (_styleModel.HasRoomScene())
                {
                    // Asynchronous: the room-scene list is fetched first, and the callback
                    // receives the matching item or null.
                    _GetSceneCode(_styleModel.room_scene_id, delegate(com.sytelor.RoomSceneListItem scene) {
                        if (null == scene)
                        {
                            Loading.Close();
                            return;
                        }
                        scene.OpenRoomScene(delegate(UnityEngine.GameObject g) {

                            if (null != g)
                            {
                                // A name equal to _lastName marks a repeat open. The new object is
                                // destroyed, unused assets are unloaded and the views are left
                                // unchanged.
                                if (g.name == _lastName)
                                {
                                    UnityEngine.Object.Destroy(g.gameObject);
                                    UnityEngine.Resources.UnloadUnusedAssets();
                                    return;
                                }
                                _lastName = g.name;

                                // Shows the scene view and initialises Preview before hiding the
                                // list and closing loading. The back handler reverses the view
                                // switch and clears _lastName.
                                ViewManager.ShowVertical(ViewName.scene, 1);
                                Preview.instance.InitView();
                                Preview.instance.SetMusicStatus();
                                ViewManager.Hide(ViewName.RecommendSceneView);
                                Loading.Close();
                                Preview.instance.backEvent = delegate () {
                                    ViewManager.ShowVertical(ViewName.RecommendSceneView, 1);
                                    _lastName = string.Empty;
                                };
                            }
                        });
                    });
                }
                else
                {
                    // With no room scene, the code opens the design screen filtered by this style.
                    _OpenMoreStyleScene();
                }
            }
            else
            {
                Loading.Close();
                UnityEngine.Debug.Log("_styleModel 是空的了");
            }
        }
        else
        {
            if (null != _spaceModel)
            {
                if (_spaceModel.HasRoomScene())
                {
                    _GetSceneCode(_spaceModel.room_scene_id, delegate (com.sytelor.RoomSceneListItem scene) {
                        if (null == scene)
                        {
                            Loading.Close();
                            return;
                        }
                        scene.OpenRoomScene(delegate(UnityEngine.GameObject g) {
                            // Unlike the style branch, a null object here also closes the loading
                            // popup.
                            if (null == g)
                            {
                                Loading.Close();
                                return;
                            }
                            if (g.name == _lastName)
                            {
                                UnityEngine.Object.Destroy(g.gameObject);
                                UnityEngine.Resources.UnloadUnusedAssets();
                                return;
                            }
                            _lastName = g.name;

                            ViewManager.ShowVertical(ViewName.scene, 1);
                            Preview.instance.InitView();
                            Preview.instance.SetMusicStatus();
                            ViewManager.Hide(ViewName.RecommendSceneView);
                            Loading.Close();
                            Preview.instance.backEvent = delegate () {
                                ViewManager.ShowVertical(ViewName.RecommendSceneView, 1);
                                _lastName = string.Empty;
                            };
                        });
                    });

                    // The space item is also asked to open its own scene, with a callback that
                    // ignores the result.
                    _spaceModel.OpenScene(delegate(UnityEngine.GameObject g) {
                       
                    });
                }
                else
                {
                    _OpenMoreSpaceScene();
                }
            }
            else
            {
                // With no space model bound, the code only closes loading.
                Loading.Close();
            }
        }
    }

    /// <summary>
    /// Requests the room-scene list, passing the login state, and finds the entry whose id equals
    /// id. When the request succeeds with a non-null list, callback gets the match or null, and
    /// UIManager.curSceneName is set to the match's code or cleared after the callback returns. On
    /// a failed request or a null list, callback is not invoked.
    /// </summary>
    private void _GetSceneCode(string id, System.Action<com.sytelor.RoomSceneListItem> callback)
    {
        com.sytelor.ModelInfo.GetRoomSceneList(com.sytelor.AppConfig.IsLogined, delegate(System.Collections.Generic.KeyValuePair<bool, com.sytelor.RoomSceneListResponseModel> kvp) {
            
            if (kvp.Key && null != kvp.Value.list)
            {
                com.sytelor.RoomSceneListItem scene = kvp.Value.list.Find(delegate(com.sytelor.RoomSceneListItem item) { return item.id.Equals(id); });

                if (null != callback)
                {
                    if (null != scene)
                    {
                        callback(scene);
                        UIManager.curSceneName = scene.code;
                    }
                    else
                    {

                        callback(null);
                        UIManager.curSceneName = string.Empty;
                    }
                }
            }
        }, false);
    }

    /// <summary>
    /// Used by the page's "more" button. It picks the branch by the model type bound last.
    /// </summary>
    public void OpenMoreScene()
    {
        if (_isStyle)
        {
            _OpenMoreStyleScene();
        }
        else
        {
            _OpenMoreSpaceScene();
        }
    }

    /// <summary>
    /// Shows the exchange and design views, resets the scene id and single-button state, and
    /// deletes the recommend view before setting the style id. _styleModel must be non-null. A
    /// style id of "1" shows a fixed label instead of the item's name.
    /// </summary>
    private void _OpenMoreStyleScene()
    {
        ViewManager.ShowVertical(ViewName.ViewExchange, 1);
        ViewManager.ShowVertical(ViewName.Design, 1);

        DesignView.instance.RestSceneId();
        SceneCategoryPanel.instance.RestSingleBtn();
        DesignView.instance.OnSingle();
        ViewManager.Delete(ViewName.RecommendSceneView);
        ViewExchangeView.instance.OnDesignUI();
        DesignView.instance.styleId = _styleModel.style_id;
        SceneCategoryPanel.instance.SetStyleName(_styleModel.style_id == "1" ? "风格" : _styleModel.GetName());
        Loading.Close();
    }

    private void _OpenMoreSpaceScene()
    {
        // Mirrors _OpenMoreStyleScene, but sets the space id and space label; _spaceModel must be
        // non-null.
        ViewManager.ShowVertical(ViewName.ViewExchange, 1);
        ViewManager.ShowVertical(ViewName.Design, 1);

        DesignView.instance.RestSceneId();
        SceneCategoryPanel.instance.RestSingleBtn();
        DesignView.instance.OnSingle();
        ViewManager.Delete(ViewName.RecommendSceneView);
        ViewExchangeView.instance.OnDesignUI();
        DesignView.instance.sceneSpaceId = _spaceModel.space_id;
        SceneCategoryPanel.instance.SetSpaceName(_spaceModel.space_id == "1" ? "空间" : _spaceModel.GetName());
        Loading.Close();
    }

    /// <summary>
    /// Image loading is asynchronous. A missing image shows the default gray texture and a popup
    /// naming the item. RecommendSceneView passes closeLoading true only for the last card it
    /// fills, so loading closes when that card's image callback runs.
    /// </summary>
    public void InfoSet(com.sytelor.StyleCaseListItem model, bool closeLoading)
    {
        _isStyle = true;
        _styleModel = model;

        model.GetImage(delegate(UnityEngine.Texture2D tex) {
            if (null == tex)
            {
                _image.mainTexture = UIManager.defauleGray;
                PopupManager.ShowTitleBtn(model.GetName() + "缺少对应的图片，请到“我的-设置”里面同步数据，或者到后台检查看看", "知道了", null, 1, null, true, false);
            }
            else
            {
                _image.mainTexture = tex;
            }


            if (closeLoading)
            {
                PopupManager.CloseLoading("正在加载，请稍后……", 0.02f, null);
            }
        });
    }

    public void InfoSet(com.sytelor.SpaceCaseListItem model, bool closeLoading)
    {
        _isStyle = false;
        _spaceModel = model;

        model.GetImage(delegate(UnityEngine.Texture2D tex) {
            // A missing image leaves the previous texture in place, but loading still closes when
            // requested.
            if (null == tex)
            {
                if (closeLoading)
                {
                    PopupManager.CloseLoading("正在加载，请稍后……", 0.02f, null);
                }
                return;
            }
            _image.mainTexture = tex;
            if (closeLoading)
            {
                PopupManager.CloseLoading("正在加载，请稍后……", 0.02f, null);
            }
        });
    }

    /// <summary>
    /// Sets the size directly; anchors are not reset here.
    /// </summary>
    public void SizeSet(int w, int h)
    {
        _image.width = w;
        _image.height = h;
    }

    /// <summary>
    /// Returns early when already shown, so SetActive runs only when the state changes; Hide works
    /// the same way.
    /// </summary>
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
