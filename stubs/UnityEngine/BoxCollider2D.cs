// Stand-in for UnityEngine.BoxCollider2D (Unity engine): the concrete Collider2D a host puts on 2D objects.
namespace UnityEngine {
    public class BoxCollider2D : Collider2D {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);
    }
}
