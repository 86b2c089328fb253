namespace com.sytelor
{
    public enum PayWay
    {
        /// <summary>
        /// Starts at 1 and None is 4, so the default zero matches no member.
        /// </summary>
        WXPay = 1, //微信支付方式
        AliPay = 2, //支付宝支付方式
        Brand = 3,//银行卡
        None=4//无支付方式
    }
}
