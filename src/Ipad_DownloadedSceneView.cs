/*
 * Runs the downloaded-scene page: it fetches the downloaded scenes, binds them to rows through
 * SingleListView, and handles the edit, finish, cancel, select-all and delete buttons. Entering
 * edit mode plays the delete bar in and shrinks the list's clip region. Finish or cancel plays it
 * out, and when that tween ends the bar and the rows' select marks are hidden. Selection itself
 * lives in Ipad_DownloadedScene's static id list; this view keeps the header's all-selected look
 * in step with it. The static instance is set in Awake so rows can call back into the view.
 */
using UnityEngine;
using System.Collections.Generic;

public class Ipad_DownloadedSceneView : MonoBehaviour
{
    public static Ipad_DownloadedSceneView instance;

    [SerializeField]
    UISprite _selectAll;
    [SerializeField]
    GameObject _editor;
    [SerializeField]
    GameObject _finish;
    [SerializeField]
    GameObject _delete;
    [SerializeField]
    GameObject _cancel;
    [SerializeField]
    TweenPosition _tween;
    [SerializeField]
    SingleListView _singleList;

    bool _isSeleceAll;

    [SerializeField]
    TweenPosition _deleteTween;
    [SerializeField]
    UIPanel _listPanel;

    bool _isOpenDelete;

    /// <summary>
    /// The full list from the last fetch; rows compare the selected count with its count, and
    /// select-all copies its ids.
    /// </summary>
    public List<com.sytelor.RoomSceneListItem> allDownloadScene = new List<com.sytelor.RoomSceneListItem>();
    List<com.sytelor.RoomSceneListItem> sceneListData = new List<com.sytelor.RoomSceneListItem>();
    /// <summary>
    /// Maps each row GameObject to its row component, filled through SingleListView's cache
    /// callback.
    /// </summary>
    Dictionary<GameObject, Ipad_DownloadedScene> _sceneItemList = new Dictionary<GameObject, Ipad_DownloadedScene>();

    #region Life Cycle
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
        UIEventListener.Get(_selectAll.gameObject).onClick += _OnSelectAll;
        UIEventListener.Get(_editor).onClick += _OnEditor;
        UIEventListener.Get(_finish).onClick += _OnFinish;
        UIEventListener.Get(_delete).onClick += _OnDelete;
        UIEventListener.Get(_cancel).onClick += _OnCancel;

        // The finished event fires after both the show and hide plays, so _CloseDelete checks the
        // open flag.
        EventDelegate.Add(_deleteTween.onFinished, _CloseDelete);

        // Invoke finds the method by its name string, so renaming _InstList stops the first load
        // without a compile error.
        Invoke("_InstList", 0.2f);
    }
    #endregion

    #region UGUI Event
    void _OnSelectAll(GameObject g)
    {
        _isSeleceAll = !_isSeleceAll;

        if (_isSeleceAll)
        {
            _selectAll.spriteName = "trolley_option_selected";
            Ipad_DownloadedScene.SeleAll(allDownloadScene);
        }
        else
        {
            _selectAll.spriteName = "option";
            Ipad_DownloadedScene.CancelSeleAll();
        }

        Debug.Log("全选");
    }
    #endregion

    #region function
    public void SelectAllState()
    {
        _isSeleceAll = true;
        _selectAll.spriteName = "trolley_option_selected";
        _selectAll.color = UIManager.Select;
    }

    public void CancelSelectAllState()
    {
        _isSeleceAll = false;
        _selectAll.spriteName = "option";
        _selectAll.color = UIManager.Color47;
    }

    void _OnEditor(GameObject g)
    {
        _editor.SetActive(false);
        _finish.SetActive(true);
        _tween.Play(true);

        _ShowDetete();
        _selectAll.gameObject.SetActive(true);

        Ipad_DownloadedScene.SwitchTag(true);
    }

    void _OnFinish(GameObject g)
    {
        _editor.SetActive(true);
        _finish.SetActive(false);
        _tween.Play(false);

        CancelSelectAllState();

        _selectAll.gameObject.SetActive(false);

        _HideDelete();
    }

    void _OnDelete(GameObject g)
    {
        if (Ipad_DownloadedScene.SelectCount <= 0)
        {
            PopupManager.Prompt("请选择要删除的场景！");
            return;
        }

        // The delete request runs only after the user confirms the popup.
        PopupManager.ShowTitleBtns("确认删除已选中的场景", "确认", "取消",
            () => 
            {
                com.sytelor.ModelManager.OnDeleteDownloadRoomScene(list =>
                {
                    // The callback's list is what remains after deletion; it is rebound and the
                    // header and row selections are reset.
                    InstList(list);
                    CancelSelectAllState();
                    Ipad_DownloadedScene.CancelSeleAll();
                    Ipad_DownloadedScene.idList.Clear();
                    PopupManager.Prompt("删除成功!");
                }, Ipad_DownloadedScene.idList);
            });
    }

    void _OnCancel(GameObject g)
    {
        CancelSelectAllState();

        _tween.Play(false);
        _selectAll.gameObject.SetActive(false);

        Ipad_DownloadedScene.CancelSeleAll();

        _HideDelete();
        _editor.SetActive(true);
        _finish.SetActive(false);


    }

    void _InstList()
    {
        com.sytelor.ModelManager.OnGetDownloadRoomSceneList(list =>
        {
            InstList(list);

            allDownloadScene = list;
        });
    }

    public void InstList(List<com.sytelor.RoomSceneListItem> list)
    {
        sceneListData = list;

        _singleList.SetItemInfo(list.Count, _SetProductInfo, _CacherItemCompoment);
    }

    /// <summary>
    /// 设置产品信息
    /// </summary>
    void _SetProductInfo(Transform t, int index)
    {
        // The dictionary indexer throws for a GameObject that was never cached, so this null check
        // catches only a cached row whose GetComponent found no component.
        Ipad_DownloadedScene item = _sceneItemList[t.gameObject];

        if (null == item)
        {
            Debug.LogError("没有添加 ItemInfo 组件");
            return;
        }

        item.InfoSet(sceneListData[index]);
    }

    /// <summary>
    /// 缓存
    /// </summary>
    void _CacherItemCompoment(GameObject g)
    {
        // Dictionary.Add throws if the same GameObject is cached a second time.
        _sceneItemList.Add(g, g.GetComponent<Ipad_DownloadedScene>());
    }


    void _ShowDetete()
    {
        // The flag stops the clip change from being applied twice in a row.
        if (_isOpenDelete)
        {
            return;
        }

        _deleteTween.gameObject.SetActive(true);
        _isOpenDelete = true;

        _deleteTween.Play(true);

        // Height shrinks by 176 and the center moves up by half of that, so only the bottom edge
        // moves; for example, center 0 and height 1000 become center 88 and height 824, keeping
        // the top at 500 while the bottom rises from -500 to -324.
        Vector4 s = _listPanel.baseClipRegion;

        float h = s.w - 176;
        float y = s.y + 88;

        _listPanel.baseClipRegion = new Vector4(s.x, y, s.z, h);
    }

    void _HideDelete()
    {
        if (!_isOpenDelete)
        {
            return;
        }

        _isOpenDelete = false;

        _deleteTween.Play(false);

        // Undoes the change made in _ShowDetete, giving back 176 in height and 88 in center.
        Vector4 s = _listPanel.baseClipRegion;

        float h = s.w + 176;
        float y = s.y - 88;

        _listPanel.baseClipRegion = new Vector4(s.x, y, s.z, h);
    }

    void _CloseDelete()
    {
        // Acts only after a hide; a finished show leaves the bar and marks visible.
        if (!_isOpenDelete)
        {
            _deleteTween.gameObject.SetActive(false);
            Ipad_DownloadedScene.SwitchTag(false);
        }
    }
    #endregion
}
