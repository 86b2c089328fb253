using UnityEngine;

/// <summary>
/// 场景设置：灯光、反射；关闭后恢复场景里的其它按钮
/// </summary>
public class SettingPanel : MonoBehaviour
{
    public static SettingPanel instance;

    [SerializeField]
    ShowHideTween _showHide;
    [SerializeField]
    GameObject _close;
    [SerializeField]
    GameObject _lightBtn;
    [SerializeField]
    GameObject _reflexBtn;
    [SerializeField]
    LightPanel _light;
    [SerializeField]
    ReflexPanel _reflex;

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
        UIEventListener.Get(_close).onClick += _OnClose;
        UIEventListener.Get(_lightBtn).onClick += g => _ShowLight(true);
        UIEventListener.Get(_reflexBtn).onClick += g => _ShowLight(false);
    }

    public void Open()
    {
        _showHide.Show();
        _ShowLight(true);
    }

    void _ShowLight(bool isLight)
    {
        _light.gameObject.SetActive(isLight);
        _reflex.gameObject.SetActive(!isLight);
    }

    void _OnClose(GameObject g)
    {
        _showHide.Hide();
        ProductPanel.instance.Show();
        RightGroup.instance.Open();
        Preview.instance.ShowSwitchBtn();
        FunctionGroup.instance.Open();
    }
}
