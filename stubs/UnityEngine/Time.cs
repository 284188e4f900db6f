// Stand-in for UnityEngine.Time (Unity engine): a frame clock, 1/30 s a frame, not the wall clock.
namespace UnityEngine
{
    public static class Time
    {
        static float scaled, unscaled, fixedClock;

        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        public static float time { get { return scaled; } }
        public static float unscaledTime { get { return unscaled; } }
        /// <summary>
        /// In Unity this is real time, which runs on when frames stall; here it is the same
        /// unscaled frame clock as unscaledTime.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaled; } }
        public static float deltaTime { get { return frameCount == 0 ? 0f : PlayerLoop.FrameTime * timeScale; } }
        public static float unscaledDeltaTime { get { return frameCount == 0 ? 0f : PlayerLoop.FrameTime; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedTime { get { return fixedClock; } }

        internal static void FixedStep() { fixedClock += fixedDeltaTime; }

        internal static void BeginFrame()
        {
            frameCount++;
            scaled += PlayerLoop.FrameTime * timeScale;
            unscaled += PlayerLoop.FrameTime;
        }

        internal static void Reset()
        {
            scaled = unscaled = fixedClock = 0f;
            frameCount = 0;
            timeScale = 1f;
        }
    }
}
