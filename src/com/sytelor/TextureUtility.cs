using UnityEngine;

namespace com.sytelor
{
    public sealed class TextureUtility
    {
        /// <summary>
        /// 设置贴图的多级纹理、循环方式与过滤方式；多级纹理与原图不符时复制为新贴图。null 原样返回
        /// </summary>
        public static Texture2D Setting(Texture2D tex2D, bool mipmap = true, TextureWrapMode wrapMode = TextureWrapMode.Clamp)
        {
            if (tex2D == null)
            {
                return null;
            }

            Texture2D result = tex2D;
            if (mipmap != (tex2D.mipmapCount > 1))
            {
                result = new Texture2D(tex2D.width, tex2D.height, TextureFormat.RGBA32, mipmap);
                result.name = tex2D.name;
                result.SetPixels32(tex2D.GetPixels32());
            }

            result.wrapMode = wrapMode;
            result.filterMode = mipmap ? FilterMode.Trilinear : FilterMode.Bilinear;
            result.anisoLevel = mipmap ? 4 : 1;
            result.Apply(mipmap);
            return result;
        }
    }
}
