/*
 * Measures an NGUI widget's vertical bounds relative to itself and positions it so its top or
 * bottom edge sits a given distance from a y value. The last positioning method, its y and its
 * distance are remembered, so InitGetBorder can re-measure and replay the placement when content
 * changes size. An editor context-menu action logs the parent panel's clip top and the widget's
 * bounds.
 */
using UnityEngine;
using System;
using com.sytelor;

public class Test_ItemBorder : MonoBehaviour
{
    [ContextMenu("计算边界")]
    void Editor_GetBorder()
    {
        UIPanel panel = transform.GetComponentInParent<UIPanel>();
        // The top of the clip region in panel space is the clip offset plus the region's centre y
        // plus half its height.
        float top = panel.clipOffset.y + panel.baseClipRegion.y + panel.baseClipRegion.w * 0.5f;
        Debug.Log("top: " + top);
        Debug.Log(panel.transform.localPosition + "  " + panel.clipOffset + "   " + panel.baseClipRegion + "   " + panel.GetViewSize());

        Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(transform);
        Debug.Log(bounds.min + "  " + bounds.max + "   " + bounds.size + "   " + bounds.center+"   "+transform.localPosition);

        Debug.Log("相对位置： " + panel.transform.InverseTransformPoint(transform.position));
    }
    Transform _mTrans;

    Transform _trans
    {
        get
        {
            if (null == (UnityEngine.Object)_mTrans)
            {
                _mTrans = transform;
            }
            return _mTrans;
        }
    }

    Action<float,float> _setPosAction;

    float _lastY;

    /// <summary>
    /// Defaults until InitGetBorder measures the bounds; borderTop and borderBottom add these to
    /// the current local y.
    /// </summary>
    float _borderTop = 100f;
    float _borderBottom = -100f;
    float _lastDis = 70f;

    public float borderTop {  get { return _trans.localPosition.y + _borderTop; } }
    public float borderBottom {  get { return _trans.localPosition.y + _borderBottom; } }



    /// <summary>
    /// 主页面初始化后获取控件的边界
    /// </summary>
    public void InitGetBorder()
    {
        Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(_trans);
        _borderTop = bounds.max.y;
        _borderBottom = bounds.min.y;

        Debug.Log(name + "  " + bounds.min + "  " + bounds.max + "   " + bounds.size + "   " + bounds.center + "  " + transform.localPosition);

        // Replays the last placement with the new bounds. Nothing is replayed before any SetPos
        // call.
        if(_setPosAction!=null)
        {
            _setPosAction(_lastY,_lastDis);
        }
    }

    public void SetPos_FormTop(float y,float dis)
    {
        _lastY = y;
        _lastDis = dis;
        Debug.Log("y: " + y);
        _setPosAction = SetPos_FormTop;
        // Puts the top edge dis below y. For example, y 0, top 100 and dis 70 give local y -170,
        // so the top sits at -70.
        _trans.localPosition = new Vector3(_trans.localPosition.x, y - (_borderTop+ dis), 0);
        Debug.Log(name + "  " + _trans.localPosition);
    }

    public void SetPos_FormBottom(float y, float dis)
    {
        _lastY = y;
        _lastDis = dis;
        _setPosAction = SetPos_FormBottom;
        // Puts the bottom edge dis above y. For example, y 0, bottom -100 and dis 70 give local y
        // 170.
        _trans.localPosition = new Vector3(_trans.localPosition.x, y - _borderBottom + dis, 0);
        Debug.Log(name + "  " + _trans.localPosition);
    }
}
