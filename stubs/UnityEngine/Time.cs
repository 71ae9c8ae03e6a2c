// Stands in for the engine's UnityEngine.Time: frame time kept by the loop in Engine.cs.
namespace UnityEngine
{
    public static class Time
    {
        internal static float frameDeltaTime = 1f / 60f;
        internal static float fixedDeltaTime = 0.02f;
        internal static float maximumDeltaTime = 1f / 3f;
        internal static int frameCount;
        internal static bool inFixedStep;
        internal static double realtime;

        public static float deltaTime
        {
            get { return inFixedStep ? fixedDeltaTime : frameDeltaTime; }
        }

        public static float time { get; internal set; }

        // The real time the frames have taken: Engine.Run counts the clock's time, a host stepping the frames itself
        // (the tests) their steps, so its frames give the same times however busy the machine is.
        public static float realtimeSinceStartup
        {
            get { return (float)realtime; }
        }
    }
}
