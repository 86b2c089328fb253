/*
 * Drives the tool bar: save, settings and undo buttons plus four toggle tools for tile rotation,
 * tile offset, tile gap and patch editing. The toggles are SelectSelfRestGroupBtn instances, so at
 * most one is active at a time. Each select callback turns on its AppConfig flag and hides the
 * product panel, the right group and the preview switch. Each reset callback turns the flag off
 * and shows those panels again only when the user tapped the active tool a second time. The bar
 * slides with a position tween; Open and Close reset the child widget's anchors first, and the
 * finish callback hides the root only after a close.
 */
using UnityEngine;

public class FunctionGroup : MonoBehaviour {
    public static FunctionGroup instance;
    [SerializeField] private GameObject _root;
    [SerializeField] private TweenPosition _tween;
    [SerializeField] private GameObject _save;
    [SerializeField] private GameObject _set;
    [SerializeField] private GameObject _undo;
    [SerializeField] private SelectSelfRestGroupBtn _rotate;
    [SerializeField] private SelectSelfRestGroupBtn _move;
    [SerializeField] private SelectSelfRestGroupBtn _seam;
    [SerializeField] private SelectSelfRestGroupBtn _meshLeft;
    /// <summary>
    /// Backing field for _anchWidg, filled on first use.
    /// </summary>
    private UIWidget _mAnchWidg;

    private bool _isOpen;

    private void Awake() {
        instance = this;
    }

    private void OnDestroy() {
        instance = null;
    }

    void Start () {
        UIEventListener.Get(_save).onClick += _OnSave;
        UIEventListener.Get(_set).onClick += _OnSet;
        UIEventListener.Get(_undo).onClick += _OnUndo;

        _rotate.selectEvent = _OnRotate;
        _rotate.restEvent = _RestRotate;

        _move.selectEvent = _OnMove;
        _move.restEvent = _RestMove;

        _seam.selectEvent = _OnSeam;
        _seam.restEvent = _RestSeam;

        EventDelegate.Add(_tween.onFinished, _CloseFinish);
        // The bar starts closed; Open is needed to show it.
        _root.SetActive(false);

        if (UIManager.isIphoneX) {
            // On iPhone X the layout is moved once here, before the tool callbacks are set.
            _SetUIPos();
        }

        _meshLeft.selectEvent = _OnMesh;
        _meshLeft.restEvent = _RestMesh;
    }
    /// <summary>
    /// Lazily finds the UIWidget on the tween's first child and caches it.
    /// </summary>
    private UIWidget _anchWidg {
        get {
            if (null == _mAnchWidg) {
                _mAnchWidg = _tween.transform.GetChild(0).GetComponent<UIWidget>();
            }
            return _mAnchWidg;
        }
    }
    /// <summary>
    /// Sets the four anchor offsets to -1, 1, -3 and -1 and reapplies them, so each open and close
    /// starts from the same anchoring.
    /// </summary>
    private void _RestAnch() {
        _anchWidg.leftAnchor.absolute = -1;
        _anchWidg.rightAnchor.absolute = 1;
        _anchWidg.bottomAnchor.absolute = -3;
        _anchWidg.topAnchor.absolute = -1;
        _anchWidg.ResetAnchors();
    }
    public void Open () {
        // Repeated calls do nothing, so the tween is not restarted while the bar is already open.
        if (_isOpen) { return; }

        _RestAnch();

        _root.SetActive(true);
        _isOpen = true;
        _tween.Play(true);
    }

    public void Close () {
        if (!_isOpen) { return; }

        _RestAnch();

        _isOpen = false;
        _tween.Play(false);
    }

    /// <summary>
    /// Runs when either tween direction finishes; the root is deactivated only when _isOpen is
    /// false, that is after Close.
    /// </summary>
    private void _CloseFinish () {
        if (!_isOpen) {
            _root.SetActive(false);
        }
    }

    private void _OnSave (GameObject g) {
        SceneShare.instance.shareType = ShareType.save;
        // Passing true makes the active tool's reset callback show the other panels, and the next
        // line hides them again for the share view.
        SelectSelfRestGroupBtn.Rest(true);
        _HideOtherBtn();
        Close();
        SceneShare.instance.ShowShareType();
    }
    /// <summary>
    /// Returns the parsed integer, or 0 when parsing fails; for example "12" gives 12 and "abc"
    /// gives 0.
    /// </summary>
    private int _StrToInt (string s) {
        int a;
        bool b = int.TryParse(s, out a);
        return b ? a : 0;
    }
    private void _OnSet (GameObject g) {
        // Releases the patch under control, clears all highlights and resets light intensity
        // before settings open; the tool callbacks below do the same.
        Singleton<com.sytelor.MeshManager>.Instance.ReleaseMeshControl();
        Singleton<com.sytelor.MeshManager>.Instance.SetAllMeshHighlight(false);
        Singleton<com.sytelor.MeshManager>.Instance.ReSetMeshLightIntensity();

        SettingPanel.instance.Open();
        _HideOtherBtn();
        Close();
        // False turns the active tool's flag off but leaves the other panels hidden while settings
        // are open.
        SelectSelfRestGroupBtn.Rest(false);
        Debug.Log("打开设置");
        if (Singleton<com.sytelor.MeshManager>.Instance._isFinding) {
            Singleton<com.sytelor.MeshManager>.Instance._isFinding = false;
        }
    }
    private void _OnUndo (GameObject g) {
        // A find in progress is cancelled and the active tool is reset with true, which shows the
        // hidden panels, before the last command is undone.
        if (Singleton<com.sytelor.MeshManager>.Instance._isFinding) {
            Singleton<com.sytelor.MeshManager>.Instance._isFinding = false;
            SelectSelfRestGroupBtn.Rest(true);
        }
        Singleton<com.sytelor.UndoCommandManager>.Instance.Undo();
        Debug.Log("点击撤销");
    }
    private void _OnRotate () {
        Singleton<com.sytelor.MeshManager>.Instance.ReleaseMeshControl();
        Singleton<com.sytelor.MeshManager>.Instance.SetAllMeshHighlight(false);
        Singleton<com.sytelor.MeshManager>.Instance.ReSetMeshLightIntensity();

        // Stays on only while the rotate button is selected; _RestRotate turns it off.
        com.sytelor.AppConfig.IsEnableTileRotation = true;
        _HideOtherBtn();
        Debug.Log("旋转");
        if (Singleton<com.sytelor.MeshManager>.Instance._isFinding) {
            Singleton<com.sytelor.MeshManager>.Instance._isFinding = false;
        }
    }
    /// <summary>
    /// isRestEvent is true when the user taps the active button again, or when a caller passes true
    /// to the static Rest. It is false when another tool takes over, so the panels stay hidden for
    /// the new tool.
    /// </summary>
    private void _RestRotate (bool isRestEvent) {
        com.sytelor.AppConfig.IsEnableTileRotation = false;
        if (isRestEvent) {
            _ShowOtherBtn();
        }
    }

    private void _OnMove () {
        Singleton<com.sytelor.MeshManager>.Instance.ReleaseMeshControl();
        Singleton<com.sytelor.MeshManager>.Instance.SetAllMeshHighlight(false);
        Singleton<com.sytelor.MeshManager>.Instance.ReSetMeshLightIntensity();

        com.sytelor.AppConfig.IsEnableTileOffset = true;
        _HideOtherBtn();
        Debug.Log("移动");
        if (Singleton<com.sytelor.MeshManager>.Instance._isFinding) {
            Singleton<com.sytelor.MeshManager>.Instance._isFinding = false;
        }
    }
    /// <summary>
    /// Same pattern as _RestRotate, for the tile offset flag.
    /// </summary>
    private void _RestMove (bool isRestEvent) {
        com.sytelor.AppConfig.IsEnableTileOffset = false;
        if (isRestEvent) {
            _ShowOtherBtn();
        }
    }

    private void _OnSeam () {
        Singleton<com.sytelor.MeshManager>.Instance.ReleaseMeshControl();
        Singleton<com.sytelor.MeshManager>.Instance.SetAllMeshHighlight(false);
        Singleton<com.sytelor.MeshManager>.Instance.ReSetMeshLightIntensity();

        com.sytelor.AppConfig.IsEnableTileGap = true;
        _HideOtherBtn();
        Debug.Log("砖缝");
        if (Singleton<com.sytelor.MeshManager>.Instance._isFinding) {
            Singleton<com.sytelor.MeshManager>.Instance._isFinding = false;
        }
    }
    /// <summary>
    /// Same pattern as _RestRotate, for the tile gap flag.
    /// </summary>
    private void _RestSeam (bool isRestEvent) {
        com.sytelor.AppConfig.IsEnableTileGap = false;
        if (isRestEvent) {
            _ShowOtherBtn();
        }
    }
    private void _HideOtherBtn () {
        ProductPanel.instance.Hide();
        RightGroup.instance.Close();
        Preview.instance.CloseSwitchBtn();
    }
    private void _ShowOtherBtn () {
        ProductPanel.instance.Show();
        RightGroup.instance.Open();
        Preview.instance.ShowSwitchBtn();
    }
    private void _SetUIPos () {
        Vector3 pos = _tween.to;
        // On iPhone X the bar's open position rises 30 units, and the child widget's left and
        // right anchors shift 35 units left.
        _tween.to = new Vector3(pos.x, pos.y + 30, 0);
        UIWidget w = _tween.transform.GetChild(0).GetComponent<UIWidget>();
        w.leftAnchor.absolute -= 35;
        w.rightAnchor.absolute -= 35;
    }
    /// <summary>
    /// Unlike the other tools, this one does not release mesh control first. It shows the patch
    /// library and makes OldMesh the current mesh again.
    /// </summary>
    private void _OnMesh () {
        com.sytelor.AppConfig.IsEnableMesh = true;
        _HideOtherBtn();
        MeshPanel.instance.Show();
        Debug.Log("面片处理");
        Singleton<com.sytelor.MeshManager>.Instance.CurMesh = Singleton<com.sytelor.MeshManager>.Instance.OldMesh;
    }
    /// <summary>
    /// Whatever the source of the reset, control is released, the patch library hidden and CurMesh
    /// cleared; the panels come back and _isFinding is cleared only on a user reset.
    /// </summary>
    private void _RestMesh(bool isRestEvent) {
        Singleton<com.sytelor.MeshManager>.Instance.ReleaseMeshControl();
        Singleton<com.sytelor.MeshManager>.Instance.SetAllMeshHighlight(false);
        Singleton<com.sytelor.MeshManager>.Instance.ReSetMeshLightIntensity();

        com.sytelor.AppConfig.IsEnableMesh = false;        
        MeshPanel.instance.Hide();

        if (isRestEvent) {
            _ShowOtherBtn();
            if (Singleton<com.sytelor.MeshManager>.Instance._isFinding) {
                Singleton<com.sytelor.MeshManager>.Instance._isFinding = false;
            }
        }
        Singleton<com.sytelor.MeshManager>.Instance.CurMesh = null;
    }
}
