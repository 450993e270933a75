// Stand-in for UnityEngine.BoxCollider (Unity engine): the game's 3D collider (tap targets, race pickups, catchers).
namespace UnityEngine {
    public class BoxCollider : Collider {
        public Vector3 size { get; set; } = Vector3.one;
    }
}
