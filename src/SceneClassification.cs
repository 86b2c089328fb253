using UnityEngine;
using System;

/// <summary>
/// 场景分类按钮（空间、风格）：点击打开下拉，再点击关闭；同一时间只有一个打开
/// </summary>
public class SceneClassification : MonoBehaviour
{
    /// <summary>
    /// 当前打开的按钮
    /// </summary>
    public static SceneClassification last;

    [SerializeField]
    UILabel _name;
    [SerializeField]
    UISprite _icon;

    public Action openEvent;
    public Action closeEvent;

    public string setName
    {
        set { _name.text = value; }
    }

    void OnDestroy()
    {
        if (last == this)
        {
            last = null;
        }
    }

    void Start()
    {
        UIEventListener.Get(gameObject).onClick += g => Click();
    }

    public void Click()
    {
        if (last == this)
        {
            last = null;
            _SetUI(false);
            if (null != closeEvent)
            {
                closeEvent();
            }
            return;
        }
        if (null != last)
        {
            last.Click();
        }
        last = this;
        _SetUI(true);
        if (null != openEvent)
        {
            openEvent();
        }
    }

    void _SetUI(bool isOpen)
    {
        _name.color = isOpen ? UIManager.Select : UIManager.Color102;
        _icon.color = _name.color;
        _icon.transform.localRotation = isOpen ? Quaternion.Euler(180, 0, 0) : Quaternion.identity;
    }
}
