/*
 * Trial-package purchase screen. It fetches trial meals and fills the day, month and year tiles by
 * meal id. A tile click, routed through the static TryoutPackage.clickEvent, records the chosen
 * meal and shows its price. With a meal and pay way chosen, the pay button sends price, pay way,
 * the trial order type and quantity "1" to CreatePayOrder. _isPay guards against duplicate orders,
 * and the static ModelInfo._payCallback event, unsubscribed on destroy, moves to the success view.
 */
using com.sytelor;
using UnityEngine;

public class BuyTryoutPackage : MonoBehaviour
{
    [SerializeField] private GameObject _back;
    [SerializeField] private UILabel _name;
    [SerializeField] private UILabel _time;

    [Header("套餐")]
    [SerializeField] private TryoutPackage _day;
    [SerializeField] private TryoutPackage _mouth;
    [SerializeField] private TryoutPackage _year;

    [Header("支付")]
    [SerializeField] private GameObject _alipay;
    [SerializeField] private GameObject _wechat;
    private GameObject _lastPay;
    private PayWay _payWay = PayWay.None;

    [Header("合计")]
    [SerializeField] private UILabel _all;

    [SerializeField] private GameObject _pay;

    /// <summary>
    /// Null until a tile is clicked, and _OnPay refuses to order without it.
    /// </summary>
    private SetMealItem _mealModel;
    private bool _isPay = false;
    private void Start()
    {
        UIEventListener.Get(_back).onClick += _OnBack;
        UIEventListener.Get(_alipay).onClick += _OnAlipay;
        UIEventListener.Get(_wechat).onClick += _OnWechat;
        UIEventListener.Get(_pay).onClick += _OnPay;
        // The static delegate is assigned, not added, so the last screen to start receives tile
        // clicks.
        TryoutPackage.clickEvent = _SetAllPay;
        ModelInfo._payCallback += _OnPaySuccess;
        _SetPackgeInfo();
    }
    private void OnDestroy()
    {
        ModelInfo._payCallback -= _OnPaySuccess;
    }

    private void _OnBack(GameObject g)
    {
        ViewManager.ShowVertical(ViewName.My_BuyService);
        ViewManager.Delete(ViewName.My_BuyTryout);
    }

    private void _SetName(string s)
    {
        _name.text = s;
    }

    private void _SetTime(string time)
    {
        _time.text = "体验到期时间：" + time;
    }

    private void _SetPackgeInfo()
    {
       
        // Only ids "1", "2" and "3" map to tiles; other ids are ignored, and a tile with no
        // matching meal is left untouched.
        ModelManager.OnGetMealInfo((list) => {
            for (int i = 0; i < list.Count; i++)
            {
                var id = list[i].id;
                if (id == "1")
                {
                    _day.InfoSet(list[i]);
                }
                else if(id == "2")
                {
                    _mouth.InfoSet(list[i]);
                }
                else if(id == "3")
                {
                    _year.InfoSet(list[i]);
                }
            }
        },OrderType.tryout_time);
    }
    private void _OnAlipay(GameObject g)
    {
        // Setting the pay way before the highlight is harmless, since _ChoesePay does not read it.
        _payWay = PayWay.AliPay;
        _ChoesePay(_alipay);
    }

    private void _OnWechat(GameObject g)
    {
        _ChoesePay(_wechat);
        _payWay = PayWay.WXPay;
    }

    /// <summary>
    /// 选择支付方式
    /// </summary>
    /// <param name="g"></param>
    private void _ChoesePay(GameObject g)
    {
        // Each pay button must have a child named "Select". The previous choice's child is hidden
        // before the new one is shown.
        if (_lastPay != null)
        {
            _lastPay.transform.Find("Select").gameObject.SetActive(false);
        }
        g.transform.Find("Select").gameObject.SetActive(true);
        _lastPay = g;
    }

    private void _SetAllPay(SetMealItem model)
    {
        _mealModel = model;
        // The price is shown as received, with no parsing; for example "9.9" shows ￥9.9.
        _all.text = "￥" + model.price;
    } /// <summary>
      /// 购买
      /// </summary>
      /// <param name="g"></param>
    private void _OnPay(GameObject g)
    {
        // Checks run in order: pending order, no meal chosen, no pay way.
        if (_isPay)
        {
            PopupManager.Prompt("订单处理中，请稍后……");
            return;
        }
        if(_mealModel == null)
        {
            PopupManager.Prompt("请选择您的套餐");
            return;
        }
        if (_payWay == PayWay.None)
        {
            PopupManager.Prompt("请选择一种支付方式！");
            return;
        }
        _isPay = true;
        PopupManager.Prompt("订单处理中，请稍后……", 4f, 1f, true);
       // Failure handling matches the renewal screen. Here the quantity is fixed at "1" and no
       // meal id is passed.
       ModelInfo.CreatePayOrder((orderModel) =>
        {
            _isPay = false;
            if (!orderModel.Key)
            {
                if (null != PopupManager._prompt)
                {
                    PopupManager._prompt.Hide();
                }
                if (orderModel.Value.errcode == 88038688)
                {
                    PopupManager.ShowTitleBtns(orderModel.Value.errmsg, "去处理", "取消",
                    () =>
                    {
                        ViewManager.ShowVertical(ViewName.My_BuyRecord, UIManager.ScreenWidthRadio);
                        ViewManager.Delete(ViewName.My_BuyTryout);
                    }, null);
                }
                else
                {
                    PopupManager.Prompt(orderModel.Value.errmsg);
                }
            }
        }, _mealModel.price, _payWay, OrderType.tryout_time, "1");
        
    }

    private void _OnPaySuccess(bool isSuccess,MealOrderListItem model)
    {
        // Any pay result clears the pending flag, but only success navigates away.
        _isPay = false;
        if (isSuccess)
        {
            ViewManager.ShowVertical(ViewName.My_BuySuccess);
            ViewManager.Delete(ViewName.My_BuyTryout);
        }
    }
}
