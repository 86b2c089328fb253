/*
 * A category button for the help screen: it shows a name and passes its id to clickDel on click or
 * on default selection. The static _last is shared by all HelpCategory buttons, so a click can
 * reset the previously highlighted one; it is cleared when any button is destroyed.
 */
using com.sytelor;
using System;
using UnityEngine;
/// <summary>
/// 帮助界面分类列
/// </summary>
public class HelpCategory : MonoBehaviour
{
    public Action<String> clickDel;

    [SerializeField]
    private UILabel _name;

    [SerializeField]
    private GameObject _icon;

    private static HelpCategory _last;

    private String _id;

    private void OnDestroy()
    {
        _last = null;
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }

    void OnClick()
    {
        _Select();
        if (clickDel != null)
        { clickDel(this._id); }
    }

    public void InfoSet(NewsHelpCategoryItem model)
    {
        _name.text = model.name;
        _id = model.id;
    }

    /// <summary>
    /// 最开始默认从第一个Handle开始
    /// </summary>
    public void DefaultStart()
    {
        _name.color = UIManager.Select;
        _icon.SetActive(true);

        // No earlier button is reset here.
        _last = this;
        if (clickDel != null)
        { clickDel(this._id); }
    }

    #region private

    private void _Select()
    {
        _name.color = UIManager.Select;
        _icon.SetActive(true);

        if (null != _last)
        { _last._Rest(); }

        _last = this;
    }

    private void _Rest()
    {
        _name.color = UIManager.Color102;
        _icon.SetActive(false);
    }

    #endregion
}
