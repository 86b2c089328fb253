/*
 * Assigns six face textures to the material of the Skybox component on the same object. The
 * material is fetched in Start, or in Set if Set runs first.
 */
using UnityEngine;

namespace com.sytelor
{
    public class PanoSettings : MonoBehaviour
    {
        private Material _mat;

        private void Start()
        {
            _mat = GetComponent<Skybox>().material;
        }

        public void Set(Texture2D front, Texture2D back, Texture2D left, Texture2D right, Texture2D up, Texture2D down)
        {
            // Calls made before Start has run fetch the material copy here.
            if (null == _mat)
                _mat = GetComponent<Skybox>().material;

            // These are the face slots of a six-sided skybox shader; if the material's shader
            // lacks these properties, the assignments have no visible effect.
            _mat.SetTexture("_FrontTex", front);
            _mat.SetTexture("_BackTex", back);
            _mat.SetTexture("_LeftTex", left);
            _mat.SetTexture("_RightTex", right);
            _mat.SetTexture("_UpTex", up);
            _mat.SetTexture("_DownTex", down);
        }
    }
}
