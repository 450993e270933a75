// Stand-in for UnityEngine.Screen (Unity engine): the screen size in pixels (a 1080 x 1920 portrait phone).
namespace UnityEngine {
    public static class Screen {
        public static int width { get; } = 1080;
        public static int height { get; } = 1920;
    }
}
