// Stand-in for Unity's Resources: loads from Resources/ next to the running assemblies (copied from src/Resources/).
// Prefab format: Resources/<path>.prefab.json, one JSON node:
//   {"name":"N", "active":true, "components":["TypeName",...], "position":[x,y,z], "scale":[x,y,z],
//    "children":[node,...], "fields":{"fieldName": value}}
// A "fields" value is a node (a child named after the field, or after its "name", holding those components; the field
// gets that GameObject, its Transform or its component of the field's type), a string (a path to an object of this
// prefab, "." for the node itself; or plain text for a string field), a number, bool, [x,y,z(,w)] for vectors and
// colours, an array of such values for an array/List field, or null to leave the field empty. For a field (or list
// element) of a plain [Serializable] class, such as NGUI's EventDelegate, an object value is that class with its fields
// set from the object's properties in the same way: {"mTarget":"Path","mMethodName":"OnOpen"} (the target is the first
// MonoBehaviour of the object at Path). Paths resolve among the nodes built so far (children come before fields).
// Every other serialized field of a script on the prefab is left as Unity's deserializer would leave it: strings "",
// empty arrays and lists, fresh serializable classes, a blank placeholder for textures (missing art), and null for
// GameObject, Transform and component fields: a prefab holds every object its scripts read.
// A template that a script only copies (in Unity a prefab asset the field points at) stands under an inactive child.
// Images are <path>.png/.jpg; a texture with no file is a blank 4x4 white image. Types are found by name in every
// loaded assembly. A loaded prefab is an asset (outside the scene, no life cycle); Instantiate wakes its copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public partial class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public static partial class Resources
    {
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            string file = Path.Combine(Root, path);
            bool texture = typeof(Texture).IsAssignableFrom(systemTypeInstance);
            if (File.Exists(file + ".prefab.json") && !texture)
            {
                GameObject go = (GameObject)Cached(path + ".prefab", () => Prefab.Build(file + ".prefab.json", Path.GetFileName(path)));
                if (systemTypeInstance.IsInstanceOfType(go)) return go;
                return typeof(Component).IsAssignableFrom(systemTypeInstance) ? go.GetComponent(systemTypeInstance) : null;
            }
            foreach (string ext in new[] { ".png", ".jpg", ".jpeg" })
                if (File.Exists(file + ext) && (texture || systemTypeInstance == typeof(Object)))
                    return Cached(path + ".tex", () => { Texture2D t = new Texture2D(2, 2); t.LoadImage(File.ReadAllBytes(file + ext)); return t; }, Path.GetFileName(path));
            return texture ? Cached(path + ".tex", BlankTexture, Path.GetFileName(path)) : null;
        }

        static Object Cached(string key, Func<Object> make, string name = null)
        {
            if (s_Cache.TryGetValue(key, out Object o) && o != null) return o;
            o = make();
            if (name != null) o.name = name;
            return s_Cache[key] = o;
        }

        internal static Texture2D BlankTexture()
        {
            Texture2D t = new Texture2D(4, 4, TextureFormat.RGBA32, false);
            Color32[] px = new Color32[16];
            for (int i = 0; i < px.Length; i++) px[i] = new Color32(255, 255, 255, 255);
            t.SetPixels32(px);
            return t;
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (var kv in new List<KeyValuePair<string, Object>>(s_Cache)) if (kv.Value == (object)assetToUnload) s_Cache.Remove(kv.Key);
        }
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }

    // Builds a prefab template (an asset: outside the scene, no life cycle) from its JSON node.
    internal static class Prefab
    {
        internal static GameObject Build(string file, string name)
        {
            using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file));
            return Build(doc.RootElement, name);
        }

        internal static GameObject Build(JsonElement node, string name)
        {
            bool was = Engine.BuildingAsset;
            Engine.BuildingAsset = true;
            try
            {
                var explicitFields = new HashSet<(Component, string)>();
                GameObject root = Node(node, name, null, explicitFields);
                foreach (GameObject go in new List<GameObject>(Engine.Walk(root, true))) AutoFill(go, explicitFields);
                return root;
            }
            finally { Engine.BuildingAsset = was; }
        }

        static GameObject Node(JsonElement e, string name, Transform parent, HashSet<(Component, string)> explicitFields)
        {
            if (e.TryGetProperty("name", out JsonElement n)) name = n.GetString();
            GameObject go = new GameObject(name, true);
            if (parent != null) { go.transform.m_Parent = parent; parent.m_Children.Add(go.transform); }
            if (e.TryGetProperty("active", out JsonElement a)) go.m_ActiveSelf = a.GetBoolean();
            if (e.TryGetProperty("position", out JsonElement p)) go.transform.localPosition = (Vector3)(Vector4)Vec(p, typeof(Vector4));
            if (e.TryGetProperty("scale", out JsonElement s)) go.transform.localScale = (Vector3)(Vector4)Vec(s, typeof(Vector4));
            if (e.TryGetProperty("components", out JsonElement cs))
                foreach (JsonElement c in cs.EnumerateArray())
                {
                    Type t = FindType(c.GetString());
                    if (t == null) Debug.LogError("Prefab " + name + ": no component type " + c.GetString());
                    else go.AddComponent(t);
                }
            if (e.TryGetProperty("children", out JsonElement ch))
                foreach (JsonElement c in ch.EnumerateArray()) Node(c, "GameObject", go.transform, explicitFields);
            if (e.TryGetProperty("fields", out JsonElement fs))
                foreach (JsonProperty f in fs.EnumerateObject())
                {
                    bool found = false;
                    foreach (Component comp in go.m_Components)
                    {
                        FieldInfo fi = Field(comp.GetType(), f.Name);
                        if (fi == null) continue;
                        found = true;
                        explicitFields.Add((comp, f.Name));
                        fi.SetValue(comp, Value(f.Value, fi.FieldType, f.Name, go, explicitFields));
                        break;
                    }
                    if (!found) Debug.LogError("Prefab " + go.name + ": no field " + f.Name);
                }
            return go;
        }

        static FieldInfo Field(Type t, string name)
        {
            for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (f != null) return f;
            }
            return null;
        }

        static object Value(JsonElement v, Type type, string fieldName, GameObject owner, HashSet<(Component, string)> explicitFields)
        {
            switch (v.ValueKind)
            {
                case JsonValueKind.Null: return null;
                case JsonValueKind.Object:
                    if (type.IsClass && !typeof(Object).IsAssignableFrom(type) && type.IsDefined(typeof(SerializableAttribute), false)) return Plain(v, type, owner, explicitFields);
                    return Pick(Node(v, fieldName, owner.transform, explicitFields), type);
                case JsonValueKind.String:
                    if (typeof(Object).IsAssignableFrom(type))
                    {
                        string path = v.GetString();
                        Transform t = path == "." || path == "" ? owner.transform : owner.transform.Find(path) ?? owner.transform.root.Find(path);
                        return t == null ? null : Pick(t.gameObject, type);
                    }
                    return type.IsEnum ? Enum.Parse(type, v.GetString()) : v.GetString();
                case JsonValueKind.Array:
                    if (type.IsValueType) return Vec(v, type);
                    Type et = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                    List<object> items = new List<object>();
                    foreach (JsonElement i in v.EnumerateArray()) items.Add(Value(i, et, fieldName, owner, explicitFields));
                    if (type.IsArray) { Array arr = Array.CreateInstance(et, items.Count); for (int i = 0; i < items.Count; i++) arr.SetValue(items[i], i); return arr; }
                    IList list = (IList)Activator.CreateInstance(type);
                    foreach (object o in items) list.Add(o);
                    return list;
                case JsonValueKind.True: case JsonValueKind.False: return v.GetBoolean();
                default: return type.IsEnum ? Enum.ToObject(type, v.GetInt32()) : Convert.ChangeType(v.GetDouble(), type);
            }
        }

        // A serialized plain class (e.g. NGUI's EventDelegate): a new instance with the given fields set like a component's.
        static object Plain(JsonElement v, Type type, GameObject owner, HashSet<(Component, string)> explicitFields)
        {
            object o = Activator.CreateInstance(type, true);
            foreach (JsonProperty p in v.EnumerateObject())
            {
                FieldInfo fi = Field(type, p.Name);
                if (fi == null) Debug.LogError("Prefab " + owner.name + ": no field " + p.Name + " in " + type.Name);
                else fi.SetValue(o, Value(p.Value, fi.FieldType, p.Name, owner, explicitFields));
            }
            return o;
        }

        static object Vec(JsonElement v, Type type)
        {
            float[] f = new float[4];
            int k = 0;
            foreach (JsonElement x in v.EnumerateArray()) if (k < 4) f[k++] = x.GetSingle();
            if (type == typeof(Vector2)) return new Vector2(f[0], f[1]);
            if (type == typeof(Vector3)) return new Vector3(f[0], f[1], f[2]);
            if (type == typeof(Color)) return new Color(f[0], f[1], f[2], k > 3 ? f[3] : 1f);
            if (type == typeof(Color32)) return (Color32)new Color(f[0] / 255f, f[1] / 255f, f[2] / 255f, k > 3 ? f[3] / 255f : 1f);
            return new Vector4(f[0], f[1], f[2], f[3]);
        }

        // What a field of this type holds of the object: the object, its transform or its component (added if missing).
        static object Pick(GameObject go, Type type)
        {
            if (type.IsInstanceOfType(go)) return go;
            if (!typeof(Component).IsAssignableFrom(type)) return null;
            Component c = go.GetComponent(type);
            if (c == null && !type.IsAbstract) c = go.AddComponent(type);
            return c;
        }

        static void AutoFill(GameObject go, HashSet<(Component, string)> explicitFields)
        {
            foreach (Component comp in go.m_Components.ToArray())
            {
                if (comp.GetType().Assembly == typeof(Object).Assembly) continue;
                for (Type t = comp.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!Engine.IsSerialized(f) || explicitFields.Contains((comp, f.Name)) || f.GetValue(comp) != null) continue;
                        Type ft = f.FieldType;
                        if (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft)) continue;
                        if (typeof(Object).IsAssignableFrom(ft)) f.SetValue(comp, Blank(ft, f.Name));
                        else f.SetValue(comp, Default(ft, 0));
                    }
            }
        }

        static Object Blank(Type t, string name)
        {
            Object o = null;
            if (typeof(Texture).IsAssignableFrom(t) && t.IsAssignableFrom(typeof(Texture2D))) o = Resources.BlankTexture();
            else if (!t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null) o = (Object)Activator.CreateInstance(t);
            if (o != null) o.name = name;
            return o;
        }

        // What Unity's deserializer leaves in a serialized field that has no value.
        static object Default(Type t, int depth)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
            if (t.IsValueType || depth > 5 || t.GetConstructor(Type.EmptyTypes) == null) return null;
            object o = Activator.CreateInstance(t);
            for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
                foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Engine.IsSerialized(f) && f.GetValue(o) == null && !typeof(Object).IsAssignableFrom(f.FieldType)) f.SetValue(o, Default(f.FieldType, depth + 1));
            return o;
        }

        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
        internal static Type FindType(string name)
        {
            if (s_Types.TryGetValue(name, out Type t)) return t;
            try { Assembly.Load("Assembly-CSharp"); } catch (IOException) { }
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (Type x in types)
                    if (x != null && (x.FullName == name || x.Name == name) && typeof(Component).IsAssignableFrom(x)) { t = x; break; }
                if (t != null) break;
            }
            return s_Types[name] = t;
        }
    }
}
