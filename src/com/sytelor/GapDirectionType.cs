namespace com.sytelor
{
    /// <summary>
    /// Direction of the gap image; Horizontal and Vertical images carry AppConfig.Horizon or
    /// AppConfig.Vertical in their file name, Cross carries neither.
    /// </summary>
    public enum GapDirectionType
    {
        Cross = 1,          /// 十字缝
        Horizontal = 2,     /// 横缝
        Vertical = 3        /// 竖缝
    }
}
