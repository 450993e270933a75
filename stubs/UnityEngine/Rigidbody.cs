// Stand-in for UnityEngine.Rigidbody (Unity engine): a 3D body, so that contacts reach its object's colliders; the
// game moves its 3D bodies itself (kinematic), so nothing simulates it.
namespace UnityEngine {
    public class Rigidbody : Component {
    }
}
