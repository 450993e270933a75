// Stand-in for UnityEngine.EventSystems.PointerEventData (Unity engine): pointer positions in screen pixels; built by the host's Pointer.
namespace UnityEngine.EventSystems {
    public class PointerEventData : BaseEventData {
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
    }
}
