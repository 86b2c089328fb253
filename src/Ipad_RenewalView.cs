/*
 * Renews a maintenance service. Start loads the buy_maintain packages, uses the first one, shows
 * it in the Ipad_AddReduce stepper and computes the total, which is recomputed whenever the
 * stepper reports a new count. The user picks Alipay or WeChat Pay with two toggles, and _OnPay
 * creates an order for the total and the count. ModelInfo._payCallback is subscribed in Start and
 * removed in OnDestroy; it clears the pending flag and, on success, switches to the
 * purchase-success view.
 */
using com.sytelor;
using System.Collections.Generic;
using UnityEngine;

public class Ipad_RenewalView : MonoBehaviour
{
    [SerializeField]
    private GameObject _back;

    [SerializeField]
    private UILabel _price;
    [SerializeField]
    private Ipad_AddReduce _num;

    private SetMealItem _model;
    [Header("支付")]
    [SerializeField]
    private GameObject _alipay;
    [SerializeField]
    private GameObject _wechat;
    private GameObject _lastPay;
    private PayWay _payWay = PayWay.None;
    [Header("说名")]
    [SerializeField]
    private UILabel _explain;

    [Header("合计")]
    [SerializeField]
    private UILabel _all;
    private string _allPay = "0";
    [SerializeField]
    private GameObject _pay;
    private bool _isPay = false;

    void Start()
    {
        UIEventListener.Get(_back).onClick += _OnBack;
        UIEventListener.Get(_alipay).onClick += _OnAlipay;
        UIEventListener.Get(_wechat).onClick += _OnWechat;
        UIEventListener.Get(_pay).onClick += _OnPay;
        _num.numChange = _SetAll;
        ModelInfo._payCallback += _OnPaySuccess;

        ModelManager.OnGetMealInfo(delegate (List<SetMealItem> list)
        {
            // A missing or empty list leaves _model null, so _SetAll and _OnPay show the same
            // notice later.
            if (list == null || list.Count < 1)
            {
                PopupManager.Prompt("续费服务已暂停，请联系官方人员。\n电话：0000-00000000");
                return;
            }
            _model = list[0];
            // The stepper's price label receives the package name, and its count starts at the
            // package's number.
            _num.InfoSet(_model.name, _model.number);
            int num;
            bool isN = int.TryParse(_model.number, out num);
            if (!isN)
            {
                num = 0;
            }
            _SetAll(num);
        }, OrderType.buy_maintain);
    }

    private void OnDestroy()
    {
        ModelInfo._payCallback -= _OnPaySuccess;
    }

    private void _OnBack(GameObject g)
    {
        Ipad_ViewManager.Show(Ipad_ViewName.BuyServiceView, 1.0f);
        Ipad_ViewManager.Delete(Ipad_ViewName.RenewalView);
        Ipad_MyView.instance.RemoveChildView(Ipad_ViewName.RenewalView);
    }

    private void _OnAlipay(GameObject g)
    {
        _ChoesePay(_alipay);
        _payWay = PayWay.AliPay;
    }
    private void _OnWechat(GameObject g)
    {
        _ChoesePay(_wechat);
        _payWay = PayWay.WXPay;
    }
    private void _ChoesePay(GameObject g)
    {
        if (null != _lastPay)
        {
            // Each option shows its selection through a child named "Select", found at click time.
            _lastPay.transform.Find("Select").gameObject.SetActive(false);
        }
        g.transform.Find("Select").gameObject.SetActive(true);
        _lastPay = g;
    }

    private void _SetAll(int num)
    {
        if (_model == null)
        {
            PopupManager.Prompt("续费服务已暂停，请联系官方人员。\n电话：0000-00000000");
            return;
        }
        // The total is the price times the count, computed as a float: a price of "99.5" with a
        // count of 2 gives "199". A price that float.Parse rejects throws here.
        _allPay = (float.Parse(_model.price) * num).ToString();
        _all.text = "[474747]合计：[-][F08129]￥" + _allPay + "[-]";
    }

    private void _OnPay(GameObject g)
    {
        if (_isPay)
        {
            PopupManager.Prompt("订单正在处理中，请稍后……");
            return;
        }
        if(_payWay == PayWay.None)
        {
            PopupManager.Prompt("请选择一种支付方式！");
            return;
        }
        if (_model == null)
        {
            PopupManager.Prompt("续费服务已暂停，请联系官方人员。\n电话：0000-00000000");
            return;
        }
        // Cleared by _OnPaySuccess, or at once if the order cannot be created.
        _isPay = true;
        // Sends the total from the last _SetAll call and the stepper's current count, tagged as a
        // buy_maintain order for this package's id.
        ModelInfo.CreatePayOrder(delegate (KeyValuePair<bool, PayOrderResponseModel> kv) 
        {
            if (!kv.Key)
            {
                _isPay = false;
                PopupManager.Prompt(kv.Value.errmsg);
            }
        },_allPay,_payWay, OrderType.buy_maintain, _num.value.ToString(), _model.id);
    }

    private void _OnPaySuccess(bool isSuccess, MealOrderListItem model)
    {
        // Cleared on any result, so a failed payment can be retried.
        _isPay = false;
        if(isSuccess)
        {
            ViewManager.ShowVertical(ViewName.My_BuySuccess, 1f);
            Ipad_ViewManager.Delete(Ipad_ViewName.RenewalView);
            Ipad_MyView.instance.RemoveChildView(Ipad_ViewName.RenewalView);
        }
    }
}
