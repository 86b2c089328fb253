// Stand-in for Unity's native player loop: object registry, life cycle, Instantiate, Destroy, Invoke, coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static partial class Engine
    {
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<Transform> s_Roots = new List<Transform>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> s_StartPending = new List<MonoBehaviour>();
        static readonly List<Object> s_DestroyQueue = new List<Object>();
        static readonly List<KeyValuePair<Object, float>> s_DelayedDestroy = new List<KeyValuePair<Object, float>>();
        internal static bool BuildingAsset;

        // ---- registry ----
        internal static void Register(GameObject go)
        {
            s_Objects.Add(go);
            s_Roots.Add(go.transform);
            go.m_Scene = SceneManager.GetActiveScene();
        }
        internal static IEnumerable<GameObject> SceneObjects()
        {
            foreach (GameObject go in s_Objects.ToArray()) if (!go.m_Destroyed) yield return go;
        }
        internal static int RootIndex(Transform t) { return s_Roots.IndexOf(t); }

        // The object and its descendants, depth first; inactive branches only when asked.
        internal static IEnumerable<GameObject> Walk(GameObject root, bool includeInactive)
        {
            if (!includeInactive && !(root.m_IsAsset ? root.m_ActiveSelf : root.activeInHierarchy)) yield break;
            Stack<Transform> stack = new Stack<Transform>();
            stack.Push(root.transform);
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                yield return t.gameObject;
                for (int i = t.m_Children.Count - 1; i >= 0; i--)
                {
                    Transform c = t.m_Children[i];
                    if (includeInactive || c.gameObject.m_ActiveSelf) stack.Push(c);
                }
            }
        }

        internal static IEnumerable<Object> FindObjects(Type type)
        {
            foreach (GameObject go in SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go.m_Components.ToArray()) if (type.IsInstanceOfType(c)) yield return c;
            }
        }

        internal static GameObject FindGameObject(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool rooted = name.StartsWith("/");
            string path = rooted ? name.Substring(1) : name;
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            IEnumerable<GameObject> candidates = rooted ? RootObjects() : SceneObjects();
            foreach (GameObject go in candidates)
            {
                if (go.name != first || !go.activeInHierarchy) continue;
                if (slash < 0) return go;
                Transform t = go.transform.Find(path.Substring(slash + 1));
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }
        static IEnumerable<GameObject> RootObjects() { foreach (Transform t in s_Roots.ToArray()) yield return t.gameObject; }

        // ---- layers named by the project ----
        static readonly Dictionary<string, int> s_Layers = new Dictionary<string, int>();
        internal static int LayerIndex(string name)
        {
            if (string.IsNullOrEmpty(name)) return -1;
            if (!s_Layers.TryGetValue(name, out int i)) { i = 8 + s_Layers.Count; if (i > 31) return -1; s_Layers[name] = i; }
            return i;
        }

        // ---- components and life cycle ----
        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type == typeof(Transform))
            {
                Debug.LogError("AddComponent: can't add " + type);
                return null;
            }
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type t in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (t != null && go.GetComponent(t) == null) AddComponent(go, t);
            Component c = Create(type, go);
            go.m_Components.Add(c);
            if (c is MonoBehaviour mb && !go.m_IsAsset)
            {
                s_Behaviours.Add(mb);
                if (go.activeInHierarchy) { CallAwake(mb); if (mb.m_Enabled && go.activeInHierarchy && !mb.m_Destroyed) CallEnable(mb); }
            }
            return c;
        }

        // Unity sets the component's game object before its constructor runs.
        static Component Create(Type type, GameObject go)
        {
            Component c = (Component)RuntimeHelpers.GetUninitializedObject(type);
            c.m_GameObject = go;
            ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            try { ctor?.Invoke(c, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            c.m_GameObject = go;
            return c;
        }

        static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static MethodInfo FindMethod(Type type, string name, int maxParams = 0)
        {
            var key = (type, name, maxParams);
            if (s_Methods.TryGetValue(key, out MethodInfo m)) return m;
            m = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && !mi.IsGenericMethodDefinition && mi.GetParameters().Length <= maxParams && (m == null || mi.GetParameters().Length == 0))
                        m = mi;
            s_Methods[key] = m;
            return m;
        }

        // Calls a message method by name; exceptions are logged, as Unity does.
        internal static object Call(Object target, MethodInfo m, object arg = null)
        {
            if (m == null) return null;
            try
            {
                ParameterInfo[] ps = m.GetParameters();
                return m.Invoke(target, ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) });
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            catch (ArgumentException e) { Debug.LogException(e); }
            return null;
        }
        internal static object CallByName(MonoBehaviour b, string name, object arg)
        {
            MethodInfo m = FindMethod(b.GetType(), name, 1);
            if (m == null) { Debug.LogError("Method " + name + " not found on " + b.GetType().Name); return null; }
            return Call(b, m, arg);
        }
        static void Message(MonoBehaviour b, string name)
        {
            MethodInfo m = FindMethod(b.GetType(), name);
            if (m == null) return;
            object r = Call(b, m);
            if (r is IEnumerator e && !b.m_Destroyed) StartCoroutine(b, e, null);
        }

        internal static bool Send(GameObject go, string name, object arg)
        {
            if (!go.activeInHierarchy) return false;
            bool any = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!(c is MonoBehaviour b) || b.m_Destroyed) continue;
                MethodInfo m = FindMethod(b.GetType(), name, 1);
                if (m == null) continue;
                any = true;
                object r = Call(b, m, arg);
                if (r is IEnumerator e) StartCoroutine(b, e, null);
            }
            return any;
        }

        internal static void CallAwake(MonoBehaviour b)
        {
            if (b.m_Awoken) return;
            b.m_Awoken = true;
            Message(b, "Awake");
        }
        internal static void CallEnable(Behaviour beh)
        {
            if (!(beh is MonoBehaviour b) || b.m_OnEnableCalled || b.m_Destroyed) return;
            b.m_OnEnableCalled = true;
            if (!b.m_Started) s_StartPending.Add(b);
            Message(b, "OnEnable");
        }
        internal static void CallDisable(Behaviour beh)
        {
            if (!(beh is MonoBehaviour b) || !b.m_OnEnableCalled) return;
            b.m_OnEnableCalled = false;
            Message(b, "OnDisable");
        }

        // The object has just become active in the hierarchy.
        internal static void Activate(GameObject go)
        {
            foreach (GameObject o in new List<GameObject>(Walk(go, false)))
                foreach (Component c in o.m_Components.ToArray())
                {
                    if (!(c is MonoBehaviour b) || b.m_Destroyed || !o.activeInHierarchy) continue;
                    CallAwake(b);
                    if (b.m_Enabled && o.activeInHierarchy && !b.m_Destroyed) CallEnable(b);
                }
        }
        // The object is about to become inactive in the hierarchy.
        internal static void Deactivate(GameObject go)
        {
            foreach (GameObject o in new List<GameObject>(Walk(go, true)))
                foreach (Component c in o.m_Components.ToArray())
                    if (c is MonoBehaviour b)
                    {
                        StopCoroutines(b, x => true);
                        CallDisable(b);
                    }
        }

        static void RunStarts()
        {
            while (s_StartPending.Count > 0)
            {
                MonoBehaviour[] batch = s_StartPending.ToArray();
                s_StartPending.Clear();
                foreach (MonoBehaviour b in batch)
                {
                    // As in Unity, a script destroyed before its Start (by the end of this frame) never starts.
                    if (b.m_Started || b.m_Destroyed || !b.m_OnEnableCalled || s_DestroyQueue.Contains(b) || s_DestroyQueue.Contains(b.gameObject)) continue;
                    b.m_Started = true;
                    Message(b, "Start");
                }
            }
        }
        static void RunMessage(string name)
        {
            foreach (MonoBehaviour b in s_Behaviours.ToArray())
                if (b.m_Started && b.m_OnEnableCalled && !b.m_Destroyed && FindMethod(b.GetType(), name) != null)
                    Message(b, name);
        }
        // ---- hierarchy ----
        internal static void Reparent(Transform t, Transform parent, bool worldPositionStays)
        {
            if (parent == t.m_Parent) return;
            if (parent != null && parent.IsChildOf(t)) { Debug.LogError("Can't parent a transform to its own child"); return; }
            GameObject go = t.gameObject;
            bool wasActive = go.activeInHierarchy;
            Vector3 wp = t.position, ws = t.lossyScale;
            Quaternion wr = t.rotation;
            Transform old = t.m_Parent;
            if (old != null) old.m_Children.Remove(t); else s_Roots.Remove(t);
            t.m_Parent = parent;
            if (parent != null) parent.m_Children.Add(t);
            else if (!go.m_IsAsset) s_Roots.Add(t);
            if (parent != null && !parent.gameObject.m_IsAsset) SetScene(go, parent.gameObject.m_Scene);
            if (worldPositionStays)
            {
                t.position = wp;
                t.rotation = wr;
                Vector3 ps = parent != null ? parent.lossyScale : Vector3.one;
                t.localScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            bool nowActive = go.activeInHierarchy;
            if (wasActive && !nowActive) Deactivate(go);
            else if (!wasActive && nowActive) Activate(go);
        }
        static float Div(float a, float b) { return b == 0f ? a : a / b; }
        static void SetScene(GameObject go, Scene s) { foreach (GameObject o in Walk(go, true)) o.m_Scene = s; }

        internal static void SetSiblingIndex(Transform t, int index)
        {
            List<Transform> list = t.m_Parent != null ? t.m_Parent.m_Children : s_Roots;
            if (!list.Remove(t)) return;
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), t);
        }

        // ---- destruction ----
        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (t > 0f) s_DelayedDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
            else if (!s_DestroyQueue.Contains(obj)) s_DestroyQueue.Add(obj);
        }
        internal static void FlushDestroyed()
        {
            for (int i = s_DelayedDestroy.Count - 1; i >= 0; i--)
                if (s_DelayedDestroy[i].Value <= Time.time) { ScheduleDestroy(s_DelayedDestroy[i].Key, 0f); s_DelayedDestroy.RemoveAt(i); }
            while (s_DestroyQueue.Count > 0)
            {
                Object o = s_DestroyQueue[0];
                s_DestroyQueue.RemoveAt(0);
                DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                List<GameObject> all = new List<GameObject>(Walk(go, true));
                foreach (GameObject o in all)
                    foreach (Component c in o.m_Components.ToArray())
                        if (c is MonoBehaviour b) { StopCoroutines(b, x => true); CancelInvoke(b, null); if (b.m_Awoken) Message(b, "OnDestroy"); }
                Transform t = go.transform;
                if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
                else s_Roots.Remove(t);
                foreach (GameObject o in all)
                {
                    o.m_Destroyed = true;
                    foreach (Component c in o.m_Components) c.m_Destroyed = true;
                }
                s_Objects.RemoveAll(o => o.m_Destroyed);
                s_Behaviours.RemoveAll(b => b.m_Destroyed);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (obj is Component comp)
            {
                if (comp is MonoBehaviour b)
                {
                    StopCoroutines(b, x => true);
                    CancelInvoke(b, null);
                    CallDisable(b);
                    if (b.m_Awoken) Message(b, "OnDestroy");
                    s_Behaviours.Remove(b);
                }
                comp.m_GameObject?.m_Components.Remove(comp);
                comp.m_Destroyed = true;
            }
            else obj.m_Destroyed = true;
        }

        // Destroys everything, for a fresh start (tests).
        internal static void DestroyAll()
        {
            foreach (Transform t in s_Roots.ToArray()) if (!t.m_Destroyed) DestroyNow(t.gameObject);
            s_Objects.Clear(); s_Roots.Clear(); s_Behaviours.Clear(); s_StartPending.Clear();
            s_DestroyQueue.Clear(); s_DelayedDestroy.Clear(); s_Coroutines.Clear(); s_Invokes.Clear();
        }
    }
}
