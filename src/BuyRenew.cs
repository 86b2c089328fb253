/*
 * Runs a renewal purchase screen. On start it fetches the maintenance meal list, takes the first
 * entry as the product, and shows a quantity control with a running total. The user picks Alipay
 * or WeChat, and the pay button sends the total, pay way, quantity and meal id to
 * ModelInfo.CreatePayOrder. _isPay blocks repeat orders until the order callback reports a failure
 * or the static ModelInfo._payCallback event fires. On success that event replaces this view with
 * the success view.
 */
using com.sytelor;
using System.Collections.Generic;
using UnityEngine;

public class BuyRenew : MonoBehaviour
{
    [SerializeField] private GameObject _back;
    [SerializeField] private UILabel _price;
    [SerializeField] private AddReduce _num;
    private SetMealItem _model;
    /// <summary>
    /// None means no method has been chosen yet, and _OnPay refuses to order until a pay button
    /// sets it.
    /// </summary>
    private PayWay _payWay = PayWay.None;

    [Header("支付")]
    [SerializeField] private GameObject _alipay;
    [SerializeField] private GameObject _wechat;
    private GameObject _lastPay;

    [Header("说名")]
    [SerializeField] private UILabel _explain;

    [Header("合计")]
    [SerializeField] private UILabel _all;
    /// <summary>
    /// Total kept as a string because that form is passed straight to CreatePayOrder. It stays "0"
    /// until the meal list arrives.
    /// </summary>
    private string _allPay = "0";

    [SerializeField] private GameObject _pay;
    /// <summary>
    /// Set when an order request goes out and cleared by the order callback or by _OnPaySuccess.
    /// </summary>
    private bool _isPay = false;

    [SerializeField]
    private UIWidget _bottomGroup;
    private void Start()
    {
        // On iPhone X layouts the bottom group is raised before the buttons are wired.
        if (UIManager.isIphoneX)
        {
            _SetBottomPos();
        }

        UIEventListener.Get(_back).onClick += _OnBack;
        UIEventListener.Get(_alipay).onClick += _OnAlipay;
        UIEventListener.Get(_wechat).onClick += _OnWechat;
        UIEventListener.Get(_pay).onClick += _OnPay;
        // Every quantity change recomputes the total through _SetAll.
        _num.numChange = _SetAll;
        // This is a static event, so OnDestroy must unsubscribe or the event keeps calling into
        // the destroyed component.
        ModelInfo._payCallback += _OnPaySuccess;
        ModelManager.OnGetMealInfo((List<SetMealItem> list) =>
        {
            // A null or empty list leaves _model null, and both _SetAll and _OnPay then show the
            // same pause message.
            if (list == null || list.Count < 1)
            {
                PopupManager.Prompt("续费服务已暂停，请联系官方人员。\n电话：010-55501234");
            }
            else
            {
                _model = list[0];
                _num.InfoSet(_model.name, _model.number);
                // Starts the total at quantity 1, so a price of "300" shows ￥300.
                _SetAll(1);
            }
        }, OrderType.buy_maintain);
    }
    private void OnDestroy()
    {
        ModelInfo._payCallback -= _OnPaySuccess;
    }

    private void _OnBack(GameObject g)
    {
        ViewManager.ShowVertical(ViewName.My_BuyService);
        ViewManager.Delete(ViewName.My_BuyRenew);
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
    /// <summary>
    /// 选择支付方式
    /// </summary>
    /// <param name="g"></param>
    private void _ChoesePay(GameObject g)
    {
        if (_lastPay != null)
        {
            _lastPay.transform.Find("Select").gameObject.SetActive(false);
        }
        g.transform.Find("Select").gameObject.SetActive(true);
        _lastPay = g;
    }

    private void _SetAll(int num)
    {
        if (_model == null)
        {
            PopupManager.Prompt("续费服务已暂停，请联系官方人员。\n电话：010-55501234");
            return;
        }
        // The price string is parsed as a float and multiplied by the quantity; for example "99.5"
        // with quantity 3 gives 298.5, shown as ￥298.5.
        _allPay = (float.Parse(_model.price) * num).ToString();
        _all.text = "￥" + _allPay;
        // Re-applies the anchors of the label's first child after the text width changes.
        _all.transform.GetChild(0).GetComponent<UILabel>().ResetAnchors();
    }

    /// <summary>
    /// 购买
    /// </summary>
    /// <param name="g"></param>
    private void _OnPay(GameObject g)
    {
        // Checks run in order (pending order, missing product, missing pay way), and the flag is
        // set and the request sent only when all pass.
        if (_isPay)
        {
            PopupManager.Prompt("订单正在处理中，请稍后……");
            return;
        }
        if (_model == null)
        {
            PopupManager.Prompt("续费服务已暂停，请联系官方人员。\n电话：010-55501234");
            return;
        }
        if (_payWay == PayWay.None)
        {
            PopupManager.Prompt("请选择一种支付方式！");
            return;
        }
        _isPay = true;
        PopupManager.Prompt("订单处理中，请稍后……", 4f, 1f, true);
        Debug.Log(_allPay + "  " + _payWay + "  " + OrderType.buy_maintain + "  " + _num.value.ToString());
        // This callback handles only failure (Key false): it hides the prompt, then shows errmsg,
        // or for errcode 88038688 a dialog whose confirm button opens purchase records and deletes
        // this view. Success arrives through _payCallback instead.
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
                    () => {
                        ViewManager.ShowVertical(ViewName.My_BuyRecord, UIManager.ScreenWidthRadio);
                        ViewManager.Delete(ViewName.My_BuyRenew);
                    }, null);
                }
                else
                {
                    PopupManager.Prompt(orderModel.Value.errmsg);
                }
            }
        }, _allPay, _payWay, OrderType.buy_maintain, _num.value.ToString(), _model.id);
    }
    private void _OnPaySuccess(bool isSuccess, MealOrderListItem model)
    {
        // Any pay result clears the pending flag, but only success navigates away.
        _isPay = false;
        if (isSuccess)
        {
            ViewManager.ShowVertical(ViewName.My_BuySuccess);
            ViewManager.Delete(ViewName.My_BuyRenew);
        }
    }
    private void _SetBottomPos()
    {
        //底部信息组上移
        _bottomGroup.topAnchor.absolute += (int)UIManager.BottomSpace;
        // Adds BottomSpace to the top anchor's absolute offset, then re-applies anchors so the new
        // offset takes effect.
        _bottomGroup.ResetAnchors();
    }
}
