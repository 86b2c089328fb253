using UnityEngine;
using System;

/// <summary>
/// 顶部当前分类（面包屑），点击后回到上一级
/// </summary>
public class CurProdCategory : MonoBehaviour
{
    [SerializeField] private UILabel _name;

    public Action clickEvent;

    void Start()
    {
        UIEventListener.Get(gameObject).onClick += _OnClick;
    }

    public void InfoSet(string name)
    {
        _name.text = name;
        gameObject.SetActive(true);
    }

    private void _OnClick(GameObject g)
    {
        gameObject.SetActive(false);
        if (null != clickEvent)
        {
            clickEvent();
        }
    }
}
