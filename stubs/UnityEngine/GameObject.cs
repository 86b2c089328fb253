// Stand-in for Unity's GameObject.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed partial class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_IsAsset;       // a loaded prefab: not in the scene, no life cycle
        internal bool m_DontDestroy;
        internal Scene m_Scene;
        string m_Tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, Type.EmptyTypes) { }
        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type t in components) AddComponent(t);
        }
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            m_IsAsset = asset || Engine.BuildingAsset;
            m_Components.Add(new Transform { m_GameObject = this });
            if (!m_IsAsset) Engine.Register(this);
        }

        public Transform transform { get { return (Transform)m_Components[0]; } }
        public GameObject gameObject { get { return this; } }
        public int layer { get; set; }
        public string tag { get { return m_Tag; } set { m_Tag = value ?? "Untagged"; } }
        public bool CompareTag(string tag) { return m_Tag == tag; }

        public bool activeSelf { get { return m_ActiveSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed || m_IsAsset) return false;
                for (Transform t = transform; t != null; t = t.m_Parent) if (!t.gameObject.m_ActiveSelf) return false;
                return true;
            }
        }
        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value || m_Destroyed) return;
            bool parentActive = transform.m_Parent == null ? !m_IsAsset : transform.m_Parent.gameObject.activeInHierarchy;
            m_ActiveSelf = value;
            if (!parentActive) return;
            if (value) Engine.Activate(this); else Engine.Deactivate(this);
        }

        // ---- components ----
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type componentType) { return Engine.AddComponent(this, componentType); }

        public T GetComponent<T>() { foreach (Component c in m_Components) if (c is T t) return t; return default(T); }
        public Component GetComponent(Type type) { foreach (Component c in m_Components) if (type.IsInstanceOfType(c)) return c; return null; }
        public Component GetComponent(string type) { foreach (Component c in m_Components) if (c.GetType().Name == type || c.GetType().FullName == type) return c; return null; }
        public T[] GetComponents<T>() { List<T> r = new List<T>(); GetComponents(r); return r.ToArray(); }
        public void GetComponents<T>(List<T> results) { results.Clear(); foreach (Component c in m_Components) if (c is T t) results.Add(t); }
        public Component[] GetComponents(Type type) { return Collect(type, false, false).ToArray(); }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            foreach (GameObject go in Engine.Walk(this, includeInactive))
                foreach (Component c in go.m_Components) if (c is T t) return t;
            return default(T);
        }
        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
        public Component GetComponentInChildren(Type type, bool includeInactive) { List<Component> r = Collect(type, true, includeInactive); return r.Count > 0 ? r[0] : null; }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { List<T> r = new List<T>(); GetComponentsInChildren(includeInactive, r); return r.ToArray(); }
        public void GetComponentsInChildren<T>(List<T> results) { GetComponentsInChildren(false, results); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            foreach (GameObject go in Engine.Walk(this, includeInactive))
                foreach (Component c in go.m_Components) if (c is T t) results.Add(t);
        }
        public Component[] GetComponentsInChildren(Type type) { return Collect(type, true, false).ToArray(); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return Collect(type, true, includeInactive).ToArray(); }

        public T GetComponentInParent<T>() { return GetComponentInParent<T>(false); }
        public T GetComponentInParent<T>(bool includeInactive)
        {
            for (Transform p = transform; p != null; p = p.m_Parent)
                if (includeInactive || p.gameObject.activeInHierarchy || m_IsAsset)
                    foreach (Component c in p.gameObject.m_Components) if (c is T t) return t;
            return default(T);
        }
        public Component GetComponentInParent(Type type)
        {
            for (Transform p = transform; p != null; p = p.m_Parent)
            {
                Component c = p.gameObject.GetComponent(type);
                if (c != null && (p.gameObject.activeInHierarchy || m_IsAsset)) return c;
            }
            return null;
        }

        List<Component> Collect(Type type, bool children, bool includeInactive)
        {
            List<Component> r = new List<Component>();
            IEnumerable<GameObject> set = children ? Engine.Walk(this, includeInactive) : new[] { this };
            foreach (GameObject go in set)
                foreach (Component c in go.m_Components) if (type.IsInstanceOfType(c)) r.Add(c);
            return r;
        }

        // ---- messages ----
        public void SendMessage(string methodName) { SendMessage(methodName, null); }
        public void SendMessage(string methodName, object value)
        {
            if (!Engine.Send(this, methodName, value)) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // ---- finding ----
        public static GameObject Find(string name) { return Engine.FindGameObject(name); }
    }
}
