/*
 * Moves a scroll view through its SpringPanel so a widget opened inside the list stays visible,
 * and pulls the list back when it closes. Start caches the panel's starting y and its top and
 * bottom edges in panel space. Open and Close compare the widget's height, its position and the
 * list bounds with those edges to choose a spring target, so Start must run before either.
 */
using UnityEngine;

public class TweenScaleUpdatePanel : MonoBehaviour
{
    [SerializeField]
    private UIWidget _tweenWidget;

    [SerializeField]
    private UIScrollView _scroll;

    private Transform _trans;
    private UIPanel _panel;
    private Transform _panelTrans;
    private SpringPanel _sp;

    private float _scrollStartPosY;
    private float _panelUpperY;
    private float _panelBelowY;
    private float _panelHeight;


    private void Start()
    {
        _trans = transform;
        _panel = _scroll.panel;
        _panelTrans = _scroll.transform;
        _sp = _panelTrans.GetComponent<SpringPanel>();
        // The edges lie half the view height either side of the start y. A height of 1000 at y 0
        // gives 500 and -500.
        _scrollStartPosY = _panelTrans.localPosition.y;
        _panelHeight = _panel.GetViewSize().y;
        float halfPaneHeight = _panelHeight * .5f;
        _panelUpperY = _scrollStartPosY + halfPaneHeight;
        _panelBelowY = _scrollStartPosY - halfPaneHeight;
    }

    /// <summary>
    /// 在打开背包期间，动态监听当前生成物体的位置，若物体与背包重合（点击了蓝图）则，调整背包位置
    /// </summary>
    public void Open()
    {
        // Widget position in the panel's local space, so it compares with the cached edges.
        float widgetPosY = _panelTrans.InverseTransformPoint(_trans.position).y;

        // Widget height minus its distance above the bottom edge. It is positive when the widget
        // does not fit below.
        float posBelowDis = _tweenWidget.height - (widgetPosY - _panelBelowY);
        float listHeight = _scroll.bounds.size.y;
        float panelPosY = _panelTrans.localPosition.y - _scrollStartPosY + _panelHeight * .5f;

        // When this value is at or under the bottom edge, the panel rises by the widget height, or
        // only far enough to put the widget at the upper edge if a full rise would pass it.
        float curDis = 0 - (listHeight - panelPosY);

        if (curDis - _panelBelowY <= 0)
        {
            Vector3 startPos = _panelTrans.localPosition;

            //否则就是需要向上移动
            if (widgetPosY + _tweenWidget.height > _panelUpperY)
            {
                _sp.target = new Vector3(startPos.x, startPos.y + (_panelUpperY - widgetPosY), 0);
            }
            else
            {
                _sp.target = new Vector3(startPos.x, startPos.y + _tweenWidget.height, 0);
            }
            _sp.enabled = true;

            return;
        }

        if (posBelowDis > 0)
        {

            float diff = _panelUpperY - widgetPosY;
            float dis = 0;
            // Rises by the smaller of the overflow and the room to the top. With edges at 500 and
            // -500, a 300-high widget at -400 gives an overflow of 200 and room of 900, so the
            // panel rises 200.
            if (diff > posBelowDis)
            {
                dis = posBelowDis;
            }
            else
            {
                dis = diff;
            }

            Vector3 startPos = _panelTrans.localPosition;
            _sp.target = new Vector3(startPos.x, startPos.y + dis, 0);
            _sp.enabled = true;
        }
    }

    public void Close()
    {
        float listHeight = _scroll.bounds.size.y;
        // When the list without the widget fits the panel, the scroll view simply resets.
        if (listHeight - _tweenWidget.height <= _panelHeight)
        {
            _scroll.ResetPosition();
            return;
        }
        float realPanelStartPosY = _scrollStartPosY - _panelHeight * .5f;

        float panelPosY = _panelTrans.localPosition.y - _scrollStartPosY + _panelHeight * .5f;

        float curDis = 0 - (listHeight - panelPosY);
        if (curDis + _tweenWidget.height <= realPanelStartPosY)
        {
            return;
        }

        // Lowers the panel by how far the list end plus the widget height sits above the panel's
        // bottom.
        float diff = curDis + _tweenWidget.height - realPanelStartPosY;

        Vector3 startPos = _panelTrans.localPosition;

        _sp.target = new Vector3(startPos.x, startPos.y - diff, 0);
        _sp.enabled = true;
    }
}
