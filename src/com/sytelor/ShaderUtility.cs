using UnityEngine;

namespace com.sytelor
{
    /// <summary>
    /// 铺贴着色器的属性读写：全局光照、反射为所有材质共用的着色器全局值；
    /// 整体缩放、旋转、偏移，分割图、砖缝图及红绿蓝通道贴图为各材质自己的属性。
    /// </summary>
    public sealed class ShaderUtility
    {
        private const string _GLOBAL_LIGHT_INTENSITY = "_GlobalLightIntensity";
        private const string _GLOBAL_REFLECTION = "_GlobalReflection";

        private const string _GLOBAL_SCALE = "_GlobalScale";
        private const string _GLOBAL_ROTATION = "_GlobalRotation";
        private const string _GLOBAL_OFFSET = "_GlobalOffset";

        private const string _MASK_TEX = "_MaskTex";
        private const string _GAP_TEX = "_GapTex";
        private const string _RED_TEX = "_RedTex";
        private const string _GREEN_TEX = "_GreenTex";
        private const string _BLUE_TEX = "_BlueTex";

        private const string _GAP_COLOR = "_GapColor";
        private const string _GAP_WIDTH = "_GapWidth";
        private const string _GAP_TYPE = "_GapType";
        private const string _GAP_IMAGE_TYPE = "_GapImageType";
        private const string _REPAINT_GAP = "_RepaintGap";

        private static float _globalLightIntensity = 0.5f;
        private static float _globalReflection = 1f;

        #region 全局值

        /// <summary>
        /// 全局光照强度（曝光），默认 0.5
        /// </summary>
        public static float GlobalLightIntensity
        {
            get { return _globalLightIntensity; }
            set
            {
                _globalLightIntensity = value;
                Shader.SetGlobalFloat(_GLOBAL_LIGHT_INTENSITY, value);
            }
        }

        /// <summary>
        /// 全局反射强度，默认 1
        /// </summary>
        public static float GlobalReflection
        {
            get { return _globalReflection; }
            set
            {
                _globalReflection = value;
                Shader.SetGlobalFloat(_GLOBAL_REFLECTION, value);
            }
        }

        #endregion

        #region 整体缩放、旋转、偏移

        public static float GetGlobalScale(Material mat)
        {
            return _GetFloat(mat, _GLOBAL_SCALE, 1f);
        }

        public static void SetGlobalScale(Material mat, float scale)
        {
            mat.SetFloat(_GLOBAL_SCALE, scale);
        }

        /// <summary>
        /// 双指缩放时直接读写缩放值
        /// </summary>
        public static float GetGlobalScaleWithoutLerp(Material mat)
        {
            return GetGlobalScale(mat);
        }

        public static void SetGlobalScaleWithoutLerp(Material mat, float scale)
        {
            SetGlobalScale(mat, scale);
        }

        public static float GetGlobalRotation(Material mat)
        {
            return _GetFloat(mat, _GLOBAL_ROTATION, 0f);
        }

        public static void SetGlobalRotation(Material mat, float rotation)
        {
            mat.SetFloat(_GLOBAL_ROTATION, rotation);
        }

        /// <summary>
        /// 在当前旋转角上累加，结果保持在 0 到 360 度之间
        /// </summary>
        public static void AddToGlobalRotation(Material mat, float delta)
        {
            SetGlobalRotation(mat, Mathf.Repeat(GetGlobalRotation(mat) + delta, 360f));
        }

        public static Vector2 GetGlobalOffset(Material mat)
        {
            Vector4 offset = mat.GetVector(_GLOBAL_OFFSET);
            return new Vector2(offset.x, offset.y);
        }

        public static void SetGlobalOffset(Material mat, Vector2 offset)
        {
            mat.SetVector(_GLOBAL_OFFSET, new Vector4(offset.x, offset.y, 0f, 0f));
        }

        #endregion

        #region 分割图

        public static void SetMaskTexture(Material mat, Texture tex)
        {
            mat.SetTexture(_MASK_TEX, tex);
        }

        public static Vector2 GetMaskScale(Material mat)
        {
            return mat.GetTextureScale(_MASK_TEX);
        }

        public static void SetMaskScale(Material mat, Vector2 scale)
        {
            mat.SetTextureScale(_MASK_TEX, scale);
        }

        public static Vector2 GetMaskOffset(Material mat)
        {
            return mat.GetTextureOffset(_MASK_TEX);
        }

        public static void SetMaskOffset(Material mat, Vector2 offset)
        {
            mat.SetTextureOffset(_MASK_TEX, offset);
        }

        public static void SetMaskRotation(Material mat, float rotation)
        {
            mat.SetFloat(_MASK_TEX + "Rotation", rotation);
        }

        #endregion

        #region 砖缝

        public static Texture GetGapTexture(Material mat)
        {
            return mat.GetTexture(_GAP_TEX);
        }

        public static void SetGapTexture(Material mat, Texture tex)
        {
            mat.SetTexture(_GAP_TEX, tex);
        }

        public static void SetGapScale(Material mat, Vector2 scale)
        {
            mat.SetTextureScale(_GAP_TEX, scale);
        }

        public static void SetGapOffset(Material mat, Vector2 offset)
        {
            mat.SetTextureOffset(_GAP_TEX, offset);
        }

        public static void SetGapRotation(Material mat, float rotation)
        {
            mat.SetFloat(_GAP_TEX + "Rotation", rotation);
        }

        public static Color GetGapColor(Material mat)
        {
            return mat.GetColor(_GAP_COLOR);
        }

        public static void SetGapColor(Material mat, Color color)
        {
            mat.SetColor(_GAP_COLOR, color);
        }

        public static float GetGapWidth(Material mat)
        {
            return _GetFloat(mat, _GAP_WIDTH, 0f);
        }

        public static void SetGapWidth(Material mat, float width)
        {
            mat.SetFloat(_GAP_WIDTH, width);
        }

        /// <summary>
        /// 砖缝类型，默认 1
        /// </summary>
        public static int GetGapType(Material mat)
        {
            return (int)_GetFloat(mat, _GAP_TYPE, 1f);
        }

        public static void SetGapType(Material mat, int type)
        {
            mat.SetFloat(_GAP_TYPE, type);
        }

        /// <summary>
        /// 砖缝图方向，默认 3（竖缝）
        /// </summary>
        public static int GetGapImageType(Material mat)
        {
            return (int)_GetFloat(mat, _GAP_IMAGE_TYPE, 3f);
        }

        public static void SetGapImageType(Material mat, int type)
        {
            mat.SetFloat(_GAP_IMAGE_TYPE, type);
        }

        /// <summary>
        /// 是否按铺贴结果重新绘制砖缝
        /// </summary>
        public static void RepaintGap(Material mat, bool repaint)
        {
            mat.SetFloat(_REPAINT_GAP, repaint ? 1f : 0f);
        }

        #endregion

        #region 红绿蓝通道

        public static void SetRedTexture(Material mat, Texture tex)
        {
            mat.SetTexture(_RED_TEX, tex);
        }

        public static void SetRedScale(Material mat, Vector2 scale)
        {
            mat.SetTextureScale(_RED_TEX, scale);
        }

        public static void SetRedOffset(Material mat, Vector2 offset)
        {
            mat.SetTextureOffset(_RED_TEX, offset);
        }

        public static void SetRedRotation(Material mat, float rotation)
        {
            mat.SetFloat(_RED_TEX + "Rotation", rotation);
        }

        public static void SetGreenTexture(Material mat, Texture tex)
        {
            mat.SetTexture(_GREEN_TEX, tex);
        }

        public static void SetGreenScale(Material mat, Vector2 scale)
        {
            mat.SetTextureScale(_GREEN_TEX, scale);
        }

        public static void SetGreenOffset(Material mat, Vector2 offset)
        {
            mat.SetTextureOffset(_GREEN_TEX, offset);
        }

        public static void SetGreenRotation(Material mat, float rotation)
        {
            mat.SetFloat(_GREEN_TEX + "Rotation", rotation);
        }

        public static void SetBlueTexture(Material mat, Texture tex)
        {
            mat.SetTexture(_BLUE_TEX, tex);
        }

        public static void SetBlueScale(Material mat, Vector2 scale)
        {
            mat.SetTextureScale(_BLUE_TEX, scale);
        }

        public static void SetBlueOffset(Material mat, Vector2 offset)
        {
            mat.SetTextureOffset(_BLUE_TEX, offset);
        }

        public static void SetBlueRotation(Material mat, float rotation)
        {
            mat.SetFloat(_BLUE_TEX + "Rotation", rotation);
        }

        #endregion

        public static void SetFloat(Material mat, string name, float value)
        {
            mat.SetFloat(name, value);
        }

        /// <summary>
        /// 材质没有该属性时返回着色器中的默认值
        /// </summary>
        private static float _GetFloat(Material mat, string name, float defaultValue)
        {
            return mat.HasProperty(name) ? mat.GetFloat(name) : defaultValue;
        }
    }
}
