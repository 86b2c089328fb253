using UnityEngine;
using System;

/// <summary>
/// 分享到打印店：放大显示全景二维码供打印店扫描
/// </summary>
public class PrintPanel : MonoBehaviour
{
    public static PrintPanel instance;

    [SerializeField]
    UITexture _qrcode;
    [SerializeField]
    GameObject _back;

    /// <summary>
    /// Runs once on back instead of returning to the scene preview.
    /// </summary>
    public Action backEvent;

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
    }

    public void OnShow(Texture2D qrcode)
    {
        _qrcode.mainTexture = null != qrcode ? qrcode : UIManager.defauleGray;
    }

    void _OnBack(GameObject g)
    {
        ViewManager.Hide(ViewName.ShareTo_PrintQRCode);
        if (null != backEvent)
        {
            Action a = backEvent;
            backEvent = null;
            a();
        }
        else if (null != Preview.instance)
        {
            Preview.instance.ShowSwitchBtn();
            Preview.instance.Open();
        }
    }
}
