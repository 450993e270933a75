// Host API of the Unity engine stand-in (not a Unity type): drives frames, builds scenes and prefabs, registers resources, records logs.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    public static class Host {
        public static List<string> log = new List<string>();          // every Debug.Log/LogWarning/LogError line
        public static List<Exception> exceptions = new List<Exception>(); // exceptions thrown by messages, coroutines, invokes
        public static bool echoLog;                                    // also print log lines to the console
        public static List<string> openedURLs = new List<string>();    // Application.OpenURL calls
        public static string sceneName = "";                           // the scene loaded last
        public static List<string> loadedScenes = new List<string>();  // every scene loaded, in order

        public static event Action Resetting;   // raised by Reset so SDK stand-ins clear their static state
        public static event Action LateFrame;   // raised once per frame after Update, coroutines, invokes and animation events

        // A fresh world: destroys every object (assets too), clears scenes, resources and logs, resets Time and Input.
        public static void Reset() {
            World.Clear();
            Resources.s_Assets.Clear();
            Time.Reset();
            Application.ClearLogHandlers();
            log.Clear();
            exceptions.Clear();
            openedURLs.Clear();
            sceneName = "";
            loadedScenes.Clear();
            Input.ResetInput();
            Resetting?.Invoke();
        }

        // One frame: Start for new components, FixedUpdate, contacts, Update, coroutines, invokes, Animator events,
        // LateFrame, OnGUI, due destroys, the pending scene load, then Input.NextFrame().
        public static void Frame(float dt = 1f / 60f) {
            Time.Advance(dt);
            var live = World.LiveComponents();
            World.StartPhase(live);
            World.UpdatePhase(live, "FixedUpdate");
            Contacts.Step();
            World.UpdatePhase(live, "Update");
            World.CoroutinePhase();
            World.InvokePhase();
            World.UpdatePhase(live, "ProcessAnimation");
            try {
                LateFrame?.Invoke();
            } catch (Exception e) {
                World.ReportException(e);
            }
            World.UpdatePhase(live, "OnGUI");
            World.DestroyPhase();
            World.LoadPendingScene();
            Input.NextFrame();
        }

        public static void Run(float seconds, float dt = 1f / 60f) {
            int frames = (int)Math.Ceiling(seconds / dt - 1e-4);
            for (int i = 0; i < frames; i++) Frame(dt);
        }

        // Runs frames until cond() holds (true) or maxSeconds of unscaled time have passed (false).
        public static bool RunUntil(Func<bool> cond, float maxSeconds = 60f, float dt = 1f / 60f) {
            float elapsed = 0f;
            while (true) {
                if (cond()) return true;
                if (elapsed >= maxSeconds) return false;
                Frame(dt);
                elapsed += dt;
            }
        }

        public static void RegisterScene(string name, Action build) {
            World.scenes[name] = build;
        }

        public static void RegisterResource(string path, Object asset) {
            Resources.s_Assets.Add(new KeyValuePair<string, Object>(path, asset));
        }

        // Loads a registered scene at once (outside the frame loop).
        public static void LoadSceneNow(string name) {
            World.LoadNow(name);
        }

        // An asset GameObject: never awakened or updated, survives scene loads; objects created inside build are assets too.
        public static GameObject Prefab(string name, Action<GameObject> build = null) {
            World.assetBuilding++;
            try {
                var go = new GameObject(name);
                build?.Invoke(go);
                return go;
            } finally {
                World.assetBuilding--;
            }
        }

        // Builds objects into the current scene with Awake/OnEnable deferred until build returns (as a scene load does).
        public static void BuildScene(Action build) {
            World.Build(build);
        }

        public static void Quit() {
            Broadcast("OnApplicationQuit", null);
        }

        public static void Pause(bool paused) {
            Broadcast("OnApplicationPause", paused);
        }

        static void Broadcast(string message, object arg) {
            foreach (var go in World.objects.ToArray()) {
                if (!go.IsLive) continue;
                foreach (var c in go.m_Components.ToArray()) {
                    if (c.m_Destroyed || !c.m_Awakened) continue;
                    var m = Messages.FindForArgument(c.GetType(), message, arg);
                    if (m != null) Messages.Call(c, m, m.GetParameters().Length == 0 ? null : new[] { arg });
                }
            }
        }
    }
}
