// Plain stand-in for the Unity engine (UnityEngine) on this machine, which cannot run Unity: Time (advanced by EngineHost frames).
using System.Diagnostics;

namespace UnityEngine
{
    public static class Time
    {
        static readonly Stopwatch s_clock = Stopwatch.StartNew();
        internal static double s_time, s_unscaledTime;
        internal static float s_deltaTime = 1f / 30f, s_unscaledDeltaTime = 1f / 30f;
        internal static int s_frameCount;

        public static float time => (float)s_time;
        public static float deltaTime => s_deltaTime;
        public static float unscaledTime => (float)s_unscaledTime;
        public static float unscaledDeltaTime => s_unscaledDeltaTime;
        public static float realtimeSinceStartup => (float)s_clock.Elapsed.TotalSeconds;
        public static float timeScale { get; set; } = 1f;
    }
}
