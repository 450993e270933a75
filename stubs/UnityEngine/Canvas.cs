// Stand-in for UnityEngine.Canvas (Unity engine): a UI root; the game uses only its transform and gameObject.
namespace UnityEngine {
    public class Canvas : Behaviour {
    }
}
