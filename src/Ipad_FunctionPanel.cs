/*
 * Wires the function toolbar to editing modes. Start binds each toggle button's clickEvent and
 * restEvent pair, and most pairs turn a global AppConfig flag on and off. Save and undo get plain
 * click handlers. Most handlers also release the mesh manager's current control, clear
 * highlighting and light intensity, and stop any find in progress. They then hide or restore
 * neighbouring panels reached through static instances, so those panels must exist when a button
 * fires.
 */
using UnityEngine;
using com.sytelor;

public class Ipad_FunctionPanel : MonoBehaviour {
    public static Ipad_FunctionPanel instance;
    [SerializeField]
    private Ipad_ShowHideTween _showHide;
    [SerializeField]
    private Ipad_FunctionBtn _set;
    [SerializeField]
    private Ipad_FunctionBtn _rotate;
    [SerializeField]
    private Ipad_FunctionBtn _move;
    [SerializeField]
    private Ipad_FunctionBtn _gap;
    [SerializeField]
    private GameObject _save;
    [SerializeField]
    private GameObject _undo;
    [SerializeField]
    private Ipad_FunctionBtn _meshLeft;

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
        _AddEvent();
    }
    public void Show()
    {
        _showHide.Show();
    }
    public void Hide()
    {
        _showHide.Hide();
    }

    /// <summary>
    /// Toggle handlers are assigned with =, so a second call would still leave one binding each.
    /// Save and undo use += on UIEventListener, so they would be bound twice.
    /// </summary>
    private void _AddEvent()
    {
        _set.clickEvent = _OnSet;
        _set.restEvent = _RestSet;
        _rotate.clickEvent = _OnRotate;
        _rotate.restEvent = _RestRotate;
        _move.clickEvent = _OnMove;
        _move.restEvent = _RestMove;
        _gap.clickEvent = _OnGap;
        _gap.restEvent = _RestGap;
        UIEventListener.Get(_save).onClick += _OnSave;
        UIEventListener.Get(_undo).onClick += _OnUndu;
        _meshLeft.clickEvent = _OnMesh;
        _meshLeft.restEvent = _RestMesh;
    }

    /// <summary>
    /// Opens settings and hides the toolbar and its neighbours. _RestSet only logs, so nothing here
    /// shows them again.
    /// </summary>
    private void _OnSet()
    {
        Ipad_SetPanel.instance.Open();
        //当前铺贴预览区域设置

        Ipad_SceneProdPanel.instance.Hide();
        Ipad_CurPave.instance.Hide();
        Hide();
        Ipad_PreviewPanel.instance.HideSwitchBtn();
        //释放选中面片的面控制对象
        Singleton<MeshManager>.Instance.ReleaseMeshControl();
        Singleton<MeshManager>.Instance.SetAllMeshHighlight(false);
        Singleton<MeshManager>.Instance.ReSetMeshLightIntensity();
        if (Singleton<MeshManager>.Instance._isFinding)
        {
            Singleton<MeshManager>.Instance._isFinding = false;
        }
    }

    private void _RestSet()
    {
        Debug.Log("取消设置");
    }

    /// <summary>
    /// Rotation and offset only flip AppConfig flags; the code reading those flags decides the
    /// behaviour, and the matching rest handlers turn them off.
    /// </summary>
    private void _OnRotate()
    {
        AppConfig.IsEnableTileRotation = true;
        //还原初始状态
        Singleton<MeshManager>.Instance.ReleaseMeshControl();
        Singleton<MeshManager>.Instance.SetAllMeshHighlight(false);
        Singleton<MeshManager>.Instance.ReSetMeshLightIntensity();
        if (Singleton<MeshManager>.Instance._isFinding)
        {
            Singleton<MeshManager>.Instance._isFinding = false;
        }
    }

    private void _RestRotate()
    {
        AppConfig.IsEnableTileRotation = false;
    }

    void _OnMove()
    {
        AppConfig.IsEnableTileOffset = true;

        //还原初始状态
        Singleton<MeshManager>.Instance.ReleaseMeshControl();
        Singleton<MeshManager>.Instance.SetAllMeshHighlight(false);
        Singleton<MeshManager>.Instance.ReSetMeshLightIntensity();
        if (Singleton<MeshManager>.Instance._isFinding)
        {
            Singleton<MeshManager>.Instance._isFinding = false;
        }
    }

    private void _RestMove()
    {
        AppConfig.IsEnableTileOffset = false;
        Debug.Log("_RestMove");
    }
    /// <summary>
    /// Entering gap mode does not hide panels directly. It installs callbacks on the gap panel, so
    /// the hiding runs when that panel opens and the restoring runs when it goes back. Each call
    /// overwrites the previous callbacks.
    /// </summary>
    void _OnGap()
    {
        AppConfig.IsEnableTileGap = true;
        TileGapPanel.instance.openEvent = delegate {
            Ipad_SceneProdPanel.instance.Hide();
            Hide();
            Ipad_CurPave.instance.Hide();
            Ipad_PreviewPanel.instance.HideSwitchBtn();
            //还原初始状态
            Singleton<MeshManager>.Instance.ReleaseMeshControl();
            Singleton<MeshManager>.Instance.SetAllMeshHighlight(false);
            Singleton<MeshManager>.Instance.ReSetMeshLightIntensity();
            if (Singleton<MeshManager>.Instance._isFinding)
            {
                Singleton<MeshManager>.Instance._isFinding = false;
            }
        };
        TileGapPanel.instance.backEvent = delegate {
            Ipad_SceneProdPanel.instance.Show();
            Show();
            Ipad_CurPave.instance.Show();
            Ipad_PreviewPanel.instance.ShowSwitchBtn();
        };
    }

    /// <summary>
    /// Restores the panels and then resets only the gap button's colour through RestUI. RestUI
    /// raises no restEvent, so this handler does not call itself again.
    /// </summary>
    void _RestGap()
    {
        AppConfig.IsEnableTileGap = false;
        Ipad_SceneProdPanel.instance.Show();
        Show();
        Ipad_CurPave.instance.Show();
        Ipad_PreviewPanel.instance.ShowSwitchBtn();
        _gap.RestUI();
    }
    /// <summary>
    /// After undoing, RestLast resets any selected toggle and raises its restEvent, which leaves
    /// that mode.
    /// </summary>
    void _OnUndu(GameObject g)
    {
        Debug.Log("undo");
        Singleton<UndoCommandManager>.Instance.Undo();
        Ipad_FunctionBtn.RestLast();
    }
    /// <summary>
    /// The full-view capture gets two callbacks: the QR code panel's Show, and a delegate that
    /// brings back the hidden panels and the toolbar. RestLast runs as soon as MakeFullView
    /// returns.
    /// </summary>
    void _OnSave(GameObject g)
    {
        Debug.Log("Save");
        Ipad_SceneProdPanel.instance.Hide();
        Ipad_CurPave.instance.Hide();
        Ipad_PreviewPanel.instance.HideSwitchBtn();
        Hide();
        Ipad_SceneShare.instance.MakeFullView
            (
                ShareType.save,
                Ipad_ShareTo_ShowQrCode.instance.Show,
                delegate
                {
                    Ipad_SceneProdPanel.instance.Show();
                    Ipad_CurPave.instance.Show();
                    Ipad_PreviewPanel.instance.ShowSwitchBtn();
                    Show();
                }
            );
        Ipad_FunctionBtn.RestLast();
    }

    void _OnMesh()
    {
        AppConfig.IsEnableMesh = true;
        //隐藏其他按键
        _HideOtherBtn();
        MeshPanel.instance.Show();
        Debug.Log("面片处理");
        // Entering mesh mode makes the previously used mesh current again; _RestMesh sets CurMesh
        // to null on leaving.
        Singleton<MeshManager>.Instance.CurMesh = Singleton<MeshManager>.Instance.OldMesh;
    }

    /// <summary>
    /// Mirrors _OnMesh by clearing control, highlighting and lighting before turning the flag off,
    /// then showing the other controls again.
    /// </summary>
    void _RestMesh()
    {
        //还原初始状态
        Singleton<MeshManager>.Instance.ReleaseMeshControl();
        Singleton<MeshManager>.Instance.SetAllMeshHighlight(false);
        Singleton<MeshManager>.Instance.ReSetMeshLightIntensity();
        AppConfig.IsEnableMesh = false;
        MeshPanel.instance.Hide();

        _ShowOtherBtn();
        if (Singleton<MeshManager>.Instance._isFinding)
        {
            Singleton<MeshManager>.Instance._isFinding = false;
        }
        Singleton<MeshManager>.Instance.CurMesh = null;
    }

    void _ShowOtherBtn()
    {

        Ipad_SceneProdPanel.instance.Show();
        Ipad_CurPave.instance.Show();
        Ipad_PreviewPanel.instance.ShowSwitchBtn();
    }

    void _HideOtherBtn()
    {

        Ipad_SceneProdPanel.instance.Hide();
        Ipad_CurPave.instance.Hide();
        Ipad_PreviewPanel.instance.HideSwitchBtn();
    }
}
