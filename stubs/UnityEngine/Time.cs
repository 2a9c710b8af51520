// Stand-in for Unity's Time (UnityEngine): game time advanced by Engine.Frame.
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; } = 1 / 60f;
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }
}
