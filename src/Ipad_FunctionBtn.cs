/*
 * A toggle button that shows it is selected only by its label colour. The last selected button is
 * kept in one static field shared by all instances. A click resets that previous button and fires
 * its restEvent before selecting this one, while clicking the selected button again just deselects
 * it. Select, Rest and RestUI change the state from code, and the UI variants raise no events.
 */
using System;
using UnityEngine;

public class Ipad_FunctionBtn : MonoBehaviour {

    public Action clickEvent;
    public Action restEvent;

    [SerializeField]
    private UILabel _name;

    private static Ipad_FunctionBtn  _last;

    private bool _isSelect = false;

    public static Ipad_FunctionBtn last {
        get
        {
            return _last;
        }
    }

    private void OnClick()
    {
        _Click();
    }

    public void Click()
    {
        _Click();
    }

    /// <summary>
    /// With A selected, clicking B resets A, calls A.restEvent, then selects B and calls
    /// B.clickEvent. Clicking A again instead resets it, calls restEvent, clears the shared slot
    /// and returns without reselecting.
    /// </summary>
    private void _Click()
    {
        if (_last!=null)
        {
            _last._Rest();
            if(_last.restEvent!=null)
            {
                _last.restEvent();
            }
            if (_last == this)
            {
                _last = null;
                return;
            }
        }
        _Select();
        if(clickEvent!=null)
        {
            clickEvent();
        }
        _last = this;
    }

    /// <summary>
    /// Unlike a click, this does not reset the button held in the shared slot; it only overwrites
    /// the slot and raises clickEvent.
    /// </summary>
    public void Select()
    {
        if (_isSelect)
        {
            return; 
        }
        _Select();
        _last = this;
        if (clickEvent != null)
        {
            clickEvent();
        }
    }

    private void _Select()
    {
        if (_isSelect)
        {
            return;
        }
        _isSelect = true;
        _name.color = UIManager.Select;
    }

    public static void RestLast()
    {
        if (null!=_last)
        {
            _last.Rest();
        }
    }

    public void Rest()
    {
        if (!_isSelect)
        {
            return;
        }
        _Rest();
        _last = null;
        if(restEvent!=null)
        {
            restEvent();
        }
    }

    /// <summary>
    /// Clears the shared slot and resets only the colour, raising no restEvent.
    /// </summary>
    public static void RestLastUI()
    {
        if (null != _last)
        {
            _last.RestUI();
            _last = null;
        }
    }

    public void RestUI()
    {
        if (!_isSelect)
        {
            return;
        }
        _Rest();
        _last = null;
    }

    private void _Rest()
    {
        if (!_isSelect)
        {
            return;
        }
        _isSelect = false;
        _name.color = Color.white;
    }

    [ContextMenu("添加组建")]
    private void Editor_AddCompoment()
    {
        _name = transform.GetComponent<UILabel>();
    }
}
