// Stand-in for UnityEngine.Collider (Unity engine): a 3D collider that can be switched off or made a trigger.
namespace UnityEngine {
    public class Collider : Component {
        bool enabledValue = true;

        public bool enabled {
            get { return enabledValue; }
            set { enabledValue = value; }
        }

        public bool isTrigger { get; set; }
    }
}
