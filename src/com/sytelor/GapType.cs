namespace com.sytelor
{
    /// <summary>
    /// Grout shader type stored on the material; 0 means unset and is read as Solid.
    /// </summary>
    public enum GapType
    {
        Solid = 1,          /// 普通砖缝
        Staggered = 2,      /// 切割方向
        Curved = 3          /// 方向
    }
}
