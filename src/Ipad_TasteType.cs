/*
 * One selectable package slot: InfoSet shows a SetMealItem. A click marks this slot and unmarks
 * the slot held in the static _last, then reports the item through the static clickEvent.
 */
using System;
using UnityEngine;
using com.sytelor;

public class Ipad_TasteType : MonoBehaviour {

    #region 项目层级
    //价格
    [SerializeField] private UILabel _price;
    //说明
    [SerializeField] private UILabel _explain;

    //选中状态
    [SerializeField] private GameObject _select;
    #endregion

    /// <summary>
    /// Shared by all slots, so a click clears the previously selected one; cleared when any slot is
    /// destroyed.
    /// </summary>
    private static Ipad_TasteType _last;

    //数据模型
    private SetMealItem _model;

    public static Action<SetMealItem> clickEvent;

    void OnDestroy() {
        _last = null;
    }
    #region 点击事件
    //点击事件
    private void OnClick() {
        if( _last != null ) {
            _last._Cancel();
        }
        _Select();
        _last = this;
        if( clickEvent != null ) {
            clickEvent( _model );
        }
    }
    #endregion

    #region 展示数据
    public void InfoSet( SetMealItem model ) {
        _model = model;
        _price.text = model.name;
        // An empty title hides the explanation label.
        if( string.IsNullOrEmpty( model.title ) ) {
            _explain.gameObject.SetActive( false );
        }
        else {
            _explain.gameObject.SetActive( true );
            _explain.text = model.title;

            _explain.ResetAnchors();
        }
    }

    #endregion

    #region 选择
    //选择
    private void _Select() {
        _select.SetActive( true );
    }

    //取消选择
    private void _Cancel() {
        _select.SetActive( false );
    }
    #endregion
}
