// Stand-in for Unity's Camera, Skybox and TextMesh: they keep their settings and project points; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    public partial class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public RenderTexture targetTexture { get; set; }
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;

        public static Camera main
        {
            get
            {
                foreach (var c in allCameras) if (c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        public static Camera[] allCameras
        {
            get
            {
                var list = new List<Camera>();
                foreach (var c in Object.FindObjectsOfType<Camera>()) if (c.isActiveAndEnabled) list.Add(c);
                return list.ToArray();
            }
        }

        // Screen point (pixels, z = distance in front) to world and back, through the camera's view.
        Rect PixelRect
        {
            get
            {
                float w = targetTexture != null ? targetTexture.width : Screen.width, h = targetTexture != null ? targetTexture.height : Screen.height;
                var r = rect;
                return new Rect(r.x * w, r.y * h, r.width * w, r.height * h);
            }
        }

        Vector2 HalfExtents(float z)
        {
            var r = PixelRect;
            float h = orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * Math.PI / 360.0);
            return new Vector2(r.height > 0 ? h * r.width / r.height : h, h);
        }

        public void Render() { }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var r = PixelRect;
            var half = HalfExtents(position.z);
            var local = new Vector3(((position.x - r.x) / r.width * 2 - 1) * half.x, ((position.y - r.y) / r.height * 2 - 1) * half.y, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var r = PixelRect;
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            var half = HalfExtents(local.z);
            if (half.x == 0 || half.y == 0) return new Vector3(r.center.x, r.center.y, local.z);
            return new Vector3(r.x + (local.x / half.x + 1) * 0.5f * r.width, r.y + (local.y / half.y + 1) * 0.5f * r.height, local.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            var origin = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            return new Ray(origin, orthographic ? transform.forward : (origin - transform.position).normalized);
        }
    }

    public partial class Skybox : Behaviour
    {
        public Material material { get; set; }
    }

    public partial class TextMesh : Component
    {
        public string text { get; set; }
    }
}
