/*
 * Shows the list of downloaded room scenes and lets the user select and delete them. Start
 * schedules _InstList after 0.1 s. That method fetches the list, and InstList hands the count to
 * SingleListView, which calls _CacherItemCompoment for each created row and _SetProductInfo to
 * bind a row to the entry at its index. The edit button toggles edit mode, which slides in the
 * delete/cancel bar, shows select-all and shrinks the list panel, and _Cancel reverses each step.
 * The selection lives in DownloadScene's static idList, which _OnClear sends to the delete
 * request.
 */
using System;
using com.sytelor;
using System.Collections.Generic;
using UnityEngine;

public class SceneDownload : MonoBehaviour
{
    //属性
    public static SceneDownload instance;

    [SerializeField] private GameObject _back;

    [SerializeField] private UILabel _editorVsFinish;

    [SerializeField] private SingleListView _singleList;

    [SerializeField] private TweenPosition _tweenPos;

    [SerializeField] private GameObject _delete;

    [SerializeField] private GameObject _cancel;

    [SerializeField] private TweenPosition _deleteCancelTween;

    [SerializeField] private GameObject _selectAll;

    [SerializeField] private GameObject _selectAllTag;

    private bool _isOpenDeleCancel = false;

    private bool _isSelectAll = false;

    /// <summary>
    /// Full list used by select-all, replaced after the initial load and after each delete.
    /// </summary>
    public List<RoomSceneListItem> _allDownloadScene = new List<RoomSceneListItem>();

    /// <summary>
    /// List that rows bind to by index, replaced on every InstList call.
    /// </summary>
    private List<RoomSceneListItem> sceneListData = new List<RoomSceneListItem>();

    /// <summary>
    /// Maps each row object to its row component. Dictionary.Add rejects a duplicate key, so each
    /// row must be cached only once.
    /// </summary>
    private Dictionary<GameObject, DownloadScene> _sceneItemList = new Dictionary<GameObject, DownloadScene>();

    /// <summary>
    /// True while not editing; the edit button flips it, and false means edit mode is on.
    /// </summary>
    private bool _isEditor = true;

    //事件方法

    private void Awake()
    {
        instance = this;
    }
    
    private void OnDestroy()
    {
        instance = null;
    }

    //初始化方法
    private void Start()
    {
        _isEditor = true;

        UIEventListener.Get(_back).onClick += _OnBack;

        UIEventListener.Get(_editorVsFinish.gameObject).onClick += _OnEditorFinish;

        UIEventListener.Get(_delete).onClick += _OnClear;

        UIEventListener.Get(_cancel).onClick += _OnCancel;

        // The list loads 0.1 s after Start through Invoke, which finds _InstList by its name
        // string.
        Invoke("_InstList", 0.1f);

        // Runs at the end of each play of the delete/cancel tween, in either direction.
        EventDelegate.Add(_deleteCancelTween.onFinished, _CloseDeleteCancelPanel);

        UIEventListener.Get(_selectAll).onClick += _OnSelectAll;
    }

    #region 返回
    private void _OnBack(GameObject g)
    {
        // Returns to My at ratio 1 and deletes this view rather than hiding it.
        ViewManager.ShowVertical(ViewName.My, 1f);
        ViewManager.Delete(ViewName.SceneDownload);
    }


    #endregion

    #region 编辑、取消、清除 按钮
    private void _OnEditorFinish(GameObject g)
    {
        _isEditor = !_isEditor;

        if (_isEditor)
        {
            _Cancel();
        }
        else
        {
            _editorVsFinish.text = "完成";

            _tweenPos.Play(true);
            //删除与取消面板弹出
            _ShowDeleteCancelPanel();

            //显示全选按钮
            _selectAll.SetActive(true);

            UIPanel uip = _singleList.Panel;
            // Moves the panel's top anchor by -78 and its bottom anchor by +278, and _Cancel
            // applies the opposite. Each entry into edit mode must be paired with one cancel. The
            // header widget is re-anchored after the panel.
            uip.topAnchor.absolute -= 78;
            uip.bottomAnchor.absolute += 278;
            uip.ResetAnchors();

            uip.transform.Find("Head").GetComponent<UIWidget>().ResetAnchors();

        }
    }

    private void _OnCancel(GameObject g)
    {
        _Cancel();
    }

    private void _Cancel()
    {
        _isEditor = true;
        _editorVsFinish.text = "编辑";

        _tweenPos.Play(false);

        // Clears the selection through DownloadScene before the bar closes.
        DownloadScene.CancelSeleAll();
        //删除与取消面板关闭
        _HideDeleteCancelPanel();

        //全选按钮隐藏
        _selectAll.SetActive(false);

        UIPanel uip = _singleList.Panel;
        uip.topAnchor.absolute += 78;
        uip.bottomAnchor.absolute -= 278;
        uip.ResetAnchors();

        uip.transform.Find("Head").GetComponent<UIWidget>().ResetAnchors();

    }

    private void _ShowDeleteCancelPanel()
    {
        // The guard keeps repeated calls from replaying the tween, and the bar object is activated
        // before the forward play.
        if (_isOpenDeleCancel) return;
        _deleteCancelTween.gameObject.SetActive(true);
        _isOpenDeleCancel = true;
        _deleteCancelTween.Play(true);
    }

    private void _HideDeleteCancelPanel()
    {
        if (!_isOpenDeleCancel) return;
        _isOpenDeleCancel = false;
        _deleteCancelTween.Play(false);
    }

    private void _CloseDeleteCancelPanel()
    {
        // Deactivates the bar only when it is closed, so the finish of the opening play leaves it
        // visible.
        if (!_isOpenDeleCancel) _deleteCancelTween.gameObject.SetActive(false);
    }

    private void _OnClear(GameObject g)
    {
        // At least one scene must be selected before the confirmation dialog appears.
        if (DownloadScene.SelectCount <= 0)
        {
            PopupManager.Prompt("请选择要删除的场景！", 2, 1);
            return;
        }

        PopupManager.ShowTitleBtns("确认删除已选中的场景", "确认", "取消", () =>
        {
            // On success the rows are rebuilt from the returned list. An empty result also resets
            // select-all and hides its button, and the selected ids are cleared.
            ModelManager.OnDeleteDownloadRoomScene((List<RoomSceneListItem> list) =>
            {
                InstList(list);
                _allDownloadScene = list;
                if (list == null || list.Count <= 0)
                {
                    CancelSelectAllState();
                    _selectAll.SetActive(false);
                }
                DownloadScene.idList.Clear();
                PopupManager.Prompt("删除成功!", 2, 1);
            }, DownloadScene.idList);
        });
    }
    #endregion

    #region 列表
    private void _InstList()
    {
        ModelManager.OnGetDownloadRoomSceneList(delegate (List<RoomSceneListItem> list)
        {
            Debug.Log("已下载场景总数： " + list.Count);

            InstList(list);

            // _allDownloadScene is what select-all uses; it is set from the initial load and
            // again after each delete.
            _allDownloadScene = list;
        });
    }

    public void InstList(List<RoomSceneListItem> list)
    {
        //为了全选用
        sceneListData = list;

        // The row count sets how many rows are shown and the two callbacks bind and cache them.
        // Item positions and the scroll view are then reset.
        _singleList.SetItemInfo(list.Count, _SetProductInfo, _CacherItemCompoment);

        _singleList.RestItemPos();

        _singleList.RestScrollView();
    }

    private void _SetProductInfo(Transform t, int index)
    {
        // Looks up the row's component in the cache filled by _CacherItemCompoment, then binds it
        // to the entry at index.
        var info = _sceneItemList[t.gameObject];
        if (info == null)
        {
            Debug.LogError("没有添加 ItemInfo 组件");
            return;
        }
        info.InfoSet(sceneListData[index], index);
    }

    private void _CacherItemCompoment(GameObject g)
    {
        _sceneItemList.Add(g, g.GetComponent<DownloadScene>());
    }
    #endregion

    #region 全选
    private void _OnSelectAll(GameObject g)
    {
        _isSelectAll = !_isSelectAll;
        _selectAllTag.SetActive(_isSelectAll);
        //当前界面显示的数据状态赋值
        if (_isSelectAll)
        {
            // Select-all covers _allDownloadScene, the full list, and the tag follows the toggle.
            DownloadScene.SeleAll(_allDownloadScene);
        }
        else
        {
            DownloadScene.CancelSeleAll();
        }
    }

    /// <summary>
    /// Sets only the flag and tag, without touching the selection, so other callers can keep the
    /// button in step.
    /// </summary>
    public void SelectAllState()
    {
        _isSelectAll = true;
        _selectAllTag.SetActive(true);
    }

    public void CancelSelectAllState()
    {
        _isSelectAll = false;
        _selectAllTag.SetActive(false);
    }
    #endregion
}
