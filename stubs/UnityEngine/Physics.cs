// Stand-in for Unity's colliders and Physics raycasts: rays are tested against box colliders and collider meshes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Vector2 textureCoord { get; set; }
        public Collider collider { get; set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public partial class Collider : Component
    {
        public bool enabled { get; set; } = true;

        internal virtual Bounds LocalBounds { get { return new Bounds(); } }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            if (!enabled || !gameObject.activeInHierarchy) return false;
            // Tested in local space, then the hit is taken back to world space.
            var t = transform;
            Vector3 o = t.InverseTransformPoint(ray.origin);
            Vector3 d = t.InverseTransformDirection(ray.direction);
            Vector3 s = t.lossyScale;
            d = new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(d.z, s.z));
            float tl; Vector3 n; Vector2 uv;
            if (!LocalRaycast(o, d, out tl, out n, out uv)) return false;
            Vector3 p = t.TransformPoint(o + d * tl);
            float dist = Vector3.Distance(ray.origin, p);
            if (dist > maxDistance) return false;
            hitInfo = new RaycastHit { point = p, normal = t.TransformDirection(n).normalized, distance = dist, textureCoord = uv, collider = this };
            return true;
        }

        static float Div(float a, float b) { return b == 0 ? a : a / b; }

        internal virtual bool LocalRaycast(Vector3 o, Vector3 d, out float t, out Vector3 normal, out Vector2 uv)
        {
            return RayBox(LocalBounds, o, d, out t, out normal, out uv);
        }

        internal static bool RayBox(Bounds b, Vector3 o, Vector3 d, out float t, out Vector3 normal, out Vector2 uv)
        {
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            int axis = 0; float sign = -1;
            Vector3 min = b.min, max = b.max;
            normal = Vector3.zero; uv = Vector2.zero; t = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < min[i] || o[i] > max[i]) return false;
                    continue;
                }
                float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
                float near = Math.Min(t1, t2), far = Math.Max(t1, t2);
                if (near > tmin) { tmin = near; axis = i; sign = d[i] > 0 ? -1 : 1; }
                tmax = Math.Min(tmax, far);
                if (tmin > tmax) return false;
            }
            if (tmax < 0) return false;
            t = tmin >= 0 ? tmin : 0;
            var nv = Vector3.zero; nv[axis] = sign; normal = nv;
            return true;
        }
    }

    public partial class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override Bounds LocalBounds { get { return new Bounds(center, size); } }
    }

    public partial class MeshCollider : Collider
    {
        Mesh m_Mesh;
        bool m_MeshSet;

        // A collider added in code takes the mesh of the object's MeshFilter, as Unity does.
        public Mesh sharedMesh
        {
            get
            {
                if (!m_MeshSet) { var mf = GetComponent<MeshFilter>(); if (mf != null) m_Mesh = mf.sharedMesh; }
                return m_Mesh;
            }
            set { m_Mesh = value; m_MeshSet = true; }
        }

        const float Eps = 1e-5f;

        internal override Bounds LocalBounds { get { return sharedMesh != null ? sharedMesh.bounds : new Bounds(); } }

        internal override bool LocalRaycast(Vector3 o, Vector3 d, out float t, out Vector3 normal, out Vector2 uv)
        {
            t = float.PositiveInfinity; normal = Vector3.zero; uv = Vector2.zero;
            var mesh = sharedMesh;
            if (mesh == null) return false;
            var v = mesh.RawVertices; var tri = mesh.RawTriangles; var uvs = mesh.RawUV;
            bool hit = false;
            for (int i = 0; i + 2 < tri.Length; i += 3)
            {
                Vector3 a = v[tri[i]], b = v[tri[i + 1]], c = v[tri[i + 2]];
                Vector3 e1 = b - a, e2 = c - a, p = Vector3.Cross(d, e2);
                float det = Vector3.Dot(e1, p);
                if (Math.Abs(det) < 1e-12f) continue;
                float inv = 1f / det;
                Vector3 s = o - a;
                float bu = Vector3.Dot(s, p) * inv;
                // A small margin: a ray through the edge two triangles share (a quad's diagonal) hits one of them.
                if (bu < -Eps || bu > 1 + Eps) continue;
                Vector3 q = Vector3.Cross(s, e1);
                float bv = Vector3.Dot(d, q) * inv;
                if (bv < -Eps || bu + bv > 1 + Eps) continue;
                float tt = Vector3.Dot(e2, q) * inv;
                if (tt < 0 || tt >= t) continue;
                t = tt; hit = true;
                normal = Vector3.Cross(e1, e2).normalized;
                if (uvs.Length == v.Length)
                    uv = uvs[tri[i]] * (1 - bu - bv) + uvs[tri[i + 1]] * bu + uvs[tri[i + 2]] * bv;
            }
            return hit;
        }
    }

    public static partial class Physics
    {
        public const int DefaultRaycastLayers = -5;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers); }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            var hits = RaycastAll(ray, maxDistance, layerMask);
            hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
            return hits.Length > 0;
        }

        // Hits on the enabled colliders of active objects on the masked layers, nearest first.
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
        {
            var hits = new List<RaycastHit>();
            foreach (var c in Object.FindObjectsOfType<Collider>())
            {
                RaycastHit h;
                if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.Raycast(ray, out h, maxDistance)) hits.Add(h);
            }
            hits.Sort((x, y) => x.distance.CompareTo(y.distance));
            return hits.ToArray();
        }
    }
}
