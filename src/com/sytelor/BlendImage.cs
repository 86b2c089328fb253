using UnityEngine;

namespace com.sytelor
{
    /// <summary>
    /// Lays the lightmap camera's picture (its RenderTextureSetting texture) over this camera's
    /// own picture, for rooms with the "SceneRender" layout. The lightmap camera is a child of this
    /// camera.
    /// </summary>
    [RequireComponent(typeof(Camera))]
    public class BlendImage : MonoBehaviour
    {
        private const string _cBlendTex = "_BlendTex";                     /// 叠加贴图属性

        [SerializeField]
        private Material _material;                                        /// 叠加材质
        private RenderTextureSetting _lightmap;

        protected virtual RenderTextureSetting FindLightmap()
        {
            return GetComponentInChildren<RenderTextureSetting>();
        }

        void Start()
        {
            _lightmap = FindLightmap();
            if (_material == null)
            {
                _material = new Material(Shader.Find("SYTELOR/Blend Image"));
            }
        }

        void OnRenderImage(RenderTexture source, RenderTexture destination)
        {
            if (_lightmap == null || _lightmap.Texture == null)
            {
                Graphics.Blit(source, destination);
                return;
            }

            _material.SetTexture(_cBlendTex, _lightmap.Texture);
            Graphics.Blit(source, destination, _material);
        }
    }
}
