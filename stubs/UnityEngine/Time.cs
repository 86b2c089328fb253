// Stand-in for Unity's Time: simulated, each frame advances by a fixed step.
namespace UnityEngine
{
    public static partial class Time
    {
        internal static float s_Step = 1f / 30f;
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;

        internal static void Advance()
        {
            frameCount++;
            unscaledDeltaTime = s_Step;
            unscaledTime += s_Step;
            realtimeSinceStartup += s_Step;
            deltaTime = s_Step * timeScale;
            time += deltaTime;
        }
        internal static void Reset()
        {
            frameCount = 0;
            timeScale = 1f;
        }
    }
}
