using UnityEngine;

namespace com.sytelor
{
    /// <summary>
    /// One texture channel handed to PavingFactory (main, red, green, blue, mask or gap). Size is
    /// the tile size in millimetres; a Scale of (0, 0) means "derive the tiling from Size".
    /// </summary>
    public class TextureInfo
    {
        public Texture Texture { get; set; }                     /// 贴图
        public Vector2 Size { get; set; }                        /// 砖的宽高（毫米）
        public Vector2 Scale { get; set; }                       /// 平铺倍数，(0,0) 表示按尺寸计算
        public Vector2 Offset { get; set; }                      /// 偏移
        public float Rotation { get; set; }                      /// 旋转角度
    }
}
