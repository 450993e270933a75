// Stand-in for UnityEngine.BoxCollider2D (Unity engine): the concrete Collider2D a host puts on 2D objects.
namespace UnityEngine {
    public class BoxCollider2D : Collider2D {
    }
}
