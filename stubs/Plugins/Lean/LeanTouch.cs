// Stand-in for Lean Touch's LeanTouch and LeanFinger: fingers read from Input each frame, with pinch and drag deltas.
using System.Collections.Generic;
using UnityEngine;

namespace Lean.Touch
{
    public partial class LeanFinger
    {
        public int Index;
        public float Age;
        public bool Set;
        public bool LastSet;
        public bool Tap;
        public int TapCount;
        public bool StartedOverGui;
        public Vector2 StartScreenPosition;
        public Vector2 LastScreenPosition;
        public Vector2 ScreenPosition;

        public bool Down { get { return Set && !LastSet; } }
        public bool Up { get { return !Set && LastSet; } }
        public Vector2 ScreenDelta { get { return ScreenPosition - LastScreenPosition; } }
        public Vector2 ScaledDelta { get { return ScreenDelta * LeanTouch.ScalingFactor; } }
        public bool IsOverGui { get { return UICamera.isOverUI; } }

        public Ray GetRay(Camera camera = null)
        {
            if (camera == null) camera = Camera.main;
            return camera != null ? camera.ScreenPointToRay(ScreenPosition) : default(Ray);
        }

        public Vector3 GetWorldPosition(float distance, Camera camera = null)
        {
            if (camera == null) camera = Camera.main;
            return camera != null ? camera.ScreenToWorldPoint(new Vector3(ScreenPosition.x, ScreenPosition.y, distance)) : Vector3.zero;
        }
    }

    public partial class LeanTouch : MonoBehaviour
    {
        public static LeanTouch Instance;
        public static List<LeanFinger> Fingers = new List<LeanFinger>();
        public static List<LeanFinger> InactiveFingers = new List<LeanFinger>();

        public static System.Action<LeanFinger> OnFingerDown;
        public static System.Action<LeanFinger> OnFingerSet;
        public static System.Action<LeanFinger> OnFingerUp;
        public static System.Action<LeanFinger> OnFingerTap;

        public float TapThreshold = 0.2f;
        public float ReferenceDpi = 200f;

        public static float ScalingFactor { get { float dpi = Screen.dpi; return dpi <= 0 || Instance == null ? 1f : Instance.ReferenceDpi / dpi; } }

        public static List<LeanFinger> GetFingers(bool ignoreGuiFingers)
        {
            var list = new List<LeanFinger>();
            foreach (LeanFinger f in Fingers) if (!ignoreGuiFingers || !f.StartedOverGui) list.Add(f);
            return list;
        }

        /// <summary>Average movement of the fingers this frame.</summary>
        public static Vector2 DragDelta
        {
            get
            {
                if (Fingers.Count == 0) return Vector2.zero;
                Vector2 d = Vector2.zero;
                foreach (LeanFinger f in Fingers) d += f.ScreenDelta;
                return d / Fingers.Count;
            }
        }

        public static Vector2 SoloDragDelta { get { return Fingers.Count == 1 ? Fingers[0].ScreenDelta : Vector2.zero; } }
        public static Vector2 MultiDragDelta { get { return Fingers.Count > 1 ? DragDelta : Vector2.zero; } }

        /// <summary>Ratio of the fingers' spread now to their spread last frame (1 with fewer than two fingers).</summary>
        public static float PinchScale
        {
            get
            {
                if (Fingers.Count < 2) return 1f;
                Vector2 c = Vector2.zero, lc = Vector2.zero;
                foreach (LeanFinger f in Fingers) { c += f.ScreenPosition; lc += f.LastScreenPosition; }
                c /= Fingers.Count; lc /= Fingers.Count;
                float d = 0f, ld = 0f;
                foreach (LeanFinger f in Fingers) { d += (f.ScreenPosition - c).magnitude; ld += (f.LastScreenPosition - lc).magnitude; }
                return ld > 0f && d > 0f ? d / ld : 1f;
            }
        }

        void Awake() { Instance = this; }
        void OnDestroy() { if (Instance == this) Instance = null; }

        void Update()
        {
            for (int i = Fingers.Count - 1; i >= 0; --i)
            {
                LeanFinger f = Fingers[i];
                if (!f.Set) { Fingers.RemoveAt(i); InactiveFingers.Add(f); continue; }
                f.LastSet = f.Set;
                f.LastScreenPosition = f.ScreenPosition;
                f.Set = false;
                f.Tap = false;
            }
            if (Input.touchCount > 0)
                for (int i = 0; i < Input.touchCount; ++i) { UnityEngine.Touch t = Input.GetTouch(i); AddFinger(t.fingerId, t.position); }
            else if (Input.GetMouseButton(0))
                AddFinger(0, new Vector2(Input.mousePosition.x, Input.mousePosition.y));
            foreach (LeanFinger f in Fingers)
            {
                if (f.Down && OnFingerDown != null) OnFingerDown(f);
                if (f.Set && OnFingerSet != null) OnFingerSet(f);
                if (f.Up)
                {
                    if (f.Age <= TapThreshold && (f.ScreenPosition - f.StartScreenPosition).magnitude * ScalingFactor < 5f) { f.Tap = true; f.TapCount++; if (OnFingerTap != null) OnFingerTap(f); }
                    if (OnFingerUp != null) OnFingerUp(f);
                }
                f.Age += Time.unscaledDeltaTime;
            }
        }

        static void AddFinger(int index, Vector2 pos)
        {
            LeanFinger finger = Fingers.Find(f => f.Index == index);
            if (finger == null)
            {
                finger = InactiveFingers.Count > 0 ? InactiveFingers[InactiveFingers.Count - 1] : new LeanFinger();
                InactiveFingers.Remove(finger);
                finger.Index = index;
                finger.Age = 0f;
                finger.LastSet = false;
                finger.Tap = false;
                finger.StartScreenPosition = pos;
                finger.LastScreenPosition = pos;
                finger.StartedOverGui = UICamera.isOverUI;
                Fingers.Add(finger);
            }
            finger.Set = true;
            finger.ScreenPosition = pos;
        }
    }
}
