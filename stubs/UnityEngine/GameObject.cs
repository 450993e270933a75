// Stand-in for UnityEngine.GameObject (Unity engine): components, activation, hierarchy queries, Find.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    public sealed class GameObject : Object {
        // Core bookkeeping (Instantiate copies name, activeSelf and layer by hand).
        internal List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_IsAsset;
        internal bool m_DontDestroyOnLoad;
        internal bool m_Destroying;
        internal int m_Layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) {
            m_Name = name;
            m_IsAsset = World.assetBuilding > 0;
            var t = new Transform();
            t.m_GameObject = this;
            m_Components.Add(t);
            World.objects.Add(this);
        }

        public Transform transform => (Transform)m_Components[0];

        public GameObject gameObject => this;

        public int layer {
            get { return m_Layer; }
            // Any int is stored here, while Unity rejects a layer outside 0..31 with an error and
            // keeps the old one.
            set { m_Layer = value; }
        }

        public bool activeSelf => m_ActiveSelf;

        public bool activeInHierarchy => !m_Destroyed && IsActiveChain;

        // activeSelf of this object and all its ancestors.
        internal bool IsActiveChain {
            get {
                for (Transform t = transform; !ReferenceEquals(t, null); t = t.m_Parent)
                    if (!t.m_GameObject.m_ActiveSelf) return false;
                return true;
            }
        }

        // Active in a scene (not an asset, not destroyed): gets messages.
        internal bool IsLive => !m_Destroyed && !m_IsAsset && IsActiveChain;

        public void SetActive(bool value) {
            if (m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            World.RefreshTree(this);
        }

        public T GetComponent<T>() {
            foreach (var c in m_Components)
                if (c is T t && !c.m_Destroyed) return t;
            return default(T);
        }

        public Component GetComponent(Type type) {
            foreach (var c in m_Components)
                if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
            return null;
        }

        // Every component of the object that is a T (used by other stand-ins; not called by the game).
        internal T[] GetComponents<T>() {
            var list = new List<T>();
            foreach (var c in m_Components)
                if (c is T t && !c.m_Destroyed) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() {
            return FindInChildren<T>(this);
        }

        static T FindInChildren<T>(GameObject go) {
            if (!go.IsActiveChain) return default(T);
            T found = go.GetComponent<T>();
            if (found != null) return found;
            foreach (var child in go.transform.m_Children) {
                found = FindInChildren<T>(child.m_GameObject);
                if (found != null) return found;
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> list) {
            if (!includeInactive && !go.IsActiveChain) return;
            foreach (var c in go.m_Components)
                if (c is T t && !c.m_Destroyed) list.Add(t);
            foreach (var child in go.transform.m_Children) Collect(child.m_GameObject, includeInactive, list);
        }

        public T AddComponent<T>() where T : Component {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType) {
            foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true)) {
                // Only the first type named by each RequireComponent is added here, while Unity's
                // attribute can name up to three required types and adds each missing one.
                if (rc.m_Type0 != null && GetComponent(rc.m_Type0) == null) AddComponent(rc.m_Type0);
            }
            var c = (Component)Activator.CreateInstance(componentType, true);
            Cloning.FillSerializedDefaults(c);
            Attach(c);
            World.RefreshComponent(c);
            return c;
        }

        // Attaches a component without running any message (used by AddComponent and Instantiate).
        internal void Attach(Component c) {
            if (c.requiresRectTransform && !(transform is RectTransform)) transform.ConvertToRectTransform();
            c.m_GameObject = this;
            m_Components.Add(c);
        }

        /// <summary>
        /// Only an exact match of the whole name is found here, while Unity also treats a name
        /// containing '/' as a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) {
            foreach (var go in World.objects)
                if (go.m_Name == name && go.IsLive) return go;
            return null;
        }
    }
}
