using System.Collections.Generic;
using UnityEngine;

namespace com.sytelor
{
    /// <summary>
    /// What MeshManager needs to build a copy of a hand-drawn patch: the patch's saved surfaces,
    /// its area type and its inner size; or, for a new patch picked in the patch library
    /// (CREATE), its area type and size with no surfaces.
    /// </summary>
    public class MeshCopyInfo
    {
        public enum ControlType
        {
            COPY,
            CREATE
        }

        public List<RoomSceneSchemeModel> List { get; private set; }    /// 源面片各铺贴面的方案
        public DMGenerator.AreaType AreaType { get; private set; }      /// 面片类型
        public Vector2 Size { get; private set; }                       /// 面片内框尺寸
        public ControlType Type { get; private set; }

        public MeshCopyInfo(List<RoomSceneSchemeModel> list, DMGenerator.AreaType areaType, Vector2 size, ControlType type)
        {
            List = list;
            AreaType = areaType;
            Size = size;
            Type = type;
        }
    }
}
