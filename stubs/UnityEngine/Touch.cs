// Stand-in for UnityEngine.Touch (Unity engine): one finger on the screen; the host fills one with an initializer.
namespace UnityEngine {
    public struct Touch {
        // Screen pixels.
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }
}
