// Stand-in for UnityEngine.Rigidbody2D (Unity engine): velocity, gravity and forces moving the transform.
namespace UnityEngine {
    public class Rigidbody2D : Component {
        // Physics2D's default gravity.
        const float gravity = -9.81f;

        bool kinematic;
        Vector2 velocityValue;
        float mass = 1f;
        Vector2 pendingForce;

        // A kinematic body is out of physics control (Unity's legacy isKinematic): no gravity, no forces,
        // and it rests where scripts or its parent put it; it starts again from rest when made dynamic.
        public bool isKinematic {
            get { return kinematic; }
            set {
                kinematic = value;
                if (kinematic) {
                    velocityValue = Vector2.zero;
                    pendingForce = Vector2.zero;
                }
            }
        }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) {
            if (kinematic) return;
            if (mode == ForceMode2D.Impulse) velocityValue += force * (1f / mass);
            else pendingForce += force;
        }

        void FixedUpdate() {
            if (kinematic) return;
            float dt = Time.deltaTime;
            velocityValue += (pendingForce * (1f / mass) + new Vector2(0f, gravity)) * dt;
            pendingForce = Vector2.zero;
            transform.position += (Vector3)(velocityValue * dt);
        }
    }
}
