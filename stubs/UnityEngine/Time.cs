// Stands in for UnityEngine.Time: a simulated clock the frame loop moves on by 1/60 s per frame.
namespace UnityEngine
{
    public static partial class Time
    {
        private static float scale = 1f;

        public static float time { get; private set; }

        public static float deltaTime { get; private set; }

        public static float unscaledTime { get; private set; }

        public static float unscaledDeltaTime { get; private set; }

        public static float realtimeSinceStartup { get; private set; }

        public static float timeSinceLevelLoad { get; private set; }

        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static float fixedTime
        {
            get { return time; }
        }

        public static float smoothDeltaTime
        {
            get { return deltaTime; }
        }

        public static float maximumDeltaTime { get; set; } = 1f / 3f;

        public static int frameCount { get; private set; }

        public static float timeScale
        {
            get { return scale; }
            set { scale = value < 0f ? 0f : value; }
        }

        internal static void Advance(float seconds)
        {
            frameCount++;
            unscaledDeltaTime = seconds;
            unscaledTime += seconds;
            // Moves with the simulated frames, not the wall clock as in Unity.
            realtimeSinceStartup += seconds;
            // Not capped by maximumDeltaTime here, though Unity caps it.
            deltaTime = seconds * scale;
            time += deltaTime;
            timeSinceLevelLoad += deltaTime;
        }

        internal static void Reset()
        {
            frameCount = 0;
            time = 0f;
            deltaTime = 0f;
            unscaledTime = 0f;
            unscaledDeltaTime = 0f;
            realtimeSinceStartup = 0f;
            timeSinceLevelLoad = 0f;
            scale = 1f;
        }
    }
}
