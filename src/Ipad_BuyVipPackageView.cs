/*
 * Presents up to four VIP packages and places the order for the chosen one. Start loads the
 * package list for the account type, routes package clicks to the total label and subscribes to
 * ModelInfo._payCallback, which OnDestroy removes again. The chosen package and payment way are
 * read from static state on Ipad_PackageType and Ipad_PayType. _isPay keeps a second order from
 * starting while one is pending, and a successful payment replaces this view with the
 * purchase-success view.
 */
using com.sytelor;
using System;
using System.Collections.Generic;
using UnityEngine;

public class Ipad_BuyVipPackageView : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null while no view exists.
    /// </summary>
    public static Ipad_BuyVipPackageView instance;
    [SerializeField]
    private GameObject _back;
    /// <summary>
    /// Stored by SetOrderType and sent with the order; the package query in _SetPackage picks its
    /// own order type.
    /// </summary>
    private OrderType _type;
    [SerializeField]
    private UITable _table;
    [SerializeField]
    private List<Ipad_PackageType> _packageList;
    [SerializeField]
    private UILabel _phoneNum;
    [SerializeField]
    private GameObject _call;
    private OfficialContactInfoResponseModel _officialModel;
    [SerializeField]
    private UILabel _allPay;
    [SerializeField]
    private GameObject _goPay;
    private bool _isPay = false;
    private void Awake()
    {
        instance = this;
    }
    void Start()
    {
        UIEventListener.Get(_back).onClick += _OnBack;
        UIEventListener.Get(_goPay).onClick += _OnPay;
        // A static hook, so the most recently started view receives the total from every package
        // click.
        Ipad_PackageType.clickEvent = _SetAllPay;
        ModelInfo._payCallback += _OnPaySuccess;
        _SetPackage();
        _CallPhone();
    }
    void OnDestroy()
    {
        ModelInfo._payCallback -= _OnPaySuccess;
        instance = null;
    }

    public void SetOrderType(OrderType type)
    {
        _type = type;
    }

    private void _OnBack(GameObject g)
    {
        Ipad_ViewManager.Show(Ipad_ViewName.BuyServiceView, 1.0f);
        Ipad_ViewManager.Delete(Ipad_ViewName.VIPPackageView);
        Ipad_MyView.instance.RemoveChildView(Ipad_ViewName.VIPPackageView);
    }

    private void _SetPackage()
    {
        OrderType orderType = OrderType.store_grade;
        if(ModelManager.OnGetAccountType() == AccountType.Tryout)//如果是试用账户，要查询可升级的套餐项
        {
            orderType = OrderType.upgrade_grade;
        }
        Debug.Log("orderType " + orderType);
        ModelManager.OnGetMealInfo(delegate (List<SetMealItem> list)
        {
            string str = string.Empty;
            for (int i = 0; i < list.Count; i++)
            {
                Debug.Log(list[i].name + "  " + list[i].id);
                // The ids are joined into one string so the checks below can test which ids
                // arrived.
                str += list[i].id;
                // Ids "2" to "5" fill slots 0 to 3 of _packageList; any other id is only logged.
                if (list[i].id == "5")
                {
                    _packageList[3].InfoSet(list[i]);
                }
                else if (list[i].id == "4")
                {
                    _packageList[2].InfoSet(list[i]);
                }
                else if (list[i].id == "3")
                {
                    _packageList[1].InfoSet(list[i]);
                }
                else if (list[i].id == "2")
                {
                    _packageList[0].InfoSet(list[i]);
                }
            }
            // The first of "2", "3", "4", "5" found in the joined ids decides how many leading
            // slots close. Ids 3, 4 and 5 give "345", so only slot 0 closes; if none is found, all
            // four close. Every branch repositions the table so the remaining slots close up.
            if (str.Contains("2"))
            {
                _table.repositionNow = true;
            }
            else if (str.Contains("3"))
            {
                _packageList[0].Close();
                _table.repositionNow = true;
            }
            else if (str.Contains("4"))
            {
                _packageList[0].Close();
                _packageList[1].Close();
                _table.repositionNow = true;
            }
            else if (str.Contains("5"))
            {
                _packageList[0].Close();
                _packageList[1].Close();
                _packageList[2].Close();
                _table.repositionNow = true;
            }
            else
            {
                _packageList[0].Close();
                _packageList[1].Close();
                _packageList[2].Close();
                _packageList[3].Close();
                _table.repositionNow = true;
            }
        }, orderType);
    }

    private void _CallPhone()
    {
        _GetPhoneNum();
        UIEventListener.Get(_call).onClick += _OnCall;
    }

    private void _GetPhoneNum()
    {
        ModelInfo.GetOfficialInfo(delegate (KeyValuePair<bool, OfficialContactInfoResponseModel> kv)
        {
            if (kv.Key)
            {
                // On failure _officialModel stays null, and _OnCall then prompts instead of
                // dialling.
                _officialModel = kv.Value;
                _phoneNum.text = kv.Value.contact_number;
            }
        }, false);
    }

    private void _OnCall(GameObject g)
    {
        if (_officialModel != null)
        {
            _officialModel.CallPhone();
        }
        else
        {
            PopupManager.Prompt("无法获取官方电话");
        }
    }

    private void _SetAllPay(string str)
    {
        // NGUI colour tags wrap the caption and the amount separately.
        _allPay.text = "[474747]合计：[-][F08129]￥" + str + "[-]";
    }
    private void _OnPay(GameObject g)
    {
        // Blocks a second order until _OnPaySuccess clears the flag through
        // ModelInfo._payCallback, or the order creation fails.
        if (_isPay)
        {
            PopupManager.Prompt("订单处理中，请稍后……");
            return;
        }
        // mealModel and payWay are statics, set when the user picks a package and a payment way.
        if(Ipad_PackageType.mealModel == null)
        {
            PopupManager.Prompt("请选择一种服务！");
            return;
        }
        if (Ipad_PayType.payWay == PayWay.None)
        {
            PopupManager.Prompt("请选择您的支付方式");
            return;
        }
        // _OnPaySuccess clears this flag. The CreatePayOrder callback below clears it only on failure.
        _isPay = true;
        // The order is for quantity "1" at the package's own price, tagged with the order type
        // from SetOrderType.
        ModelInfo.CreatePayOrder(delegate(KeyValuePair<bool,PayOrderResponseModel> kv)
        {
            if(kv.Key)
            {
                
            }
            else
            {
                _isPay = false;
            }
        }, Ipad_PackageType.mealModel.price, Ipad_PayType.payWay,_type, "1", Ipad_PackageType.mealModel.id);
    }

    private void _OnPaySuccess(bool isSuccess, MealOrderListItem model)
    {
        // Cleared whatever the outcome, so the user can order again after a failed payment.
        _isPay = false;
        if (isSuccess)
        {
            // On success the purchase-success view opens, and this view is removed from both the
            // view manager and the parent's child list.
            ViewManager.ShowVertical(ViewName.My_BuySuccess, 1f);
            Ipad_ViewManager.Delete(Ipad_ViewName.VIPPackageView);
            Ipad_MyView.instance.RemoveChildView(Ipad_ViewName.VIPPackageView);
        }
    }

}
