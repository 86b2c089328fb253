// Stand-in for Lean Touch's LeanTouch and LeanFinger: fingers read from Input each frame, with pinch and drag deltas.
using System.Collections.Generic;
using UnityEngine;

namespace Lean.Touch
{
    public partial class LeanFinger
    {
        public int Index;
        public bool Set;
        public bool LastSet;
        public Vector2 LastScreenPosition;
        public Vector2 ScreenPosition;

        public bool Down { get { return Set && !LastSet; } }
        public Vector2 ScreenDelta { get { return ScreenPosition - LastScreenPosition; } }
    }

    public partial class LeanTouch : MonoBehaviour
    {
        public static List<LeanFinger> Fingers = new List<LeanFinger>();

        /// <summary>Movement of the only finger this frame (zero unless exactly one finger is down).</summary>
        public static Vector2 SoloDragDelta { get { return Fingers.Count == 1 ? Fingers[0].ScreenDelta : Vector2.zero; } }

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

        void Update()
        {
            for (int i = Fingers.Count - 1; i >= 0; --i)
            {
                LeanFinger f = Fingers[i];
                if (!f.Set) { Fingers.RemoveAt(i); continue; }
                f.LastSet = true;
                f.LastScreenPosition = f.ScreenPosition;
                f.Set = false;
            }
            if (Input.touchCount > 0)
                for (int i = 0; i < Input.touchCount; ++i) { UnityEngine.Touch t = Input.GetTouch(i); AddFinger(t.fingerId, t.position); }
            else if (Input.GetMouseButton(0))
                AddFinger(0, new Vector2(Input.mousePosition.x, Input.mousePosition.y));
        }

        static void AddFinger(int index, Vector2 pos)
        {
            LeanFinger finger = Fingers.Find(f => f.Index == index);
            if (finger == null)
            {
                finger = new LeanFinger { Index = index, LastScreenPosition = pos };
                Fingers.Add(finger);
            }
            finger.Set = true;
            finger.ScreenPosition = pos;
        }
    }
}
