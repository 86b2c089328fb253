/*
 * Package purchase view. Start wires the back, privilege-toggle and pay buttons, fetches meal
 * items for the account's order type and loads the official contact number. PackageType reports
 * the user's choice through its static clickEvent and mealModel, and PaymentType through its
 * static payWay; _OnPay reads both to create an order. _isPay blocks repeat orders until either
 * the order callback or ModelInfo._payCallback clears it. OnDestroy unsubscribes that callback and
 * clears the static instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.sytelor;

public class BuyPackage : MonoBehaviour
{

    [SerializeField]
    private GameObject _back;
    /// <summary>
    /// When set, replaces the default return to the service view in _OnBack. The package view is
    /// deleted either way.
    /// </summary>
    public Action backEvent;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy.
    /// </summary>
    public static BuyPackage instance;

    [SerializeField]
    private UITable _table;
    [SerializeField]
    private List<PackageType> _packageList;

    /// <summary>
    /// Chosen in _SetPackage from the account type. It is used for the meal fetch and sent again
    /// with the order in _OnPay.
    /// </summary>
    private OrderType orderType;

    private PaymentType _alipay;
    private PaymentType _wechat;
    private PaymentType _transferAccounts;

    [Header("特权面板")]
    [SerializeField]
    private UIScrollView _scroll;
    [SerializeField]
    private TweenScale _tween;
    [SerializeField]
    private GameObject _privilege;
    [SerializeField]
    private Transform _arrow;
    [SerializeField]
    private TweenScaleUpdatePanel _updatePanel;

    private SpringPanel _sp;

    private bool _isClose;
    [SerializeField]
    private UILabel _phoneNum;
    [SerializeField]
    private GameObject _call;
    private OfficialContactInfoResponseModel _officialModel;
    [SerializeField]
    private UILabel _allPay;
    [SerializeField]
    private GameObject _goPay;
    
    private void Awake()
    {
        instance = this;

    }

    private void OnDestroy()
    {
        instance = null;
        ModelInfo._payCallback -= _OnPaySuccess;
    }

    private void Start()
    {
        UIEventListener.Get(_back).onClick += _OnBack;
        UIEventListener.Get(_privilege).onClick += _SwitchPrivilege;
        UIEventListener.Get(_goPay).onClick += _OnPay;
        // Assigned with =, not +=, so this view replaces any earlier handler on the static hook.
        PackageType.clickEvent = _SetAllPay;
        ModelInfo._payCallback += _OnPaySuccess;
        _SetPackage();
        _CallPhone();
    }

    private void _OnBack(GameObject g)
    {
        if (null != backEvent)
        {
            backEvent();
        }
        else
        {
            ViewManager.ShowVertical(ViewName.My_BuyService, 1);
        }
        ViewManager.Delete(ViewName.My_BuyPackage);
    }
    private void _SetPackage()
    {
        // Store accounts order store_grade and tryout accounts order upgrade_grade; the same type is
        // used for both the fetch and the order.
        orderType = OrderType.store_grade;
        if (ModelManager.OnGetAccountType() == AccountType.Tryout)
        {
            orderType = OrderType.upgrade_grade;
        }
        // Fixed id-to-slot mapping: id "2" fills _packageList[0] through id "5" filling
        // _packageList[3]. Other ids are ignored, and the list needs at least four entries.
        ModelManager.OnGetMealInfo((List<SetMealItem> list) =>
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].id == "2")
                {
                    _packageList[0].InfoSet(list[i]);
                }
                if (list[i].id == "3")
                {
                    _packageList[1].InfoSet(list[i]);
                }
                if (list[i].id == "4")
                {
                    _packageList[2].InfoSet(list[i]);
                }
                if (list[i].id == "5")
                {
                    _packageList[3].InfoSet(list[i]);
                }
                // Set on every loop pass so the table lays out again after slots receive content.
                _table.repositionNow = true;
            }
            return;
        }, orderType);
    }

    private void _SwitchPrivilege(GameObject g)
    {
        // Each click flips _isClose. The tween, the update panel and the arrow rotation all follow
        // the new value.
        _isClose = !_isClose;
        _tween.Play(_isClose);

        float arrowRotation = 180;
        if (_isClose)
        {
            arrowRotation = 180;
            _updatePanel.Close();
        }
        else
        {
            arrowRotation = 0;
            _updatePanel.Open();
        }
        _arrow.rotation = new Quaternion(arrowRotation, 1, 0, 0);

        // Makes sure the scroll view has a SpringPanel, adding one on first use, and keeps it in
        // _sp.
        _sp = _scroll.transform.GetComponent<SpringPanel>();
        if( null == _sp )
        {
            _sp = _scroll.gameObject.AddComponent<SpringPanel>();
        }
    }
    /// <summary>
    /// 客服电话
    /// </summary>
    private void _CallPhone()
    {
        _GetPhoneNum();
        UIEventListener.Get(_call).onClick += _OnCall;
    }
    private void _GetPhoneNum()
    {
        // Only a successful response stores the model and shows the number. Otherwise
        // _officialModel stays null and _OnCall shows a prompt instead of calling.
        ModelInfo.GetOfficialInfo((KeyValuePair<bool, OfficialContactInfoResponseModel> kv) =>
        {
            if (kv.Key)
            {
                _officialModel = kv.Value;
                _phoneNum.text = kv.Value.contact_number;
            }
        }, false);
    }
    private void _OnCall(GameObject g)
    {
        if(null != _officialModel)
        {
            _officialModel.CallPhone();
        }
        else
        {
            PopupManager.Prompt("无法获取官方电话", 2, 1, false);
        }
    }

    private void _SetAllPay(string str)
    {
        // Prefixes the amount with the yuan sign. The label's first child is then re-anchored so
        // it follows the new text width.
        _allPay.text = "￥" + str;
        _allPay.transform.GetChild(0).GetComponent<UILabel>().ResetAnchors();
    }

    private void _OnPay(GameObject g)
    {
        // Checks run in order: a pending order, then no package chosen, then no payment way. Each
        // failure shows a prompt and returns.
        if(_isPay)
        {
            PopupManager.Prompt("订单处理中，请到”购买记录“中查看您的订单", 2, 1, false);
            return;
        }
        if( null == PackageType.mealModel )
        {
            PopupManager.Prompt("请选择一种服务！", 2, 1, false);
            return;
        }

        if ( PaymentType.payWay == PayWay.None)
        {
            PopupManager.Prompt("请选择您的支付方式", 2, 1, false);
            return;
        }

        // Set before the request so further clicks are rejected until a callback clears it.
        _isPay = true;

        PopupManager.Prompt("订单处理中，请稍后……", 4, 1, true);
        // Success does nothing here; navigation waits for _OnPaySuccess. On failure the pending
        // prompt is hidden. Error code 88038688 opens a dialog whose confirm shows the purchase
        // record view and deletes this one; other errors show errmsg. Price and id come from the
        // chosen package, and quantity is fixed at "1".
        ModelInfo.CreatePayOrder((KeyValuePair<bool, PayOrderResponseModel> kv) =>
        {
            _isPay = false;
            if (kv.Key)
            {

            }
            else
            {
                if(null != PopupManager._prompt )
                {
                    PopupManager._prompt.Hide();
                }

                if( kv.Value.errcode == 88038688)
                {
                    PopupManager.ShowTitleBtns(kv.Value.errmsg, "去处理", "取消", () => {
                        ViewManager.ShowVertical(ViewName.My_BuyRecord, UIManager.ScreenWidthRadio);
                        ViewManager.Delete(ViewName.My_BuyPackage);
                    });
                }else
                {
                    PopupManager.Prompt(kv.Value.errmsg, 2, 1, false);
                }
            }
        },PackageType.mealModel.price, PaymentType.payWay , orderType , "1", PackageType.mealModel.id);
    }

    private bool _isPay;
    /// <summary>
    /// Clears _isPay for any result. Only success opens the success view and deletes this one.
    /// </summary>
    private void _OnPaySuccess(bool isSuccess, MealOrderListItem model)
    {
        _isPay = false;
        if (isSuccess)
        {
            ViewManager.ShowVertical(ViewName.My_BuySuccess, 1);
            ViewManager.Delete(ViewName.My_BuyPackage);
        }
    }
}
