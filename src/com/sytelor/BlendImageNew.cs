using UnityEngine;

namespace com.sytelor
{
    /// <summary>
    /// BlendImage for the right eye of StereoCameraNew: that copy has no lightmap camera of its
    /// own, so it blends the one under the left eye, its parent.
    /// </summary>
    public class BlendImageNew : BlendImage
    {
        protected override RenderTextureSetting FindLightmap()
        {
            return transform.parent == null ? null : transform.parent.GetComponentInChildren<RenderTextureSetting>();
        }
    }
}
