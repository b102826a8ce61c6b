// Stand-in for the Unity engine's Time: a clock advanced by the host one frame at a time (EngineHost.Tick).
namespace UnityEngine
{
    public class Time
    {
        internal static float s_Time;
        internal static float s_UnscaledTime;
        internal static float s_DeltaTime;
        internal static float s_UnscaledDeltaTime;
        internal static float s_SmoothDeltaTime;
        internal static int s_FrameCount;
        internal static float s_TimeScale = 1f;
        internal static float s_FixedDeltaTime = 0.02f;
        internal static float s_MaximumDeltaTime = 0.3333333f;
        internal static float s_TimeSinceLevelLoad;
        internal static bool s_InFixedUpdate;

        internal static void Reset()
        {
            s_Time = 0f;
            s_UnscaledTime = 0f;
            s_DeltaTime = 0f;
            s_UnscaledDeltaTime = 0f;
            s_SmoothDeltaTime = 0f;
            s_FrameCount = 0;
            s_TimeScale = 1f;
            s_FixedDeltaTime = 0.02f;
            s_TimeSinceLevelLoad = 0f;
        }

        internal static void Advance(float realDelta)
        {
            float delta = realDelta > s_MaximumDeltaTime ? s_MaximumDeltaTime : realDelta;
            s_UnscaledDeltaTime = realDelta;
            s_UnscaledTime += realDelta;
            s_DeltaTime = delta * s_TimeScale;
            s_Time += s_DeltaTime;
            s_TimeSinceLevelLoad += s_DeltaTime;
            s_SmoothDeltaTime = s_FrameCount == 0 ? s_DeltaTime : s_SmoothDeltaTime + (s_DeltaTime - s_SmoothDeltaTime) * 0.2f;
            s_FrameCount++;
        }

        public static float time { get { return s_Time; } }
        public static float timeSinceLevelLoad { get { return s_TimeSinceLevelLoad; } }
        public static float deltaTime { get { return s_InFixedUpdate ? s_FixedDeltaTime : s_DeltaTime; } }
        /// <summary>
        /// This equals time here, while Unity's fixedTime moves in fixedDeltaTime steps and gives
        /// the time of the latest fixed step.
        /// </summary>
        public static float fixedTime { get { return s_Time; } }
        public static float unscaledTime { get { return s_UnscaledTime; } }
        public static float unscaledDeltaTime { get { return s_UnscaledDeltaTime; } }
        public static float smoothDeltaTime { get { return s_SmoothDeltaTime; } }
        /// <summary>
        /// This advances only once per frame here. In Unity it reads the real clock, so it also
        /// changes within a frame.
        /// </summary>
        public static float realtimeSinceStartup { get { return s_UnscaledTime; } }
        public static int frameCount { get { return s_FrameCount; } }
        public static int renderedFrameCount { get { return s_FrameCount; } }
        public static float timeScale { get { return s_TimeScale; } set { s_TimeScale = value < 0f ? 0f : value; } }
        public static float fixedDeltaTime { get { return s_FixedDeltaTime; } set { s_FixedDeltaTime = value; } }
        public static float maximumDeltaTime { get { return s_MaximumDeltaTime; } set { s_MaximumDeltaTime = value; } }
        public static int captureFramerate { get; set; }
    }
}
