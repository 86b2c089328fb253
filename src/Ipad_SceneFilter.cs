using UnityEngine;
using System;

/// <summary>
/// 场景筛选按钮（Ipad）：空间、风格、配饰、下载状态、排序
/// </summary>
public class Ipad_SceneFilter : MonoBehaviour
{
    static Ipad_SceneFilter _last;

    [SerializeField]
    UILabel _name;
    [SerializeField]
    UISprite _icon;

    public Action clickEvent;

    public string setName
    {
        set { _name.text = value; }
    }

    void OnDestroy()
    {
        if (_last == this)
        {
            _last = null;
        }
    }

    void Start()
    {
        UIEventListener.Get(gameObject).onClick += _OnClick;
    }

    /// <summary>
    /// The open filter turns its arrow; opening another turns the last one back.
    /// </summary>
    void _OnClick(GameObject g)
    {
        if (null != _last && _last != this)
        {
            _last._RestIcon();
        }
        _last = this;
        _icon.transform.localRotation = Quaternion.Euler(180, 0, 0);
        if (null != clickEvent)
        {
            clickEvent();
        }
    }

    void _RestIcon()
    {
        _icon.transform.localRotation = Quaternion.identity;
    }

    /// <summary>
    /// 已选条件时高亮
    /// </summary>
    public void SelectUI()
    {
        _name.color = UIManager.Select;
        _icon.color = UIManager.Select;
    }

    public void RestUI()
    {
        _name.color = UIManager.Color47;
        _icon.color = UIManager.Color47;
    }

    public static void RestLastUI()
    {
        if (null != _last)
        {
            _last._RestIcon();
            _last = null;
        }
    }
}
