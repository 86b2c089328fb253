/*
 * Highlights one city entry in a list when it is clicked. A static reference to the last clicked
 * entry lets each click restore that entry's colours first, so only one entry looks selected.
 * InfoSet must run before Click, because Click passes the stored model's id and name to the
 * callback.
 */
using UnityEngine;
using System;
using com.sytelor;

/// <summary>
/// 城市数据
/// </summary>
public class City : MonoBehaviour
{
    Action<string,string> clickEvent;
    [SerializeField]
    UISprite _bg;
    [SerializeField]
    UILabel _name;
    static City _last;
    HouseSceneCityItem _model;
    void OnDestroy()
    {
        
        // Destroying any entry clears the shared selection, so the next click resets no earlier
        // entry.
        _last = null;
    }
    void OnClick()
    {
        Click();
    }

    public void Click()
    {
        if (null != _last)
        {
            _last._Rest();
        }
        _Select();
        _last = this;
        if (clickEvent != null) {
            clickEvent(_model.id, _model.name);
        }
    }

    /// <summary>
    /// 设置
    /// </summary>
    public void InfoSet(HouseSceneCityItem city, Action<string, string> click)
    {
        _model = city;
        _name.text = city.name;
        clickEvent = click;
    }

    void _Select()
    {
        _bg.color = UIManager.BgSelect;
        _name.color = UIManager.Select;
    }

    void _Rest()
    {
        _bg.color = UIManager.F0;
        _name.color = UIManager.Color47;
    }
}
