/*
 * One row in a customer picker for quotations; it shows the name and phone, and a click offers to
 * bind a quotation to that customer.
 */
using UnityEngine;
using com.sytelor;

public class SimpleGuest : MonoBehaviour {

    [SerializeField]
    private UILabel _name;
    [SerializeField]
    private UILabel _phone;

    GuestListItem _model;

    public void InfoSet(GuestListItem guest)
    {
        _model = guest;
        _name.text = guest.name;
        _phone.text = guest.mobile_phone;
    }

    public void OnClick()
    {
        // After the user confirms, ModelInfo.AddQuotation binds by customer id. On success the
        // picker closes, the quotation view is shown and its share panel opens with the returned
        // URL; on failure the server message is shown.
        PopupManager.ShowTitleBtns("确定绑定报价单给客户\n" + _model.name + ": "+_model.mobile_phone, "确定", "取消",
            () =>
            {
                ModelInfo.AddQuotation(kv =>
                {
                    if (kv.Key)
                    {
                        PopupManager.Prompt("绑定成功！");
                        ViewManager.ShowVertical(ViewName.QuotationView);
                        ViewManager.Delete(ViewName.QuotationGuest);
                        QuotationViewModel.instance.OpenSharePanel(kv.Value.share_url);
                        Debug.Log("URL : " + kv.Value.share_url);
                    }
                    else
                    {
                        PopupManager.Prompt(kv.Value.errmsg);
                    }
                }, _model.id);
            });
        Debug.Log("点击客户，选择发送报价单");
    }
}
