/*
 * Purchase screen for a trial-time package. It loads meal items of OrderType.tryout_time into
 * three Ipad_TasteType slots and records the tapped slot through the static
 * Ipad_TasteType.clickEvent. A pay method is recorded from the Alipay or WeChat buttons. _OnPay
 * checks for a pending order, a chosen package and a chosen method before calling
 * ModelInfo.CreatePayOrder, and the payment outcome arrives separately through
 * ModelInfo._payCallback, which _OnPaySuccess handles.
 */
using System.Collections.Generic;
using UnityEngine;
using com.sytelor;

public class Ipad_TastePackageView : MonoBehaviour {

    #region 项目层级
    // 返回按钮
    [SerializeField] private GameObject _back;
    // 用户姓名
    [SerializeField] private UILabel _name;
    // 体验时间
    [SerializeField] private UILabel _time;

    // ---        套餐        ---
    [Header("套餐")]
    [SerializeField] private Ipad_TasteType _day;
    [SerializeField] private Ipad_TasteType _mouth;
    [SerializeField] private Ipad_TasteType _year;

    // ---        支付方式        ---
    [Header("支付")]
    //支付宝
    [SerializeField] private GameObject _alipay;
    //微信
    [SerializeField] private GameObject _wechat;
    /// <summary>
    /// The pay button currently marked; its Select child is hidden when another one is picked.
    /// </summary>
    private GameObject _lastPay;

    // ----        合计         ---
    [Header("合计")]
    [SerializeField] private UILabel _all;

    //购买
    [SerializeField] private GameObject _pay;
    #endregion

    #region 数据
    // 数据模型
    private SetMealItem _mealModel;
    // 正在支付
    private bool _isPay;

    // 支付支付方式
    private PayWay _payWay = PayWay.None;

    #endregion

    #region 初始化以及析构
    void Start() {
        UIEventListener.Get(_back).onClick += _OnBack;
        UIEventListener.Get(_alipay).onClick += _OnAlipay;
        UIEventListener.Get(_wechat).onClick += _OnWechat;
        UIEventListener.Get(_pay).onClick += _OnPay;
        // Plain assignment, so this view replaces any earlier handler on the static event shared
        // by all package slots.
        Ipad_TasteType.clickEvent = _SetAllPay;
        // Removed again in OnDestroy, so a destroyed view no longer receives payment results.
        ModelInfo._payCallback += _OnPaySuccess;
        _SetPackgeInfo();
    }

    void OnDestroy() {
        ModelInfo._payCallback -= _OnPaySuccess;
    }
    #endregion

    #region 点击事件
    //返回
    private void _OnBack( GameObject g ) {
        // Back returns to the buy-service view and removes this screen.
        Ipad_ViewManager.Show( Ipad_ViewName.BuyServiceView, 1.0f );
        Ipad_ViewManager.Delete( Ipad_ViewName.TastePackageView );
        Ipad_MyView.instance.RemoveChildView( Ipad_ViewName.TastePackageView );
    }
    #endregion

    //---------------   外部调用   ---------------
    // 设置姓名
    private void _SetName( string s ) {
        _name.text = s;
    }

    // 设置时间
    private void _SetTime( string time ) {
        _time.text = "体验到期时间：" + time;
    }

    // 设置套餐价格
    private void _SetPackgeInfo() {
        // Ids "1", "2" and "3" fill _day, _mouth and _year. Other ids are ignored, and a missing
        // id leaves its slot unfilled.
        ModelManager.OnGetMealInfo( ( List<SetMealItem> list ) => {
            for( int i = 0 ; i < list.Count ; i++ ) {
                string id = list[i].id;
                if( id == "1" ) {
                    _day.InfoSet( list[i] );
                }
                else if( id == "2" ) {
                    _mouth.InfoSet( list[i] );
                }
                else if( id == "3" ) {
                    _year.InfoSet( list[i] );
                }
            }
        }, OrderType.tryout_time );
    }

    //---------------   点击事件   ---------------
    // 点击支付宝支付方式
    private void _OnAlipay( GameObject g ) {
        _payWay = PayWay.AliPay;
        _ChoesePay( _alipay );
    }

    // 选择微信支付方式
    private void _OnWechat( GameObject g ) {
        _ChoesePay( _wechat );
        _payWay = PayWay.WXPay;
    }

    //选择支付方式
    private void _ChoesePay( GameObject g ) {
        // Null on the first pick, so nothing is cleared then.
        if( _lastPay != null ) {
            _lastPay.transform.Find( "Select" ).gameObject.SetActive( false );
        }
        // Each pay button needs a child named "Select", whose visibility marks the choice.
        g.transform.Find( "Select" ).gameObject.SetActive( true );
        _lastPay = g;
    }

    // 选择套餐
    private void _SetAllPay( SetMealItem model ) {
        Debug.Log( model.price );
        _mealModel = model;
        // NGUI colour tags: [474747] and [F08129] set colours and [-] ends each, so a price of 30
        // shows as 合计：￥30.
        _all.text = "[474747]合计：[-][F08129]￥" + model.price + "[-]";
    }

    // 支付点击
    private void _OnPay( GameObject g ) {
        // Checks run in order: pending order, then package, then pay method; each shows a prompt
        // and stops.
        if( _isPay ) {
            PopupManager.Prompt( "订单处理中，请稍后……", 2, 1.0f );
            return;
        }
        if( _mealModel == null ) {
            PopupManager.Prompt( "请选择您的套餐",2,1.0f );
            return;
        }
        if( _payWay == PayWay.None ) {
            PopupManager.Prompt( "请选择一种支付方式！",2,1.0f );
            return;
        }
        // This stays true until _OnPaySuccess runs, or the order creation fails. Until then, taps
        // on pay only show the busy prompt.
        _isPay = true;
        // Only a failed order creation clears the busy flag here; a created order waits for the
        // payment callback.
        ModelInfo.CreatePayOrder( ( KeyValuePair<bool, PayOrderResponseModel> kv ) => {
            if( !kv.Key ) {
                _isPay = false;
            }
        }, _mealModel.price, _payWay, OrderType.tryout_time, "1" );
    }

    // 购买成功
    private void _OnPaySuccess( bool isSuccess, MealOrderListItem model ) {
        // The flag is cleared for both outcomes, but only success opens the purchase-success view
        // and removes this screen.
        _isPay = false;
        if( isSuccess ) {
            ViewManager.ShowVertical( ViewName.My_BuySuccess );
            Ipad_ViewManager.Delete( Ipad_ViewName.TastePackageView );
            Ipad_MyView.instance.RemoveChildView( Ipad_ViewName.TastePackageView );
        }
    }
}
