/*
 * Snapshot of one paved surface, built from its GameObject and stored in RoomSceneInfo's list and
 * JSON file. The constructor reads gap and texture settings from the surface's shared material
 * through ShaderUtility. When the parent's name contains AppConfig.MeshRootName, it also records
 * the parent's transform and DMGenerator data needed to recreate that mesh. RestoreSchemeInfo and
 * RestoreMeshPartInfo later read these values back to rebuild the mesh and reapply the material
 * settings.
 */
using System.Collections.Generic;
using System.Linq;
using com.sytelor.util;
using UnityEngine;

namespace com.sytelor
{
    public class RoomSceneSchemeModel
    {
        /// <summary>
        /// Leaves every property at its default, so MeshName and NewProductList start null.
        /// </summary>
        public RoomSceneSchemeModel() { }

        /// <summary>
        /// go must have a parent and a Renderer. The products list is copied up to the first null,
        /// e.g. [a, b, null, c] keeps [a, b]; the list is new, but its items are the caller's own
        /// objects.
        /// </summary>
        public RoomSceneSchemeModel(GameObject go, PavingTypeItem type, List<NewGoodsListItem> products)
        {
            AreaName = go.name;
            //只有在网格版下才保存下面的信息
            if (go.transform.parent.name.Contains(AppConfig.MeshRootName))
            {
                PosX = go.transform.parent.position.x;
                PosY = go.transform.parent.position.y;
                PosZ = go.transform.parent.position.z;
                // Rotation is taken from the parent's local rotation, while position is taken in
                // world space.
                MeshRotationX = go.transform.parent.localRotation.x;
                MeshRotationY = go.transform.parent.localRotation.y;
                MeshRotationZ = go.transform.parent.localRotation.z;
                MeshRotationW = go.transform.parent.localRotation.w;
                MeshName = go.transform.parent.name;//父物体挂有DMGenerator脚本的组件 ,但是在保存之前需保存子物体AreaName
                var meshManager = go.transform.parent.GetComponent<DMGenerator>();
                AreaType = meshManager.MeshAreaType.ToString();
                SizeX = meshManager.GetInnerSize().x;
                SizeY = meshManager.GetInnerSize().y;
                Index = meshManager.Index;
            }
            else
            {
                PosX = 0;
                PosY = 0;
                PosZ = 0;
                MeshRotationX = 0;
                MeshRotationY = 0;
                MeshRotationZ = 0;
                MeshRotationW = 0;
                AreaType = string.Empty;
                MeshName = string.Empty;
				SizeX = 0;
				SizeY = 0;
                Index = 0;
            }

            // Visibility is recorded from the parent, not from the surface itself.
            IsShow = go.transform.parent.gameObject.activeSelf;
            Material renderMat = go.GetComponent<Renderer>().sharedMaterial;
            GapWith = ShaderUtility.GetGapWidth(renderMat);
            Color gapColor = ShaderUtility.GetGapColor(renderMat);
            GapColorR = gapColor.r;
            GapColorG = gapColor.g;
            GapColorB = gapColor.b;
            GapColorA = gapColor.a;
            GapType = ShaderUtility.GetGapType(renderMat);
            GapImageType = ShaderUtility.GetGapImageType(renderMat);

            PavingAreaScheme pavingScheme = go.GetComponent<PavingAreaScheme>();

            if(pavingScheme!=null)
            {
                // Null when the surface has no PavingAreaScheme.
                GapModel = pavingScheme.LastSeam;
            }
            else
            {
                GapModel = null;
            }
            Scale = ShaderUtility.GetGlobalScale(renderMat);
            Rotation = ShaderUtility.GetGlobalRotation(renderMat);
            Vector2 offset = ShaderUtility.GetGlobalOffset(renderMat);
            OffsetX = offset.x;
            OffsetY = offset.y;
            PavingType = type;
            if (ProductList != null) ProductList.Clear();

            if (products != null)
            {
                NewProductList = new List<NewGoodsListItem>();
                for (int i = 0; i < products.Count; i++)
                {
                    if (products[i] != null)
                    {
                        // Inserting at i, which always equals the current count here, acts as an
                        // append.
                        NewProductList.Insert(i, products[i]);
                    }
                    else
                    {
                        break;
                    }
                }
            }
            else
            {
                NewProductList = null;
            }
        }

        /// <summary>
        /// 铺贴面名称
        /// </summary>
        public string AreaName { get; private set; }

        /// <summary>
        /// 网格显示状态
        /// </summary>
        public bool IsShow { get; private set; }

        /// <summary>
        /// 设置扳缝模型
        /// </summary>
        public SeamListItem GapModel { get; private set; }

        /// <summary>
        /// 砖缝宽度
        /// </summary>
        public double GapWith { get; private set; }

        /// <summary>
        /// Gap colour channels read from the material and recombined into a Color on restore.
        /// </summary>
        public double GapColorR { get; private set; }

        public double GapColorG { get; private set; }

        public double GapColorB { get; private set; }

        public double GapColorA { get; private set; }

        /// <summary>
        /// 砖缝着色器类型
        /// </summary>
        public int GapType { get; private set; }

        /// <summary>
        /// 砖缝的方向类型
        /// </summary>
        public int GapImageType { get; private set; }

        /// <summary>
        /// 砖纹理缩放
        /// </summary>
        public double Scale { get; private set; }

        /// <summary>
        /// 砖纹理旋转角度
        /// </summary>
        public double Rotation { get; private set; }

        /// <summary>
        /// 铺贴X轴偏移
        /// </summary>
        public double OffsetX { get; private set; }

        /// <summary>
        /// 铺贴Y轴偏移
        /// </summary>
        public double OffsetY { get; private set; }

        /// <summary>
        /// 铺贴类型
        /// </summary>
        public PavingTypeItem PavingType { get; private set; }

        /// <summary>
        /// 砖元素
        /// </summary>
        public List<GoodsListItem> ProductList { get; private set; }

        /// <summary>
        /// 砖元素
        /// </summary>
        public List<NewGoodsListItem> NewProductList { get; set; }

        /// <summary>
        /// 场景中网格的世界坐标点X
        /// </summary>
        public double PosX { get; private set; }

        /// <summary>
        /// 场景中网格的世界坐标点Y
        /// </summary>
        public double PosY { get; private set; }

        /// <summary>
        /// 场景中网格的世界坐标点Z
        /// </summary>
        public double PosZ { get; private set; }

        /// <summary>
        /// 场景中网格的旋转四元组x
        /// </summary>
        public double MeshRotationX { get; private set; }

        /// <summary>
        /// 场景中网格的旋转四元组y
        /// </summary>
        public double MeshRotationY { get; private set; }

        /// <summary>
        /// 场景中网格的旋转四元组z
        /// </summary>
        public double MeshRotationZ { get; private set; }

        /// <summary>
        /// 场景中网格的旋转四元组w
        /// </summary>
        public double MeshRotationW { get; private set; }

        /// <summary>
        /// 网格area形状类型
        /// </summary>
        public string AreaType { get; private set; }

        /// <summary>
        /// Mesh的名字
        /// </summary>
        public string MeshName { get; private set; }

        /// <summary>
        /// area形状大小X
        /// </summary>
        public double SizeX { get; private set; }

        /// <summary>
        /// area形状大小Y
        /// </summary>
        public double SizeY { get; private set; }
		
		/// <summary>
		/// 对应数据库中face_info的id
		/// </summary>
		public int Index { get; private set; }
    }
}
