// Stand-in for Unity's Graphics (the blit that camera image effects end with); draws nothing.
namespace UnityEngine
{
    public static partial class Graphics
    {
        // Like Unity, a blit leaves the destination as the active render target.
        public static void Blit(Texture source, RenderTexture dest)
        {
            RenderTexture.active = dest;
        }

        public static void Blit(Texture source, RenderTexture dest, Material mat)
        {
            RenderTexture.active = dest;
        }
    }
}
