// Stand-in for UnityEngine.AI.NavMeshAgent (Unity engine; in UnityEngine as the game names it): walks to its destination.
namespace UnityEngine {
    public class NavMeshAgent : Behaviour {
        // Unity's default agent speed, units per second.
        float speed = 3.5f;
        Vector3 target;
        bool hasTarget;
        bool updateRotationValue = true;

        // A destination that is not a finite point (such as a missed SamplePosition) is ignored.
        public Vector3 destination {
            get { return hasTarget ? target : transform.position; }
            set {
                if (float.IsInfinity(value.x) || float.IsNaN(value.x) || float.IsInfinity(value.y) || float.IsNaN(value.y)
                    || float.IsInfinity(value.z) || float.IsNaN(value.z)) return;
                target = new Vector3(value.x, transform.position.y, value.z);
                hasTarget = true;
            }
        }

        // Stored only: the stand-in never turns the transform.
        public bool updateRotation {
            get { return updateRotationValue; }
            set { updateRotationValue = value; }
        }

        // Straight line over the flat NavMesh at constant speed.
        void Update() {
            if (!hasTarget) return;
            Vector3 pos = transform.position;
            Vector3 toTarget = target - pos;
            float step = speed * Time.deltaTime;
            float dist = toTarget.magnitude;
            if (dist <= step) {
                transform.position = target;
                hasTarget = false;
            } else {
                transform.position = pos + toTarget * (step / dist);
            }
        }
    }
}
