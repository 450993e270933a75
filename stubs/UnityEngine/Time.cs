// Stand-in for UnityEngine.Time (Unity engine): scaled and unscaled frame time, advanced by the host loop.
namespace UnityEngine {
    public static class Time {
        static float s_TimeScale = 1f;

        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static int frameCount { get; private set; }

        public static float timeScale {
            get { return s_TimeScale; }
            set { s_TimeScale = value < 0f ? 0f : value; }
        }

        // Slack for comparing accumulated float time with a due time (frame steps such as 0.02f sum slightly short).
        internal const float Epsilon = 1e-4f;

        internal static bool Reached(float due) {
            return time + Epsilon >= due;
        }

        internal static void Advance(float dt) {
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = dt * s_TimeScale;
            time += deltaTime;
        }

        internal static void Reset() {
            s_TimeScale = 1f;
            deltaTime = 0f;
            unscaledDeltaTime = 0f;
            time = 0f;
            frameCount = 0;
        }
    }
}
