// Stand-in for UnityEngine.SceneManagement.SceneManager (Unity engine): LoadScene by name, taking effect after the current frame.
namespace UnityEngine.SceneManagement {
    public static class SceneManager {
        public static void LoadScene(string sceneName) {
            World.RequestScene(sceneName);
        }
    }
}
