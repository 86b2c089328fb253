using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 我的设计分类下拉里的一项（空间或风格）
/// </summary>
public class MyDesignCategory : MonoBehaviour
{
    /// <summary>
    /// 所有选项，供菜单复用
    /// </summary>
    public static List<MyDesignCategory> list = new List<MyDesignCategory>();

    [SerializeField]
    UILabel _name;
    [SerializeField]
    UISprite _bg;

    string _id;
    Action<string, string> _clickEvent;

    void Awake()
    {
        list.Add(this);
    }

    void OnDestroy()
    {
        list.Remove(this);
    }

    void Start()
    {
        UIEventListener.Get(gameObject).onClick += _OnClick;
    }

    /// <summary>
    /// The item whose id is lastId shows as chosen.
    /// </summary>
    public void InfoSet(string id, string name, string lastId, Action<string, string> clickEvent)
    {
        gameObject.SetActive(true);
        _id = id;
        _name.text = name;
        _clickEvent = clickEvent;
        bool isSelect = id == lastId;
        _name.color = isSelect ? UIManager.Select : UIManager.Color102;
        _bg.color = isSelect ? (Color)UIManager.BgSelect : Color.white;
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    void _OnClick(GameObject g)
    {
        if (null != _clickEvent)
        {
            _clickEvent(_id, _name.text);
        }
    }
}
