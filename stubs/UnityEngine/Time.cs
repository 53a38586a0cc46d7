// Stand-in for UnityEngine.Time: a fixed 1/30 s step per frame, no wall clock.
namespace UnityEngine
{
    public static class Time
    {
        public const float FrameStep = 1f / 30f;

        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }

        internal static void BeginFrame()
        {
            frameCount++;
            unscaledDeltaTime = FrameStep;
            deltaTime = FrameStep * timeScale;
            time += deltaTime;
            // This steps by the fixed frame step, not by the wall clock as in Unity.
            realtimeSinceStartup += FrameStep;
        }

        internal static void ResetClock()
        {
            timeScale = 1f;
            deltaTime = 0f;
            unscaledDeltaTime = 0f;
            time = 0f;
            realtimeSinceStartup = 0f;
            frameCount = 0;
        }
    }
}
