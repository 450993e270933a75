// Stand-in for UnityEngine.Collider2D (Unity engine): a 2D collider that can be switched off.
namespace UnityEngine {
    public class Collider2D : Component {
        bool enabledValue = true;

        public bool enabled {
            get { return enabledValue; }
            set { enabledValue = value; }
        }
    }
}
