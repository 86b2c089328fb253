/*
 * Acts as a radio button for a download-state filter. A static reference lets each click restore
 * the previous button's colours, and static current exposes the chosen state. Destroying any
 * button resets both.
 */
using UnityEngine;
using com.sytelor;

/// <summary>
/// 下载状态
/// </summary>
public class Download : MonoBehaviour
{
    [SerializeField]
    UISprite _bg;
    [SerializeField]
    UILabel _name;
    [SerializeField]
    DownloadState _state;
    static Download _last;
    static public DownloadState current=0;
    void OnDestroy()
    {
        current = DownloadState.None;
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
        current = _state;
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
