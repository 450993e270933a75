// Stand-in for UnityEngine.TouchPhase (Unity engine): the stages of a finger's touch, in Unity's order.
namespace UnityEngine {
    public enum TouchPhase {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }
}
