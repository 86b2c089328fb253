/*
 * Displays the shop's logo, name, address, description and QR code, plus a call button. Start
 * requests the store info once and caches it in _storeInfo. The call button uses that cache, or
 * asks the server again if no successful result has been cached. Missing images fall back to
 * UIManager.defaule.
 */
using UnityEngine;

using com.sytelor;

public class Ipad_ShopInfo : MonoBehaviour
{
    #region Window

    [SerializeField]
    private UITexture _logo;
    [SerializeField]
    private UILabel _name;
    [SerializeField]
    private UILabel _address;
    [SerializeField]
    private UILabel _content;
    [SerializeField]
    private UITexture _QRCode;

    [SerializeField]
    private GameObject _call;

    #endregion

    /// <summary>
    /// This stays null until a GetStoreInfo call succeeds. A failed request leaves it null and the
    /// labels untouched.
    /// </summary>
    private StoreInfoResponseModel _storeInfo;

    #region MonoBehaviour

    private void Start()
    {
        ModelInfo.GetStoreInfo(AppConfig.IsLogined,
            kv =>
            {
                if (kv.Key)
                {
                    var store = kv.Value;
                    _storeInfo = store;

                    store.GetLogo(logo =>
                    {
                        if (null != logo)
                            _logo.mainTexture = logo;
                        else
                            _logo.mainTexture = UIManager.defaule;
                    });

                    _name.text = store.name;
                    // An empty address hides the label instead of showing a blank line.
                    if (string.IsNullOrEmpty(store.address))
                        _address.gameObject.SetActive(false);
                    else
                    {
                        _address.text = store.address;
                        // A label wider than 1156 is capped at that width, switched to
                        // ResizeHeight and pivoted top-left so it grows downward. For example, a
                        // 1400-wide address becomes 1156 wide and taller.
                        if (_address.width > 1156)
                        {
                            _address.overflowMethod = UILabel.Overflow.ResizeHeight;
                            _address.width = 1156;
                            _address.pivot = UIWidget.Pivot.TopLeft;
                        }
                    }
                    _content.text = store.description;

                    store.GetQRImage(qr =>
                    {
                        if (null != qr)
                            _QRCode.mainTexture = qr;
                        else
                            _QRCode.mainTexture = UIManager.defaule;
                    });
                }
            }, false);

        UIEventListener.Get(_call).onClick += g =>
        {
            if (_storeInfo != null)
                _storeInfo.CallPhone();
            else
                ModelInfo.GetStoreInfo(AppConfig.IsLogined,
                    kv =>
                    {
                        if (kv.Key)
                            kv.Value.CallPhone();
                        else
                            PopupManager.Prompt("杯具了，暂时联系不上商家哦……", 2f);

                    }, false);
        };
    }

    #endregion
}
