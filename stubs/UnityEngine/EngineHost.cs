// Stand-in for Unity's player host: the entry points through which a host (example/, tests) drives the engine.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        // Seconds of game time per frame (default 1/30).
        public static float FrameStep { get { return Time.s_Step; } set { Time.s_Step = value; } }

        // One frame: Start, Update, Invoke, coroutines, LateUpdate, end of frame, destruction, then OnApplicationQuit if asked.
        public static void Frame() { Engine.Frame(); }

        // Runs frames for that much game time.
        public static void Run(float seconds)
        {
            float end = Time.unscaledTime + seconds;
            while (Time.unscaledTime < end - 1E-4f) Frame();
        }

        // Runs frames until done() is true (checked before each frame) or maxSeconds pass; returns done().
        public static bool RunUntil(Func<bool> done, float maxSeconds)
        {
            float end = Time.unscaledTime + maxSeconds;
            while (!done())
            {
                if (Time.unscaledTime >= end - 1E-4f) return done();
                Frame();
            }
            return true;
        }

        // Destroys every object, empties the scene, clears time, input, quit flag and opened URLs.
        public static void Reset()
        {
            Engine.DestroyAll();
            SceneManager.Reset();
            Time.Reset();
            Input.Reset();
            Application.s_QuitRequested = Engine.s_QuitSent = false;
            Application.s_OpenedUrls.Clear();
        }

        // Application.Quit was called (OnApplicationQuit went out at the end of that frame).
        public static bool QuitRequested { get { return Application.s_QuitRequested; } }
        public static IList<string> OpenedUrls { get { return Application.s_OpenedUrls; } }

        public static void SetScreen(int width, int height, float dpi = 326f)
        {
            Screen.s_Width = width;
            Screen.s_Height = height;
            Screen.dpi = dpi;
            Screen.orientation = width > height ? ScreenOrientation.LandscapeLeft : ScreenOrientation.Portrait;
        }
        public static void SetPlatform(RuntimePlatform platform) { Application.platform = platform; }
        public static void SetDevice(string model, string operatingSystem) { SystemInfo.deviceModel = model; SystemInfo.operatingSystem = operatingSystem; }
        public static void SetReachability(NetworkReachability reachability) { Application.internetReachability = reachability; }
        public static void SetLanguage(SystemLanguage language) { Application.systemLanguage = language; }

        // Input: state as of the next frame; "down"/"up" last for one frame.
        public static void SetMousePosition(Vector3 position) { Input.s_MousePosition = position; }
        public static void SetMouseButton(int button, bool pressed) { Input.SetMouseButton(button, pressed); }
        public static void SetKey(KeyCode key, bool pressed) { Input.SetKey(key, pressed); }
        public static void SetAxis(string axisName, float value) { Input.s_Axes[axisName] = value; }
        // Touches; as on a device, the first one also drives the mouse position and button 0.
        public static void SetTouches(params Touch[] touches)
        {
            Input.s_Touches = touches ?? new Touch[0];
            if (Input.s_Touches.Length == 0) { Input.SetMouseButton(0, false); return; }
            Touch t = Input.s_Touches[0];
            Input.s_MousePosition = t.position;
            Input.SetMouseButton(0, t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled);
        }
    }
}
