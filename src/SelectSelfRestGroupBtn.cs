/*
 * Buttons sharing one static _last that act as a toggle group with at most one selected. Tapping
 * the selected button deselects it and calls its restEvent with true. Tapping another button
 * resets the previous one with false, then selects the new one and calls its selectEvent.
 */
using System;
using UnityEngine;

public class SelectSelfRestGroupBtn : MonoBehaviour {

    public Action selectEvent;
    public Action <bool> restEvent;

    [SerializeField] private UILabel _name;
    [SerializeField] private UISprite _icon;

    private static SelectSelfRestGroupBtn _last;

    private void OnDestroy() {
        if (_last == this) {
            _last = null;
        }
    }
    private void OnClick () {
        if (null != _last) {
            if (_last == this) {
                _Rest();
                if (null != restEvent) {
                    restEvent(true);
                }
                // Cleared after restEvent runs, so the callback still sees this button as _last.
                _last = null;
                return;
            } else {
                _last._Rest();
                if (null != _last.restEvent) {
                    _last.restEvent(false);
                }
            }
        }

        _Select();
        // _last is set before selectEvent runs, so the callback sees this button as selected.
        _last = this;
        if (null != selectEvent) {
            selectEvent();
        }
    }

    /// <summary>
    /// Resets the selected button from outside and passes isRestEvent to its callback; with nothing
    /// selected it does nothing.
    /// </summary>
    public static void Rest (bool isRestEvent = false) {
        if (null != _last) {
            _last._Rest();
            if (null != _last.restEvent) {
                _last.restEvent(isRestEvent);
            }
            _last = null;
        }
    }

    private void _Select () {
        _name.color = UIManager.Select;
        _icon.color = UIManager.Select;
    }

    private void _Rest () {
        _name.color = Color.white;
        _icon.color = Color.white;
    }
}
