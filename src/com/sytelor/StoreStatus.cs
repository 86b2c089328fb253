namespace com.sytelor
{
    public enum StoreStatus
    {
        /// <summary>
        /// Numbering starts at 1, so the default zero matches no named status.
        /// </summary>
        invite = 1,//已邀请
        experience = 2,//体验中
        Invalid = 3//已失效
    }
}
