using UnityEngine;
using System;

/// <summary>
/// 对话框：标题、内容、图标、输入框和一到两个按钮；按下按钮后关闭并回调
/// </summary>
public class PopupDialog : MonoBehaviour
{
    [SerializeField] private UILabel _title;
    [SerializeField] private UILabel _content;
    [SerializeField] private UISprite _icon;
    [SerializeField] private UIInput _input;
    [SerializeField] private GameObject _mask;

    [Header("按钮")]
    [SerializeField] private GameObject _yes;
    [SerializeField] private UILabel _yesLabel;
    [SerializeField] private GameObject _no;
    [SerializeField] private UILabel _noLabel;

    private Action _yesCallback;
    private Action _noCallback;

    public string inputValue
    {
        get { return _input.value; }
    }

    void Start()
    {
        UIEventListener.Get(_yes).onClick += _OnYes;
        UIEventListener.Get(_no).onClick += _OnNo;
    }

    public void SetTitle(string title, bool isLeft = false)
    {
        _title.text = title;
        _title.pivot = isLeft ? UIWidget.Pivot.Left : UIWidget.Pivot.Center;
    }

    public void SetContent(string content)
    {
        _content.text = content;
    }

    public void SetContent(string content, Color color)
    {
        _content.text = content;
        _content.color = color;
    }

    public void SetIcon(string spriteName)
    {
        _icon.spriteName = spriteName;
    }

    public void SetMask(bool isMask)
    {
        _mask.SetActive(isMask);
    }

    public void SetInput(string hint, Action<UIInput> inputSet)
    {
        _input.defaultText = hint;
        _input.value = string.Empty;
        if (null != inputSet)
        {
            inputSet(_input);
        }
    }

    public void SetBtn(string btn, Action callback)
    {
        _yesLabel.text = btn;
        _yesCallback = callback;
        _no.SetActive(false);
    }

    public void SetBtns(string yes, string no, Action yesCallback, Action noCallback)
    {
        _yesLabel.text = yes;
        _noLabel.text = no;
        _yesCallback = yesCallback;
        _noCallback = noCallback;
    }

    /// <summary>
    /// 没有按钮的弹窗（如 LogoContent）到时间后关闭
    /// </summary>
    public void CloseAfter(float time, Action callback)
    {
        _yes.SetActive(false);
        _no.SetActive(false);
        _yesCallback = callback;
        Invoke("_InvokeClose", time);
    }

    void _InvokeClose()
    {
        _OnYes(null);
    }

    void _OnYes(GameObject g)
    {
        Destroy(gameObject);
        if (null != _yesCallback)
        {
            _yesCallback();
        }
    }

    void _OnNo(GameObject g)
    {
        Destroy(gameObject);
        if (null != _noCallback)
        {
            _noCallback();
        }
    }
}
