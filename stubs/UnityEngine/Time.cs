// Stand-in for the Unity engine's Time (UnityEngine): a fixed step of 1/60 s a frame, written for this project.
namespace UnityEngine
{
    /// <summary>
    /// Every frame is exactly Step long in this stub, so deltaTime, time and realtimeSinceStartup
    /// follow the frame count and not the wall clock, unlike Unity, which measures each frame's
    /// real duration.
    /// </summary>
    public static class Time
    {
        internal const float Step = 1f / 60f;
        internal const double Epsilon = 1e-6;
        private static float scale = 1f;

        internal static double timeAsDouble { get; private set; }
        internal static double unscaledTimeAsDouble { get; private set; }

        public static float time
        {
            get { return (float)timeAsDouble; }
        }

        public static float unscaledTime
        {
            get { return (float)unscaledTimeAsDouble; }
        }

        public static float realtimeSinceStartup
        {
            get { return (float)unscaledTimeAsDouble; }
        }

        public static float deltaTime { get; private set; }

        public static float unscaledDeltaTime { get; private set; }

        public static int frameCount { get; private set; }

        public static float timeScale
        {
            get { return scale; }
            set { scale = value < 0f ? 0f : value; }
        }

        internal static void Advance()
        {
            frameCount++;
            unscaledDeltaTime = Step;
            deltaTime = Step * scale;
            unscaledTimeAsDouble += Step;
            timeAsDouble += (double)Step * scale;
        }

        internal static void Reset()
        {
            frameCount = 0;
            deltaTime = 0f;
            unscaledDeltaTime = 0f;
            timeAsDouble = 0;
            unscaledTimeAsDouble = 0;
            scale = 1f;
        }
    }
}
