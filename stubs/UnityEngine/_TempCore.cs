// Temporary placeholders for the core stand-in (removed when branch unity is merged).
using System;
using System.Collections;

namespace UnityEngine
{
    public partial class Object
    {
        public string name { get; set; }
        public static void Destroy(Object o) { }
        public static T[] FindObjectsOfType<T>() where T : Object => throw null;
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !ReferenceEquals(a, b);
        public static implicit operator bool(Object o) => o != null;
    }
    public partial class Component : Object
    {
        public GameObject gameObject => throw null;
        public Transform transform => throw null;
        public T GetComponent<T>() => throw null;
        public bool CompareTag(string tag) => throw null;
    }
    public partial class Behaviour : Component { public bool enabled { get; set; } public bool isActiveAndEnabled => throw null; }
    public partial class MonoBehaviour : Behaviour { }
    public partial class GameObject : Object { public bool activeInHierarchy => throw null; public int layer { get; set; } }
    public partial class Transform : Component
    {
        public Vector3 position { get; set; }
        public Quaternion rotation { get; set; }
        public Vector3 forward => throw null;
        public Vector3 lossyScale => throw null;
        public Vector3 TransformPoint(Vector3 p) => throw null;
        public Vector3 InverseTransformPoint(Vector3 p) => throw null;
        public Vector3 TransformDirection(Vector3 p) => throw null;
        public Vector3 InverseTransformDirection(Vector3 p) => throw null;
    }
    public partial class YieldInstruction { }
    public abstract partial class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }
    public static partial class Time { public static float time => throw null; }
    public static partial class Screen { public static int width => throw null; public static int height => throw null; }
    public static partial class Application { public static string persistentDataPath => throw null; }
    public static partial class Input { }
    public static partial class Mathf { public static int Clamp(int v, int a, int b) => throw null; }
    public partial struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => default; public static Vector2 one => throw null;
        public static Vector2 operator *(Vector2 a, float d) => throw null;
        public static Vector2 operator +(Vector2 a, Vector2 b) => throw null;
    }
    public partial struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public float this[int i] { get => throw null; set => throw null; }
        public static Vector3 zero => default; public static Vector3 one => throw null;
        public Vector3 normalized => throw null;
        public static Vector3 Min(Vector3 a, Vector3 b) => throw null;
        public static Vector3 Max(Vector3 a, Vector3 b) => throw null;
        public static Vector3 Cross(Vector3 a, Vector3 b) => throw null;
        public static float Dot(Vector3 a, Vector3 b) => throw null;
        public static float Distance(Vector3 a, Vector3 b) => throw null;
        public static Vector3 operator *(Vector3 a, float d) => throw null;
        public static Vector3 operator +(Vector3 a, Vector3 b) => throw null;
        public static Vector3 operator -(Vector3 a, Vector3 b) => throw null;
    }
    public partial struct Vector4 { public static Vector4 zero => default; public static implicit operator Vector4(Color c) => throw null; public static implicit operator Color(Vector4 c) => throw null; }
    public partial struct Quaternion
    {
        public static Quaternion identity => throw null;
        public static Quaternion Inverse(Quaternion q) => throw null;
        public static Vector3 operator *(Quaternion q, Vector3 v) => throw null;
    }
    public partial struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => throw null;
        public static Color Lerp(Color a, Color b, float t) => throw null;
        public static implicit operator Color(Color32 c) => throw null;
    }
    public partial struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static implicit operator Color32(Color c) => throw null;
    }
    public partial struct Rect
    {
        public Rect(float x, float y, float w, float h) { this.x = x; this.y = y; width = w; height = h; }
        public float x { get; set; } public float y { get; set; } public float width { get; set; } public float height { get; set; }
    }
    public partial struct Bounds
    {
        public Bounds(Vector3 c, Vector3 s) { center = c; size = s; }
        public Vector3 center { get; set; } public Vector3 size { get; set; }
        public Vector3 min => throw null; public Vector3 max => throw null;
    }
    public partial struct Ray
    {
        public Ray(Vector3 o, Vector3 d) { origin = o; direction = d; }
        public Vector3 origin { get; set; } public Vector3 direction { get; set; }
    }
}
