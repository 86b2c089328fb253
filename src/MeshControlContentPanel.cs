/*
 * Right-hand panel of actions on the patch held in the static MeshManager.CurMeshObject: delete,
 * rotate, find, copy and bring to top. Rotation is a toggle kept in _isRotate and mirrored in the
 * MeshManager singleton's _isRotate, and the other actions turn it off first through
 * SetRotateState. Delete and copy end by dropping the selection: the patch's DMGenerator control
 * is disabled and CurMeshObject is nulled. Find does the same when a patch is selected, and in
 * each case this panel is then hidden.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MeshControlContentPanel : MonoBehaviour {
    public static MeshControlContentPanel instance;

    [Header("显示隐藏右侧面板")]
    [SerializeField] private ShowHideTween _showHide;

    [Header("功能模块")]
    [SerializeField] private GameObject _find;
    [SerializeField] private GameObject _rotate;
    [SerializeField] private GameObject _delete;
    [SerializeField] private GameObject _meshRotatePanel;

    [SerializeField] private GameObject _copy;
    [SerializeField] private GameObject _top;

    /// <summary>
    /// True while the rotate sub-panel is open.
    /// </summary>
    private bool _isRotate;

    void Awake() {
        instance = this;
    }

    private void OnDestroy() {
        instance = null;
    }
    public void Show () {
        _showHide.Show();
    }
    /// <summary>
    /// Hiding also closes the rotate sub-panel and clears both rotate flags, so the panel always
    /// reopens in the non-rotating state.
    /// </summary>
    public void Hide () {
        _showHide.Hide(null);
        _meshRotatePanel.SetActive(false);
        _isRotate = false;
        Singleton<com.sytelor.MeshManager>.Instance._isRotate = false;
    }
    void Start () {
        UIEventListener.Get(_delete).onClick += _OnDelete;
        UIEventListener.Get(_rotate).onClick += _OnRotate;
        UIEventListener.Get(_find).onClick += _OnFind;
        UIEventListener.Get(_copy).onClick += _OnCopy;
        UIEventListener.Get(_top).onClick += _OnTop;
    }

    void Update () {
    }

    private void _OnDelete (GameObject go) {
        if (_isRotate) {
            SetRotateState();
        }

        if (com.sytelor.MeshManager.CurMeshObject == null) {
            Debug.Log("没有选中面片");
            return;
        }
        // The patch's scheme records are removed before the object is destroyed.
        // ReleaseMeshControl can still reach its DMGenerator because Unity destroys objects at the
        // end of the frame.
        com.sytelor.RoomSceneInfo.DeleteSchemeInfo(com.sytelor.MeshManager.CurMeshObject);
        DestroyObject(com.sytelor.MeshManager.CurMeshObject);
        ReleaseMeshControl();
        Hide();
    }

    static Predicate<com.sytelor.RoomSceneSchemeModel> asr;   //静态变量

    private void _OnRotate (GameObject go) {
        // A second tap closes the rotate sub-panel. Opening it needs patch mode on and a selected
        // patch; otherwise only a log line is written.
        if (_isRotate) {
            SetRotateState();
        } else {
            if (com.sytelor.AppConfig.IsEnableMesh && com.sytelor.MeshManager.CurMeshObject != null) {
                _meshRotatePanel.SetActive(true);
                Debug.Log("面片旋转");
                _isRotate = true;
                Singleton<com.sytelor.MeshManager>.Instance._isRotate = true;
            } else {
                Debug.Log("cuowucaozuo a !");
            }
        }
    }

    private void _OnFind (GameObject go) {
        if (_isRotate) {
            SetRotateState();
        }

        // All patches are highlighted whether or not one was selected.
        Singleton<com.sytelor.MeshManager>.Instance.SetAllMeshHighlight(true);

        if (com.sytelor.MeshManager.CurMeshObject != null) {
            DMGenerator meshInfo = com.sytelor.MeshManager.CurMeshObject.GetComponent<DMGenerator>();
            meshInfo.EnableControl = false;
            com.sytelor.MeshManager.CurMeshObject = null;
            Hide();
            MeshPanel.instance.Hide();
        }
    }
    private void _OnTop (GameObject go) {
        if (_isRotate) {
            SetRotateState();
        }

        if (com.sytelor.MeshManager.CurMeshObject == null) {
            Debug.Log("没有选中面片");
            return;
        }

        DMGenerator meshInfo = com.sytelor.MeshManager.CurMeshObject.GetComponent<DMGenerator>();
        // MeshIndex holds the highest layer index given out so far, so a patch that already holds
        // it is on top.
        if (com.sytelor.AppConfig.MeshIndex == meshInfo.Index) {
            Debug.Log("该面片已经是最顶层!");
            return;
        }
        // Takes the next index and moves the patch along its forward axis by UpDown_MinDistance
        // for each layer gained. For example, MeshIndex 5 and patch index 2 become 6, and the
        // patch moves 4 × UpDown_MinDistance.
        com.sytelor.AppConfig.MeshIndex++;
        com.sytelor.MeshManager.CurMeshObject.transform.position += com.sytelor.MeshManager.CurMeshObject.transform.forward * com.sytelor.AppConfig.UpDown_MinDistance * (com.sytelor.AppConfig.MeshIndex - meshInfo.Index);
        meshInfo.Index = com.sytelor.AppConfig.MeshIndex;
    }

    private void _OnCopy (GameObject go) {
        if (_isRotate) {
            SetRotateState();
        }

        if (com.sytelor.MeshManager.CurMeshObject == null) {
            Debug.Log("没有选中面片");
            return;
        }

        DMGenerator meshInfo = com.sytelor.MeshManager.CurMeshObject.GetComponent<DMGenerator>();

        // Collects every scheme record whose MeshName equals the selected object's name.
        List<com.sytelor.RoomSceneSchemeModel> lstInfo = com.sytelor.RoomSceneInfo.Read().List.FindAll(item => item.MeshName == com.sytelor.MeshManager.CurMeshObject.transform.name);
        if (lstInfo == null) {
            Debug.Log("没有对应信息");
            return;
        }

        // The records, shape and inner size are stored on the MeshManager singleton as a copy
        // request, with the source object as CurMesh, before the selection is dropped.
        com.sytelor.MeshCopyInfo info = new com.sytelor.MeshCopyInfo(lstInfo, meshInfo.MeshAreaType, meshInfo.GetInnerSize(), com.sytelor.MeshCopyInfo.ControlType.COPY);
        Singleton<com.sytelor.MeshManager>.Instance.Info = info;
        Singleton<com.sytelor.MeshManager>.Instance.CurMesh = com.sytelor.MeshManager.CurMeshObject;

        ReleaseMeshControl();
        PopupManager.Prompt("请点击场景中任意位置生成复制的面片!", 2f, 1f, false, null, 0f);
        Hide();
        MeshPanel.instance.Hide();
    }

    /// <summary>
    /// Does nothing without a selection; otherwise disables control on the patch, clears the
    /// selection and resets light intensity.
    /// </summary>
    private void ReleaseMeshControl() {
        if (com.sytelor.MeshManager.CurMeshObject != null) {
            DMGenerator meshInfo = com.sytelor.MeshManager.CurMeshObject.GetComponent<DMGenerator>();
            meshInfo.EnableControl = false;
            com.sytelor.MeshManager.CurMeshObject = null;
            Singleton<com.sytelor.MeshManager>.Instance.ReSetMeshLightIntensity();
        }
    }
    /// <summary>
    /// Only turns rotation off: it closes the sub-panel and clears both flags when rotation is on.
    /// </summary>
    private void SetRotateState() {
        if (_isRotate) {
            _meshRotatePanel.SetActive(false);
            Singleton<com.sytelor.MeshManager>.Instance._isRotate = false;
            _isRotate = false;
        }
    }
}
