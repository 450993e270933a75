// Stand-in for UnityEngine.BoxCollider (Unity engine): the game's 3D collider (tap targets in the store and tutorial).
namespace UnityEngine {
    public class BoxCollider : Collider {
    }
}
