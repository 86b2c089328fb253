/*
 * Help category tab: it shows a category name and, when selected, highlights itself and raises
 * clickEvent with the category id.
 */
using System;
using UnityEngine;
using com.sytelor;

/// <summary>
/// 帮助的标签
/// </summary>
public class Ipad_HelpOptionsBtn : MonoBehaviour
{
    public Action<string> clickEvent;

    [SerializeField]
    private UILabel _name;

    [SerializeField]
    private GameObject _icon;

    private NewsHelpCategoryItem _model;

    /// <summary>
    /// Shared by all tabs: selecting one resets the previously selected tab first, so only one
    /// looks selected.
    /// </summary>
    private static Ipad_HelpOptionsBtn _last;

    void OnClick()
    {
        _Click();
        if (clickEvent != null)
        {
            clickEvent(_model.id);
        }
    }

    public void InfoSet(NewsHelpCategoryItem model)
    {
        _model = model;
        _name.text = model.name;
    }

    public void Click()
    {
        _Click();
        if (clickEvent != null)
        {
            clickEvent(_model.id);
        }
    }

    /// <summary>
    /// Changes the highlight only and raises no clickEvent.
    /// </summary>
    public void ClickUI()
    {
        _Click();
    }

    private void _Click()
    {
        if (null != _last)
        {
            _last._Rest();
        }
        _Select();
        _last = this;
    }

    private void _Select()
    {
        _name.color = UIManager.Select;
        _icon.SetActive(true);
    }

    private void _Rest()
    {
        _name.color = UIManager.Color47;
        _icon.SetActive(false);
    }
}
