// Stand-in for UnityEngine.GUI (Unity engine, immediate-mode GUI): nothing is drawn, so no button is ever clicked.
namespace UnityEngine {
    public static class GUI {
        public static bool Button(Rect position, string text) {
            return false;
        }
    }
}
