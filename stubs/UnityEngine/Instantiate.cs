// Stand-in for Unity's Instantiate: a deep copy of the hierarchy whose inner references point at the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static partial class Engine
    {
        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                Object copy = original.CloneAsset();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CloneTree(srcGo, map, pairs);
            root.name = srcGo.name + "(Clone)";
            foreach (var p in pairs) CopyFields(p.Key, p.Value, map);

            Transform rt = root.transform, st = srcGo.transform;
            if (parent != null)
            {
                rt.m_Parent = parent;
                parent.m_Children.Add(rt);
                if (position.HasValue) { rt.position = position.Value; rt.rotation = rotation.Value; }
                else if (worldSpace) { rt.position = st.position; rt.rotation = st.rotation; }
            }
            else if (position.HasValue) { rt.position = position.Value; rt.rotation = rotation.Value; }
            else if (st.m_Parent != null) { rt.position = st.position; rt.rotation = st.rotation; }

            // The copy joins the scene only now, whole, and then wakes up as Unity's does.
            bool parentAsset = parent != null && parent.gameObject.m_IsAsset;
            foreach (GameObject o in Walk(root, true))
            {
                o.m_IsAsset = parentAsset;
                if (parentAsset) continue;
                s_Objects.Add(o);
                o.m_Scene = parent != null ? parent.gameObject.m_Scene : SceneManagement.SceneManager.GetActiveScene();
                foreach (Component c in o.m_Components) if (c is MonoBehaviour b) s_Behaviours.Add(b);
            }
            if (parent == null && !parentAsset) s_Roots.Add(rt);
            if (!parentAsset && root.activeInHierarchy) Activate(root);
            return original is GameObject ? root : map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject dst = new GameObject(src.name, true);
            dst.m_ActiveSelf = src.m_ActiveSelf;
            dst.layer = src.layer;
            dst.tag = src.tag;
            Transform st = src.transform, dt = dst.transform;
            dt.SetLocal(st.localPosition, st.localRotation, st.localScale);
            map[src] = dst;
            map[st] = dt;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform) continue;
                Component n = Create(c.GetType(), dst);
                dst.m_Components.Add(n);
                map[c] = n;
                pairs.Add(new KeyValuePair<Component, Component>(c, n));
            }
            foreach (Transform child in st.m_Children)
            {
                GameObject cc = CloneTree(child.gameObject, map, pairs);
                cc.transform.m_Parent = dt;
                dt.m_Children.Add(cc.transform);
            }
            return dst;
        }

        // Scripts get their serialized fields (public or [SerializeField]); engine components all of their state.
        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            if (src is Behaviour sb) ((Behaviour)dst).m_Enabled = sb.m_Enabled;
            bool engine = src.GetType().Assembly == typeof(Object).Assembly;
            for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (engine) f.SetValue(dst, Remap(f.GetValue(src), map));
                    else if (IsSerialized(f)) f.SetValue(dst, CopyValue(f.GetValue(src), f.FieldType, map, 0));
                }
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return o != null && map.TryGetValue(o, out Object m) ? m : v;
            if (v is IList list && !(v is Array && v.GetType().GetElementType().IsValueType))
            {
                IList copy = v is Array a ? (IList)Array.CreateInstance(a.GetType().GetElementType(), a.Length) : (IList)Activator.CreateInstance(v.GetType());
                for (int i = 0; i < list.Count; i++)
                    if (copy.IsFixedSize) copy[i] = Remap(list[i], map); else copy.Add(Remap(list[i], map));
                return copy;
            }
            return v;
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) return false;
            return IsSerializableType(f.FieldType, 0);
        }
        static bool IsSerializableType(Type t, int depth)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (depth == 0 && t.IsArray && t.GetArrayRank() == 1) return IsSerializableType(t.GetElementType(), 1);
            if (depth == 0 && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0], 1);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t.IsGenericType || t == typeof(object)) return false;
            if (t.IsValueType && t.Assembly == typeof(Object).Assembly) return true;
            string asm = t.Assembly.GetName().Name;
            if (asm.StartsWith("System") || asm == "mscorlib" || asm == "netstandard") return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object CopyValue(object v, Type declared, Dictionary<Object, Object> map, int depth)
        {
            if (v == null)
            {
                // Unity's deserializer never leaves a serializable class null.
                if (depth < 7 && declared.IsClass && !declared.IsArray && !typeof(Object).IsAssignableFrom(declared) && declared != typeof(string)
                    && !(declared.IsGenericType) && declared.GetConstructor(Type.EmptyTypes) != null)
                    return Activator.CreateInstance(declared);
                return null;
            }
            if (v is Object o) return o != null && map.TryGetValue(o, out Object m) ? m : v;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string) return v;
            if (v is Array a)
            {
                Type et = t.GetElementType();
                Array copy = Array.CreateInstance(et, a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), et, map, depth + 1), i);
                return copy;
            }
            if (v is IList list && t.IsGenericType)
            {
                Type et = t.GetGenericArguments()[0];
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object e in list) copy.Add(CopyValue(e, et, map, depth + 1));
                return copy;
            }
            if (t.IsValueType && t.Assembly == typeof(Object).Assembly) return v;
            if (depth >= 7) return null;
            object n = t.IsValueType ? Activator.CreateInstance(t) : CreatePlain(t);
            if (n == null) return v;
            for (Type b = t; b != null && b != typeof(object) && b != typeof(ValueType); b = b.BaseType)
                foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsSerialized(f)) f.SetValue(n, CopyValue(f.GetValue(v), f.FieldType, map, depth + 1));
            return n;
        }
        static object CreatePlain(Type t)
        {
            ConstructorInfo c = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return c != null ? c.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
        }
    }
}
