using UnityEngine;

namespace com.sytelor
{
    /// <summary>
    /// Result of converting a channel's size into tiling: the tiling on both axes and the extra
    /// turn (0 or 90 degrees) that lines the channel up with the main tile.
    /// </summary>
    public class ExchangeInfo
    {
        public Vector2 Tiling { get; private set; }              /// 平铺值
        public float DeltaRotation { get; private set; }         /// 附加旋转角度

        public ExchangeInfo(float tilingX, float tilingY, float deltaRotation)
        {
            Tiling = new Vector2(tilingX, tilingY);
            DeltaRotation = deltaRotation;
        }
    }
}
