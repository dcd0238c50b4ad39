// Stands in for UnityEngine.Time (Unity engine core): each frame of the stand-in is 1/30 s.
namespace UnityEngine
{
    public static class Time
    {
        internal const float FrameSeconds = 1f / 30f;
        static float s_TimeScale = 1f;

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// Grows by 1/30 s per frame here, not by wall-clock time as in Unity.
        /// </summary>
        public static float realtimeSinceStartup { get; private set; }
        public static double realtimeSinceStartupAsDouble => realtimeSinceStartup;
        public static float timeSinceLevelLoad => time - s_LevelLoadTime;
        public static float fixedTime { get; private set; }
        public static float fixedUnscaledTime => unscaledTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedUnscaledDeltaTime => fixedDeltaTime;
        /// <summary>
        /// Equal to deltaTime in this stub; Unity smooths it over recent frames.
        /// </summary>
        public static float smoothDeltaTime => deltaTime;
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static int frameCount { get; private set; }
        public static int renderedFrameCount => frameCount;
        public static bool inFixedTimeStep => false;
        public static float timeScale
        {
            get => s_TimeScale;
            set => s_TimeScale = value < 0 ? 0 : value;
        }
        public static int captureFramerate { get; set; }

        static float s_LevelLoadTime;
        internal static void MarkLevelLoad() { s_LevelLoadTime = time; }

        internal static void Advance()
        {
            frameCount++;
            unscaledDeltaTime = FrameSeconds;
            deltaTime = FrameSeconds * s_TimeScale;
            unscaledTime += unscaledDeltaTime;
            realtimeSinceStartup += unscaledDeltaTime;
            time += deltaTime;
            fixedTime = time;
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = realtimeSinceStartup = fixedTime = 0f;
            frameCount = 0;
            s_TimeScale = 1f;
            s_LevelLoadTime = 0f;
            fixedDeltaTime = 0.02f;
        }
    }
}
