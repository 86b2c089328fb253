using UnityEngine;
using System;
using com.sytelor;

/// <summary>
/// 场景预览面板（Ipad）：返回、隐藏界面、热点开关、切换编辑按钮
/// </summary>
public class Ipad_PreviewPanel : MonoBehaviour
{
    public static Ipad_PreviewPanel instance;

    [SerializeField]
    private GameObject _root;
    [SerializeField]
    private GameObject _back;
    [SerializeField]
    private GameObject _switch;
    [SerializeField]
    private GameObject _hide;
    [SerializeField]
    private GameObject _hotspot;

    /// <summary>
    /// Replaces the default return to the design view; it gets a callback to run when done.
    /// </summary>
    public Action<Action> backEvent;

    private bool _isHideUI;
    private bool _isShowHotspot = true;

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
        UIEventListener.Get(_back).onClick += _OnBack;
        UIEventListener.Get(_hide).onClick += _OnHide;
        UIEventListener.Get(_hotspot).onClick += _OnHotspot;
    }

    public void Show()
    {
        _root.SetActive(true);
    }

    public void ShowSwitchBtn()
    {
        _switch.SetActive(true);
    }

    public void HideSwitchBtn()
    {
        _switch.SetActive(false);
    }

    /// <summary>
    /// 显示隐藏界面的按钮
    /// </summary>
    public void ShowHideBtn()
    {
        _isHideUI = false;
        _hide.SetActive(true);
    }

    /// <summary>
    /// 显示热点开关按钮
    /// </summary>
    public void ShowHideHotspotBtn()
    {
        _isShowHotspot = true;
        _hotspot.SetActive(true);
    }

    private void _OnHide(GameObject g)
    {
        _isHideUI = !_isHideUI;
        if (_isHideUI)
        {
            Ipad_SceneProdPanel.instance.Hide();
            Ipad_CurPave.instance.Hide();
            Ipad_FunctionPanel.instance.Hide();
            HideSwitchBtn();
        }
        else
        {
            Ipad_SceneProdPanel.instance.Show();
            Ipad_CurPave.instance.Show();
            Ipad_FunctionPanel.instance.Show();
            ShowSwitchBtn();
        }
    }

    private void _OnHotspot(GameObject g)
    {
        _isShowHotspot = !_isShowHotspot;
        Ipad_SceneHotspot.instance.OnSwitchSpot1(_isShowHotspot);
    }

    /// <summary>
    /// The scene image is saved and the room scene closed before going back.
    /// </summary>
    private void _OnBack(GameObject g)
    {
        PopupManager.ShowLoading("加载中……");
        RoomSceneInfo.SaveImage(() =>
        {
            AppConfig.CurrentRoomSceneInstance.CloseRoomScene(() =>
            {
                if (null != backEvent)
                {
                    backEvent(Loading.Close);
                }
                else
                {
                    Ipad_ViewManager.Show(Ipad_ViewName.DesignView);
                    Ipad_ViewManager.Hide(Ipad_ViewName.SceneView);
                    Loading.Close();
                }
                UIManager.SetFPS(60);
            }, true);
        });
    }
}
