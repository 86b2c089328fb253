using UnityEngine;

/// <summary>
/// 场景设置（Ipad）：灯光、反射；关闭后恢复场景里的其它面板
/// </summary>
public class Ipad_SetPanel : MonoBehaviour
{
    public static Ipad_SetPanel instance;

    [SerializeField]
    Ipad_ShowHideTween _showHide;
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
        Ipad_SceneProdPanel.instance.Show();
        Ipad_CurPave.instance.Show();
        Ipad_FunctionPanel.instance.Show();
        Ipad_PreviewPanel.instance.ShowSwitchBtn();
    }
}
