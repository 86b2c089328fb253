using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// 裁剪面板底部适配：底部留出 UIManager.BottomSpace，设置好后通知其它控件重新锚定
/// </summary>
public class PanelMaskSet : MonoBehaviour
{
    public Action anchorCallback;

    [SerializeField]
    UIPanel _panel;

    /// <summary>
    /// The callback runs a frame later, so listeners added in their own Start are called too.
    /// </summary>
    void Start()
    {
        _panel.bottomAnchor.absolute += (int)UIManager.BottomSpace;
        _panel.ResetAnchors();
        StartCoroutine(_Callback());
    }

    IEnumerator _Callback()
    {
        yield return null;
        if (null != anchorCallback)
        {
            anchorCallback();
        }
    }
}
