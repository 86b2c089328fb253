// Stand-in for Unity's SceneManager: scenes are not written, so a loaded scene starts empty.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public partial struct Scene
    {
        internal int m_Handle;
        public string name { get { return SceneManager.Name(m_Handle); } }
        public GameObject[] GetRootGameObjects()
        {
            List<GameObject> r = new List<GameObject>();
            foreach (Transform t in Engine.s_Roots) if (!t.m_Destroyed && t.gameObject.m_Scene.m_Handle == m_Handle) r.Add(t.gameObject);
            return r.ToArray();
        }
    }

    public static partial class SceneManager
    {
        static readonly Dictionary<int, string> s_Scenes = new Dictionary<int, string>();
        static int s_NextHandle, s_Active;

        internal static string Name(int handle) { return s_Scenes.TryGetValue(handle, out string n) ? n : null; }

        public static Scene GetActiveScene()
        {
            if (s_Scenes.Count == 0) Open("Main");
            return new Scene { m_Handle = s_Active };
        }
        public static Scene GetSceneByName(string name)
        {
            foreach (var kv in s_Scenes) if (kv.Value == name) return new Scene { m_Handle = kv.Key };
            return new Scene();
        }

        static Scene Open(string name)
        {
            s_Scenes[++s_NextHandle] = name;
            if (s_Active == 0) s_Active = s_NextHandle;
            return new Scene { m_Handle = s_NextHandle };
        }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            GetActiveScene();
            if (mode == LoadSceneMode.Single)
            {
                // Everything not kept across loads goes; the kept objects move to the new scene.
                foreach (Transform t in Engine.s_Roots.ToArray())
                    if (!t.gameObject.m_DontDestroy) Object.Destroy(t.gameObject);
                s_Scenes.Clear();
                s_Active = 0;
            }
            Scene s = Open(sceneName);
            if (mode == LoadSceneMode.Single)
                foreach (Transform t in Engine.s_Roots)
                    if (t.gameObject.m_DontDestroy) foreach (GameObject o in Engine.Walk(t.gameObject, true)) o.m_Scene = s;
        }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { LoadScene(sceneName, mode); return new AsyncOperation(); }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            Scene scene = GetSceneByName(sceneName);
            if (scene.m_Handle == 0) return null;
            foreach (GameObject go in scene.GetRootGameObjects()) Object.Destroy(go);
            s_Scenes.Remove(scene.m_Handle);
            if (s_Active == scene.m_Handle) { s_Active = 0; foreach (int h in s_Scenes.Keys) { s_Active = h; break; } }
            return new AsyncOperation();
        }

        internal static void Reset() { s_Scenes.Clear(); s_Active = 0; }
    }
}
