// Stand-in for UnityEngine.EventSystems.IPointerClickHandler (Unity engine): receives a press and release on this object (Button uses it).
namespace UnityEngine.EventSystems {
    public interface IPointerClickHandler : IEventSystemHandler {
        void OnPointerClick(PointerEventData eventData);
    }
}
