/*
 * Quantity stepper for an NGUI input field. The add button, the reduce button and any edit of the
 * field each parse the current text, step or clamp it so it never drops below 1, and write it
 * back. Each path then resizes the field's background and collider to fit the label width. Start
 * wires the handlers. _OnInput is the only place numChange is raised.
 */
using System;
using UnityEngine;

public class AddReduce : MonoBehaviour
{

    /// <summary>
    /// Invoked by _OnInput with the clamped quantity after each field change. A null value means no
    /// listener is attached.
    /// </summary>
    public Action<int> numChange;

    [SerializeField]
    private UILabel _price;
    [SerializeField]
    private UIInput _inputNum;
    [SerializeField]
    private GameObject _add;
    [SerializeField]
    private GameObject _reduce;
    public int value
    {
        get
        {
            // Parses the field on every read. Unparsable text yields 1, but zero or negative
            // numbers are returned as they are, e.g. "-3" gives -3, since only the handlers clamp.
            int num = 1;
            bool isNum = int.TryParse(_inputNum.value, out num);
            if(!isNum)
            {
                num = 1;
            }
            return num;
        }
    }

    private void Start()
    {
        UIEventListener.Get(_add).onClick += _OnAdd; 
        UIEventListener.Get(_reduce).onClick += _OnReduce;
        EventDelegate.Add(_inputNum.onChange, _OnInput);
    }

    /// <summary>
    /// _price is optional and skipped when unassigned. num is written to the field without parsing.
    /// </summary>
    public void InfoSet(string price ,string num)
    {
        if( null != _price )
            _price.text = price;
        _inputNum.value = num;
    }

    UIWidget _mInputBg;
    /// <summary>
    /// Lazily cached first child widget of the input, used as its background. The input must have
    /// at least one child.
    /// </summary>
    UIWidget _inputBg
    {
        get
        {
            if (_mInputBg == null)
            {
                _mInputBg = _inputNum.transform.GetChild(0).GetComponent<UIWidget>();
            }
            return _mInputBg;
        }
    }

    UIWidget _mReduceBg;
    UIWidget _reduceBg
    {
        get
        {
            if( null == _mReduceBg )
            {
                _mReduceBg = _reduce.GetComponent<UIWidget>();
            }
            return _mReduceBg;
        }
    }
    BoxCollider _mInputBox;
    BoxCollider _inputBox
    {
        get
        {
            if( null == _mInputBox )
            {
                _mInputBox = _inputNum.transform.GetComponent<BoxCollider>();
            }
            return _mInputBox;
        }
    }

    private void _OnAdd(GameObject g)
    {
        int num = 1;
        // Copies the trimmed visible label text into the value before parsing, so the step starts
        // from what is displayed.
        _inputNum.value = _inputNum.label.text.Trim();
        bool isNum = int.TryParse(_inputNum.value, out num);
        if(isNum)
        {
            num++;
        }
        else
        {
            // Non-numeric text resets to 1 instead of being incremented.
            num = 1;
        }
        string text = num.ToString();
        _inputNum.value = text;

        _UpdateAnchor();
    }

    private void _OnReduce(GameObject g)
    {

        int num = 1;
        _inputNum.value = _inputNum.label.text.Trim();
        bool isNum = int.TryParse(_inputNum.value, out num);
        if (isNum)
        {
            num--;
        }
        else
        {
            num = 1;
        }
        // Floor at 1: "1" steps to 0 and is raised back to 1, and "abc" also ends at 1.
        if( num <= 1 )
        {
            num = 1;
        }
        string text = num.ToString();
        _inputNum.value = text;

        _UpdateAnchor();

    }


    /// <summary>
    /// 更新大小
    /// </summary>
    void _UpdateAnchor()
    {
        int lableWidth = _inputNum.label.width;
        // Background width is the label width plus 22, never below 68: a 30 px label gives 68, a
        // 60 px label gives 82.
        int value = lableWidth + 22;
        if( value <= 68 )
        {
            value = 68;
        }
        _inputBg.width = value;

        // The collider is resized after the background so it uses the new width. The reduce
        // button's anchors are then refreshed against the new layout.
        _UpdateBox();

        _reduceBg.ResetAnchors();
    }


    private void _UpdateBox()
    {
        // The collider is 24 wider than the background and 80 high, shifted left by half the label
        // width, e.g. a 40 px label centres it at x = -20.
        _inputBox.size = new Vector3(_inputBg.width + 24, 80, 0);
        _inputBox.center = new Vector3( - _inputNum.label.width * 0.5f , 0, 0);
    }

    private void _OnInput()
    {
        int num = 1;
        // Trimmed text that fails to parse or is at most 1 becomes 1: "0" and "" give 1, " 5 "
        // gives 5.
        bool isNum = int.TryParse(_inputNum.value.Trim(), out num);
        if( !isNum || num <= 1 )
        {
            num = 1;
        }

        string text = num.ToString();
        _inputNum.value = text;
        _UpdateAnchor();
        if(null != numChange)
        {
            numChange.Invoke(num);
        }
    }
}
