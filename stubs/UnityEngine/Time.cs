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
        public static float timeSinceLevelLoad { get { return time - s_LevelLoadTime; } }
        internal static float s_LevelLoadTime;
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedTime { get; internal set; }
        public static float fixedUnscaledDeltaTime { get { return fixedDeltaTime; } }
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static int captureFramerate { get; set; }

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
            time = deltaTime = unscaledTime = unscaledDeltaTime = realtimeSinceStartup = fixedTime = s_LevelLoadTime = 0f;
            frameCount = 0;
            timeScale = 1f;
        }
    }
}
