/*
 * Screen for buying sub-accounts: it sets a quantity, shows the total, picks a pay method and
 * creates the order. Start wires the controls, subscribes to ModelInfo._payCallback and loads the
 * user's name, level, sub-account count and the first meal item. Every quantity edit resizes the
 * input background and collider, then recomputes the total in _SetPayAll, which needs a meal model
 * and a quantity of at least _max. _OnPay sends the last computed total and count, and a
 * successful result closes this view and shows the success view. Awake sets the static instance
 * and OnDestroy clears it along with the subscription.
 */
using com.sytelor;
using System;
using UnityEngine;

public class Ipad_BuySubaccountView : MonoBehaviour
{
    public static Ipad_BuySubaccountView instance;

    [SerializeField]
    GameObject _back;

    [Header("设置用户名和提示个数")]
    [SerializeField]
    UILabel _name;
    [SerializeField]
    UILabel _tag;
    [SerializeField]
    UILabel _prompt;

    [Header("购买数量")]
    [SerializeField]
    UILabel _buyName;
    [SerializeField]
    UIInput _inputNum;
    [SerializeField]
    GameObject _add;
    [SerializeField]
    GameObject _reduce;

    SetMealItem _mealModel;

    UIWidget _mInputBg;
    UIWidget _mReduceBg;
    /// <summary>
    /// Smallest quantity _SetPayAll accepts and the value _OnInput pushes low entries up to; it
    /// becomes 1 once meal info arrives.
    /// </summary>
    int _max = 100;

    BoxCollider _mInputBox;

    [Header("支付")]
    [SerializeField]
    GameObject _alipay;

    [SerializeField]
    GameObject _wechat;

    PayWay _payWay = PayWay.None;
    GameObject _lastPay;

    [Header("合计")]
    [SerializeField]
    UILabel _all;

    [SerializeField]
    GameObject _pay;

    /// <summary>
    /// Blocks a second order until the create-order callback or the pay result clears it.
    /// </summary>
    bool _isPay = false;

    /// <summary>
    /// _allPay and _allNum hold the values from the last successful _SetPayAll; a later failed
    /// check leaves them unchanged, and they start as "0" and "100".
    /// </summary>
    string _allPay = "0";
    string _allNum = "100";
    OrderType _orderType = OrderType.buy_seller;

    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        // Unsubscribing keeps a destroyed view from receiving pay results.
        ModelInfo._payCallback -= _OnPaySuccess;
        instance = null;
    }

    void Start()
    {
        UIEventListener.Get(_back).onClick += _OnBack;
        UIEventListener.Get(_add).onClick += _OnAdd;
        UIEventListener.Get(_reduce).onClick += _OnReduce;
        EventDelegate.Add(_inputNum.onSubmit, _OnInput);

        UIEventListener.Get(_alipay).onClick += _OnAlipay;
        UIEventListener.Get(_wechat).onClick += _OnWechat;

        UIEventListener.Get(_pay).onClick += _OnPay;
        ModelInfo._payCallback += _OnPaySuccess;

        _SetNameVsTag();
        BuySubaccount();
    }

    //返回按钮
    void _OnBack(GameObject g)
    {
        Ipad_ViewManager.Show(Ipad_ViewName.BuyServiceView, 1f);
        Ipad_ViewManager.Delete(Ipad_ViewName.BuySubaccountView);
        Ipad_MyView.instance.RemoveChildView(Ipad_ViewName.BuySubaccountView);
    }

    public void BuySubaccount() {
        _prompt.gameObject.SetActive(false);
        _SetPrompt("子账号 0 个");
        ModelManager.OnGetSubAccount((str) =>
        {
            _prompt.gameObject.SetActive(true);
            // A null or empty count from the server is shown as 0.
            str = string.IsNullOrEmpty(str) ? "0" : str;
            _SetPrompt("子账号:" + str + " 个");
        });
        _SetBuySubaccountName();
        _orderType = OrderType.buy_seller;
    }

    //设置用户昵称和当前账户等级
    void _SetNameVsTag()
    {
        _name.gameObject.SetActive(false);
        ModelInfo.GetStoreInfo(AppConfig.IsLogined, (kv) =>
        {
            if (kv.Key)
            {
                _name.gameObject.SetActive(true);
                StoreInfoResponseModel model = kv.Value;
                _name.text = model.name;
            }

            _tag.ResetAnchors();
            _tag.GetComponentInChildren<UISprite>().ResetAnchors();
        });

        _tag.gameObject.SetActive(false);
        ModelManager.OnGetAccountLevel1((str) =>
        {
            _tag.gameObject.SetActive(true);
            _tag.text = str;
            _tag.ResetAnchors();
            _tag.GetComponentInChildren<UISprite>().ResetAnchors();
        });
    }

    void _SetPrompt(string s)
    {
        _prompt.text = s;
    }

    //设置名字
    void _SetBuySubaccountName()
    {
        ModelManager.OnGetMealInfo((list) =>
        {
            // Only the first meal item is used; with none, the buy-name row's parent is hidden and
            // _SetPayAll then reports the service as stopped.
            _mealModel = (null != list && list.Count > 0) ? list[0] : null;
            if (null != list && list.Count > 0)
            {
                _buyName.text = list[0].name;
                _max = 1;
                _inputNum.value = "1";
            }
            else
            {
                _buyName.transform.parent.gameObject.SetActive(false);
            }

            _SetPayAll();
        }, OrderType.buy_seller);
    }

    //数字增加响应函数
    void _OnAdd(GameObject g)
    {
        int i = 0;
        // The value is reread from the trimmed label text; text that is not a number resets the
        // count to 0, with no upper limit on increments.
        _inputNum.value = _inputNum.label.text.Trim();
        bool b = int.TryParse(_inputNum.value, out i);
        if (b)
        {
            i++;
        }
        else
        {
            i = 0;
        }
        string st = i.ToString();
        _inputNum.value = st;
        _UpdateAnchor();

        _SetPayAll();
    }

    //数字减小响应函数
    void _OnReduce(GameObject g)
    {
        int i = 0;
        _inputNum.value = _inputNum.label.text.Trim();
        bool b = int.TryParse(_inputNum.value, out i);
        if (b)
        {
            i--;
        }
        else
        {
            i = 0;
        }
        // The count never goes below 0; "1" becomes 0, which _SetPayAll then rejects because it is
        // below _max.
        if (i <= 0)
        {
            i = 0;
        }
        string st = i.ToString();
        _inputNum.value = st;
        _UpdateAnchor();

        _SetPayAll();
    }

    UIWidget _inputBg
    {
        get
        {
            if (null == _mInputBg)
            {
                _mInputBg = _inputNum.transform.GetChild(0).GetComponent<UIWidget>();
            }
            return _mInputBg;
        }
    }
    UIWidget _reduceBg
    {
        get
        {
            if (null == _mReduceBg)
            {
                _mReduceBg = _reduce.GetComponent<UIWidget>();
            }
            return _mReduceBg;
        }
    }
    BoxCollider _inputBox
    {
        get
        {
            if (null == _mInputBox)
            {
                _mInputBox = _inputNum.transform.GetComponent<BoxCollider>();
            }
            return _mInputBox;
        }
    }

    //更新点击宽度
    void _UpdateAnchor()
    {
        // Background width is the label width plus 22, with a floor of 68: a label 30 wide gives
        // 68, one 60 wide gives 82.
        int i = _inputNum.label.width + 22;
        if (i <= 68)
            i = 68;
        _inputBg.width = i;

        _UpdateBox();

        _reduceBg.ResetAnchors();
    }
    void _UpdateBox()
    {
        // The collider is 24 wider than the background and 80 tall, centred left by half the label
        // width (a label 60 wide puts it at x -30).
        _inputBox.size = new Vector3(_inputBg.width + 24, 80, 0);
        _inputBox.center = new Vector3(-_inputNum.label.width * 0.5f, 0, 0);
    }

    //输入框响应函数
    void _OnInput()
    {
        int i = 0;
        bool b = int.TryParse(_inputNum.value.Trim(), out i);

        // Non-numbers and values at or below _max become _max: with _max 1, "0" becomes 1 and "5"
        // stays 5.
        if (!b || i <= _max)
        {
            i = _max;
        }

        string st = i.ToString();
        _inputNum.value = st;

        _UpdateAnchor();

        _SetPayAll();
    }

    //选择支付方式
    void _OnAlipay(GameObject g)
    {
        _payWay = PayWay.AliPay;
        _ChoesePay(_alipay);
    }

    void _OnWechat(GameObject g)
    {
        _payWay = PayWay.WXPay;
        _ChoesePay(_wechat);
    }

    void _ChoesePay(GameObject g)
    {
        if (null != _lastPay)
        {
            // Each pay button holds a child named "Select" that marks it chosen; the previous
            // choice is cleared first.
            _lastPay.transform.Find("Select").gameObject.SetActive(false);
        }
        g.transform.Find("Select").gameObject.SetActive(true);
        _lastPay = g;
    }

    //设置价格
    void _SetPayAll()
    {
        // With no meal item, only a prompt appears and the total label is left as it was.
        if (_mealModel == null)
        {
            PopupManager.Prompt("该项服务已停止，\n请联系官方人员。\n电话55501234");
            return;
        }

        int i = 0;
        bool b = int.TryParse(_inputNum.value.Trim(), out i);
        // Quantities below _max show a zero total without changing the stored _allPay or _allNum.
        if (!b || i < _max)
        {
            PopupManager.Prompt("请输入您的购买个数！");
            _all.text = "[474747]合计：[-][F08129]￥0[-]";
            return;
        }

        int x = 0;
        // The price must parse as an integer, though the total uses float.Parse: "30" times 3
        // gives "90", while "29.9" is rejected here.
        bool r = int.TryParse(_mealModel.price, out x);
        if (!r)
        {
            PopupManager.Prompt("该服务已暂停，\n请联系官方人员。\n电话55501234");
            _all.text = "[474747]合计：[-][F08129]￥0[-]";
            return;
        }

        _allNum = i.ToString();
        _allPay = (float.Parse(_mealModel.price) * i).ToString();
        if (string.IsNullOrEmpty(_allPay))
        {
            _allPay = "0";
        }
        _all.text = "[474747]合计：[-][F08129]￥" + _allPay + "[-]";
    }

    void _OnPay(GameObject g)
    {
        if (_isPay)
        {
            PopupManager.Prompt("订单处理中，请稍后……");
            return;
        }

        if (_payWay == PayWay.None)
        {
            PopupManager.Prompt("请选择一种支付方式");
            return;
        }

        _isPay = true;
        // This callback only clears the busy flag; the outcome is handled in _OnPaySuccess.
        ModelInfo.CreatePayOrder((kv) =>
        {
            _isPay = false;
        }, _allPay, _payWay, _orderType, _allNum);
    }
    void _OnPaySuccess(bool isSuccess, MealOrderListItem model)
    {
        _isPay = false;
        // On failure the view stays open with the busy flag cleared so the user can retry.
        if (isSuccess)
        {
            ViewManager.ShowVertical(ViewName.My_BuySuccess, 1f);
            Ipad_ViewManager.Delete(Ipad_ViewName.BuySubaccountView);
            Ipad_MyView.instance.RemoveChildView(Ipad_ViewName.BuySubaccountView);
        }
    }
}
