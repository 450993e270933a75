// Stand-in for UnityEngine.EventSystems.IInitializePotentialDragHandler (Unity engine): receives the press that may become a drag.
namespace UnityEngine.EventSystems {
    public interface IInitializePotentialDragHandler : IEventSystemHandler {
        void OnInitializePotentialDrag(PointerEventData eventData);
    }
}
