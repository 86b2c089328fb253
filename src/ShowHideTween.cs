using UnityEngine;
using System;

/// <summary>
/// 展示隐藏
/// </summary>
public class ShowHideTween : MonoBehaviour
{
    [SerializeField]
    TweenPosition _tweenPos;
    [SerializeField]
    TweenScale _tweenS;
    [SerializeField]
    TweenAlpha _tweenA;
    [SerializeField]
    GameObject _root;
    [SerializeField]
    TweenAlpha _fgTween;
    bool _isShow;
    Action _hideCallback;

    public GameObject root
    {
        get { return _root; }
    }

    /// <summary>
    /// Only one tween closes the root, in this order of preference: alpha, then scale, then position.
    /// </summary>
    void Start()
    {
        if (_tweenA != null)
        {
            EventDelegate.Add(_tweenA.onFinished, _Close);
        }
        else if (_tweenS != null)
        {
            EventDelegate.Add(_tweenS.onFinished, _Close);
        }
        else if (_tweenPos != null)
        {
            EventDelegate.Add(_tweenPos.onFinished, _Close);
        }
    }

    public void Show()
    {
        if (_isShow)
        {
            return;
        }
        if (_root != null)
        {
            _root.SetActive(true);
        }
        _isShow = true;
        _TweenPlay();
    }

    /// <summary>
    /// The callback runs when the hide tween has finished.
    /// </summary>
    public void Hide(Action callback = null)
    {
        if (!_isShow)
        {
            return;
        }
        _isShow = false;
        _hideCallback = callback;
        _TweenPlay();
    }

    void _TweenPlay()
    {
        if (null != _tweenPos)
        {
            _tweenPos.Play(_isShow);
        }
        if (null != _tweenS)
        {
            _tweenS.Play(_isShow);
        }
        if (_tweenA != null)
        {
            _tweenA.Play(_isShow);
        }
        if (_fgTween != null)
        {
            _fgTween.Play(_isShow);
        }
    }

    void _Close()
    {
        if (_isShow)
        {
            return;
        }
        if (_root != null)
        {
            _root.SetActive(false);
        }
        if (null != _hideCallback)
        {
            Action a = _hideCallback;
            _hideCallback = null;
            a();
        }
    }
}
