/*
 * Recycles a fixed pool of child items so they can show a longer data list in a scroll view. As
 * the panel clips, any child that drifts more than half the pool's span from the panel centre
 * moves to the opposite end and is refilled for the data index that its new position maps to.
 * SetItemInfo is the entry point. Its first call collects the children and hooks the clip-move and
 * stop events, and every call resets the list to the top and, unless told not to, fills the items
 * after a short delay. The pool size, data count and item size together decide where wrapping
 * stops, and an assigned scroll bar is sized and moved from the same numbers.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using UnityEngine.Serialization;
using System;

[SerializeField]
public class SingleListView : WrapContent
{
    /// <summary>
    /// listView停止回调
    /// </summary>
    public System.Action stopAction;

    /// <summary>
    /// listView衰弱结束回调
    /// </summary>
    public System.Action falloffAction;

    /// <summary>
    /// 子物体移动事件
    /// </summary>
    public System.Action<Transform,float> childMove;


    /// <summary>
    /// 是否水平滑动
    /// </summary>
    [SerializeField]
    private bool _Horizontal;

    /// <summary>
    /// 每个预制体大小
    /// </summary>
    [SerializeField]
    private int _ItemSize = 333;

    /// <summary>
    /// Applied to the scroll view's dampenStrength during first initialisation.
    /// </summary>
    [SerializeField]
    private float _dragStrength = 2f;


    /// <summary>
    /// Optional. When set, RestListTrans springs the panel back to the origin and lays the items
    /// out again only after the spring finishes.
    /// </summary>
    [SerializeField]
    private SpringPanel _springPanel;

    /// <summary>
    /// Optional. It is sized in SetItemInfo and moved on every vertical wrap pass.
    /// </summary>
    [SerializeField]
    private MyScrollBar _myScrollBar;

    /// <summary>
    /// Pool size, counted once at initialisation. Wrapping spans _AllItem * _ItemSize units.
    /// </summary>
    private int _AllItem;
    /// <summary>
    /// Number of data lines for wrapping. SetItemInfo always sets it and _DataCount to the same
    /// list length.
    /// </summary>
    private int _AllLine;
    private int _DataCount;

    /// <summary>
    /// Optional index window for wrapping. While minIndex equals maxIndex, no window applies.
    /// </summary>
    private int minIndex;
    private int maxIndex;

    //是否运行默认的开始函数
    private bool _isRunInStart;


    /// <summary>
    /// True until the first SetItemInfo call has run initialisation.
    /// </summary>
    private bool _isStart = true;

    private void OnDestroy()
    {
        StopCoroutine("IESetItemInfo");
    }

    /// <summary>
    /// Runs setup, then subscribes WrapContent to the panel's clip moves, so each clip move wraps
    /// items and updates the moving flag. The add is skipped when the delegate already equals
    /// exactly this handler.
    /// </summary>
    private void _MyStart(Action<GameObject> startOnce, UIEventListener.VoidDelegate clickEvent = null)
    {
        StartInit(startOnce, clickEvent);
        if (Panel.onClipMove != WrapContent)
        {
            Panel.onClipMove += WrapContent;
        }
    }

    /// <summary>
    /// Returns at once when _Trans is already set. Otherwise it caches the panel, applies the drag
    /// strength, hooks the stop event and rebuilds _mChildren from the children in hierarchy order,
    /// handing each child's GameObject to startOnce.
    /// </summary>
    private void StartInit(Action<GameObject> startOnce, UIEventListener.VoidDelegate clickEvent)
    {
        if (null != _Trans)
        {
            return;
        }

        _Trans = transform;

        // Pool size is fixed here, so only children present at this point take part in wrapping.
        _AllItem = _Trans.childCount;

        Panel = _ScrollView.panel;
        _ScrollView.dampenStrength = _dragStrength;
        if (_ScrollView.onStoppedMoving != _ToStopMove)
        {
            _ScrollView.onStoppedMoving += _ToStopMove;
        }
        _mChildren.Clear();
        if (_mChildren.Count < 1)
        {
            for (int i = 0; i < _AllItem; ++i)
            {
                Transform t = _Trans.GetChild(i);
                _mChildren.Add(t);
                if (null != startOnce)
                {
                    startOnce(t.gameObject);
                }
            }
        }

    }

    /// <summary>
    /// With a spring panel, springs back to the origin and re-lays the items when it finishes.
    /// Without one, re-lays them at once.
    /// </summary>
    public override void RestListTrans()
    {
        base.RestListTrans();
        if (null != _springPanel)
        {
            if (_springPanel.onFinished != _RestItemsPos)
            {
                _springPanel.onFinished += _RestItemsPos;
            }
            _springPanel.target = Vector3.zero;
            _springPanel.enabled = true;
        }
        else
        {
            _RestItemsPos();
        }
    }

    public override void RestItemPos()
    {
        _RestItemsPos();
    }

    /// <summary>
    /// Setting _isRestList makes the next _SetMoveValue report the list as stopped. Without a grid,
    /// child i goes to i * _ItemSize along x, or to -i * _ItemSize along y. With size 333, the
    /// third child sits at y = -666.
    /// </summary>
    private void _RestItemsPos()
    {
        _isRestList = true;
        if (null != _grid)
        {
            _grid.Reposition();
        }
        else
        {
            if (_Horizontal)
            {
                for (int i = 0; i < _AllItem; ++i)
                {
                    _mChildren[i].localPosition = new Vector3(i * _ItemSize, 0, 0);
                }
            }
            else
            {
                for (int i = 0; i < _AllItem; ++i)
                {
                    _mChildren[i].localPosition = new Vector3(0, -i * _ItemSize, 0);
                }
            }
        }

    }

    /// <summary>
    /// Clip-move handler. It wraps the children first, then derives the moving flag from the scroll
    /// view's move value.
    /// </summary>
    public virtual void WrapContent(UIPanel panel)
    {
        WrapContent();
        _SetMoveValue();
    }

    public virtual void WrapContent()
    {
        // When the data fits in the pool, nothing wraps. IESetItemInfo hides the spare children
        // instead.
        if (_DataCount < _AllItem)
        {
            return;
        }

        // Half the pool's span. With 5 children of size 333, extents is 832.5, and a child farther
        // than that from the centre jumps by distanceNum = 1665, the whole span.
        float extents = _ItemSize * _AllItem * .5f;
        //以panel为中心的4个角的坐标
        Vector3[] corners = Panel.worldCorners;
        for (int j = 0; j < 4; ++j)
        {
            Vector3 v = corners[j];
            // Converts the corners into this transform's local space so they compare directly with
            // each child's localPosition.
            v = _Trans.InverseTransformPoint(v);
            corners[j] = v;
        }

        // The midpoint of opposite corners 0 and 2 is the panel centre.
        Vector3 center = Vector3.Lerp(corners[0], corners[2], .5f);

        bool allWithinRange = true;

        float distanceNum = extents * 2;


        if (_Horizontal)
        {
            for (int i = 0; i < _AllItem; ++i)
            {
                Transform t = _mChildren[i];
                //t是WrapContent的子Shape
                float distance = t.localPosition.x - center.x;
                // The child has fallen past the left side of the span, so it moves to the right
                // end.
                if (distance < -extents)
                {
                    Vector3 pos = t.localPosition;
                    pos.x += distanceNum;
                    //WrapContent中心到t的距离
                    distance = pos.x - center.x;
                    // Maps local x to a data index. For example, x = 1665 with size 333 gives 5.
                    int realIndex = Mathf.RoundToInt(pos.x / _ItemSize);
                    if (minIndex == maxIndex || (minIndex <= realIndex && realIndex <= maxIndex))
                    {
                        // Past the last line, the child stays put, the scroll view is restricted
                        // to the panel, and the rest of the pass, including InvalidateBounds, is
                        // skipped. With 5 lines, index 5 gives 5 + 1 > 5.
                        if (realIndex + 1 > _AllLine)
                        {
                            _ScrollView.restrictWithinPanel = true;

                            return;
                        }
                        t.localPosition = pos;
                        UpdateItem(t, realIndex, i);
                    }
                    else
                    {
                        allWithinRange = false;

                    }
                }
                else if (distance > extents)
                {
                    // The child has passed the right side of the span, so it moves back to the
                    // left end. A negative index means the list start has been reached.
                    Vector3 pos = t.localPosition;
                    pos.x -= distanceNum;
                    distance = pos.x - center.x;

                    int realIndex = Mathf.RoundToInt(pos.x / _ItemSize);
                    if (minIndex == maxIndex || (minIndex <= realIndex && realIndex <= maxIndex))
                    {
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
                        allWithinRange = false;
                    }

                }

            }
        }
        else
        {
            // Vertical lists drive the scroll bar from the panel's y and the overflow computed in
            // SetItemInfo.
            if (_myScrollBar != null)
            {
                _myScrollBar.ScrollBarPos(PanelTrans.localPosition.y, _exceedPanelDis);
            }

            for (int i = 0; i < _AllItem; ++i)
            {
                Transform t = _mChildren[i];

                float distance = t.localPosition.y - center.y;

                // childMove receives each child's offset from the centre before any wrap, so
                // listeners see every child's position on each clip move.
                if (childMove != null)
                {
                    childMove(t, distance);
                }

                // The child is below the span, so it moves to the top.
                if (distance < -extents)
                {
                    Vector3 pos = t.localPosition;
                    pos.y += distanceNum;

                    distance = pos.y - center.y;

                    // Items lie at negative y, so -realIndex is the data index. For example, y =
                    // -666 with size 333 gives -2, which is data item 2.
                    int realIndex = Mathf.RoundToInt(pos.y / _ItemSize);
                    if (minIndex == maxIndex || (minIndex <= realIndex && realIndex <= maxIndex))
                    {

                        // A positive index lies above the first item. Every child's offset is
                        // reported once more, then wrapping stops as it does at the list ends.
                        if (realIndex > 0)
                        {
                            for (int j = 0; j < _AllItem; j++)
                            {
                                Transform tf = _mChildren[j];

                                float distan = tf.localPosition.y - center.y;

                                if (childMove != null)
                                {
                                    childMove(tf, distan);
                                }
                            }
                            _ScrollView.restrictWithinPanel = true;
                            return;
                        }

                        t.localPosition = pos;
                        UpdateItem(t, -realIndex, i);
                    }
                    else
                    {
                        allWithinRange = false;
                    }
                }
                else if (distance > extents)
                {
                    // The child is above the span and moves to the bottom. Its new offset is
                    // reported before the index check.
                    Vector3 pos = t.localPosition;
                    pos.y -= distanceNum;
                    distance = pos.y - center.y;
                    if (childMove != null)
                    {
                        childMove(t, distance);
                    }

                    int realIndex = Mathf.RoundToInt(pos.y / _ItemSize);
                    if (minIndex == maxIndex || (minIndex <= realIndex && realIndex <= maxIndex))
                    {

                        // Beyond the last line. With 10 lines and size 333, y = -3330 gives
                        // realIndex -10, and 10 + 1 > 10 stops wrapping.
                        if (-realIndex + 1 > _AllLine)
                        {

                            for (int j = 0; j < _AllItem; j++)
                            {
                                Transform tf = _mChildren[j];

                                float distan = tf.localPosition.y - center.y;

                                if (childMove != null)
                                {
                                    childMove(tf, distan);
                                }
                            }

                            _ScrollView.restrictWithinPanel = true;
                            return;
                        }
                        t.localPosition = pos;
                        UpdateItem(t, -realIndex, i);
                    }
                    else
                    {
                        allWithinRange = false;
                    }
                }

            }
        }

        // Restriction stays on only when some child fell outside the minIndex..maxIndex window. A
        // full pass that reaches this point with no such child clears it.
        _ScrollView.restrictWithinPanel = !allWithinRange;
        //刷新数据
        _ScrollView.InvalidateBounds();

    }


    /// <summary>
    /// 更新Item信息
    /// </summary>
    /// <param name="item"></param>
    /// <param name="realIndex"></param>
    private void UpdateItem(Transform item, int realIndex, int num)
    {
        //获取数据
        if (realIndex < 0)
        {
            return;
        }
        if (realIndex >= _DataCount)
        {
            return;
        }

        // Indices outside 0.._DataCount-1 are rejected above, so _PictureListDel only receives
        // valid data indices from wraps.
        _PictureListDel(item, realIndex);
    }

    /// <summary>
    /// 前期设置item
    /// </summary>
    private void _ForeUpdateItem()
    {
        for (int i = 0; i < _AllItem; ++i)
        {
        }
    }

    /// <summary>
    /// Item资源信息
    /// </summary>
    /// <param name="listLength">Item图片数量</param>
    /// <param name="itemInfo">Item资源</param>
    public void SetItemInfo(int listLength, Action<Transform, int> itemInfo, Action<GameObject> listItemInfo)
    {
        // Both counts take the same length, and each call resets the list to the top through
        // IESetItemInfo.
        _DataCount = listLength;
        _AllLine = listLength;
        _PictureListDel = itemInfo;

        if (_isStart)
        {
            _MyStart(listItemInfo);
            _isStart = false;
        }
        // This overload always fills the items after the delay.
        _isRunInStart = false;
        StartCoroutine(IESetItemInfo());


        if (null == _myScrollBar)
        {
            return;
        }
        // Scroll length is data count times item size, so 20 items of 333 give 6660.
        // _exceedPanelDis is how far that length exceeds PanelRange.
        _listLenght = _AllLine * _ItemSize;
        _exceedPanelDis = _listLenght - PanelRange;
        _myScrollBar.ScrollBarSize(PanelRange, _listLenght);
    }

    /// <summary>
    /// Item资源信息
    /// </summary>
    /// <param name="listLength">Item图片数量</param>
    /// <param name="itemInfo">Item资源</param>
    public override void SetItemInfo(int listLength, Action<Transform, int> itemInfo, UIEventListener.VoidDelegate clickEvent,
        Action<GameObject> listItemInfo = null,bool noRunInStart = false)
    {
        // Same flow as the other overload, except that noRunInStart set to true skips the delayed
        // fill, leaving the caller to fill the items.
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

        if (null == _myScrollBar)
        {
            return;
        }
        _listLenght = _AllLine * _ItemSize;
        _exceedPanelDis = _listLenght - PanelRange;
        _myScrollBar.ScrollBarSize(PanelRange, _listLenght);
    }

    /// <summary>
    /// Resets item positions, the scroll view, clip offset, panel position and move value so the
    /// list starts at the origin.
    /// </summary>
    private IEnumerator IESetItemInfo()
    {
        _RestItemsPos();
        _ScrollView.ResetPosition();
        Panel.clipOffset = Vector2.zero;
        PanelTrans.localPosition = Vector3.zero;
        _ScrollView.moveValue = Vector3.zero;


        if (!_isRunInStart)
        {
            // After 0.2 s the pool is filled. When the data is shorter than the pool, children
            // 0.._DataCount-1 are shown and filled and the rest are hidden, so 3 items in a pool
            // of 5 hide children 3 and 4.
            yield return new WaitForSeconds(0.2f);
            if (_DataCount < _AllItem)
            {
                for (int i = 0; i < _AllItem; ++i)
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
                // Otherwise child i shows data item i, and later items arrive through wrapping.
                for (int i = 0; i < _AllItem; ++i)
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
    /// Scroll view stop handler. It clears the moving flag and fires falloffAction.
    /// </summary>
    private void _ToStopMove()
    {
        _mIsMove = false;
        if (null != falloffAction)
        {
            falloffAction();
        }
    }

    /// <summary>
    /// A move along the scroll axis of at most 10 units per clip move, or a pending reset, counts as
    /// stopped and fires falloffAction.
    /// </summary>
    private void _SetMoveValue()
    {
        float axisMove = _Horizontal ? _ScrollView.moveValue.x : _ScrollView.moveValue.y;
        if ((axisMove <= 10 && axisMove >= -10) || _isRestList)
        {
            // The reset flag counts only once, so the clip move right after a reset reports
            // stopped even if the list is still moving fast.
            _isRestList = false;
            if (null != falloffAction)
            {
                falloffAction();
            }
            _mIsMove = false;
        }
        else
        {
            _mIsMove = true;

        }
    }








}
