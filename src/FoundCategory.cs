/*
 * A tab in the discovery screen's category bar: it shows a name and reports its id through
 * clickDel when clicked or when made the default. The static _last, shared by all tabs, tracks the
 * highlighted tab so that selecting one resets the previous one; destroying any tab clears it.
 */
using com.sytelor;
using System;
using UnityEngine;
/// <summary>
/// 发现界面分类
/// </summary>
public class FoundCategory : MonoBehaviour
{
    public Action<String> clickDel;

    [SerializeField]
    private UILabel _name;

    [SerializeField]
    private GameObject _icon;

    private static FoundCategory _last;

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

    public void InfoSet(NewsFineCategoryItem model)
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

        // Unlike _Select, no earlier tab is reset here, so this suits only the first selection.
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
