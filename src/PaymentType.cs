/*
 * Pay-method button with a single shared selection. A click resets the previous button's
 * background sprite, highlights this one and stores its PayWay in the static payWay read by other
 * code. A button marked _isDefault selects itself at Start, and OnDestroy resets the shared choice
 * to None.
 */
using com.sytelor;
using UnityEngine;

public class PaymentType : MonoBehaviour
{
    /// <summary>
    /// Instance callback invoked after each click.
    /// </summary>
    public System.Action CilckEvent;
    [SerializeField] private UISprite _bg;

    private static PaymentType _last;
    private static PayWay _payWay = PayWay.None;
    [SerializeField]
    private PayWay _mPayWay;
    [SerializeField]
    private bool _isDefault = false;
    public static PayWay payWay
    {
        get
        {
            return _payWay;
        }
    }

    private void Start()
    {
        if (_isDefault)
        {
            _Select();
            _last = this;
            _payWay = _mPayWay;
        }
    }

    private void OnDestroy()
    {
        _last = null;
        _payWay = PayWay.None;
    }

    private void OnClick()
    {
        if (null != _last)
        {
            _last._Default();
        }
        _Select();
        _last = this;
        _payWay = _mPayWay;
        if (CilckEvent != null)
        {
            CilckEvent();
        }
    }

    private void _Select()
    {
        _bg.spriteName = "Icon_BdBg2";
    }
    private void _Default()
    {
        _bg.spriteName = "Icon_BdBg1";
    }
}
