// Stand-in for Unity's UnityEngine.Time: game time advanced by the host, 1/60 s a frame.
namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float unscaledTime { get { return time; } }
        public static float deltaTime { get { return EngineHost.FrameTime; } }
        public static int frameCount { get; internal set; }
    }
}
