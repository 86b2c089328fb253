namespace com.sytelor
{
    // 订单类型
    public enum OrderType
    {
        /// <summary>
        /// Numbers run 0 to 5; store_grade doubles as the default value.
        /// </summary>
        store_grade = 0,    // 门店等级
        tryout_time = 1,    // 体验时长
        upgrade_grade = 2,  // 升级等级
        buy_seller = 3,     // 购买出单服务
        buy_pano = 4,       // 全景定位
        buy_maintain = 5,   // 出单服务续费
    }
}
