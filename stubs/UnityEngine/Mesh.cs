// Stand-in for Unity's Mesh, MeshFilter, Renderer and MeshRenderer: geometry and materials kept, nothing drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Mesh : Object
    {
        Vector3[] m_Vertices = new Vector3[0];
        Vector3[] m_Normals = new Vector3[0];
        Vector2[] m_UV = new Vector2[0];
        Color[] m_Colors = new Color[0];
        int[] m_Triangles = new int[0];

        public Mesh() { }

        static T[] Copy<T>(T[] a) { return a == null ? new T[0] : (T[])a.Clone(); }

        public Vector3[] vertices { get { return Copy(m_Vertices); } set { m_Vertices = Copy(value); } }
        public Vector3[] normals { get { return Copy(m_Normals); } set { m_Normals = Copy(value); } }
        public Vector2[] uv { get { return Copy(m_UV); } set { m_UV = Copy(value); } }
        public Color[] colors { get { return Copy(m_Colors); } set { m_Colors = Copy(value); } }
        public int subMeshCount { get; set; } = 1;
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

        internal Mesh Copy()
        {
            var m = (Mesh)MemberwiseClone();
            m.name = name + " Instance";
            return m;
        }

        internal Vector3[] RawVertices { get { return m_Vertices; } }
        internal Vector2[] RawUV { get { return m_UV; } }
        internal int[] RawTriangles { get { return m_Triangles; } }

        public void Clear() { Clear(true); }
        public void Clear(bool keepVertexLayout)
        {
            m_Vertices = new Vector3[0]; m_Normals = new Vector3[0]; m_UV = new Vector2[0];
            m_Colors = new Color[0]; m_Triangles = new int[0];
            bounds = new Bounds();
        }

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
        Mesh m_Mesh;
        bool m_Instanced;
        public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; m_Instanced = false; } }
        public Mesh mesh
        {
            get
            {
                if (m_Mesh == null) { m_Mesh = new Mesh(); m_Instanced = true; }
                else if (!m_Instanced) { m_Mesh = m_Mesh.Copy(); m_Instanced = true; }
                return m_Mesh;
            }
            set { m_Mesh = value; m_Instanced = true; }
        }
    }

    public partial class Renderer : Component
    {
        Material[] m_Materials;
        bool m_Instanced;

        public bool enabled { get; set; } = true;

        public Material sharedMaterial
        {
            get { return sharedMaterials.Length > 0 ? m_Materials[0] : null; }
            set { if (m_Materials == null || m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; m_Instanced = false; }
        }

        // A renderer made in code starts with one default material, as a prefab's would.
        public Material[] sharedMaterials
        {
            get
            {
                if (m_Materials == null) m_Materials = new[] { new Material(Shader.Find("Standard")) { name = "Default-Material" } };
                return (Material[])m_Materials.Clone();
            }
            set { m_Materials = (Material[])value.Clone(); m_Instanced = false; }
        }

        // The first read of .material/.materials gives this renderer its own copies, as Unity does.
        public Material[] materials
        {
            get
            {
                var mats = sharedMaterials;
                if (!m_Instanced)
                {
                    for (int i = 0; i < mats.Length; i++)
                        if (mats[i] != null) mats[i] = new Material(mats[i]) { name = mats[i].name + " (Instance)" };
                    m_Materials = mats;
                    m_Instanced = true;
                }
                return (Material[])m_Materials.Clone();
            }
            set { m_Materials = (Material[])value.Clone(); m_Instanced = true; }
        }

        public Material material
        {
            get { var m = materials; return m.Length > 0 ? m[0] : null; }
            set { sharedMaterial = value; m_Instanced = true; }
        }

        public Bounds bounds
        {
            get
            {
                var mf = GetComponent<MeshFilter>();
                if (mf == null || mf.sharedMesh == null) return new Bounds(transform.position, Vector3.zero);
                return Collider.WorldBounds(transform, mf.sharedMesh.bounds);
            }
        }
    }

    public partial class MeshRenderer : Renderer { }
}
