/*
 * Drives a quantity stepper around an NGUI input. The add and reduce buttons and typed text each
 * rewrite the input as a whole number. _UpdateAnchor then resizes the input background, recomputes
 * its box collider and re-anchors the reduce button so the layout follows the digits. Changes
 * reach _OnInput through the input's onChange event, which clamps the count and reports it through
 * numChange.
 */
using System;
using UnityEngine;

public class Ipad_AddReduce : MonoBehaviour
{
    [SerializeField]
    private UILabel _price;
    [SerializeField]
    private UIInput _inputNum;
    [SerializeField]
    private GameObject _add;
    [SerializeField]
    private GameObject _reduce;
    /// <summary>
    /// Set by the owning view and invoked only from _OnInput, with the count already clamped at
    /// zero.
    /// </summary>
    public Action<int> numChange = null;
    private UIWidget _mInputBg;
    private UIWidget _mReduceBg;
    private BoxCollider _mInputBox;
    void Start()
    {
        UIEventListener.Get(_add).onClick += _OnAdd;
        UIEventListener.Get(_reduce).onClick += _OnReduce;
        EventDelegate.Add(_inputNum.onChange, _OnInput);
    }
    public int value
    {
        get
        {
            // Unparsable text, including empty text, reads as 0; negative numbers are returned as
            // typed.
            int i = 0;
            bool isI = int.TryParse(_inputNum.value, out i);
            if (!isI)
            {
                i = 0;
            }
            return i;
        }
    }
    public void InfoSet(string price,string num)
    {
        _price.text = price;
        _inputNum.value = num;
    }

    private void _OnAdd(GameObject g)
    {
        int i = 0;
        // Starts the step from the displayed label text, trimmed, rather than from the stored
        // value.
        _inputNum.value = _inputNum.label.text.Trim();
        bool isI  = int.TryParse(_inputNum.value,out i);
        if (isI)
        {
            i++;
        }
        else
        {
            i = 0;
        }
        string str = i.ToString();
        _inputNum.value = str;
        _UpdateAnchor();
    }
    private void _OnReduce(GameObject g)
    {
        int i = 0;
        _inputNum.value = _inputNum.label.text.Trim();
        bool isI = int.TryParse(_inputNum.value, out i);
        if (isI)
        {
            i--;
        }
        else
        {
            i = 0;
        }
        // Clamps at zero: "0" steps to -1 and is set back to 0, and unparsable text also becomes
        // 0.
        if (i <= 0)
        {
            i = 0;
        }
        string str = i.ToString();
        _inputNum.value = str;
        _UpdateAnchor();
    }

    private UIWidget _inputBg
    {
        get {
            if (null == _mInputBg)
            {
                _mInputBg = _inputNum.transform.GetChild(0).GetComponent<UIWidget>();
            }
            return _mInputBg;
        }
    }
    private UIWidget _reduceBg
    {
        get
        {
            if (null == _mReduceBg)
            {
                _mReduceBg = _reduce.GetComponent<UIWidget>();
            }
            return _mReduceBg;
        }
    }

    private BoxCollider _inputBox
    {
        get
        {
            if(null == _mInputBox)
            {
                _mInputBox = _inputNum.transform.GetComponent<BoxCollider>();
            }
            return _mInputBox;
        }
    }
    private void _UpdateAnchor()
    {
        // The background is the label width plus 22, at least 48: a 10-pixel label gives 48 and a
        // 60-pixel label gives 82.
        int i = _inputNum.label.width + 22;
        if (i <= 48)
        {
            i = 48;
        }
        _inputBg.width = i;
        // The collider must follow the new background width before the reduce button re-anchors to
        // it.
        _UpdateBox();
        _reduceBg.ResetAnchors();
    }
    private void _UpdateBox()
    {
        // The collider is 24 wider than the background and 80 tall, and its centre shifts left by
        // half the label width, e.g. -30 for a 60-pixel label.
        _inputBox.size = new Vector3(_inputBg.width + 24, 80f,0f);
        _inputBox.center = new Vector3(-_inputNum.label.width * 0.5f, 0f, 0f);
    }

    private void _OnInput()
    {
        int i = 0;
        bool isI = int.TryParse(_inputNum.value.Trim(), out i);
        // Negative or unparsable text becomes 0, and padded text such as " 7 " is written back as
        // "7".
        if (!isI || i <= 0)
        {
            i = 0;
        }
        string str = i.ToString();
        _inputNum.value = str;
        _UpdateAnchor();
        if(this.numChange != null)
        {
            this.numChange(i);
        }
    }
}
