// Stand-in for UnityEngine.UI.Selectable (Unity UI): the base of interactive UI controls.
namespace UnityEngine.UI {
    public class Selectable : Behaviour {
        private bool m_Interactable = true;
        private Graphic m_TargetGraphic;

        public bool interactable {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        public Graphic targetGraphic {
            get { return m_TargetGraphic; }
            set { m_TargetGraphic = value; }
        }
    }
}
