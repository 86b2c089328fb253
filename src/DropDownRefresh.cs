/*
 * Pull-to-refresh for a scroll view. When the content is dragged at least _refreshValue below its
 * resting height, it blocks dragging, shows a popup box and passes _RefreshFinish to
 * refreshFinish. The caller calls that back, optionally with an action; after 0.5 s the action
 * runs and the spring returns the view to its start. If the caller never answers, a timer of
 * _waitTime seconds restores the view instead. _isLastRefresh blocks a new refresh until that
 * timer fires.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 下拉刷新
/// </summary>
public class DropDownRefresh : MonoBehaviour
{
    /// <summary>
    /// Receives the finish callback; the caller invokes it, optionally passing an action to run
    /// before the view springs back.
    /// </summary>
    public Action<Action<Action>> refreshFinish;

    [SerializeField]
    private UIScrollView _scroll;

    //缓存
    private Transform _mScrollTrans;

    private SpringPanel _mSpanel;

    //当前是否正在刷新
    private bool _isRefresh;

    //是否为最后一次刷新，最后一次刷新成功前不可再次刷新
    private bool _isLastRefresh;

    [SerializeField]
    private float _refreshValue = 180;

    private Vector3 _startPos = Vector3.zero;

    /// <summary>
    /// Set on each drag start and cleared when a refresh begins, so one drag triggers at most one
    /// refresh.
    /// </summary>
    private bool _dragStart = true;

    public bool isFinish { get; private set; }

    private bool _isShowPopup = true;

    private Transform _scrollTrans
    {
        get
        {
            if (null == _mScrollTrans)
            {
                _mScrollTrans = _scroll.transform;
            }
            return _mScrollTrans;
        }
    }

    private SpringPanel _spanel
    {
        get
        {
            if (_mSpanel == null)
            {
                _mSpanel = _scrollTrans.GetComponent<SpringPanel>();
                if (_mSpanel == null)
                {
                    // Added on demand when the scroll object has none.
                    _mSpanel = _scrollTrans.gameObject.AddComponent<SpringPanel>();
                }
            }
            return _mSpanel;
        }
    }

    /// <summary>
    /// Used as the threshold until _InvokeGetValue replaces it.
    /// </summary>
    private float _refreshCriticalValue = -100;

    void Start()
    {
        // refreshFinish must be assigned before Start, otherwise no handlers are registered at
        // all.
        if (refreshFinish == null)
        {
            return;
        }
        _scroll.panel.onClipMove += _OnRefresh;
        _scroll.onDragStarted += delegate
        {
            _dragStart = true;
        };
        _scroll.onDragFinished += _OnDragFinish;
        // The resting position is sampled one second after Start; example: start y 0 and
        // _refreshValue 180 give a threshold of -180.
        Invoke("_InvokeGetValue", 1.0f);
    }

    private void _InvokeGetValue()
    {
        _startPos = _scrollTrans.localPosition;
        _refreshCriticalValue = _startPos.y - _refreshValue;
    }

    private void _OnRefresh(UIPanel p)
    {
        var y = _scrollTrans.localPosition.y;
        // A lower y means the content is pulled further down; clip moves fire repeatedly, so the
        // guards below prevent duplicate refreshes.
        if (y <= _refreshCriticalValue)
        {
            if (!_dragStart)
            {
                return;
            }
            if (_isRefresh)
            {
                return;
            }
            // While waiting on the previous refresh, a pull only disables dragging and springs the
            // view back after 0.5 s, without refreshing.
            if (_isLastRefresh)
            {
                if (_isShowPopup)
                {
                    _isShowPopup = false;
                    Debug.Log("禁止拖动");
                    UIDragScrollView.disable = true;
                    StartCoroutine(_RestScrollPos(delegate
                    {
                        UIDragScrollView.disable = false;
                        _isShowPopup = true;
                    }));
                }
                return;
            }
            PopupManager.ShowBox();
            _isRefresh = true;
            _dragStart = false;
            UIDragScrollView.disable = true;
            isFinish = false;
            if (refreshFinish != null)
            {
                //刷新回调(finish)
                refreshFinish(_RefreshFinish);
            }
            else
            {
                Debug.Log("刷新事件为空");
                isFinish = true;
                _Timer();
                PopupManager.CloseBox();
            }
            // A new refresh stays blocked until the timer fires, even when the caller answers at
            // once.
            _isLastRefresh = true;
            //响应回调时间
            Invoke("_Timer", _waitTime);
        }
    }

    private void _RefreshFinish(Action finish)
    {
        // Marks success so the pending timer only lifts the refresh block.
        isFinish = true;
        StartCoroutine(_RestScrollPos(finish));
    }

    private IEnumerator _RestScrollPos(Action finish)
    {
        yield return new WaitForSeconds(0.5f);
        if (finish != null)
        {
            finish();
        }
        UIDragScrollView.disable = false;
        _spanel.target = _startPos;
        _spanel.enabled = true;
        _scroll.restrictWithinPanel = true;
        _isRefresh = false;
        PopupManager.CloseBox();
    }


    private float _waitTime = 20; //等待超时时间

    private void _Timer()
    {
        _isLastRefresh = false;
        // After a timely finish, only the block is lifted and the wait time is left unchanged.
        if (isFinish)
        {
            return;
        }
        isFinish = true;

        UIDragScrollView.disable = false;
        _spanel.target = _startPos;
        _spanel.enabled = true;
        _scroll.restrictWithinPanel = true;
        _isRefresh = false;
        PopupManager.CloseBox();
        //超时未响应时延长等待时间，最多120
        _waitTime += 10;
        if (_waitTime >= 120)
        {
            _waitTime = 120;
        }
    }

    private void _Rest()
    {
        Debug.Log(!_spanel.enabled + "  " + (_scrollTrans.localPosition.y < _startPos.y));
        // Reschedules itself every second while the view sits below its start.
        if (_scrollTrans.localPosition.y < _startPos.y)
        {
            Invoke("_Rest", 1.0f);
        }
    }

    private void _OnDragFinish()
    {
        var y = _scrollTrans.localPosition.y;
        // A release between the start and the threshold springs back without refreshing; pulls
        // past the threshold are handled in _OnRefresh.
        if (y < _startPos.y && y > _refreshCriticalValue)
        {
            UIDragScrollView.disable = false;
            _spanel.target = _startPos;
            _spanel.enabled = true;
            _scroll.restrictWithinPanel = true;
        }
    }
}
