/*
 * Shows one row of the purchase-record list and handles its cancel and pay buttons. InfoSet copies
 * an order item into the labels and shows both buttons only for state "1". Cancel sends a status
 * change for the row's order id and redraws the row from the returned item once the loading popup
 * closes. Pay starts the order's payment and waits for ModelInfo._payCallback, guarded by a flag
 * shared by every row so only one payment runs at a time.
 */
using com.sytelor;
using UnityEngine;

public class Ipad_BuyRecord : MonoBehaviour
{
    [SerializeField]
    UILabel _name;

    [SerializeField]
    UILabel _oederNum;

    [SerializeField]
    UILabel _time;

    [SerializeField]
    UILabel _price;

    [SerializeField]
    UILabel _tag;

    [SerializeField]
    GameObject _cancel;

    [SerializeField]
    GameObject _pay;

    MealOrderListItem _model;
    /// <summary>
    /// Static, so one flag covers all rows; InfoSet clears it each time, so filling any row also
    /// releases the guard.
    /// </summary>
    static bool _isPay = false;

    void Start()
    {
        UIEventListener.Get(_cancel).onClick += _OnCancel;
        UIEventListener.Get(_pay).onClick += _OnPay;
    }

    //设置数据
    public void InfoSet(MealOrderListItem model)
    {
        _model = model;

        //购买项目名称
        _name.text = model.product_name;

        //订单编号
        _oederNum.text = "订单号：" + model.GetPayOrderNumber();

        //购买时间
        _time.text = "时间：" + model.GetTime();

        //总价
        _price.text = model.GetShowPrice();

        //订单状态
        _tag.text = model.GetState();
        _SetBtnStatus(model.state == "1");

        _isPay = false;
    }

    void _OnCancel(GameObject g)
    {
        var cancelStr = "正在取消订单，请稍后……";
        var parent = Ipad_ViewManager.RootTrans;
        PopupManager.ShowLoading(cancelStr, false, -15, 1f, parent);
        // A null item means the change failed: the popup closes and the row keeps its old data.
        ModelInfo.ChangeOrderStatus((item) =>
        {
            if (item != null)
            {
                _model = item;
                PopupManager.CloseLoading("您的[F31C1C]" + _model.product_name + "[-]订单已取消成功！",1.5f, 
                    () => 
                    { 
                        InfoSet(_model);
                    });
            }
            else
            {
                PopupManager.CloseLoading();
            }
        }, _model.id);
        Debug.Log("取消");
    }

    void _OnPay(GameObject g)
    {
        if (_isPay)
        {
            PopupManager.Prompt("有正在处理订单，请稍后……");
            return;
        }

        _isPay = true;
        Debug.Log("购买");
        _model.OnPayOrder();
        // The handler is added after the payment starts and removed on the first result that
        // arrives, whichever order that result is for.
        ModelInfo._payCallback += _PaySuccess;
    }

    private void _PaySuccess(bool b, MealOrderListItem model)
    {
        // The flag and subscription are released before the id check, so a result for another
        // order also ends this row's wait.
        _isPay = false;

        ModelInfo._payCallback -= _PaySuccess;
        // A result for another row's order leaves this row unchanged.
        if (model != null && _model != null && model.id != _model.id)
        {
            return;
        }
        // Reached only when the returned model is null.
        if (model == null)
        {
            PopupManager.Prompt("该订单数据已损坏！");
            return;
        }

        if (b)
        {
            InfoSet(model);
        }
        else
        {
            PopupManager.Prompt("下单失败！");
        }
    }

    //按钮状态
    void _SetBtnStatus(bool isShow)
    {
        _cancel.SetActive(isShow);
        _pay.SetActive(isShow);
    }
}
