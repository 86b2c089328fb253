/*
 * Reuses a fixed set of child items to show a longer data list in an NGUI scroll view whose items
 * may differ in size. As the panel scrolls, an item that leaves one edge is moved to the other
 * edge and refilled with a new data index through _PictureListDel. SetItemInfo stores the data
 * count and fill callback. On its first call it also runs the one-time setup, which collects the
 * children, their start positions and border components and hooks the panel's clip-move and stop
 * events. It then starts IESetItemInfo to reset the view and fill the items. Every later clip move
 * calls WrapContent to recycle items, then _SetMoveValue to update the moving state.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

//不等距列表，类似背包
public class UnequalSingleList : WrapContent
{
    public Action stopAction;
    /// <summary>
    /// Raised by _ToStopMove when the scroll view stops, and by _SetMoveValue when movement on the
    /// scroll axis falls within ±10 or a list reset is pending.
    /// </summary>
    public Action falloffAction;
    public Action<Transform, float> childMove;

    [SerializeField] private bool _Horizontal = false;//是否水平滚动
    /// <summary>
    /// In horizontal mode this is the spacing used both to wrap items and to turn a position into a
    /// data index; it also sets the scrollbar's list length.
    /// </summary>
    [SerializeField] private int _ItemSize = 333;//比实际的Item大
    [SerializeField] private float _dragStrength = 2;//滑动有多快就滑动多远，1是弹开距离，之后不断将在列表顶端和底端的Item换位置

    [SerializeField] private SpringPanel _springPanel;//回弹
    [SerializeField] private MyScrollBar _myScrollBar;

    /// <summary>
    /// _borderList and _startPosList run parallel to _mChildren in child order, so index i in each
    /// refers to the same item.
    /// </summary>
    List<Test_ItemBorder> _borderList = new List<Test_ItemBorder>();
    List<Vector3> _startPosList = new List<Vector3>();
    int _AllItem = 0;

    int _AllLine = 0;//列表总行数，有多少行
    int _DataCount = 0;//列表总数据条数
    bool _isFirst = true;
    private bool _isStart = true;

    /// <summary>
    /// _topIndex and _bottomIndex point into _borderList as a ring. Recycling the top item to the
    /// bottom makes it the new bottom and advances top by one, wrapping to 0. The reverse step
    /// wraps bottom to Count - 1.
    /// </summary>
    int _topIndex;
    int _bottomIndex;

    int minIndex;
    int maxIndex;
    bool _isRunInStart = false;

    /// <summary>
    /// Top and bottom edges of the clip region in panel space are offset.y + center.y ± half
    /// height. For example, clipOffset.y -100 with region y 0 and height 800 gives a top of 300 and
    /// a bottom of -500.
    /// </summary>
    private float _panelTop { get { UIPanel wrapPanel = _ScrollView.panel; return wrapPanel.clipOffset.y + wrapPanel.baseClipRegion.y + wrapPanel.baseClipRegion.w * 0.5f; } }
    private float _panelBottom { get { UIPanel wrapPanel = _ScrollView.panel; return wrapPanel.clipOffset.y + wrapPanel.baseClipRegion.y - wrapPanel.baseClipRegion.w * 0.5f; } }

    private void OnDestroy()
    {
        StopCoroutine("IESetItemInfo");
    }

    /// <summary>
    /// Runs setup, then subscribes WrapContent to clip movement. The inequality only skips the add
    /// when onClipMove is exactly this single handler.
    /// </summary>
    private void _MyStart(Action<GameObject> startOnce, UIEventListener.VoidDelegate clickEvent = null)
    {
        StartInit(startOnce, clickEvent);

        if (Panel.onClipMove != WrapContent)
        {
            Panel.onClipMove += WrapContent;
        }
    }

    void StartInit(Action<GameObject> startOnce, UIEventListener.VoidDelegate clickEvent)
    {
        // Setup runs only while _Trans is unset. Any earlier assignment of _Trans, including
        // through the base trans property, makes this return without collecting children.
        if (_Trans != null) { return; }


        _Trans = transform;
        _AllItem = _Trans.childCount;
        Panel = _ScrollView.panel;

        _ScrollView.dampenStrength = _dragStrength;//滑动强度
        if (_ScrollView.onStoppedMoving != _ToStopMove)
        {
            _ScrollView.onStoppedMoving += _ToStopMove;
        }

        _mChildren.Clear();
        if (_mChildren.Count < 1)
        {
            for (int i = 0; i < _AllItem; i++)
            {

                Transform t = _Trans.GetChild(i);
                _mChildren.Add(t);
                _borderList.Add(t.GetComponent<Test_ItemBorder>());

                _startPosList.Add(t.localPosition);
                // Assigning onClick replaces any click handler already on the item rather than
                // adding to it.
                if (clickEvent != null) { UIEventListener.Get(t.gameObject).onClick = clickEvent; }

                if (startOnce != null) { startOnce(t.gameObject); }
            }
            // The ring starts with the first child as the top item and the last child as the
            // bottom item.
            _topIndex = 0;
            _bottomIndex = _borderList.Count - 1;
        }
    }

    /// <summary>
    /// Clip-move handler: it recycles items first and then derives the moving state from the same
    /// moveValue.
    /// </summary>
    public virtual void WrapContent(UIPanel panel)
    {
        WrapContent();
        _SetMoveValue();
    }

    public virtual void WrapContent()
    {
        // The very first call is ignored, once for the life of the component.
        if (_isFirst)
        {
            _isFirst = false;
            return;
        }
        // With fewer data rows than pooled items, nothing is recycled; IESetItemInfo has already
        // hidden the spare items.
        if (_DataCount < _AllItem) { return; }


        // The pool spans _ItemSize * _AllItem; for example, 5 items of 333 give 1665, so half is
        // 832.5.
        float halfWidth = _ItemSize * _AllItem * 0.5f;//一半宽度
        // The panel corners are converted into this transform's local space. The midpoint of
        // corners 0 and 2 (opposite corners) gives the panel centre in item coordinates.
        Vector3[] panelWorldCorners = Panel.worldCorners;
        for (int i = 0; i < 4; i++)
        {
            Vector3 v = panelWorldCorners[i];
            v = _Trans.InverseTransformPoint(v);
            panelWorldCorners[i] = v;
        }
        Vector3 panelCenter = Vector3.Lerp(panelWorldCorners[0], panelWorldCorners[2], 0.5f);

        bool updateScrollView = true;
        float panelRange = halfWidth * 2;//一个panel的视野

        if (_Horizontal)
        {
            for (int i = 0; i < _AllItem; i++)
            {
                Transform t = _mChildren[i];
                float distance = t.localPosition.x - panelCenter.x;
                // An item more than half the span left of centre jumps right by the whole span.
                // For example, with the centre at 0, an item at -900 moves to 765 and gets data
                // index round(765 / 333) = 2.
                if (distance < -halfWidth)//往右拖动
                {
                    Vector3 pos = t.localPosition;
                    pos.x += panelRange;
                    distance = pos.x - panelCenter.x;

                    int realIndex = Mathf.RoundToInt(pos.x / _ItemSize);//获取真实Index

                    if (minIndex == maxIndex || (minIndex <= realIndex && realIndex <= maxIndex))
                    {
                        // A new index past the last row stops the pass. The return leaves the item
                        // in place, skips the remaining items and skips the final restrict step.
                        if (realIndex + 1 > _AllLine)
                        {
                            _ScrollView.restrictWithinPanel = true;
                            return;
                        }
                        else
                        {
                            t.localPosition = pos;
                            UpdateItem(t, realIndex, i);
                        }
                    }
                    else
                    {
                        updateScrollView = false;
                    }
                }
                else if (distance > halfWidth)//往左拖动
                {
                    Vector3 pos = t.localPosition;
                    pos.x -= panelRange;
                    distance = pos.x - panelCenter.x;


                    int realIndex = Mathf.RoundToInt(pos.x / _ItemSize);//获取真实Index

                    if (minIndex == maxIndex || (minIndex <= realIndex && realIndex <= maxIndex))
                    {
                        // The mirror case: an index below 0 stops the pass the same way.
                        if (realIndex < 0)
                        {
                            _ScrollView.restrictWithinPanel = true;
                            return;
                        }
                        t.localPosition = pos;
                        UpdateItem(t, realIndex, i);
                    }
                    else
                    {
                        updateScrollView = false;
                    }
                }
            }
        }
        else
        {
            if (_myScrollBar != null)
            {
                // The scrollbar is positioned from the panel's local y and the scrollable distance
                // computed in SetItemInfo.
                _myScrollBar.ScrollBarPos(PanelTrans.localPosition.y, _exceedPanelDis);
            }



            if (_ScrollView.moveValue.y > 0)
            {

                Debug.Log("_topIndex: " + _topIndex + "  " + _borderList[_topIndex].name + "  " + _panelTop);

                // The top item is recycled only once its lower border is more than 20 units above
                // the panel top.
                if (_borderList[_topIndex].borderBottom > _panelTop + 20)
                {

                    // The recycled item's next data index is its current index plus the pool size.
                    // For example, with 6 items, the top showing data 10 and 16 rows, 10 + 6 >=
                    // 16, so there is no more data and the list is clamped instead.
                    int dataIndex = _borderList[_topIndex].transform.GetComponent<Test_Product>().index;
                    Debug.LogError(dataIndex + "  " + _borderList.Count + "  " + _DataCount);
                    if (dataIndex + _borderList.Count >= _DataCount)
                    {
                        _ScrollView.restrictWithinPanel = true;
                        _ScrollView.InvalidateBounds();
                        return;
                    }

                    Debug.Log("底部： " + _borderList[_bottomIndex].name + "  " + _borderList[_bottomIndex].borderBottom);
                    Debug.Log("顶部： " + _borderList[_topIndex].name + "   " + _borderList[_topIndex].borderTop);


                    // The item is refilled with its new data before it is positioned below the
                    // current bottom item's lower border.
                    _UpdateItemInfo(_borderList[_topIndex].transform, dataIndex + _borderList.Count);


                    _borderList[_topIndex].SetPos_FormTop(_borderList[_bottomIndex].borderBottom, 70);

                    _bottomIndex = _topIndex;
                    _topIndex++;
                    if (_topIndex > _borderList.Count - 1)
                    {
                        _topIndex = 0;
                    }
                }

            }
            else if (_ScrollView.moveValue.y < 0)
            {
                // Mirror case: the bottom item is recycled once its upper border is more than 20
                // units below the panel bottom, taking data index minus pool size.
                if (_borderList[_bottomIndex].borderTop < _panelBottom - 20)
                {

                    int dataIndex = _borderList[_bottomIndex].transform.GetComponent<Test_Product>().index;

                    Debug.Log("name: " + name + "  " + dataIndex + "  prod.index: " + _borderList[_bottomIndex].transform.GetComponent<Test_Product>().index);




                    // For example, 6 items with the bottom showing data 4 gives 4 - 6 < 0, so the
                    // start of the data is reached and the list is clamped.
                    if (dataIndex - _borderList.Count < 0)
                    {
                        _ScrollView.restrictWithinPanel = true;
                        _ScrollView.InvalidateBounds();
                        return;
                    }

                    _UpdateItemInfo(_borderList[_bottomIndex].transform, dataIndex - _borderList.Count);
                    _borderList[_bottomIndex].SetPos_FormBottom(_borderList[_topIndex].borderTop, 70);

                    _topIndex = _bottomIndex;
                    _bottomIndex--;
                    if (_bottomIndex < 0)
                    {
                        _bottomIndex = _borderList.Count - 1;
                    }
                }
            }

        }

        // Restriction is only left on when a horizontal item fell outside the minIndex..maxIndex
        // range; the vertical branch always reaches this with it off.
        _ScrollView.restrictWithinPanel = !updateScrollView;
        _ScrollView.InvalidateBounds();



    }

    /// <summary>
    /// Both helpers pass the callback only indices in [0, _DataCount) and silently drop any others.
    /// </summary>
    void UpdateItem(Transform item, int realIndex, int num)
    {
        if (realIndex < 0) { return; }
        if (realIndex >= _DataCount) { return; }
        _PictureListDel(item, realIndex);
    }
    void _UpdateItemInfo(Transform item, int realIndex)
    {
        if (realIndex < 0) { return; }
        if (realIndex >= _DataCount) { return; }
        _PictureListDel(item, realIndex);
    }


    void _ForeUpdateItem() //强制刷新一遍
    {
        for (int i = 0; i < _AllItem; i++)
        {

        }
    }

    /// <summary>
    /// Overload without a click handler that always refills the items. Setup and listItemInfo only
    /// take effect on the first call of either overload. For example, 20 rows of 333 give a list
    /// length of 6660, and a panel 1000 high leaves 5660 to scroll.
    /// </summary>
    public void SetItemInfo(int listLength, Action<Transform, int> itemInfo, Action<GameObject> listItemInfo)
    {
        _DataCount = listLength;
        _AllLine = listLength;
        _PictureListDel = itemInfo;

        if (_isStart)
        {
            _MyStart(listItemInfo);
            _isStart = false;
        }

        _isRunInStart = false;
        StartCoroutine(IESetItemInfo());





        if (_myScrollBar == null) { return; }


        _listLenght = _AllLine * _ItemSize;
        _exceedPanelDis = _listLenght - PanelRange;
        _myScrollBar.ScrollBarSize(PanelRange, _listLenght);
    }

    /// <summary>
    /// When noRunInStart is true, the coroutine still resets the scroll position but keeps the item
    /// positions, ring indices and contents.
    /// </summary>
    public override void SetItemInfo(int listLength, Action<Transform, int> itemInfo, UIEventListener.VoidDelegate clickEvent, Action<GameObject> listItemInfo = null, bool noRunInStart = false)
    {
        _DataCount = listLength;
        _AllLine = listLength;
        _PictureListDel = itemInfo;

        if (_isStart)
        {
            _MyStart(listItemInfo, clickEvent);
            _isStart = false;
        }

        _isRunInStart = noRunInStart;
        StartCoroutine(IESetItemInfo());
        if (_myScrollBar == null) { return; }

        _listLenght = _AllLine * _ItemSize;
        _exceedPanelDis = _listLenght - PanelRange;
        _myScrollBar.ScrollBarSize(PanelRange, _listLenght);
    }

    /// <summary>
    /// After resetting the view, it restores start positions and the ring, then waits 0.2 s before
    /// filling. If data is shorter than the pool, only the first _DataCount items are shown;
    /// otherwise each item i gets data index i.
    /// </summary>
    IEnumerator IESetItemInfo()
    {
        _ScrollView.ResetPosition();
        Panel.clipOffset = Vector2.zero;//裁剪区域回正
        PanelTrans.localPosition = Vector3.zero;//列表退回正常位置
        _ScrollView.moveValue = Vector3.zero;//清除Bounds记录的值

        if (!_isRunInStart)
        {
            for (int i = 0; i < _mChildren.Count && i < _startPosList.Count; i++)
            {
                _mChildren[i].localPosition = _startPosList[i];
            }
            _topIndex = 0;
            _bottomIndex = _borderList.Count - 1;
            yield return new WaitForSeconds(0.2f);
            if (_DataCount < _AllItem)
            {
                for (int i = 0; i < _AllItem; i++)
                {
                    if (i < _DataCount)
                    {
                        _mChildren[i].gameObject.SetActive(true);
                        _PictureListDel(_mChildren[i], i);
                    }
                    else
                    {
                        _mChildren[i].gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                for (int i = 0; i < _AllItem; i++)
                {
                    _PictureListDel(_mChildren[i], i);
                    _mChildren[i].gameObject.SetActive(true);
                }
            }
            StopCoroutine("IESetItemInfo");
        }
        else
        {
            StopCoroutine("IESetItemInfo");
        }
    }


    /// <summary>
    /// Bound to onStoppedMoving in StartInit.
    /// </summary>
    private void _ToStopMove()
    {
        _mIsMove = false;
        if (falloffAction != null) { falloffAction(); }
    }

    private void _SetMoveValue()
    {
        float axisMove = _Horizontal ? _ScrollView.moveValue.x : _ScrollView.moveValue.y;
        // && binds tighter than ||, so a pending list reset alone counts as stopped; it also
        // clears the reset flag and raises falloffAction.
        if (axisMove <= 10 && axisMove >= -10 || _isRestList)
        {
            _isRestList = false;
            if (falloffAction != null) { falloffAction(); }
            _mIsMove = false;
        }
        else
        {
            _mIsMove = true;
        }
    }
}
