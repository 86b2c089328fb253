namespace com.sytelor
{
    public enum PavingAreaType
    {
        /// <summary>
        /// DPH is zero and the default; LDD is 9.
        /// </summary>
        DPH,//波打面
        DBDX,//底部点线eg:木纹
        QYX,//墙边线
        QYXTop,//墙边上线
        QYXBottom,//墙边下线
        QHP,//卧室门槛石
        QBJQ,//边角裙
        QLMZ,//烈马柱
        TPH,//踢脚线
        LDD//垃圾桶
    }
}
