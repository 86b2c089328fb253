/*
 * Edit screen for the shop's info. It loads store data into labels and inputs, edits the name and
 * phone through input popups, swaps or removes the logo, and saves through
 * ModelInfo.EditStoreInfo. The logo's alpha doubles as the "has logo" flag shared by
 * _SetStoreInfo, _SetLogo, _OnDeleteLogo and _SaveInfo: above 0 sends the texture, 0 sends null.
 * Back and save both run the phone-length check before _SaveInfo. A successful save returns to
 * StoreSetView and refreshes the shop info on Ipad_MyView.
 */
using UnityEngine;

using com.sytelor;

public class Ipad_StoreInfoView : MonoBehaviour
{
    #region Window

    [SerializeField]
    private GameObject _back;
    [SerializeField]
    private GameObject _save;

    [SerializeField]
    private UITexture _logo;
    [SerializeField]
    private GameObject _uploadLogo;
    [SerializeField]
    private GameObject _deleteLogo;

    [SerializeField]
    private UILabel _name;
    [SerializeField]
    private UITexture _qr;
    [SerializeField]
    private UILabel _phone;
    [SerializeField]
    private UIInput _address;
    [SerializeField]
    private UIInput _describe;

    #endregion

    #region MonoBehaviour

    private void Start()
    {
        _SetStoreInfo();

        UIEventListener.Get(_back).onClick += _OnBack;
        UIEventListener.Get(_save).onClick += _OnSave;

        UIEventListener.Get(_uploadLogo).onClick += _OnUploadLogo;
        UIEventListener.Get(_deleteLogo).onClick += _OnDeleteLogo;

        UIEventListener.Get(_name.gameObject).onClick += _ClickName;
        UIEventListener.Get(_phone.gameObject).onClick += _ClickPhone;
    }

    #endregion

    #region Private

    private void _SetStoreInfo()
    { 
        // The text fields are filled inside the logo callback, so they stay empty until GetLogo
        // returns.
        ModelInfo.GetStoreInfo(AppConfig.IsLogined,
            kv =>
            {
                if (kv.Key)
                {
                    var store = kv.Value;

                    store.GetLogo(logo =>
                    {
                        if (null != logo)
                        {
                            _logo.alpha = 1f;
                            _logo.SetImage(logo, _logo.width);
                            _deleteLogo.SetActive(true);
                            _uploadLogo.SetActive(false);
                        }
                        else
                        {
                            // With no logo, a gray placeholder is set at alpha 0 and the upload
                            // button is shown in place of delete.
                            _logo.alpha = 0f;
                            _logo.SetImage(UIManager.defauleGray, _logo.width);
                            _deleteLogo.SetActive(false);
                            _uploadLogo.SetActive(true);
                        }

                        _name.text = store.name;
                        _phone.text = store.contact_info;
                        _address.value = store.address;
                        _describe.value = store.description;
                    });
                }
            }, false);
    }

    private void _OnBack(GameObject g)
    {
        // Back asks whether to save. Confirming runs the phone check and then the save. Cancelling
        // drops the edits, returns to StoreSetView and removes this view from Ipad_MyView's child
        // views.
        PopupManager.ShowTitleBtns("是否保存您的信息", "保存", "取消", () =>
        {
            // The check applies only to a non-empty phone whose length is not 11. For example,
            // "12345" asks the user to confirm a 5-digit number; confirming saves, and the other
            // button is given no action.
            if (!string.IsNullOrEmpty(_phone.text) && _phone.text.Length != 11)
                PopupManager.ShowTitleBtns($"您的电话号码是{_phone.text.Length}位\n（{_phone.text}）请确认是否正确", "正确", "修改", () => _SaveInfo());
            else
                _SaveInfo();
        },
        () =>
        {
            Ipad_ViewManager.Show(Ipad_ViewName.StoreSetView);
            Ipad_ViewManager.Delete(Ipad_ViewName.StoreInfoView);

            Ipad_MyView.instance.RemoveChildView(Ipad_ViewName.StoreInfoView);
        });
    }
    private void _OnSave(GameObject g)
    {
        if (!string.IsNullOrEmpty(_phone.text) && _phone.text.Length != 11)
            PopupManager.ShowTitleBtns($"您的电话号码是{ _phone.text.Length}位\n（{_phone.text}）请确认是否正确", "正确", "修改", () => _SaveInfo());
        else
            _SaveInfo();
    }
    private void _SaveInfo()
    {
        PopupManager.ShowLoading("正在保存信息……");

        // The logo is sent only when its alpha is above 0. The QR image is passed as null, and
        // province, city and area as empty strings.
        ModelInfo.EditStoreInfo(
            kv =>
            {
                // Loading is closed before the result is checked, so it closes on failure too.
                Loading.Close();

                if (kv.Key)
                {
                    Ipad_ViewManager.Show(Ipad_ViewName.StoreSetView);
                    Ipad_ViewManager.Delete(Ipad_ViewName.StoreInfoView);

                    // The success popup appears only after RefreshShopInfo calls back, and only
                    // once StoreSetView is back and this view is deleted.
                    Ipad_MyView.instance.RefreshShopInfo(true, () =>
                        PopupManager.ShowTitleBtn("店铺信息更新成功", "好的"));
                }
                else
                    PopupManager.ShowTitleBtn(kv.Value.errmsg, "知道了");
            },
            logoImage: _logo.alpha > 0f ? (Texture2D)_logo.mainTexture : null, name: _name.text,
            QRImage: null, contact: _phone.text,
            province: string.Empty, city: string.Empty,
            area: string.Empty, address: _address.value, description: _describe.value);
    }

    private void _OnUploadLogo(GameObject g)
    {
        // The photo callback is assigned before the album opens, and _SetLogo clears it after
        // accepting a texture.
        AddressManager.Instance.GetPhoto = _SetLogo;

        AddressManager.OpenAlbum();
    }
    private void _SetLogo(Texture2D tex, int w, int h)
    {
        if (tex == null) return;

        _logo.alpha = 1f;
        _uploadLogo.SetActive(false);

        _logo.SetImage(tex, _logo.width);

        AddressManager.Instance.GetPhoto = null;
    }
    private void _OnDeleteLogo(GameObject g)
    {
        // Only hides the logo with alpha 0 and shows the upload button again; a hidden logo is not
        // sent, and an empty logo leaves the shop's logo unchanged.
        _logo.alpha = 0f;

        _uploadLogo.SetActive(true);
    }

    private void _ClickName(GameObject g)
    {
        string name = _name.text;

        // The current name is captured before the popup opens. Cancel restores it, confirm writes
        // the entered text, and the last callback seeds the input with it.
        PopupManager.ShowTitleInputContentBtns("设置店铺名称", name, "确认", "取消", s => _name.text = s, () => _name.text = name, 1f,
            input => input.value = name);
    }
    private void _ClickPhone(GameObject g)
    {
        string phone = _phone.text;

        PopupManager.ShowTitleInputContentBtns("设置店铺电话", phone, "确认", "取消", s => _phone.text = s, () => _phone.text = phone, 1f,
            input =>
            {
                input.keyboardType = UIInput.KeyboardType.EmailAddress;
                input.value = phone;
            });
    }

    #endregion
}
