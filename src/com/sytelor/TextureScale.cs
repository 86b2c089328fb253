using UnityEngine;

namespace com.sytelor
{
    public sealed class TextureScale
    {
        /// <summary>
        /// 双线性插值缩放贴图（原地修改）
        /// </summary>
        public static void Bilinear(Texture2D tex, int newWidth, int newHeight)
        {
            if (tex == null || newWidth <= 0 || newHeight <= 0)
            {
                return;
            }

            Color[] source = tex.GetPixels();
            int width = tex.width;
            int height = tex.height;
            Color[] result = new Color[newWidth * newHeight];

            float ratioX = newWidth > 1 ? (float)(width - 1) / (newWidth - 1) : 0f;
            float ratioY = newHeight > 1 ? (float)(height - 1) / (newHeight - 1) : 0f;

            for (int y = 0; y < newHeight; y++)
            {
                float fy = y * ratioY;
                int y0 = (int)fy;
                int y1 = Mathf.Min(y0 + 1, height - 1);
                float ty = fy - y0;

                for (int x = 0; x < newWidth; x++)
                {
                    float fx = x * ratioX;
                    int x0 = (int)fx;
                    int x1 = Mathf.Min(x0 + 1, width - 1);
                    float tx = fx - x0;

                    Color bottom = Color.Lerp(source[y0 * width + x0], source[y0 * width + x1], tx);
                    Color top = Color.Lerp(source[y1 * width + x0], source[y1 * width + x1], tx);
                    result[y * newWidth + x] = Color.Lerp(bottom, top, ty);
                }
            }

            tex.Resize(newWidth, newHeight);
            tex.SetPixels(result);
            tex.Apply();
        }
    }
}
