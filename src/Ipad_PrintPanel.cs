using UnityEngine;
using System;

/// <summary>
/// 分享到打印店（Ipad）：放大显示全景二维码供打印店扫描
/// </summary>
public class Ipad_PrintPanel : MonoBehaviour
{
    [SerializeField]
    Ipad_ShowHideTween _showHide;
    [SerializeField]
    UITexture _qrcode;
    [SerializeField]
    GameObject _back;

    /// <summary>
    /// Runs once on back instead of returning to the scene panels.
    /// </summary>
    public Action backEvent;

    void Start()
    {
        UIEventListener.Get(_back).onClick += _OnBack;
    }

    public void OnShow(Texture2D qrcode)
    {
        _qrcode.mainTexture = null != qrcode ? qrcode : UIManager.defauleGray;
        _showHide.Show();
    }

    void _OnBack(GameObject g)
    {
        _showHide.Hide();
        if (null != backEvent)
        {
            Action a = backEvent;
            backEvent = null;
            a();
            return;
        }
        if (null != Ipad_SceneProdPanel.instance) Ipad_SceneProdPanel.instance.Show();
        if (null != Ipad_CurPave.instance) Ipad_CurPave.instance.Show();
        if (null != Ipad_FunctionPanel.instance) Ipad_FunctionPanel.instance.Show();
        if (null != Ipad_PreviewPanel.instance) Ipad_PreviewPanel.instance.ShowSwitchBtn();
    }
}
