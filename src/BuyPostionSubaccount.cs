/*
 * Purchase view for either panorama slots or sub-accounts, chosen by calling BuyPostion or
 * BuySubaccount. Each sets the title, prompt and buy type, fetches the first meal item for its
 * order type, seeds the quantity field and stores the order type. The add and reduce buttons and
 * typed input each keep the quantity at or above _max, resize the field and recompute the total
 * through _SetPayAll. _SetPayAll stores _allNum and _allPay, and _OnPay sends those stored strings
 * with the chosen payment way. _isPay blocks repeat orders until the order callback or
 * ModelInfo._payCallback clears it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.sytelor;

public class BuyPostionSubaccount : MonoBehaviour
{

    public static BuyPostionSubaccount instance;

    /// <summary>
    /// 回退
    /// </summary>
    [SerializeField]
    private GameObject _back;

    /// <summary>
    /// 标题
    /// </summary>
    [SerializeField]
    private UILabel _title;

    [Header("设置用户名和提示个数")]
    [SerializeField]
    private UILabel _name;
    [SerializeField]
    private UILabel _prompt;

    [Header("购买数量")]
    [SerializeField]
    private UILabel _buyType;
    [SerializeField]
    private UILabel _buyName;
    [SerializeField]
    private UIInput _inputNum;
    [SerializeField]
    private GameObject _add;
    [SerializeField]
    private GameObject _reduce;
    //购买的最小值
    private int _maxCount;
    /// <summary>
    /// First item of the latest meal fetch. It is null until a fetch returns items, and _SetPayAll
    /// refuses to price without it.
    /// </summary>
    private SetMealItem _mealModel;

    /// <summary>
    /// 支付方法
    /// </summary>
    [Header("支付")]
    [SerializeField]
    private GameObject _alipay;
    [SerializeField]
    private GameObject _wechat;
    /// <summary>
    /// Last payment button whose Select child was shown, so that child can be hidden on the next
    /// choice.
    /// </summary>
    private GameObject _lastPay;
    /// <summary>
    /// 合计价格
    /// </summary>
    [Header("合计")]
    [SerializeField]
    private UILabel _all;
    [SerializeField]
    private GameObject _pay;

    private bool _isPay;

    [SerializeField]
    private UIWidget _bottomGroup;



    /// <summary>
    /// Until a mode and a payment way are chosen, the defaults are: no payment way, total "0",
    /// quantity "10" and the sub-account order type.
    /// </summary>
    private PayWay _payWay = PayWay.None;
    private string _allPay = "0";
    private string _allNum = "10";
    private OrderType _orderType = OrderType.buy_seller;

    
    private void Awake()
    {
        instance = this;
        // Runs in Awake, so the bottom group is adjusted before Start wires anything.
        if (UIManager.isIphoneX)
        {
            _SetBottomPos();
        }
    }

    private void OnDestroy()
    {
        ModelInfo._payCallback -= _OnPaySuccess;
        instance = null;
    }

    private void Start()
    {
        UIEventListener.Get(_back).onClick += _OnBack;
        UIEventListener.Get(_add).onClick += _OnAdd;
        UIEventListener.Get(_reduce).onClick += _OnReduce;
        EventDelegate.Add(_inputNum.onSubmit, _OnInput);
        EventDelegate.Add(_inputNum.onChange, _Input);
        UIEventListener.Get(_alipay).onClick += _OnAlipay;
        UIEventListener.Get(_wechat).onClick += _OnWechat;
        UIEventListener.Get(_pay).onClick += _OnPay;
        ModelInfo._payCallback += _OnPaySuccess;

    }
    /// <summary>
    /// 回退
    /// </summary>
    /// <param name="g"></param>
    private void _OnBack(GameObject g)
    {
        ViewManager.ShowVertical(ViewName.My_BuyService ,1);
        ViewManager.Delete(ViewName.My_BuyPostionSubaccount);
    }
    /// <summary>
    /// 购买仓位
    /// </summary>
    public void BuyPostion()
    {
        _Titile_Postion();
        _SetPrompt("当前全景仓位 0 个");
        ModelInfo.GetPanoramaCount((KeyValuePair<bool, PanoramaCountResponseModel> kv) =>
        {
            // Replaces the placeholder "0" prompt once the count arrives.
            _SetPrompt("当前全景仓位" + kv.Value.total + "个");
        }, false);

        _SetBuyType("全景仓位");
        _SetBuyPostionName();
        // Set right away, before the meal fetch returns, so the order type is ready for _OnPay.
        _orderType = OrderType.buy_pano;
    }
    /// <summary>
    /// 购买子账号
    /// </summary>
    public void BuySubaccount()
    {
        _TitleSubaccount();
        ModelManager.OnGetSubAccount((string str) =>
        {
            _SetPrompt("子账号" + str + "个");
        },false);
        _SetBuyType("子账号");
        _SetBuySubaccountName();
        _orderType = OrderType.buy_seller;
    }

    private void _Titile_Postion()
    {
        _title.text = "购买全景仓位";
    }
    private void _TitleSubaccount()
    {
        _title.text = "购买子账号";
    }

    private void _SetName(string n)
    {
        _name.text = n;
    }
    private void _SetPrompt(string s)
    {
        _prompt.text = s;
    }
    private void _SetBuyType(string s)
    {
        _buyType.text = s;
    }
    /// <summary>
    /// Wraps _maxCount. Every quantity path uses it as the lowest allowed value, and the meal fetch
    /// sets it.
    /// </summary>
    private int _max
    {
        get
        {
            return _maxCount;
        }
        set
        {
            _maxCount = value;
        }
    }
    /// <summary>
    /// 设置购买全景仓位名字
    /// </summary>
    private void _SetBuyPostionName()
    {
        Debug.Log("购买全景仓位");
        ModelManager.OnGetMealInfo((List<SetMealItem> list) =>
        {
            if(null != list && list.Count > 0)
            {
                _mealModel = list[0];
                _buyName.text = list[0].name + "(" + list[0].title + ")";
                int num = 0;
                // A numeric title becomes both the floor and the starting quantity, e.g. title
                // "20" gives 20. Any other title falls back to 10.
                bool isNum = int.TryParse(list[0].title, out num);
                if (isNum)
                {
                    _max = num;
                }
                else
                {
                    _max = 10;
                }
                _inputNum.value = _max.ToString();
            }
            else
            {
                // With no items, the name label's parent is hidden and _mealModel keeps any
                // earlier value. _SetPayAll then prompts unless an earlier fetch set _mealModel.
                _buyName.transform.parent.gameObject.SetActive(false);
            }
            _SetPayAll();
        } , OrderType.buy_pano);
    }
    /// <summary>
    /// 设置购买子账号名字
    /// </summary>
    private void _SetBuySubaccountName()
    {
        Debug.Log("购买子账号");
        ModelManager.OnGetMealInfo((List<SetMealItem> list) =>
        {
            if (null != list && list.Count > 0)
            {
                _mealModel = list[0];

                _buyName.text = list[0].name;
                // Sub-accounts use 1 as both the floor and the starting quantity.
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
    private void _OnAdd(GameObject g)
    {
        int num = 0;
        _inputNum.value = _inputNum.label.text.Trim();
        bool isNum = int.TryParse(_inputNum.value, out num);
        if (isNum)
        {
            num++;
        }
        else
        {
            // Unparsable text jumps to _max instead of being incremented. This path has no upper
            // cap.
            num = _max;
        }
        string text = num.ToString();
        _inputNum.value = text;

        _UpdateAnchor();

        _SetPayAll();
    }

    private void _OnReduce(GameObject g)
    {

        int num = 0;
        _inputNum.value = _inputNum.label.text.Trim();
        bool isNum = int.TryParse(_inputNum.value, out num);
        if (isNum)
        {
            num--;
        }
        else
        {
            num = _max;
        }
        // Never below _max: with _max 10, "11" steps to 10 and "10" stays at 10.
        if (num <= _max)
        {
            num = _max;
        }
        string text = num.ToString();
        _inputNum.value = text;

        _UpdateAnchor();

        _SetPayAll();
    }

    UIWidget _mInputBg;
    UIWidget _inputBg
    {
        get
        {
            if (_mInputBg == null)
            {
                _mInputBg = _inputNum.transform.GetChild(0).GetComponent<UIWidget>();
            }
            return _mInputBg;
        }
    }

    UIWidget _mReduceBg;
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
    BoxCollider _mInputBox;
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

    /// <summary>
    /// 更新大小
    /// </summary>
    void _UpdateAnchor()
    {
        int lableWidth = _inputNum.label.width;
        // Same sizing as the stepper's: label width plus 22, never below 68.
        int value = lableWidth + 22;
        if (value <= 68)
        {
            value = 68;
        }
        _inputBg.width = value;

        _UpdateBox();

        _reduceBg.ResetAnchors();
    }


    private void _UpdateBox()
    {
        _inputBox.size = new Vector3(_inputBg.width + 24, 80, 0);
        _inputBox.center = new Vector3(-_inputNum.label.width * 0.5f, 0, 0);
    }

    private void _OnInput()
    {
        int num = 1;
        bool isNum = int.TryParse(_inputNum.value.Trim(), out num);
        // On submit, text that fails to parse or is at most _max becomes _max.
        if (!isNum || num <= _max)
        {
            num = _max;
        }

        string text = num.ToString();
        _inputNum.value = text;
        _UpdateAnchor();
        Debug.Log("输入");
        _SetPayAll();
    }
    private void _Input()
    {
        int num = 1;
        // Checks in order: unparsable text gives _max, 999 or more is capped at 999, and anything
        // at most _max is raised to _max. With _max 10, "5" gives 10 and "1500" gives 999.
        bool isNum = int.TryParse(_inputNum.value.Trim(), out num);
        if (!isNum)
        {
            num = _max;
        }else if( num >= 999)
        {
            num = 999;
        }else if( num <= _max )
        {
            num = _max;
        }
        string text = num.ToString();
        _inputNum.value = text;
        _UpdateAnchor();
        _SetPayAll();
    }

    private void _OnAlipay(GameObject g)
    {
        _payWay = PayWay.AliPay;
        _ChoesePay(_alipay);
    }
    private void _OnWechat(GameObject g)
    {
        _payWay = PayWay.WXPay;
        _ChoesePay(_wechat);
    }

    /// <summary>
    /// Each payment button needs a child named Select that serves as its selected mark.
    /// </summary>
    private void _ChoesePay(GameObject g)
    {
        if( null != _lastPay )
        {
            _lastPay.transform.Find("Select").gameObject.SetActive(false);
        }
        g.transform.Find("Select").gameObject.SetActive(true);
        _lastPay = g;
    }

    /// <summary>
    /// Stops with a prompt at the first failure: no meal item, a quantity that is unparsable or
    /// below _max, or an unparsable price. In those cases _allNum and _allPay keep their previous
    /// values. The total is price times quantity, e.g. price "2.5" with 4 gives "10".
    /// </summary>
    private void _SetPayAll()
    {
        if( null == _mealModel )
        {
            PopupManager.Prompt("该项服务已停止，\n请联系官方人员。\n电话00000000", 2, 1, false);
            return;
        }

        int num = 0;
        bool isNum = int.TryParse(_inputNum.value.Trim(), out num);
        if( !isNum || num < _max)
        {
            PopupManager.Prompt("请输入您的购买个数！", 2, 1, false);
            return;
        }

        float result = 0;
        bool isResult = float.TryParse(_mealModel.price, out result);
        if(!isResult)
        {
            PopupManager.Prompt("该服务已暂停，\n请联系官方人员。\n电话00000000", 2, 1, false);
            return;
        }
        _allNum = num.ToString();
        _allPay = (float.Parse(_mealModel.price) * num).ToString();
        if (!string.IsNullOrEmpty(_allPay))
        {
            _all.text = "￥" + _allPay;
        }else
        {
            _all.text = string.Empty;
        }
        // Re-anchors the first child of _all so it follows the new total text.
        _textAnchor.ResetAnchors();
    }

    /// <summary>
    /// 文本anchor
    /// </summary>
    UILabel _mTextAnchor;
    /// <summary>
    /// 文本锚定位
    /// </summary>
    UILabel _textAnchor
    {
        get
        {
            if( null == _mTextAnchor)
            {
               _mTextAnchor =  _all.transform.GetChild(0).GetComponent<UILabel>();
            }
            return _mTextAnchor;
        }
    }
    /// <summary>
    /// Sends whatever _allPay and _allNum hold, which stay at "0" and "10" if _SetPayAll never
    /// completed.
    /// </summary>
    private void _OnPay(GameObject g)
    {
        if(_isPay)
        {
            PopupManager.Prompt("订单处理中，请稍后……", 2, 1, false);
            return;
        }
        if ( _payWay == PayWay.None)
        {
            PopupManager.Prompt("请选择一种支付方式", 2, 1, false);
            return;
        }
        _isPay = true;

        PopupManager.Prompt("订单处理中，请稍后……", 4 , 1, true);
        // Failure handling hides the pending prompt. Error code 88038688 opens a dialog leading to
        // the purchase record view; other errors show errmsg.
        ModelInfo.CreatePayOrder((KeyValuePair<bool, PayOrderResponseModel> kv) =>
        {
            _isPay = false;
            if (!kv.Key)
            {
                if (null != PopupManager._prompt)
                {
                    PopupManager._prompt.Hide();
                }
                if (kv.Value.errcode == 88038688)
                {
                    PopupManager.ShowTitleBtns(kv.Value.errmsg, "去处理", "取消", () => {
                        ViewManager.ShowVertical(ViewName.My_BuyRecord, UIManager.ScreenWidthRadio);
                        ViewManager.Delete(ViewName.My_BuyPostionSubaccount);
                    });
                }
                else
                {
                    PopupManager.Prompt(kv.Value.errmsg, 2, 1, false);
                }
            }
        }, _allPay, _payWay, _orderType, _allNum , null);
    }

    /// <summary>
    /// Clears _isPay for any result. Only success opens the success view and deletes this one.
    /// </summary>
    private void _OnPaySuccess(bool isSuccess, MealOrderListItem model)
    {
        _isPay = false;
        if(isSuccess)
        {
            ViewManager.ShowVertical(ViewName.My_BuySuccess, 1);
            ViewManager.Delete(ViewName.My_BuyPostionSubaccount);
        }
    }
    private void _SetBottomPos()
    {
        // Adds UIManager.BottomSpace to the top anchor's absolute offset and reapplies anchors.
        // Each call adds the offset again.
        _bottomGroup.topAnchor.absolute += (int)UIManager.BottomSpace;
        _bottomGroup.ResetAnchors();
    }
}
