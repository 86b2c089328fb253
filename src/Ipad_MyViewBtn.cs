/*
 * Menu entry button that highlights itself on click and runs an assigned clickEvent. The static
 * _last tracks the single highlighted entry across all buttons: a click resets the previous
 * entry's colors, selects this one and records it. Show and Hide toggle the GameObject only when
 * _isShow differs, and _showSelect switches off all color changes for an entry.
 */
using UnityEngine;
using System;

public class Ipad_MyViewBtn : MonoBehaviour
{

    [SerializeField]
    bool _showSelect = true;

    public Action clickEvent;

    /// <summary>
    /// Shared by all instances; cleared when any button is destroyed, not only the highlighted one.
    /// </summary>
    static Ipad_MyViewBtn _last;
    public static Ipad_MyViewBtn last { get { return _last; } }

    GameObject _mObj;
    GameObject _obj { get { if (null == _mObj) { _mObj = gameObject; } return _mObj; } }

    [SerializeField]
    UISprite _bg;
    [SerializeField]
    UISprite _arrow;
    [SerializeField]
    UILabel _text;

    /// <summary>
    /// Starts false, so Hide does nothing until Show has run once.
    /// </summary>
    bool _isShow;

    void OnDestroy()
    {
        if (null != _last)
        {
            _last = null;
        }
    }

    void OnClick()
    {
        _Click();
    }

    public void Click()
    {
        _Click();
    }

    /// <summary>
    /// Same highlight swap as a click, but clickEvent is not run.
    /// </summary>
    public void ClickUI()
    {
        if (null != _last)
        {
            _last._Rest();
        }

        _Select();
        _last = this;
    }

    void _Click()
    {
        if (null != _last)
        {
            _last._Rest();
        }

        _Select();
        _last = this;

        if (null != clickEvent)
        {
            clickEvent();
        }
        else
        {
            Debug.Log("Event is null");
        }
    }

    /// <summary>
    /// Unlike _Click, the previously highlighted entry is not reset first.
    /// </summary>
    public void ClickSelf()
    {
        Debug.Log("点击自身");
        _Select();
        _last = this;

        if (null != clickEvent)
        {
            clickEvent();
        }
    }

    public void Select()
    {
        _Select();
        _last = this;
    }

    void _Select()
    {
        if (!_showSelect)
        {
            return;
        }

        _bg.color = UIManager.Select;
        _arrow.color = Color.white;
        _text.color = Color.white;
    }

    public static void RestLast()
    {
        if (null != _last)
        {
            _last._Rest();
            _last = null;
        }
    }
    void _Rest()
    {
        if (!_showSelect)
        {
            return;
        }

        _bg.color = Color.white;
        // Unselected look: white background, gray arrow and the shared dark text color.
        _arrow.color = new Color32(160, 160, 160, 255);
        _text.color = UIManager.Color47;
    }

    public void Show()
    {
        if (_isShow)
        {
            return;
        }

        _obj.SetActive(true);
        _isShow = true;
    }
    public void Hide()
    {
        if (!_isShow)
        {
            return;
        }

        _isShow = false;
        _obj.SetActive(false);
    }
}
