// Stand-in for Unity's ImageConversion: PNG/JPG through StbImageSharp and StbImageWriteSharp.
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    public static partial class ImageConversion
    {
        public static bool LoadImage(this Texture2D tex, byte[] data)
        {
            if (tex == null || data == null || data.Length == 0) return false;
            ImageResult img;
            try { img = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha); }
            catch { return false; }
            if (img == null || img.Data == null) return false;
            int w = img.Width, h = img.Height;
            var pixels = new Color32[w * h];
            // Stb rows run top-down; Unity's row 0 is the bottom.
            for (int y = 0; y < h; y++)
            {
                int src = (h - 1 - y) * w * 4, dst = y * w;
                for (int x = 0; x < w; x++, src += 4)
                    pixels[dst + x] = new Color32(img.Data[src], img.Data[src + 1], img.Data[src + 2], img.Data[src + 3]);
            }
            bool jpg = data.Length > 1 && data[0] == 0xFF && data[1] == 0xD8;
            tex.SetRaw(w, h, pixels, jpg ? TextureFormat.RGB24 : TextureFormat.RGBA32);
            return true;
        }

        static byte[] TopDownRGBA(Texture2D tex)
        {
            int w = tex.width, h = tex.height;
            var src = tex.RawPixels;
            var data = new byte[w * h * 4];
            for (int y = 0; y < h; y++)
            {
                int s = (h - 1 - y) * w, d = y * w * 4;
                for (int x = 0; x < w; x++, d += 4)
                {
                    var c = src[s + x];
                    data[d] = c.r; data[d + 1] = c.g; data[d + 2] = c.b; data[d + 3] = c.a;
                }
            }
            return data;
        }

        public static byte[] EncodeToPNG(this Texture2D tex)
        {
            using (var ms = new MemoryStream())
            {
                new ImageWriter().WritePng(TopDownRGBA(tex), tex.width, tex.height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms);
                return ms.ToArray();
            }
        }

        public static byte[] EncodeToJPG(this Texture2D tex) { return EncodeToJPG(tex, 75); }
        public static byte[] EncodeToJPG(this Texture2D tex, int quality)
        {
            using (var ms = new MemoryStream())
            {
                new ImageWriter().WriteJpg(TopDownRGBA(tex), tex.width, tex.height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms, Mathf.Clamp(quality, 1, 100));
                return ms.ToArray();
            }
        }
    }
}
