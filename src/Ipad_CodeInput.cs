/*
 * Mirrors a single NGUI input into a row of Ipad_CodeBox cells, one character per cell, and fires
 * inputFinish once every cell is filled. Start clears the cells and focuses the input so that
 * typing goes straight into it.
 */
using System;
using UnityEngine;

public class Ipad_CodeInput : MonoBehaviour
{
    public static Ipad_CodeInput instance;
    public Action inputFinish;
    [SerializeField]
    private UIInput _input;
    [SerializeField]
    private Ipad_CodeBox[] _boxList;
    private int _index = 0;

    private void Awake()
    {
        instance = this;
    }
    void OnDestroy()
    {
        instance = null;
    }

    public string value
    {
        get { return _input.value; }
    }

    /// <summary>
    /// Joins the cells' texts, which after _InputChange match the input up to the number of cells.
    /// </summary>
    public string getValue
    {
        get
        {
            string temp = string.Empty;
            for(int i=0;i<_boxList.Length;i++)
            {
                temp += _boxList[i].getValue;
            }
            return temp;
        }
    }

    void Start()
    {
        ClearValue();
        EventDelegate.Add(_input.onChange, _InputChange);
        _input.isSelected = true;
    }

    public void ClearValue()
    {
        for (int i = 0; i < _boxList.Length; i++)
        {
            _boxList[i].Clear();
            _input.value = string.Empty;
        } 
    }
    private void _InputChange()
    {
        string s = _input.value;
        int inputLength = s.Length;
        // Typing past the last cell restarts the code with only the new character: with four
        // cells, "12345" becomes "5".
        if (inputLength > _boxList.Length)
        {
            s = s.Substring(inputLength - 1, 1);
            _input.value = s;
        }
        for(int i=0,max= _boxList.Length;i<max;i++)
        {
            if(i<s.Length)
            {
                _boxList[i].SetValue(s[i].ToString());
            }
            else
            {
                _boxList[i].SetValue(string.Empty);
            }
        }
        // Fires on every change that leaves the input exactly full, not only the first one.
        if(s.Length == _boxList.Length)
        {
            if(inputFinish != null)
            {
                inputFinish();
            }
        }
    }
}
