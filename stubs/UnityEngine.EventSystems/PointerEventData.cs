// Stand-in for UnityEngine.EventSystems.PointerEventData (Unity engine): the pointer position in screen pixels; built by the host's Pointer.
namespace UnityEngine.EventSystems {
    public class PointerEventData : BaseEventData {
        public Vector2 position { get; set; }
    }
}
