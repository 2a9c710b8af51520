// Stand-in for Unity's Screen (UnityEngine): the screen size in pixels; SetResolution takes effect at the next frame.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; private set; } = 1080;
        public static int height { get; private set; } = 1920;
        static int pw, ph;
        public static void SetResolution(int width, int height, bool fullscreen) { pw = width; ph = height; }
        public static void SetSize(int w, int h) { width = w; height = h; }
        internal static void ApplyPending() { if (pw > 0) SetSize(pw, ph); pw = 0; }
        internal static void Clear() { pw = 0; SetSize(1080, 1920); }
    }
}
