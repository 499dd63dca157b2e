// Stand-in for UnityEngine.Time (engine not available here): the clock of EngineHost's frames.
namespace UnityEngine
{
    public static class Time
    {
        internal static double now;

        public static float timeScale { get; set; } = 1;
        public static float deltaTime { get { return EngineHost.FrameTime * timeScale; } }
        public static int frameCount { get; internal set; }
    }
}
