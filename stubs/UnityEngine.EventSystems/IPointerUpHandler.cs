// Stand-in for UnityEngine.EventSystems.IPointerUpHandler (Unity engine): receives the release of a press that began on this object.
namespace UnityEngine.EventSystems {
    public interface IPointerUpHandler : IEventSystemHandler {
        void OnPointerUp(PointerEventData eventData);
    }
}
