// Stand-in for UnityEngine.UI.Graphic (Unity UI): a drawable UI element with a colour and a raycast flag.
namespace UnityEngine.UI {
    public abstract class Graphic : Behaviour {
        private Color m_Color = Color.white;
        private bool m_RaycastTarget = true;

        // In Unity a Graphic requires a RectTransform: the core turns the Transform into one when this is added.
        protected internal override bool requiresRectTransform => true;

        public virtual Color color {
            get { return m_Color; }
            set { m_Color = value; }
        }

        // Whether pointer events can hit this graphic (checked by the host's Pointer helper).
        public virtual bool raycastTarget {
            get { return m_RaycastTarget; }
            set { m_RaycastTarget = value; }
        }

        public RectTransform rectTransform {
            get { return transform as RectTransform; }
        }
    }
}
