// Stand-in for UnityEngine.EventSystems.IPointerDownHandler (Unity engine): receives the press on this object.
namespace UnityEngine.EventSystems {
    public interface IPointerDownHandler : IEventSystemHandler {
        void OnPointerDown(PointerEventData eventData);
    }
}
