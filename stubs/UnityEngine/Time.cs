// Stands in for the engine's UnityEngine.Time: frame time kept by the loop in Engine.cs.
using System.Diagnostics;

namespace UnityEngine
{
    public static class Time
    {
        static readonly Stopwatch clock = Stopwatch.StartNew();
        internal static float frameDeltaTime = 1f / 60f;
        internal static float fixedDeltaTime = 0.02f;
        internal static float maximumDeltaTime = 1f / 3f;
        internal static int frameCount;
        internal static bool inFixedStep;

        public static float deltaTime
        {
            get { return inFixedStep ? fixedDeltaTime : frameDeltaTime; }
        }

        public static float time { get; internal set; }

        public static float realtimeSinceStartup
        {
            get { return (float)clock.Elapsed.TotalSeconds; }
        }
    }
}
