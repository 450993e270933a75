// Stand-in for UnityEngine.Renderer (Unity engine): draw order and visibility of a rendered object.
namespace UnityEngine {
    public class Renderer : Component {
        bool enabledValue = true;
        int sortingOrderValue;
        string sortingLayerNameValue = "Default";

        public bool enabled {
            get { return enabledValue; }
            set { enabledValue = value; }
        }

        public int sortingOrder {
            get { return sortingOrderValue; }
            set { sortingOrderValue = value; }
        }

        public string sortingLayerName {
            get { return sortingLayerNameValue; }
            set { sortingLayerNameValue = value; }
        }
    }
}
