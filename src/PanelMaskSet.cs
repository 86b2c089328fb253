using UnityEngine;
using System;

/// <summary>
/// 裁剪面板底部适配：底部留出 UIManager.BottomSpace，设置好后通知其它控件重新锚定
/// </summary>
public class PanelMaskSet : MonoBehaviour
{
    public Action anchorCallback;

    [SerializeField]
    UIPanel _panel;

    void Start()
    {
        _panel.bottomAnchor.absolute += (int)UIManager.BottomSpace;
        _panel.ResetAnchors();
        if (null != anchorCallback)
        {
            anchorCallback();
        }
    }
}
