// The host's part of the start: screen size, the start scene's objects, the frame loop, typed touches.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using UnityEngine;

public static class Program
{
    // Usage: Example [ipad]; then lines on standard input: tap PATH (a UI object, or a scene object with a collider) | hold PATH (long press) | drag NAME DX DY (a scene object dragged by DX, DY pixels) | type PATH TEXT | enter PATH TEXT (typed and submitted) | wait SECONDS | screen | quit.
    public static int Main(string[] args)
    {
        Host.Start(args.Length > 0 && args[0] == "ipad");
        var lines = new BlockingCollection<string>();
        new Thread(() => { string l; while ((l = Console.ReadLine()) != null) lines.Add(l); lines.CompleteAdding(); }) { IsBackground = true }.Start();
        while (!Host.QuitRequested)
        {
            if (lines.IsCompleted) { Host.Frame(); continue; }
            if (!lines.TryTake(out string line)) { Host.Frame(); continue; }
            string[] w = line.Trim().Split(' ', 2);
            string rest = w.Length > 1 ? w[1].Trim() : "";
            try
            {
                switch (w[0])
                {
                    case "": break;
                    case "quit": return 0;
                    case "tap": if (!Host.Tap(rest)) Console.WriteLine("no active object " + rest); break;
                    case "hold": if (!Host.Hold(rest)) Console.WriteLine("no active object " + rest); break;
                    case "drag":
                        string name = Host.SplitPath(rest, out string by);
                        string[] d = by.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                        if (!Host.Drag(name, float.Parse(d[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(d[1], System.Globalization.CultureInfo.InvariantCulture))) Console.WriteLine("no active object " + name);
                        break;
                    case "type": case "enter":
                        string path = Host.SplitPath(rest, out string text);
                        if (!Host.Type(path, text, w[0] == "enter")) Console.WriteLine("no active input " + path);
                        break;
                    case "wait": Host.Wait(float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture)); break;
                    case "screen": foreach (string s in Host.Screen()) Console.WriteLine(s); Console.WriteLine("."); break;
                    default: Console.WriteLine("commands: tap PATH | hold PATH | drag NAME DX DY | type PATH TEXT | enter PATH TEXT | wait SECONDS | screen | quit"); break;
                }
            }
            catch (Exception e) { Console.Error.WriteLine("Exception: " + (e.InnerException ?? e)); }
            Host.Wait(0.1f);
        }
        return 0;
    }
}

// The host, for the program and for tests: start scene, paced frames, touches by path, what the screen shows.
public static class Host
{
    // Game seconds per real second; frames wait for real time so the server's answers arrive as on a device. 0: no waiting.
    public static float Speed = 1f;
    static readonly Stopwatch s_Clock = new Stopwatch();
    static float s_Time;

    public static void Start(bool ipad)
    {
        EngineHost.SetPlatform(RuntimePlatform.Android);
        if (ipad) { EngineHost.SetScreen(2048, 1536, 264f); EngineHost.SetDevice("Android Tablet", "Android OS 9 / API-28"); }
        else { EngineHost.SetScreen(1080, 1920, 420f); EngineHost.SetDevice("Android Phone", "Android OS 9 / API-28"); }
        // The start scene: a UI root with its camera, the splash image (and on the phone the first-run guide), InitApp and AutoRotate.
        Transform root = Make("Start Root", null, "UIRoot", "UIPanel").transform;
        UIRoot ui = root.GetComponent<UIRoot>();
        ui.scalingStyle = UIRoot.Scaling.Constrained;
        ui.manualHeight = ipad ? 1536 : 2001;
        // NGUI's UI camera: orthographic, the root's 2 / height scale fitting its size of 1.
        Camera camera = Make("Camera", root, "Camera", "UICamera").GetComponent<Camera>();
        camera.orthographic = true;
        camera.orthographicSize = 1f;
        if (ipad) Make("Ipad_SplashImage", root, "UITexture", "TweenRotation", "Ipad_SplashImage");
        else
        {
            Make("SplashImage", root, "UITexture", "SplashImage");
            Set(Make("ScreenWidth", root, "StartGetScreenWidth").GetComponent("StartGetScreenWidth"), "_panel", root.GetComponent<UIPanel>());
            GameObject guide = Make("GuidePanel", root);
            GameObject pages = Make("Root", guide.transform), bg = Make("Bg", guide.transform, "UITexture");
            pages.SetActive(false);
            bg.SetActive(false);
            var tex = new List<Component>();
            for (int i = 1; i <= 3; i++) tex.Add(Make("Page" + i, pages.transform, "UITexture").GetComponent("UITexture"));
            GameObject finish = Make("Finish", tex[2].transform, "BoxCollider", "UIButton");
            Make("Label", finish.transform, "UILabel").GetComponent<UILabel>().text = "立即体验";
            Component panel = Find("GuidePanel") == null ? null : guide.AddComponent(Find("GuidePanel"));
            Array arr = Array.CreateInstance(tex[0].GetType(), 3);
            for (int i = 0; i < 3; i++) arr.SetValue(tex[i], i);
            Set(panel, "_tex", arr);
            Set(panel, "_root", pages);
            Set(panel, "_bg", bg);
            Set(panel, "_finish", finish);
        }
        Make("InitApp", null, "InitApp");
        Make("AutoRotate", null, "AutoRotate");
        s_Clock.Restart();
        s_Time = 0f;
        Frame();
    }

    public static bool QuitRequested { get { return EngineHost.QuitRequested; } }

    public static void Frame()
    {
        if (Speed > 0f)
        {
            int ms = (int)(s_Time * 1000f / Speed - s_Clock.ElapsedMilliseconds);
            if (ms > 0) Thread.Sleep(ms);
        }
        EngineHost.Frame();
        s_Time += EngineHost.FrameStep;
    }

    public static void Wait(float seconds)
    {
        for (float end = s_Time + seconds; s_Time < end - 1E-4f && !QuitRequested;) Frame();
    }

    public static bool Tap(string path)
    {
        GameObject go = Resolve(path);
        return go != null ? UICamera.Tap(go) : TapScene(path);
    }

    public static bool Hold(string path)
    {
        GameObject go = Resolve(path);
        return go != null && UICamera.LongPress(go);
    }

    // A tap on the screen where a scene object (a room's area) shows under the main camera: pressed for one frame.
    static bool TapScene(string path)
    {
        GameObject go = GameObject.Find(path);
        Camera cam = Camera.main;
        if (go == null || go.GetComponent<Collider>() == null || cam == null) return false;
        EngineHost.SetMousePosition(cam.WorldToScreenPoint(go.transform.position));
        EngineHost.SetMouseButton(0, true);
        Frame();
        EngineHost.SetMouseButton(0, false);
        Frame();
        return true;
    }

    // A drag on the screen from where a scene object (or, for a patch's handle, its mesh) shows under the main camera,
    // by DX, DY pixels over five frames, then released.
    public static bool Drag(string name, float dx, float dy)
    {
        GameObject go = GameObject.Find(name);
        Camera cam = Camera.main;
        if (go == null || go.GetComponent<Collider>() == null || cam == null) return false;
        MeshFilter mf = go.GetComponent<MeshFilter>();
        Vector3 at = cam.WorldToScreenPoint(mf != null && mf.sharedMesh != null ? go.transform.TransformPoint(mf.sharedMesh.bounds.center) : go.transform.position);
        EngineHost.SetMousePosition(at);
        EngineHost.SetMouseButton(0, true);
        Frame();
        for (int i = 1; i <= 5; i++)
        {
            EngineHost.SetMousePosition(at + new Vector3(dx, dy) * (i / 5f));
            Frame();
        }
        EngineHost.SetMouseButton(0, false);
        Frame();
        return true;
    }

    public static bool Type(string path, string text, bool submit = false)
    {
        GameObject go = Resolve(path);
        return go != null && UICamera.Type(go, text, submit);
    }

    // Each active view, label, input and button under the UI roots: "view PATH", "label PATH: text", "input PATH: value", "button PATH".
    public static List<string> Screen()
    {
        var lines = new List<string>();
        foreach (Transform r in Roots())
            foreach (Transform t in r.GetComponentsInChildren<Transform>())
            {
                if (t == r) continue;
                if (t.parent == r && t.GetComponent<Camera>() == null) lines.Add("view " + PathOf(t));
                UIInput input = t.GetComponent<UIInput>();
                UILabel label = t.GetComponent<UILabel>();
                if (input != null) lines.Add("input " + PathOf(t) + ": " + input.value);
                else if (label != null) lines.Add("label " + PathOf(t) + ": " + label.text);
                if (IsButton(t.gameObject)) lines.Add("button " + PathOf(t));
            }
        return lines;
    }

    // "PATH TEXT" or "\"PATH WITH SPACES\" TEXT": the path, and the rest as text.
    public static string SplitPath(string s, out string rest)
    {
        int end = s.StartsWith("\"") ? s.IndexOf('"', 1) : s.IndexOf(' ');
        if (end < 0) { rest = ""; return s.Trim('"'); }
        rest = s.Substring(end + 1).TrimStart();
        return s.Substring(0, end).Trim('"');
    }

    // Active objects at the top of the scene that hold NGUI widgets (the UI roots).
    static List<Transform> Roots()
    {
        var roots = new List<Transform>();
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
            if (t.parent == null && t.GetComponentInChildren<UIWidget>() != null) roots.Add(t);
        return roots;
    }

    static bool IsButton(GameObject go)
    {
        if (go.GetComponent<UIButton>() != null || go.GetComponent<UIEventListener>() != null || go.GetComponent<UIToggle>() != null) return true;
        foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
            if (b != null && b.GetType().Assembly == typeof(UICamera).Assembly && b.GetType().GetMethod("OnClick", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null) return true;
        return false;
    }

    // A path below its UI root; the n-th of siblings with the same name is "name#n".
    static string PathOf(Transform t)
    {
        string path = null;
        for (; t.parent != null; t = t.parent)
        {
            int n = 0;
            foreach (Transform s in t.parent)
            {
                if (s.name == t.name) n++;
                if (s == t) break;
            }
            string seg = n > 1 ? t.name + "#" + n : t.name;
            path = path == null ? seg : seg + "/" + path;
        }
        return path;
    }

    // The object at that path under the first UI root that has it active; a plain name picks the first active sibling.
    public static GameObject Resolve(string path)
    {
        foreach (Transform r in Roots())
        {
            Transform t = r;
            foreach (string seg in path.Split('/'))
            {
                int k = seg.LastIndexOf('#'), n = 0;
                string name = k > 0 && int.TryParse(seg.Substring(k + 1), out n) ? seg.Substring(0, k) : seg;
                Transform found = null;
                int i = 0;
                foreach (Transform c in t)
                    if (c.name == name && (n > 0 ? ++i == n : c.gameObject.activeInHierarchy || found == null))
                    {
                        found = c;
                        if (n > 0 || c.gameObject.activeInHierarchy) break;
                    }
                t = found;
                if (t == null) break;
            }
            if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
        }
        return null;
    }

    static GameObject Make(string name, Transform parent, params string[] components)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        foreach (string c in components) if (Find(c) != null) go.AddComponent(Find(c));
        return go;
    }

    // Scripts by name, as a scene names them (a warning when one is missing).
    static Type Find(string name)
    {
        Type t = typeof(UICamera).Assembly.GetType(name) ?? typeof(GameObject).Assembly.GetType("UnityEngine." + name);
        if (t == null) Console.Error.WriteLine("Warning: the start scene's " + name + " is not in the build.");
        return t;
    }

    static void Set(Component c, string field, object value)
    {
        if (c != null) c.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(c, value);
    }
}
