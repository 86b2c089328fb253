using System.Collections.Generic;
using UnityEngine;
using ZXing;
using ZXing.Common;
using ZXing.QrCode;
using ZXing.QrCode.Internal;

namespace com.sytelor
{
    public sealed class QRCodeUtility
    {
        /// <summary>
        /// 中心图标占二维码边长的比例（高容错级别下不影响识别）
        /// </summary>
        private const float _logoRatio = 0.2f;

        /// <summary>
        /// 生成二维码贴图
        /// </summary>
        public static Texture2D Encode(string content, int width, int height)
        {
            return Encode(null, content, width, height);
        }

        /// <summary>
        /// 生成中心带图标的二维码贴图，图标为 null 时不加图标
        /// </summary>
        public static Texture2D Encode(Texture2D logo, string content, int width, int height)
        {
            Dictionary<EncodeHintType, object> hints = new Dictionary<EncodeHintType, object>();
            hints[EncodeHintType.CHARACTER_SET] = "UTF-8";
            hints[EncodeHintType.MARGIN] = 1;
            hints[EncodeHintType.ERROR_CORRECTION] = logo != null ? ErrorCorrectionLevel.H : ErrorCorrectionLevel.M;

            BitMatrix matrix = new QRCodeWriter().encode(content ?? string.Empty, BarcodeFormat.QR_CODE, width, height, hints);

            Color32 black = new Color32(0, 0, 0, 255);
            Color32 white = new Color32(255, 255, 255, 255);
            Color32[] pixels = new Color32[width * height];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    // 贴图第 0 行在底部，二维码第 0 行在顶部
                    pixels[(height - 1 - y) * width + x] = matrix[x, y] ? black : white;
                }
            }

            if (logo != null)
            {
                _DrawLogo(pixels, width, height, logo);
            }

            Texture2D tex2D = new Texture2D(width, height, TextureFormat.RGBA32, false);
            tex2D.SetPixels32(pixels);
            tex2D.Apply();
            return tex2D;
        }

        private static void _DrawLogo(Color32[] pixels, int width, int height, Texture2D logo)
        {
            int size = (int)(Mathf.Min(width, height) * _logoRatio);
            if (size <= 0)
            {
                return;
            }

            // 复制一份再缩放，不改动原图标
            Texture2D scaled = new Texture2D(logo.width, logo.height, TextureFormat.RGBA32, false);
            scaled.SetPixels(logo.GetPixels());
            TextureScale.Bilinear(scaled, size, size);
            Color[] logoPixels = scaled.GetPixels();

            int startX = (width - size) / 2;
            int startY = (height - size) / 2;
            for (int y = 0; y < size; y++)
            {
                for (int x = 0; x < size; x++)
                {
                    Color color = logoPixels[y * size + x];
                    // 透明部分叠在白底上
                    Color blended = Color.Lerp(Color.white, color, color.a);
                    blended.a = 1f;
                    pixels[(startY + y) * width + startX + x] = blended;
                }
            }
        }
    }
}
