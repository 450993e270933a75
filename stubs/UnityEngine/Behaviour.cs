// Stand-in for UnityEngine.Behaviour (Unity engine): a component that can be enabled and disabled (fires OnEnable/OnDisable).
namespace UnityEngine {
    public class Behaviour : Component {
        internal bool m_Enabled = true;

        internal override bool IsSelfEnabled => m_Enabled;

        public bool enabled {
            get { return m_Enabled; }
            set {
                if (m_Enabled == value) return;
                m_Enabled = value;
                World.RefreshComponent(this);
            }
        }

        public bool isActiveAndEnabled => m_Enabled && m_GameObject != null && m_GameObject.IsLive;
    }
}
