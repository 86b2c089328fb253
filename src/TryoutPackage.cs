/*
 * One selectable package row: it shows the package name and, when present, its title. On click it
 * moves the highlight from the previously clicked row to this one and raises the static clickEvent
 * with its model.
 */
using com.sytelor;
using System;
using UnityEngine;

/// <summary>
/// 体验装的界面的item
/// </summary>
public class TryoutPackage : MonoBehaviour
{
    public static Action<SetMealItem> clickEvent;

    [SerializeField]
    private UILabel _price;

    [SerializeField]
    private UILabel _explain;

    [SerializeField]
    private GameObject _select;

    //记录上一个脚本
    private static TryoutPackage _last;

    private SetMealItem _model;

    private void OnDestroy()
    {
        // Clears the shared reference so that a later click does not call _Cancel on a destroyed
        // row.
        _last = null;
    }

    void OnClick()
    {
        //点击取消上一个选择
        if (_last != null)
        { _last._Cancel(); }

        //显示
        _Select();

        //更改引用
        _last = this;

        if (clickEvent != null)
        { clickEvent(_model); }
    }

    public void InfoSet(SetMealItem model)
    {
        _model = model;

        _price.text = model.name;

        if (string.IsNullOrEmpty(model.title))
        { _explain.gameObject.SetActive(false); }
        else
        {
            _explain.gameObject.SetActive(true);

            _explain.text = model.title;

            _explain.ResetAnchors();
        }
    }

    #region private

    private void _Select()
    { _select.SetActive(true); }

    private void _Cancel()
    { _select.SetActive(false); }

    #endregion
}
