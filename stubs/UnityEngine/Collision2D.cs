// Stand-in for UnityEngine.Collision2D (Unity engine): what OnCollisionEnter2D receives about the other object.
namespace UnityEngine {
    public class Collision2D {
        Collider2D other;

        // The contact step's: a collision with the given collider.
        internal Collision2D(Collider2D collider) {
            other = collider;
        }

        // The other object.
        public GameObject gameObject { get { return other != null ? other.gameObject : null; } }
    }
}
