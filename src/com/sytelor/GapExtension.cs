using UnityEngine;

namespace com.sytelor
{
    /// <summary>
    /// Grout settings read and written straight on a paving area's renderer or material, through
    /// ShaderUtility; the renderer forms work on its shared material, as the scheme saves it.
    /// </summary>
    public static class GapExtension
    {
        public static float GetGapWidth(this Renderer renderer)
        {
            return ShaderUtility.GetGapWidth(renderer.sharedMaterial);
        }

        public static void SetGapWidth(this Renderer renderer, float width)
        {
            ShaderUtility.SetGapWidth(renderer.sharedMaterial, width);
        }

        public static Color GetGapColor(this Renderer renderer)
        {
            return ShaderUtility.GetGapColor(renderer.sharedMaterial);
        }

        public static void SetGapColor(this Renderer renderer, Color color)
        {
            ShaderUtility.SetGapColor(renderer.sharedMaterial, color);
        }

        public static void SetGapTexture(this Renderer renderer, Texture tex)
        {
            ShaderUtility.SetGapTexture(renderer.sharedMaterial, tex);
        }

        public static void SetGapType(this Renderer renderer, int type)
        {
            ShaderUtility.SetGapType(renderer.sharedMaterial, type);
        }

        public static void SetGapImageType(this Renderer renderer, int type)
        {
            ShaderUtility.SetGapImageType(renderer.sharedMaterial, type);
        }

        public static int GetGapType(this Material mat)
        {
            return ShaderUtility.GetGapType(mat);
        }

        public static int GetGapImageType(this Material mat)
        {
            return ShaderUtility.GetGapImageType(mat);
        }
    }
}
