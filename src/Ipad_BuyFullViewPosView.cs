/*
 * Drives the panorama-slot purchase panel: it shows the store name, account tag and current slot
 * count, takes a quantity and a payment method, and sends an order. Start wires the buttons and
 * the quantity input, then BuyPostion loads the package, whose title sets the minimum quantity
 * _max and whose price drives the total. Each quantity change goes through _UpdateAnchor to resize
 * the input, then _SetPayAll to recompute _allNum and _allPay, which _OnPay sends with _payWay and
 * _orderType. _isPay blocks repeat orders until the create-order callback or the shared
 * ModelInfo._payCallback clears it.
 */
using UnityEngine;
using System.Collections.Generic;
using com.sytelor;

public class Ipad_BuyFullViewPosView : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null whenever no panel exists.
    /// </summary>
    public static Ipad_BuyFullViewPosView instance;//静态实例对象
    [SerializeField]
    GameObject _back;//返回按钮
    #region 账号和提示个数
    [Header("设置用户名和提示个数")]
    [SerializeField]
    UILabel _name;
    [SerializeField]
    UILabel _tag;
    [SerializeField]
    UILabel _prompt;
    #endregion

    #region 购买对象
    [Header("购买数量")]
    [SerializeField]
    UILabel _buyName;
    /// <summary>
    /// First package returned for buy_pano; while null, _SetPayAll stops with the stopped-service
    /// prompt.
    /// </summary>
    SetMealItem _mealModel;
    [SerializeField]
    UIInput _inputNum;
    [SerializeField]
    GameObject _add;
    [SerializeField]
    GameObject _reduce;
    UIWidget _mInputBg;
    /// <summary>
    /// Found lazily on first use: the input's first child widget, whose width follows the typed
    /// number.
    /// </summary>
    UIWidget _inputBg { get { if (null == _mInputBg) { _mInputBg = _inputNum.transform.GetChild(0).GetComponent<UIWidget>(); } return _mInputBg; } }
    UIWidget _mReduceBg;
    UIWidget _reduceBg { get { if (null == _mReduceBg) { _mReduceBg = _reduce.GetComponent<UIWidget>(); } return _mReduceBg; } }
    BoxCollider _mInputBox;
    BoxCollider _inputBox { get { if (null == _mInputBox) { _mInputBox = _inputNum.transform.GetComponent<BoxCollider>(); } return _mInputBox; } }
    #endregion

    #region 支付方式
    [Header("支付")]
    [SerializeField]
    GameObject _alipay;
    [SerializeField]
    GameObject _wechat;
    GameObject _lastPay;
    #endregion
    #region 合计
    [Header("合计")]
    [SerializeField]
    UILabel _all;
    #endregion
    [SerializeField]
    GameObject _pay;
    bool _isPay;
    /// <summary>
    /// Minimum purchase quantity, replaced by the numeric package title once it loads.
    /// </summary>
    int _max = 100;
    PayWay _payWay = PayWay.None;
    /// <summary>
    /// Total price and quantity sent by _OnPay; overwritten only when _SetPayAll passes all its
    /// checks.
    /// </summary>
    string _allPay = "100";
    string _allNum = "10";
    OrderType _orderType = OrderType.buy_seller;

    void Awake()
    {
        instance = this;
    }
    void OnDestroy()
    {
        // Unsubscribing keeps the static shared callback from calling into a destroyed panel.
        ModelInfo._payCallback -= _OnPaySuccess;
        instance = null;//防止内存泄露
    }

    void Start()
    {
        UIEventListener.Get(_back).onClick += _OnBack;//返回按钮
        UIEventListener.Get(_add).onClick += _OnAdd;
        UIEventListener.Get(_reduce).onClick += _OnReduce;
        EventDelegate.Add(_inputNum.onSubmit, _OnInput);

        UIEventListener.Get(_alipay).onClick += _OnAlipay;
        UIEventListener.Get(_wechat).onClick += _OnWechat;

        UIEventListener.Get(_pay).onClick += _OnPay;
        ModelInfo._payCallback += _OnPaySuccess;

        // Second submit handler: an unparsable or below-10 value becomes 10 before the input is
        // resized and the total recomputed.
        EventDelegate.Add(_inputNum.onSubmit, delegate () {
            string s = _inputNum.value;
            int n ; 
            bool ok = int.TryParse(s, out n);
            if (!ok || n < 10)
            {
                n = 10;
                _inputNum.value = "10";  
            }
            _UpdateAnchor();
            _SetPayAll();
        });
        _SetNameVsTag();//设置名字和子账号
        BuyPostion();//默认显示全景仓位信息
    }
    void _OnBack(GameObject g)
    {
        Ipad_ViewManager.Show(Ipad_ViewName.BuyServiceView);
        Ipad_ViewManager.Delete(Ipad_ViewName.BuyFullViewPosView);
        //从Ipad_MyView的list中移除
        Ipad_MyView.instance.RemoveChildView(Ipad_ViewName.BuyFullViewPosView);
    }

    #region 全景仓位（默认）
    public void BuyPostion()
    {
        _prompt.gameObject.SetActive(false);
        _SetPrompt("当前全景仓位 0 个");
        //请求单页，更新提示
        ModelInfo.GetPanoramaCount(delegate (KeyValuePair<bool, PanoramaCountResponseModel> kv) 
        {
            _prompt.gameObject.SetActive(true);
            // An empty total from the server is shown as 0.
            string total = string.IsNullOrEmpty(kv.Value.total) ? "0" : kv.Value.total;
            _SetPrompt("当前全景仓位" + total + "个");
        }, false);
        _SetBuyPostionName();
        // Order type switches to panorama purchase here; the field starts as buy_seller.
        _orderType = OrderType.buy_pano;
    }
    #endregion

    #region 账号和子账号
    void _SetNameVsTag()
    {
        // The name and tag labels are each hidden until their own request answers; both callbacks
        // reset the tag and its sprite anchors so they lay out again after either text changes.
        _name.gameObject.SetActive(false);
        ModelInfo.GetStoreInfo(AppConfig.IsLogined, delegate (KeyValuePair<bool, StoreInfoResponseModel> kv)
        {
            if (kv.Key)
            {
                _name.gameObject.SetActive(true);
                StoreInfoResponseModel store = kv.Value;
                _name.text = store.name;
            }
            _tag.ResetAnchors();
            _tag.GetComponentInChildren<UISprite>().ResetAnchors();
        }, false);

        _tag.gameObject.SetActive(false);
        ModelManager.OnGetAccountLevel1(delegate (string str)
        {
            _tag.gameObject.SetActive(true);
            _tag.text = str;
            _tag.ResetAnchors();
            _tag.GetComponentInChildren<UISprite>().ResetAnchors();
        });
    }
    #endregion

    void _SetPrompt(string s)
    {
        _prompt.text = s;
    }

    void _SetBuyPostionName()
    {
        ModelManager.OnGetMealInfo(delegate (List<SetMealItem> list)
        {
            if (null != list && list.Count > 0)
            {
                _mealModel = list[0];

                _buyName.text = list[0].name + "(" + list[0].title + ")";
                int n ;
                // Example: title "20" gives _max 20 and a starting quantity of 20; a non-numeric
                // title gives 10.
                bool k = int.TryParse(list[0].title, out n);
                if (k)
                {
                    _max = n;
                }
                else
                {
                    _max =10;
                }
                _inputNum.value = _max.ToString();
            }
            else
            {
                // With no package the quantity row's parent is hidden, and _SetPayAll then prompts
                // if _mealModel was never set.
                _buyName.transform.parent.gameObject.SetActive(false);
            }
            _SetPayAll();
        }, OrderType.buy_pano);
    }

    void _OnAdd(GameObject g)
    {
        int n = 10;
        // Value is re-synced from the trimmed label text before parsing; unparsable text restarts
        // the count at 10.
        _inputNum.value = _inputNum.label.text.Trim();
        bool k = int.TryParse(_inputNum.value, out n);
        if (k)
        {
            ++n;
        }
        else
        {
            n = 10;
        }
        string s = n.ToString();
        _inputNum.value = s;
        _UpdateAnchor();
        _SetPayAll();
    }
    void _OnReduce(GameObject g)
    {
        int n = 10;
        _inputNum.value = _inputNum.label.text.Trim();
        bool k = int.TryParse(_inputNum.value, out n);
        if (k)
        {
            --n;
        }
        else
        {
            n = 10;
        }
        // Floor of 10: 11 becomes 10, and 10 would become 9 but is raised back to 10.
        if (n <= 10)
        {
            n = 10;
        }
        string s = n.ToString();
        _inputNum.value = s;
        _UpdateAnchor();
        _SetPayAll();
    }

    void _UpdateAnchor()
    {
        // Background is label width plus 22, at least 48: a 20-wide label gives 42, raised to 48;
        // a 60-wide label gives 82.
        int width = _inputNum.label.width + 22;
        if (width <= 48)
        {
            width = 48;
        }
        _inputBg.width = width;
        _UpdateBox();
        _reduceBg.ResetAnchors();
    }

    void _UpdateBox()
    {
        // Collider is 24 wider than the background and shifted left by half the label width: with
        // an 82-wide background and a 60-wide label, size x is 106 and center x is -30.
        _inputBox.size = new Vector3(_inputBg.width + 24, 80, 0);
        _inputBox.center = new Vector3(-_inputNum.label.width * 0.5f, 0, 0);
    }

    void _OnInput()
    {
        int n = 0;//方案的个数
        bool k = int.TryParse(_inputNum.value.Trim(), out n);
        // Any value not above _max, or unparsable, becomes _max: with _max 20, typing 15 or 20
        // gives 20 and 25 stays 25.
        if (!k || n <= _max)
        {
            n = _max;
        }
        string s = n.ToString();
        _inputNum.value = s;
        _UpdateAnchor();
        _SetPayAll();
    }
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
            // Only one payment button shows its Select child at a time; the previous one is
            // cleared first.
            _lastPay.transform.Find("Select").gameObject.SetActive(false);
        }
        g.transform.Find("Select").gameObject.SetActive(true);
        _lastPay = g;
    }
    void _SetPayAll()
    {
        if(_mealModel==null)
        {
            PopupManager.Prompt("该项服务已停止，\n请联系官方人员。\n电话55501234", 2);
            return;
        }
        int n = 10;
        bool k = int.TryParse(_inputNum.value.Trim(), out n);
        // Quantities below _max stop here and leave the earlier _allNum and _allPay unchanged.
        if (!k || n < _max)
        {
            PopupManager.Prompt("请输入您的购买个数！");
            return;
        }
        int m = 0;
        // Price must parse as an integer, then the total is computed as a float: price "5" with
        // quantity 12 gives "60".
        bool priceOk = int.TryParse(_mealModel.price, out m);
        if (!priceOk)
        {
            PopupManager.Prompt("该服务已暂停，\n请联系官方人员。\n电话55501234", 2);
            return;
        }
        _allNum = n.ToString();
        _allPay = (float.Parse(_mealModel.price) * n).ToString();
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
        // Set before the request so a second tap during the round trip only shows the processing
        // prompt.
        _isPay = true;

        ModelInfo.CreatePayOrder(delegate (KeyValuePair<bool, PayOrderResponseModel> kv) 
        {
            // Cleared on any outcome of order creation, success or not.
            _isPay = false;
        }, _allPay, _payWay, _orderType, _allNum);
    }

    /// <summary>
    /// Subscribed to the shared payment callback in Start; on success it opens the purchase-success
    /// view and removes this panel both from the view manager and from Ipad_MyView's child list.
    /// </summary>
    void _OnPaySuccess(bool isSuccess, MealOrderListItem model)
    {
        _isPay = false;
        if (isSuccess)
        {
            ViewManager.ShowVertical(ViewName.My_BuySuccess);
            Ipad_ViewManager.Delete(Ipad_ViewName.BuyFullViewPosView);
            Ipad_MyView.instance.RemoveChildView(Ipad_ViewName.BuyFullViewPosView);
        }
    }
}
