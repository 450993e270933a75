// Stand-in for UnityEngine.Object (Unity engine): names, Unity's "fake null", Destroy, Instantiate, DontDestroyOnLoad.
using System;

namespace UnityEngine {
    public class Object {
        // Core bookkeeping (never copied by Instantiate).
        internal string m_Name = "";
        internal bool m_Destroyed;

        public string name {
            get {
                if (this is Component c) return c.m_GameObject != null ? c.m_GameObject.m_Name : m_Name;
                return m_Name;
            }
            set {
                if (this is Component c && c.m_GameObject != null) c.m_GameObject.m_Name = value;
                else m_Name = value;
            }
        }

        // True while the object exists in the engine's eyes (not destroyed; components must be attached).
        internal virtual bool IsAlive => !m_Destroyed;

        static bool IsNull(Object o) {
            return ReferenceEquals(o, null) || !o.IsAlive;
        }

        public static bool operator ==(Object a, Object b) {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) {
            return !(a == b);
        }

        public static implicit operator bool(Object o) {
            return !IsNull(o);
        }

        public override string ToString() {
            return name + " (" + GetType().FullName + ")";
        }

        public static void Destroy(Object obj) {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t) {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed) return;
            if (obj is Transform) {
                Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. Destroy the GameObject instead.");
                return;
            }
            World.QueueDestroy(obj, t);
        }

        public static void DontDestroyOnLoad(Object target) {
            GameObject go = target as GameObject;
            if (target is Component c) go = c.m_GameObject;
            if (go == null) return;
            // A child object makes its root persist here; Unity instead logs a warning that
            // DontDestroyOnLoad only works for root GameObjects or components on them, and keeps
            // nothing.
            Transform root = go.transform;
            while (!ReferenceEquals(root.m_Parent, null)) root = root.m_Parent;
            root.m_GameObject.m_DontDestroyOnLoad = true;
        }

        public static Object Instantiate(Object original) {
            return Cloning.Instantiate(original, false, default(Vector3), default(Quaternion));
        }

        public static T Instantiate<T>(T original) where T : Object {
            return (T)Cloning.Instantiate(original, false, default(Vector3), default(Quaternion));
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
            return (T)Cloning.Instantiate(original, true, position, rotation);
        }
    }
}
