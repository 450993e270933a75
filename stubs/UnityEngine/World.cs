// Part of the Unity engine stand-in (internal): the live objects, the lifecycle state machine, destroys, invokes, scene loads.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
    internal static class World {
        internal sealed class InvokeEntry {
            internal MonoBehaviour owner;
            internal string method;
            internal float due;
            internal float rate;         // < 0: once
            internal bool cancelled;
        }

        internal static List<GameObject> objects = new List<GameObject>();   // every GameObject, in creation order
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<InvokeEntry> invokes = new List<InvokeEntry>();
        internal static List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
        internal static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string pendingScene;
        internal static int building;        // > 0: Awake/OnEnable deferred until the build returns
        internal static int assetBuilding;   // > 0: new GameObjects are assets

        internal static void Clear() {
            foreach (var go in objects) {
                go.m_Destroyed = true;
                foreach (var c in go.m_Components) c.m_Destroyed = true;
            }
            objects.Clear();
            foreach (var co in coroutines) co.m_Done = true;
            coroutines.Clear();
            invokes.Clear();
            pendingDestroys.Clear();
            Contacts.Clear();
            scenes.Clear();
            pendingScene = null;
            building = 0;
            assetBuilding = 0;
        }

        internal static void ReportException(Exception e) {
            Host.exceptions.Add(e);
            Debug.Emit(e.GetType().Name + ": " + e.Message, e.StackTrace ?? "", LogType.Exception);
        }

        // ---- lifecycle ----

        // Brings one component to the state its object and enabled flag call for: Awake, OnEnable, OnDisable.
        internal static void RefreshComponent(Component c) {
            if (building > 0) return;
            GameObject go = c.m_GameObject;
            if (go == null || c.m_Destroyed || go.m_Destroyed || go.m_IsAsset) return;
            if (go.IsActiveChain) {
                if (!c.m_Awakened) {
                    c.m_Awakened = true;
                    Messages.Send(c, "Awake");
                    if (c.m_Destroyed || go.m_Destroyed || !go.IsActiveChain) return;
                }
                bool on = c.IsSelfEnabled;
                if (on && !c.m_EnabledCalled) {
                    c.m_EnabledCalled = true;
                    Messages.Send(c, "OnEnable");
                } else if (!on && c.m_EnabledCalled) {
                    c.m_EnabledCalled = false;
                    Messages.Send(c, "OnDisable");
                }
            } else {
                SwitchOff(c);
            }
        }

        // A component leaving play (its object deactivated or destroyed): OnDisable if it was enabled, and its
        // coroutines stop.
        static void SwitchOff(Component c) {
            if (c.m_EnabledCalled) {
                c.m_EnabledCalled = false;
                Messages.Send(c, "OnDisable");
            }
            if (c is MonoBehaviour mb) mb.StopAllCoroutines();
        }

        internal static void Refresh(GameObject go) {
            if (building > 0 || go.m_IsAsset || go.m_Destroyed) return;
            foreach (var c in go.m_Components.ToArray()) RefreshComponent(c);
        }

        internal static void RefreshTree(GameObject go) {
            if (building > 0 || go == null || go.m_IsAsset || go.m_Destroyed) return;
            Refresh(go);
            foreach (var child in go.transform.m_Children.ToArray()) RefreshTree(child.m_GameObject);
        }

        // After a deferred build: every object in creation order.
        internal static void RefreshAll() {
            for (int i = 0; i < objects.Count; i++) Refresh(objects[i]);
        }

        internal static void Build(Action build) {
            building++;
            try {
                build?.Invoke();
            } catch (Exception e) {
                ReportException(e);
            } finally {
                building--;
            }
            if (building == 0) RefreshAll();
        }

        // ---- frame phases ----

        internal static List<Component> LiveComponents() {
            var list = new List<Component>();
            foreach (var go in objects.ToArray()) {
                if (!go.IsLive) continue;
                foreach (var c in go.m_Components) if (c.m_EnabledCalled && !c.m_Destroyed) list.Add(c);
            }
            return list;
        }

        static bool Runs(Component c) {
            return c.m_EnabledCalled && !c.m_Destroyed && c.m_GameObject != null && c.m_GameObject.IsLive;
        }

        internal static void StartPhase(List<Component> snapshot) {
            foreach (var c in snapshot) {
                if (c.m_Started || !Runs(c)) continue;
                c.m_Started = true;
                Messages.Send(c, "Start");
            }
        }

        internal static void UpdatePhase(List<Component> snapshot, string message) {
            foreach (var c in snapshot) {
                if (!c.m_Started || !Runs(c)) continue;
                Messages.Send(c, message);
            }
        }

        internal static void CoroutinePhase() {
            foreach (var co in coroutines.ToArray()) co.Tick();
            coroutines.RemoveAll(co => co.m_Done);
        }

        internal static void InvokePhase() {
            foreach (var e in invokes.ToArray()) {
                if (e.cancelled) continue;
                if (e.owner == null || !e.owner.IsAlive) { e.cancelled = true; continue; }
                if (!Time.Reached(e.due)) continue;
                if (e.rate < 0f) e.cancelled = true;
                else e.due += e.rate > 0f ? e.rate : 0.0001f;
                MethodInfo m = Messages.FindNoArg(e.owner.GetType(), e.method);
                if (m == null) {
                    Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
                    e.cancelled = true;
                    continue;
                }
                Messages.Call(e.owner, m, null);
            }
            invokes.RemoveAll(e => e.cancelled);
        }

        // ---- destroy ----

        internal static void QueueDestroy(Object obj, float t) {
            pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        internal static void DestroyPhase() {
            for (int pass = 0; pass < 100; pass++) {
                var due = pendingDestroys.FindAll(p => Time.Reached(p.Value));
                if (due.Count == 0) return;
                pendingDestroys.RemoveAll(p => Time.Reached(p.Value));
                foreach (var p in due) DestroyNow(p.Key);
            }
        }

        internal static void DestroyNow(Object obj) {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed) return;
            if (obj is GameObject go) DestroyGameObject(go);
            else if (obj is Component c) DestroyComponent(c);
            else obj.m_Destroyed = true;
        }

        static void Subtree(GameObject go, List<GameObject> into) {
            into.Add(go);
            foreach (var child in go.transform.m_Children) Subtree(child.m_GameObject, into);
        }

        static void DestroyGameObject(GameObject go) {
            if (go.m_Destroying) return;
            var all = new List<GameObject>();
            Subtree(go, all);
            foreach (var g in all) g.m_Destroying = true;
            foreach (var g in all) {
                foreach (var c in g.m_Components.ToArray()) SwitchOff(c);
            }
            foreach (var g in all)
                foreach (var c in g.m_Components.ToArray())
                    if (c.m_Awakened && !c.m_Destroyed) Messages.Send(c, "OnDestroy");
            foreach (var g in all) {
                g.m_Destroyed = true;
                foreach (var c in g.m_Components) c.m_Destroyed = true;
                objects.Remove(g);
            }
            Transform t = go.transform;
            if (!ReferenceEquals(t.m_Parent, null)) t.m_Parent.m_Children.Remove(t);
        }

        static void DestroyComponent(Component c) {
            if (c is Transform) return;
            SwitchOff(c);
            if (c.m_Awakened && !c.m_Destroyed) Messages.Send(c, "OnDestroy");
            c.m_Destroyed = true;
            if (c.m_GameObject != null) c.m_GameObject.m_Components.Remove(c);
        }

        // ---- scenes ----

        internal static bool RequestScene(string name) {
            if (name == null || !scenes.ContainsKey(name)) {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return false;
            }
            pendingScene = name;
            return true;
        }

        internal static void LoadPendingScene() {
            if (pendingScene == null) return;
            string name = pendingScene;
            pendingScene = null;
            LoadNow(name);
        }

        internal static void LoadNow(string name) {
            if (name == null || !scenes.TryGetValue(name, out Action build)) {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return;
            }
            foreach (var go in objects.ToArray()) {
                if (go.m_Destroyed || go.m_IsAsset || go.m_DontDestroyOnLoad) continue;
                if (!ReferenceEquals(go.transform.m_Parent, null)) continue;
                DestroyGameObject(go);
            }
            Host.sceneName = name;
            Host.loadedScenes.Add(name);
            Debug.Log("Loaded scene " + name);
            Build(build);
        }
    }
}
