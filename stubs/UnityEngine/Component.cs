// Stand-in for UnityEngine.Component (Unity engine): the owner GameObject, its transform, component lookups.
namespace UnityEngine {
    public class Component : Object {
        // Core bookkeeping (never copied by Instantiate).
        internal GameObject m_GameObject;
        internal bool m_Awakened;
        internal bool m_Started;
        internal bool m_EnabledCalled;   // OnEnable has run and OnDisable has not run since

        internal override bool IsAlive => !m_Destroyed && m_GameObject != null && !m_GameObject.m_Destroyed;

        // A component that needs a RectTransform (the UI Graphic overrides this) turns the Transform into one when added.
        protected internal virtual bool requiresRectTransform => false;

        // Whether the component itself is switched on (Behaviour.enabled; plain components always are).
        internal virtual bool IsSelfEnabled => true;

        public GameObject gameObject => m_GameObject;

        public Transform transform => m_GameObject != null ? m_GameObject.transform : null;

        public T GetComponent<T>() {
            if (m_GameObject == null || m_Destroyed) return default(T);
            return m_GameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>() {
            if (m_GameObject == null || m_Destroyed) return default(T);
            return m_GameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
            if (m_GameObject == null || m_Destroyed) return new T[0];
            return m_GameObject.GetComponentsInChildren<T>(includeInactive);
        }
    }
}
