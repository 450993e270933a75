// Stand-in for UnityEngine.Collider2D (Unity engine): a 2D collider that can be switched off or made a trigger.
namespace UnityEngine {
    public class Collider2D : Component {
        bool enabledValue = true;

        public bool enabled {
            get { return enabledValue; }
            set { enabledValue = value; }
        }

        public bool isTrigger { get; set; }
    }
}
