/// <summary>
/// 订单状态
/// </summary>
namespace com.sytelor
{
    public enum MealOrderState
    {
        /// <summary>
        /// None is -1, so the default zero is Cancle, not None.
        /// </summary>
        None = -1,
        Cancle = 0, // 取消（不显示）
        UnPaid = 1,     // 未支付
        Paid = 2,//已经支付
        UnSend = 3, // 待发货
        Send = 4//已经发货
    }
}
