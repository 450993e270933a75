// Stand-in for UnityEngine.GUI (Unity engine, immediate-mode GUI): nothing is drawn; a button is clicked only when the host names its label.
namespace UnityEngine {
    public static class GUI {
        // Host switch: the label of the button the player clicks at the next GUI.Button call showing it (then cleared).
        public static string hostClick;

        static GUI() {
            Host.Resetting += () => { hostClick = null; };
        }

        public static bool Button(Rect position, string text) {
            if (hostClick == null || hostClick != text) return false;
            hostClick = null;
            return true;
        }
    }
}
