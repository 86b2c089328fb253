namespace com.sytelor
{
    /// <summary>
    /// 室内场景排序类型
    /// </summary>
    public enum RoomSceneSort
    {
        /// <summary>
        /// Numbers are explicit; None is zero and the default sort.
        /// </summary>
        None = 0,
        Use = 1,        //使用次数排序
        Time = 2,       //上传时间排序
        Popular = 3,          //热门场景UI使用,当前未启用
        Square = 4       //当做正方形UI使用，当前，场景卡片正式应用正方形 UI
    }
}
