/*
 * A category tab. The static _last holds the highlighted tab across all tabs, so highlighting one
 * resets the previous one. OnClick and Click highlight the tab and report its category id through
 * clickEvent; ClickUI only highlights.
 */
using UnityEngine;

public class Ipad_FindOptionBtn : MonoBehaviour
{
    public System.Action<string> clickEvent;

    [SerializeField]
    UILabel _name;
    [SerializeField]
    GameObject _icon;

    /// <summary>
    /// Shared by all tabs; it is null until the first tab is highlighted.
    /// </summary>
    static Ipad_FindOptionBtn _last;

    com.sytelor.NewsFineCategoryItem _model;

    #region UGUI Event
    void OnClick()
    {
        _Click();

        if (null != clickEvent)
        {
            // The id comes from InfoSet, so a click before InfoSet has no model to report.
            clickEvent(_model.id);
        }
    }
    #endregion

    #region function
    /// <summary>
    /// 初始化数据
    /// </summary>
    /// <param name="model">数据</param>
    public void InfoSet(com.sytelor.NewsFineCategoryItem model)
    {
        _model = model;
        _name.text = model.name;
    }

    public void Click()
    {
        _Click();

        if (null != clickEvent)
        {
            clickEvent(_model.id);
        }
    }

    public void ClickUI()
    {
        _Click();
    }

    void _Click()
    {
        if (null != _last)
        {
            _last._Rest();
        }

        _Select();

        _last = this;
    }

    void _Select()
    {
        _name.color = UIManager.Select;
        _icon.SetActive(true);
    }

    void _Rest()
    {
        _name.color = UIManager.Color47;
        _icon.SetActive(false);
    }
    #endregion
}
