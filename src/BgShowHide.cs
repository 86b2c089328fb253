/*
 * Tells a single tap from a double tap on its own object and fades a background in or out with a
 * TweenAlpha. Each click starts a half-second wait. A double click arriving during that wait sets
 * a flag that suppresses clickEvent. Show and Hide track _isShow, so a repeated call does nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BgShowHide : MonoBehaviour
{
    public Action clickEvent;

    [SerializeField]
    private TweenAlpha _tween;

    private GameObject _obj;

    private UIWidget _mBg;

    public GameObject obj
    {
        get
        {
            // Cached on first access.
            if (null == _obj)
            {
                _obj = gameObject;
            }
            return _obj;
        }
    }

    private UIWidget _bg
    {
        get
        {
            if (null == _mBg)
            {
                // The widget is taken from the tween's object, so _tween must be assigned.
                _mBg = _tween.transform.GetComponent<UIWidget>();
            }
            return _mBg;
        }
    }

    public UIWidget bg
    {
        get
        {
            return _bg;
        }
    }

    private bool _isDoubPress;

    private bool _isShow;

    private void Start()
    {
        UIEventListener.Get(obj).onDoubleClick += delegate
        {
            _isDoubPress = true;
        };
        UIEventListener.Get(obj).onClick += delegate
        {
            // Every click clears the flag and starts its own wait, so a double click within 0.5 s
            // of the last click suppresses all pending callbacks.
            _isDoubPress = false;
            StartCoroutine(_SinglePress());
        };
    }

    private IEnumerator _SinglePress()
    {
        yield return new WaitForSeconds(0.5f);
        if (!_isDoubPress && clickEvent != null)
        {
            clickEvent();
        }
    }

    public void Show()
    {
        if (_isShow)
        {
            return;
        }
        obj.SetActive(true);
        _tween.Play(true);
        _isShow = true;
        // Anchors are recalculated after activation so the background matches the current layout.
        _bg.ResetAnchors();
    }

    public void Hide()
    {
        if (!_isShow)
        {
            return;
        }
        // Hide only plays the tween backwards; the object itself stays active.
        _tween.Play(false);
        _isShow = false;
    }

    private void _Close()
    {
        // Deactivates only if no Show has happened since the last Hide.
        if (!_isShow)
        {
            obj.SetActive(false);
        }
    }
}
