/*
 * One row of the purchase record list. InfoSet fills labels from an order and shows the cancel and
 * pay buttons only for state "1". Cancel asks the server to change the order status and redraws
 * the row from the returned item. Pay starts a payment for the stored order and listens once on
 * ModelInfo._payCallback. The static _isPay flag is shared by all rows, so only one payment runs
 * at a time.
 */
using com.sytelor;
using UnityEngine;

public class Record : MonoBehaviour
{
    [SerializeField] private UILabel _name;
    [SerializeField] private UILabel _oederNum;
    [SerializeField] private UILabel _time;
    [SerializeField] private UILabel _price;
    [SerializeField] private UILabel _tag;

    [SerializeField] private GameObject _cancel;
    [SerializeField] private GameObject _pay;

    private MealOrderListItem _model;

    private static bool _isPay = false;
    private void Start()
    {
        UIEventListener.Get(_cancel).onClick += _OnCancel;
        UIEventListener.Get(_pay).onClick += _OnPay;
    }

    public void InfoSet(MealOrderListItem model)
    {
        _model = model;
        _name.text = model.product_name;
        _oederNum.text = "订单号：" + model.GetPayOrderNumber();
        _time.text = "时间：" + model.GetTime();
        _price.text = model.GetShowPrice();
        string tagS= model.GetState();
        _tag.text = tagS;
        // State "1" shows the buttons and the red and select colors; any other state hides the
        // buttons and uses A1 colors.
        _SetBtnStatus(model.state == "1");

        // Clears the shared flag, so redrawing any row allows payment again.
        _isPay = false;
    }
    private void _OnCancel(GameObject g)
    {
        PopupManager.ShowLoading("正在取消订单，请稍后……");
        // A null item only closes the loading popup. A returned item replaces the model, and after
        // a 1.5 second message the row is redrawn from it.
        ModelInfo.ChangeOrderStatus((item) =>
        {
            if (item != null)
            {
                _model = item;
                PopupManager.CloseLoading("您的[F31C1C]"+ _model.product_name + "[-]订单已取消成功！", 1.5f, () =>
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

    private void _OnPay(GameObject g)
    {
        if (_isPay)
        {
            PopupManager.Prompt("有正在处理订单，请稍后……");
            return;
        }
        _isPay = true;
        Debug.Log("购买");
        _model.OnPayOrder();
        // Subscribes after starting the payment, and _PaySuccess removes itself on the first
        // result.
        ModelInfo._payCallback += _PaySuccess;  
    }

    private void _PaySuccess(bool b,MealOrderListItem model)
    {
        _isPay = false;
        // Unsubscribes on the first result received, even a result for another row.
        ModelInfo._payCallback -= _PaySuccess;
        // A result for another row's order leaves this row unchanged.
        if (model != null && _model != null && model.id != _model.id)
        {
            return;
        }
        // A null order reports corrupted data; a failed result shows an order failure prompt;
        // success redraws the row.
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
    /// <summary>
    /// Toggles both buttons together and switches the tag and price colors to match.
    /// </summary>
    private void _SetBtnStatus(bool isShow)
    {
        _cancel.SetActive(isShow);
        _pay.SetActive(isShow);

        if (isShow)
        {
            _tag.color = UIManager.Red;
            _tag.effectColor = UIManager.Red;
            _price.color = UIManager.Select;
            _price.effectColor = UIManager.Select;
        }
        else
        {
            _tag.color = UIManager.A1;
            _tag.effectColor = UIManager.A1;
            _price.color = UIManager.A1;
            _price.effectColor = UIManager.A1;
        }
    }
}
