// Stand-in for UnityEngine.Collision2D (Unity engine): what OnCollisionEnter2D receives about the other object.
namespace UnityEngine {
    public class Collision2D {
        Collider2D other;

        // Host: a collision with the given collider.
        public Collision2D(Collider2D collider) {
            other = collider;
        }

        // The other object.
        public GameObject gameObject { get { return other != null ? other.gameObject : null; } }
    }
}
