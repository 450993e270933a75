// Stand-in for UnityEngine.Application (Unity engine): data paths, version, OpenURL, LoadLevel and the log event.
using System;
using System.IO;

namespace UnityEngine {
    public static class Application {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        static string s_PersistentDataPath;
        static string s_DataPath;
        static bool s_InLogCallback;

        // Writable folder for saves: UNITY_PERSISTENT_DATA_PATH if set, else a folder under the system temp folder.
        // The host may set it (for example a fresh folder per test).
        public static string persistentDataPath {
            get {
                if (s_PersistentDataPath == null) {
                    string env = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                    s_PersistentDataPath = string.IsNullOrEmpty(env) ? Path.Combine(Path.GetTempPath(), "unity-standin", "persistent") : env;
                }
                Directory.CreateDirectory(s_PersistentDataPath);
                return s_PersistentDataPath;
            }
            set { s_PersistentDataPath = value; }
        }

        // The game's data folder (an empty folder under the system temp folder unless the host sets it).
        public static string dataPath {
            get {
                if (s_DataPath == null) s_DataPath = Path.Combine(Path.GetTempPath(), "unity-standin", "data");
                Directory.CreateDirectory(s_DataPath);
                return s_DataPath;
            }
            set { s_DataPath = value; }
        }

        public static bool isEditor { get; set; } = false;

        public static string version { get; set; } = "1.0";

        public static void OpenURL(string url) {
            Host.openedURLs.Add(url);
        }

        public static void LoadLevel(string name) {
            SceneManagement.SceneManager.LoadScene(name);
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type) {
            if (s_InLogCallback) return;
            s_InLogCallback = true;
            try {
                logMessageReceived?.Invoke(condition, stackTrace, type);
            } catch (Exception e) {
                Host.exceptions.Add(e);
            } finally {
                s_InLogCallback = false;
            }
        }

        internal static void ClearLogHandlers() {
            logMessageReceived = null;
        }
    }
}
