// Stand-in for Unity's engine core (UnityEngine): Time, a fixed step of 1/60 s a frame so runs repeat exactly.
namespace UnityEngine
{
    public static class Time
    {
        internal const float Step = 1f / 60f;

        // Simulated seconds since start, kept as a double so waits land on exact frames.
        internal static double now
        {
            get { return frameCount / 60.0; }
        }

        public static int frameCount { get; internal set; }

        public static float deltaTime
        {
            get { return Step; }
        }

        public static float realtimeSinceStartup
        {
            get { return (float)now; }
        }

        public static float timeScale { get; set; } = 1f;
    }
}
