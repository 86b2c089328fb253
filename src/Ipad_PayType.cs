/*
 * Makes a set of payment-way buttons act as radio buttons through static state. _last holds the
 * selected button so the next click can reset its sprite, and the static payWay exposes the chosen
 * way to other views. A button marked _isDefault selects itself on Start.
 */
using com.sytelor;
using System;
using UnityEngine;

public class Ipad_PayType : MonoBehaviour
{
    public Action CilckEvent;
    [SerializeField]
    private UISprite _bg;
    private static Ipad_PayType _last;
    [SerializeField]
    private PayWay _mPayWay;
    public static PayWay payWay
    {
        get { return _payWay; }
    }
    private static PayWay _payWay = PayWay.None;
    [SerializeField]
    private bool _isDefault = false;

    void Start()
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
        // Destroying any button resets the shared selection to none.
        _last = null;
        _payWay = PayWay.None;
    }
    void OnClick()
    {
        if (null != _last)
        {
            _last._Default();
        }
        _Select();
        _last = this;
        _payWay = _mPayWay;
        if(CilckEvent != null)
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
