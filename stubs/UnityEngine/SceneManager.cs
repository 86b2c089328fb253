// Stand-in for Unity's SceneManager: scenes are not written, so a loaded scene starts empty.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public partial struct Scene : IEquatable<Scene>
    {
        internal int m_Handle;
        public int handle { get { return m_Handle; } }
        public string name { get { return SceneManager.Record(m_Handle)?.name; } }
        internal bool isLoaded { get { return SceneManager.Record(m_Handle) != null; } }
        public bool IsValid() { return m_Handle != 0; }
        public GameObject[] GetRootGameObjects()
        {
            List<GameObject> r = new List<GameObject>();
            foreach (Transform t in Engine.s_Roots) if (!t.m_Destroyed && t.gameObject.m_Scene.m_Handle == m_Handle) r.Add(t.gameObject);
            return r.ToArray();
        }
        public bool Equals(Scene o) { return m_Handle == o.m_Handle; }
        public override bool Equals(object o) { return o is Scene s && Equals(s); }
        public override int GetHashCode() { return m_Handle; }
        public static bool operator ==(Scene a, Scene b) { return a.m_Handle == b.m_Handle; }
        public static bool operator !=(Scene a, Scene b) { return a.m_Handle != b.m_Handle; }
    }

    public static partial class SceneManager
    {
        internal sealed class SceneRecord { public int handle, buildIndex; public string name; }
        static readonly List<SceneRecord> s_Scenes = new List<SceneRecord>();
        static int s_NextHandle, s_Active;


        internal static SceneRecord Record(int handle) { return s_Scenes.Find(s => s.handle == handle); }
        static Scene Make(SceneRecord r) { return new Scene { m_Handle = r == null ? 0 : r.handle }; }

        public static Scene GetActiveScene()
        {
            if (s_Scenes.Count == 0) Open("Main", 0);
            return Make(Record(s_Active));
        }
        public static Scene GetSceneByName(string name) { return Make(s_Scenes.Find(s => s.name == name)); }

        static SceneRecord Open(string name, int buildIndex)
        {
            SceneRecord r = new SceneRecord { handle = ++s_NextHandle, name = name, buildIndex = buildIndex };
            s_Scenes.Add(r);
            if (s_Active == 0) s_Active = r.handle;
            return r;
        }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex, LoadSceneMode.Single); }
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { Load("Scene" + sceneBuildIndex, sceneBuildIndex, mode); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Load(sceneName, -1, mode); }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) { Load("Scene" + sceneBuildIndex, sceneBuildIndex, mode); return new AsyncOperation(); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { Load(sceneName, -1, mode); return new AsyncOperation(); }
        public static AsyncOperation UnloadSceneAsync(string sceneName) { return UnloadSceneAsync(GetSceneByName(sceneName)); }
        public static AsyncOperation UnloadSceneAsync(Scene scene) { if (!scene.isLoaded) return null; Unload(scene); return new AsyncOperation(); }

        internal static Scene Load(string name, int buildIndex, LoadSceneMode mode)
        {
            GetActiveScene();
            if (mode == LoadSceneMode.Single)
            {
                // Everything that isn't kept across loads goes; the kept objects move to the new scene.
                foreach (Transform t in Engine.s_Roots.ToArray())
                    if (!t.gameObject.m_DontDestroy) Object.Destroy(t.gameObject);
                s_Active = 0;
            }
            SceneRecord r = Open(name, buildIndex);
            if (mode == LoadSceneMode.Single)
            {
                foreach (Transform t in Engine.s_Roots) if (t.gameObject.m_DontDestroy) foreach (GameObject o in Engine.Walk(t.gameObject, true)) o.m_Scene = Make(r);
            }
            Scene s = Make(r);
            return s;
        }

        internal static void Unload(Scene scene)
        {
            SceneRecord r = Record(scene.m_Handle);
            if (r == null) return;
            foreach (GameObject go in scene.GetRootGameObjects()) Object.Destroy(go);
            s_Scenes.Remove(r);
            if (s_Active == r.handle) s_Active = s_Scenes.Count > 0 ? s_Scenes[0].handle : 0;
        }

        internal static void Reset() { s_Scenes.Clear(); s_Active = 0; }
    }
}
