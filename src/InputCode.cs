/*
 * Mirrors one hidden text input across a row of code boxes, one character per box. It calls
 * inputFinish once the number of typed characters equals the number of boxes.
 */
using System;
using UnityEngine;

// 验证码输入
public class InputCode : MonoBehaviour
{
    // 表
    public static InputCode instance;
    private void Awake()
    {
        instance = this;
    }
    private void OnDestroy()
    {
        instance = null;
    }
    // 验证码输入回调
    public Action inputFinish;
    // UIInput - 输入框
    [SerializeField]
    private UIInput _input;
    // CodeBox[] - 验证码框
    [SerializeField]
    private CodeBox[] _boxList;
    // Int - 数字
    private int _index = 0;

    /// <summary>
    /// Returns the raw text of the hidden input; getValue instead joins what the boxes currently
    /// show.
    /// </summary>
    public string value { get { return _input.value; } }

    // 获取值
    public string getValue
    {
        get
        {
            string s = string.Empty;
            for (int i = 0; i < _boxList.Length; i++)
            {
                s += _boxList[i].getValue;
            }
            return s;
        }
    }
    // Monobehaviour
    void Start()
    {
        ClearValue();
        EventDelegate.Add(_input.onChange, _InputChange);
    }
    // 清楚数值
    public void ClearValue()
    {
        for (int i = 0; i < _boxList.Length; i++)
        {
            _boxList[i].Clear();
            _input.value = string.Empty;
        }
    }
    // 输入框变化
    private void _InputChange()
    {
        string s = _input.value;
        int length = s.Length;
        // Typing past the box count keeps only the newest character: with four boxes, "12345"
        // becomes "5", so box 0 shows "5" and the other boxes are cleared.
        if (length > _boxList.Length)
        {
            s = s.Substring(length - 1, 1);
            _input.value = s;
        }
        for (int i = 0, max = _boxList.Length; i < max; ++i)
        {
            if (i < s.Length)
            {
                _boxList[i].SetValue(s[i].ToString());
            }
            else
            {
                _boxList[i].SetValue(string.Empty);
            }
        }
        // Fires on every change that leaves exactly as many characters as boxes, so deleting one
        // character and typing it again fires the callback again.
        if (s.Length == _boxList.Length && inputFinish != null)
        {
            inputFinish();
        }
    }

}
