/*
 * Navigation buttons sharing one static _last: clicking a button resets the previous one,
 * highlights itself and then runs the optional clickEvent. ClickUI can be called alone to move the
 * highlight without running the event.
 */
using System;
using UnityEngine;

/// <summary>
/// 页面的导航切换按钮（调用本给定界面）
/// </summary>
public class ViewExchangeBtn : MonoBehaviour {

    public Action clickEvent;

    [SerializeField] private UISprite _icon;
    [SerializeField] private UILabel _text;

    [SerializeField] private string _defaultIcon;
    [SerializeField] private string _selectIcon;

    [SerializeField] private bool _changeIconColor;
    [SerializeField] private bool _changeIconSp;

    private static ViewExchangeBtn _last;

    /// <summary>
    /// Destroying any button clears _last, so the next click has no previous button to reset.
    /// </summary>
    private void OnDestroy() {
        _last = null;
    }

    void OnClick() {
        _Click();
    }

    public void Click() {
        _Click();
    }

    void _Click() {
        ClickUI();
        if (null != clickEvent) {
            clickEvent();
        }
    }

    public void ClickUI() {
        if (null != _last) {
            _last._Rest();
        }

        _Select();

        _last = this;
    }


    void _Select() {
        _Set(UIManager.Select, _selectIcon);
    }

    void _Rest() {
        _Set(UIManager.Color47, _defaultIcon);
    }

    void _Set(Color32 c, string n) {
        _text.color = c;
        if (_changeIconColor && null != _icon) {
            _icon.color = c;
        }
        // The sprite changes only when that option is on and a name is given; an empty name keeps
        // the current sprite.
        if (_changeIconSp && !string.IsNullOrEmpty(n)) {
            _icon.spriteName = n;
        }
    }
}
