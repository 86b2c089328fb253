// Stand-in for Unity's Mesh, MeshFilter, Renderer and MeshRenderer: geometry and materials kept, nothing drawn.
using System;

namespace UnityEngine
{
    public partial class Mesh : Object
    {
        Vector3[] m_Vertices = new Vector3[0];
        Vector3[] m_Normals = new Vector3[0];
        Vector2[] m_UV = new Vector2[0];
        int[] m_Triangles = new int[0];

        public Mesh() { }

        static T[] Copy<T>(T[] a) { return a == null ? new T[0] : (T[])a.Clone(); }

        public Vector3[] vertices { get { return Copy(m_Vertices); } set { m_Vertices = Copy(value); } }
        public Vector3[] normals { get { return Copy(m_Normals); } set { m_Normals = Copy(value); } }
        public Vector2[] uv { get { return Copy(m_UV); } set { m_UV = Copy(value); } }
        public Bounds bounds { get; set; }

        public int[] triangles
        {
            get { return Copy(m_Triangles); }
            set
            {
                var t = Copy(value);
                foreach (int i in t)
                    if (i < 0 || i >= m_Vertices.Length)
                        throw new ArgumentException("Mesh.triangles: some indices are referencing out of bounds vertices.");
                m_Triangles = t;
                RecalculateBounds();
            }
        }

        internal Vector3[] RawVertices { get { return m_Vertices; } }
        internal Vector2[] RawUV { get { return m_UV; } }
        internal int[] RawTriangles { get { return m_Triangles; } }

        public void RecalculateBounds()
        {
            if (m_Vertices.Length == 0) { bounds = new Bounds(); return; }
            Vector3 min = m_Vertices[0], max = m_Vertices[0];
            foreach (var v in m_Vertices) { min = Vector3.Min(min, v); max = Vector3.Max(max, v); }
            bounds = new Bounds((min + max) * 0.5f, max - min);
        }

        public void RecalculateNormals()
        {
            var n = new Vector3[m_Vertices.Length];
            for (int i = 0; i + 2 < m_Triangles.Length; i += 3)
            {
                int a = m_Triangles[i], b = m_Triangles[i + 1], c = m_Triangles[i + 2];
                var f = Vector3.Cross(m_Vertices[b] - m_Vertices[a], m_Vertices[c] - m_Vertices[a]);
                n[a] += f; n[b] += f; n[c] += f;
            }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            m_Normals = n;
        }
    }

    public partial class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
    }

    public partial class Renderer : Component
    {
        Material m_Material;
        bool m_Instanced;

        public bool enabled { get; set; } = true;

        // A renderer made in code starts with a default material, as a prefab's would.
        public Material sharedMaterial
        {
            get { return m_Material ?? (m_Material = new Material(Shader.Find("Standard")) { name = "Default-Material" }); }
            set { m_Material = value; m_Instanced = false; }
        }

        // The first read gives this renderer its own copy, as Unity does.
        public Material material
        {
            get
            {
                if (!m_Instanced)
                {
                    var shared = sharedMaterial;
                    m_Material = new Material(shared) { name = shared.name + " (Instance)" };
                    m_Instanced = true;
                }
                return m_Material;
            }
            set { m_Material = value; m_Instanced = true; }
        }
    }

    public partial class MeshRenderer : Renderer { }
}
