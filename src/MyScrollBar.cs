using UnityEngine;

/// <summary>
/// 列表滚动条：滑块长度按可见比例，位置按列表滑动的距离
/// </summary>
public class MyScrollBar : MonoBehaviour
{
    [SerializeField]
    UIWidget _bg;
    [SerializeField]
    UISprite _bar;

    /// <summary>
    /// The bar hides when the whole list fits in the panel.
    /// </summary>
    public void ScrollBarSize(float panelRange, float listLength)
    {
        if (listLength <= panelRange || listLength <= 0)
        {
            _bar.gameObject.SetActive(false);
            return;
        }
        _bar.gameObject.SetActive(true);
        _bar.height = Mathf.Max(20, (int)(_bg.height * panelRange / listLength));
        ScrollBarPos(0, listLength - panelRange);
    }

    /// <summary>
    /// panelY runs from 0 at the top of the list to exceedDis at its end.
    /// </summary>
    public void ScrollBarPos(float panelY, float exceedDis)
    {
        float f = exceedDis > 0 ? Mathf.Clamp01(panelY / exceedDis) : 0;
        float top = _bg.height * 0.5f - _bar.height * 0.5f;
        Vector3 pos = _bar.transform.localPosition;
        pos.y = top - f * (_bg.height - _bar.height);
        _bar.transform.localPosition = pos;
    }
}
