// Stand-in for UnityEngine.EventSystems.IDragHandler (Unity engine): receives each pointer move while dragging.
namespace UnityEngine.EventSystems {
    public interface IDragHandler : IEventSystemHandler {
        void OnDrag(PointerEventData eventData);
    }
}
